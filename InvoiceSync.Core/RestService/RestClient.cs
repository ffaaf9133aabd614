/*
 * Sends a JSON string by HTTP POST and returns the response body; both directions use UTF-8.
 */
using System.IO;
using System.Net;
using System.Text;

namespace InvoiceSync.Core.RestService
{
    /// <summary>
    /// REST调用
    /// </summary>
    public class RestClient
    {
        public string EndPoint { get; set; }

        /// <summary>
        /// POST JSON 到指定地址，返回响应内容
        /// </summary>
        public static string HttpPost(string url, string json)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = HttpVerb.POST.ToString();
            request.ContentType = "application/json;charset=UTF-8";
            byte[] body = Encoding.UTF8.GetBytes(json);
            // The length is counted in bytes, not characters, so a non-ASCII character such as é
            // counts as 2.
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            // Error statuses make GetResponse throw a WebException, so this method returns only
            // the bodies of successful responses.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
