/*
 * Holds one XML response whose root element is RESPONSE_DJDSQYXX as fifteen string properties,
 * each a plain get/set over a private field of the same name with a leading underscore. It derives
 * from BaseDataObject, so an instance can serve as the clone template in
 * EntityToDataObject.ConvertEntityToDataObjectList, where AutoMapper fills it from an entity by
 * matching property names.
 */
using System;
using System.Xml.Serialization;

namespace InvoiceSync.Application.DataObjects
{
    [Serializable]
    [XmlRoot("RESPONSE_DJDSQYXX")]
    public class DownloadDJDSQYXX:BaseDataObject
    {
        /// <summary>
        /// All values stay strings, so no codes or numbers are parsed or checked here; an element
        /// missing from the XML leaves its field null.
        /// </summary>
        private String _DSPTBM;
        private String _NSRSBH;
        private String _NSRDZDAH;
        private String _NSRMC;
        private String _HYDM;
        private String _HYMC;
        private String _NSRZT;
        private String _DJZCLX;
        private String _ZGSWRYDM;
        private String _FDDBR;
        private String _BSRMC;
        private String _SWDJBLX_DM;
        private String _SWJG_DM;
        private String _SCJYDZ;
        private String _KPZT;


        /// <summary>
        /// The property names, not the field names, set the XML element names and the names
        /// AutoMapper matches, so their spelling and case must stay as they are.
        /// </summary>
        public String DSPTBM
        {
            get { return _DSPTBM; }
            set { _DSPTBM = value; }
        }
        public String NSRSBH
        {
            get { return _NSRSBH; }
            set { _NSRSBH = value; }
        }
        public String NSRDZDAH
        {
            get { return _NSRDZDAH; }
            set { _NSRDZDAH = value; }
        }
        public String NSRMC
        {
            get { return _NSRMC; }
            set { _NSRMC = value; }
        }
        public String HYDM
        {
            get { return _HYDM; }
            set { _HYDM = value; }
        }
        public String HYMC
        {
            get { return _HYMC; }
            set { _HYMC = value; }
        }
        public String NSRZT
        {
            get { return _NSRZT; }
            set { _NSRZT = value; }
        }
        public String DJZCLX
        {
            get { return _DJZCLX; }
            set { _DJZCLX = value; }
        }
        public String ZGSWRYDM
        {
            get { return _ZGSWRYDM; }
            set { _ZGSWRYDM = value; }
        }
        public String FDDBR
        {
            get { return _FDDBR; }
            set { _FDDBR = value; }
        }
        public String BSRMC
        {
            get { return _BSRMC; }
            set { _BSRMC = value; }
        }
        public String SWDJBLX_DM
        {
            get { return _SWDJBLX_DM; }
            set { _SWDJBLX_DM = value; }
        }
        public String SWJG_DM
        {
            get { return _SWJG_DM; }
            set { _SWJG_DM = value; }
        }
        public String SCJYDZ
        {
            get { return _SCJYDZ; }
            set { _SCJYDZ = value; }
        }
        public String KPZT
        {
            get { return _KPZT; }
            set { _KPZT = value; }
        }
    }
}
