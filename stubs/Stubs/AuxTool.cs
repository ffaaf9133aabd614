// Stand-in for the tax device's COM component AUXTOOLLib.AuxTool (AuxTool.ocx), which this machine
// lacks. It decodes the Base64 request as the library encodes it and answers from files that the
// user puts in the request's MBLJ folder: QueryMainInfo.xml (main query), QueryMainInfoPS.xml
// (additional query) and {FPDM}_{FPHM}.xml (one invoice's details). GetResult gives the file's
// text as Base64 of its UTF-8 bytes; a missing file gives return code 1.
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace AUXTOOLLib
{
    public class AuxTool
    {
        private string result = string.Empty;

        public int InitParas(string paras)
        {
            return 0;
        }

        public int QueryMainInfo(string request)
        {
            return Answer(request, "QueryMainInfo.xml");
        }

        public int QueryMainInfoPS(string request)
        {
            return Answer(request, "QueryMainInfoPS.xml");
        }

        public int QueryDetailInfo(string request)
        {
            return Answer(request, null);
        }

        public string GetResult()
        {
            return result;
        }

        private int Answer(string request, string fileName)
        {
            result = string.Empty;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(Encoding.Default.GetString(Convert.FromBase64String(request)));
            if (fileName == null)
            {
                fileName = doc.SelectSingleNode("//FPDM").InnerText + "_" + doc.SelectSingleNode("//FPHM").InnerText + ".xml";
            }
            string folder = doc.SelectSingleNode("//MBLJ").InnerText.Replace('\\', Path.DirectorySeparatorChar);
            string file = Path.Combine(folder, fileName);
            if (!File.Exists(file))
            {
                return 1;
            }
            result = Convert.ToBase64String(Encoding.UTF8.GetBytes(File.ReadAllText(file, Encoding.UTF8)));
            return 0;
        }
    }
}
