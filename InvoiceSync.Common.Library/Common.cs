/*
 * Gathers three independent static helpers with no shared state. The first builds a SOAP 1.1
 * envelope by hand, posts it and returns the text of the method's Result element. The second makes
 * an exchange id from a code, the local time and a random number. The third encrypts text with
 * Triple DES and returns Base64.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace InvoiceSync.Common.Library
{
    /// <summary>
    /// 公共方法：SOAP调用、数据交换流水号、3DES加密
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Used for the method element's namespace, the SOAPAction prefix and the lookup of the
        /// result element, so all three must agree with the service.
        /// </summary>
        private const string SoapNamespace = "http://tempuri.org/";

        /// <summary>
        /// 以 SOAP 1.1 调用 Web 服务的方法，返回 {方法名}Result 的内容
        /// </summary>
        /// <param name="url">服务地址</param>
        /// <param name="methodName">方法名</param>
        /// <param name="paramName">参数名，为空时不带参数</param>
        /// <param name="paramValue">参数值</param>
        public static string QuerySoapWebService(string url, string methodName, string paramName, string paramValue)
        {
            StringBuilder body = new StringBuilder();
            body.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>");
            body.AppendFormat("<{0} xmlns=\"{1}\">", methodName, SoapNamespace);
            // The single parameter is written only when a name is given; its value is XML-escaped
            // so characters such as < and & cannot break the envelope.
            if (!string.IsNullOrEmpty(paramName))
            {
                body.AppendFormat("<{0}>{1}</{0}>", paramName, System.Security.SecurityElement.Escape(paramValue));
            }
            body.AppendFormat("</{0}></soap:Body></soap:Envelope>", methodName);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            // The header is the namespace followed by the method name, wrapped in double quotes.
            request.Headers.Add("SOAPAction", "\"" + SoapNamespace + methodName + "\"");
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            XmlDocument doc = new XmlDocument();
            // With no resolver the parser fetches nothing named by the response, such as a DTD.
            doc.XmlResolver = null;
            using (WebResponse response = request.GetResponse())
            {
                doc.Load(response.GetResponseStream());
            }
            // A response without {methodName}Result gives an empty string; HTTP error statuses
            // make GetResponse throw a WebException instead.
            XmlNodeList result = doc.GetElementsByTagName(methodName + "Result", SoapNamespace);
            return result.Count > 0 ? result[0].InnerText : string.Empty;
        }

        /// <summary>
        /// 生成数据交换流水号：编码 + 时间 + 随机数
        /// </summary>
        public static string MakeDataExchangeId(string code)
        {
            // The result is the code, then 17 digits of local time down to milliseconds, then a
            // number from 1000 to 9999, so a four-letter code yields a 25-character id.
            return code + DateTime.Now.ToString("yyyyMMddHHmmssfff") + new Random().Next(1000, 10000);
        }

        /// <summary>
        /// 3DES加密（ECB，PKCS7）：密钥为密码的 UTF-8 字节补零或截取到24字节，结果为 Base64
        /// </summary>
        public static string Get3DESEncodeContent(string password, string content)
        {
            // The key is always 24 bytes: a shorter password's UTF-8 bytes are followed by zeros,
            // and a 30-byte password loses its last 6 bytes.
            byte[] key = new byte[24];
            byte[] pwd = Encoding.UTF8.GetBytes(password);
            Array.Copy(pwd, key, Math.Min(pwd.Length, key.Length));
            using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
            {
                des.Key = key;
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                byte[] plain = Encoding.UTF8.GetBytes(content);
                // PKCS7 always adds padding up to the next multiple of 8 bytes. For example, 5
                // bytes of text become one 8-byte block, which is 12 Base64 characters, and 8
                // bytes become 16.
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
