/*
 * Holds one configuration record as an integer ID plus eight string properties, each a plain
 * get/set over its own private field with no validation. The inherited Clone returns a memberwise
 * copy of the runtime type, cast from object. Every field is an int or an immutable string, so the
 * copy can be edited without changing the original.
 */
namespace InvoiceSync.Application.DataObjects
{
    public class ConfigDataObject : BaseDataObject
    {
        /// <summary>
        /// Until set, ID is 0 and every string is null; nothing here rejects empty or duplicate
        /// values.
        /// </summary>
        private int _id;

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _nsrsbh;

        public string NSRSBH
        {
            get { return _nsrsbh; }
            set { _nsrsbh = value; }
        }

        private string _fjh;

        public string FJH
        {
            get { return _fjh; }
            set { _fjh = value; }
        }

        private string _path;

        public string PATH
        {
            get { return _path; }
            set { _path = value; }
        }

        private string _qssj;

        public string QSSJ
        {
            get { return _qssj; }
            set { _qssj = value; }
        }

        private string _cxpl;

        public string CXPL
        {
            get { return _cxpl; }
            set { _cxpl = value; }
        }

        private string _byzd1;

        public string BYZD1
        {
            get { return _byzd1; }
            set { _byzd1 = value; }
        }

        private string _byzd2;

        public string BYZD2
        {
            get { return _byzd2; }
            set { _byzd2 = value; }
        }

        private string _byzd3;

        public string BYZD3
        {
            get { return _byzd3; }
            set { _byzd3 = value; }
        }
    }
}
