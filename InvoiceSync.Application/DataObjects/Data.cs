/*
 * Holds a string payload together with a dataDescription of three string settings (zipCode,
 * encryptCode and codeType) that travel with it; both classes are plain get/set wrappers over
 * private fields.
 */
using System;
using System.Xml.Serialization;

namespace InvoiceSync.Application.DataObjects
{
    /// <summary>
    /// With no XML attributes, XmlSerializer would name elements after these lower-case property
    /// names, so renaming a property changes the serialized form.
    /// </summary>
    [Serializable]
    public class Data
    {
        private string _content;
        private dataDescription _dataDescription;
        public string content
        {
            get { return _content; }
            set { _content = value;}
        }
        public dataDescription dataDescription
        {
            get { return _dataDescription; }
            set { _dataDescription = value; }
        }
    }

    [Serializable]
    public class dataDescription
    {
        private string _zipCode;
        private string _encryptCode;
        private string _codeType;
        public string zipCode
        {
            get { return _zipCode; }
            set { _zipCode = value; }
        }
        public string encryptCode
        {
            get { return _encryptCode; }
            set { _encryptCode = value; }
        }
        public string codeType
        {
            get { return _codeType; }
            set { _codeType = value; }
        }
    }
}
