using System;
using System.Text;

namespace InvoiceSync.Core.Security
{
    /// <summary>
    /// 编码转换
    /// </summary>
    public static class SecurityUtil
    {
        /// <summary>
        /// Base64 解码为 UTF-8 文本
        /// </summary>
        public static string Base64ToString(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
