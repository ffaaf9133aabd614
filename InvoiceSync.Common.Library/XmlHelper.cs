/*
 * Turns XML text into a T with a new XmlSerializer each time, encoding the text to bytes and
 * reading it back with the same encoding; a root that does not match T makes Deserialize throw.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace InvoiceSync.Common.Library
{
    /// <summary>
    /// XML序列化帮助类
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// 把XML文本反序列化为对象
        /// </summary>
        public static T XmlDeserialize<T>(string xml, Encoding encoding)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StreamReader reader = new StreamReader(new MemoryStream(encoding.GetBytes(xml)), encoding))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
