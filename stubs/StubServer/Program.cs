// Stand-in for three hosts this machine lacks, on one port of 127.0.0.1:
// - the upgrade web service: SOAP 1.1 POSTs (SOAPAction header, namespace http://tempuri.org/) to
//   any path; each method answers the line "Method=value" of the settings file, read anew per call;
// - the upgrade file host: GET serves the file of the files folder at the request's path, 404 when
//   it is missing;
// - the invoice platform: any other POST takes the FpjsInfo JSON, decrypts data.content with
//   globalInfo.passWord (3DES ECB, PKCS7, key the password's UTF-8 bytes zero-padded to 24), checks
//   that it holds FPXX.FP_KJ with FPDM and FPHM, keeps it as {FPDM}_{FPHM}.json in the invoice folder
//   and answers returnStateInfo.returnCode "0000", otherwise "9999" with a message.
// Usage: StubServer.exe <port> <settings file> <files folder> <invoice folder>
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StubServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1], args[2], args[3]);
            Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port, string settingsFile, string filesFolder, string invoiceFolder)
        {
            Directory.CreateDirectory(invoiceFolder);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    try { Handle(context, settingsFile, filesFolder, invoiceFolder); }
                    catch (Exception ex) { Reply(context, 500, "text/plain", ex.Message); }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Handle(HttpListenerContext context, string settingsFile, string filesFolder, string invoiceFolder)
        {
            HttpListenerRequest request = context.Request;
            if (request.HttpMethod == "GET" || request.HttpMethod == "HEAD")
            {
                string file = Path.Combine(filesFolder, Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/').Replace('\\', '/'));
                if (!Path.GetFullPath(file).StartsWith(Path.GetFullPath(filesFolder)) || !File.Exists(file))
                {
                    Reply(context, 404, "text/plain", "not found");
                    return;
                }
                context.Response.StatusCode = 200;
                byte[] data = File.ReadAllBytes(file);
                context.Response.ContentLength64 = data.Length;
                if (request.HttpMethod == "GET")
                {
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                context.Response.Close();
                return;
            }
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string action = request.Headers["SOAPAction"];
            if (!string.IsNullOrEmpty(action))
            {
                string method = action.Trim('"').Substring(action.Trim('"').LastIndexOf('/') + 1);
                Reply(context, 200, "text/xml; charset=utf-8",
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                    + method + "Response xmlns=\"http://tempuri.org/\"><" + method + "Result>" + System.Security.SecurityElement.Escape(Setting(settingsFile, method))
                    + "</" + method + "Result></" + method + "Response></soap:Body></soap:Envelope>");
                return;
            }
            string code = "0000", message = "接收成功";
            try
            {
                JObject info = JObject.Parse(body);
                string plain = Decrypt((string)info["globalInfo"]["passWord"], (string)info["data"]["content"]);
                JToken fpkj = JObject.Parse(plain).SelectToken("FPXX.FP_KJ");
                string fpdm = fpkj == null ? null : (string)fpkj["FPDM"], fphm = fpkj == null ? null : (string)fpkj["FPHM"];
                if (fpkj == null || fpkj.Type != JTokenType.Object)
                {
                    code = "9999"; message = "缺少 FPXX.FP_KJ";
                }
                else if (string.IsNullOrEmpty(fpdm) || string.IsNullOrEmpty(fphm))
                {
                    code = "9999"; message = "FP_KJ 缺少" + (string.IsNullOrEmpty(fpdm) ? " FPDM" : "") + (string.IsNullOrEmpty(fphm) ? " FPHM" : "");
                }
                else
                {
                    File.WriteAllText(Path.Combine(invoiceFolder, fpdm + "_" + fphm + ".json"), plain, Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                code = "9999"; message = "无法解析上传内容: " + ex.Message;
            }
            Reply(context, 200, "application/json; charset=utf-8",
                JsonConvert.SerializeObject(new { returnStateInfo = new { returnCode = code, returnMessage = message } }));
        }

        private static string Setting(string settingsFile, string name)
        {
            foreach (string line in File.ReadAllLines(settingsFile, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim() == name)
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return string.Empty;
        }

        private static string Decrypt(string password, string content)
        {
            byte[] key = new byte[24];
            byte[] pwd = Encoding.UTF8.GetBytes(password);
            Array.Copy(pwd, key, Math.Min(pwd.Length, key.Length));
            using (TripleDES des = TripleDES.Create())
            {
                des.Key = key;
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                byte[] cipher = Convert.FromBase64String(content);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
