/*
 * Holds one XML response whose root element is RESPONSE_DOWNLOAD_DSPTXX as nineteen string
 * properties over private fields. It derives from BaseDataObject so it can act as a clone template
 * for EntityToDataObject. Most properties share their field's name minus the underscore, but ZCZT,
 * ZCH and SZ_SWJG_DM sit over _ZT, _ZJH and _SZSWJGDM.
 */
using System;
using System.Xml.Serialization;

namespace InvoiceSync.Application.DataObjects
{
    [Serializable]
    [XmlRoot("RESPONSE_DOWNLOAD_DSPTXX")]
    public class DownloadDSPTXX : BaseDataObject
    {
        //平台编码
        private String _DSPTBM;
        //平台名称
        private String _DSPTMC;
        //平台域名(备案号)
        private String _ICP;
        //平台外网IP地址
        private String _DSPTIP;
        //网站域名
        private String _DSWZYM;
        //主备单位纳税人名称
        private String _ZBDWMC;
        //主备单位纳税人识别号
        private String _ZBDWSWDJZH;
        //单位地址
        private String _ZBDWDZ;
       //法人代表
        private String _FRDB;
        //法人代表证件号码
        private String _FRDBZJHM;
        //办理人名称
        private String _BLRMC;
        //办理人证件号码
        private String _BLRZJHM;
        //办理人固定电话
        private String _BLRGDDH;
        //办理人手机号码
        private String _BLRSJH;
        //办理人邮箱
        private String _BLRYX;
        //创建时间
        private String _ZCDSSJ;
        //接入厂商注册类型
        private String _ZT;
        //接入厂商注册号
        private String _ZJH;
        //所属税务机关代码
        private String _SZSWJGDM;






        /// <summary>
        /// XmlSerializer and AutoMapper both go by these property names, so the element names in
        /// the response are DSPTBM and its siblings, not the field names.
        /// </summary>
        public String DSPTBM
        {
            get { return _DSPTBM; }
            set { _DSPTBM = value; }
        }
        public String DSPTMC
        {
            get { return _DSPTMC; }
            set { _DSPTMC = value; }
        }
        public String ICP
        {
            get { return _ICP; }
            set { _ICP = value; }
        }
        public String DSPTIP
        {
            get { return _DSPTIP; }
            set { _DSPTIP = value; }
        }
        public String DSWZYM
        {
            get { return _DSWZYM; }
            set { _DSWZYM = value; }
        }
        public String ZBDWMC
        {
            get { return _ZBDWMC; }
            set { _ZBDWMC = value; }
        }
        public String ZBDWSWDJZH
        {
            get { return _ZBDWSWDJZH; }
            set { _ZBDWSWDJZH = value; }
        }
        public String ZBDWDZ
        {
            get { return _ZBDWDZ; }
            set { _ZBDWDZ = value; }
        }
        public String FRDB
        {
            get { return _FRDB; }
            set { _FRDB = value; }
        }
        public String FRDBZJHM
        {
            get { return _FRDBZJHM; }
            set { _FRDBZJHM = value; }
        }
        public String BLRMC
        {
            get { return _BLRMC; }
            set { _BLRMC = value; }
        }
        public String BLRZJHM
        {
            get { return _BLRZJHM; }
            set { _BLRZJHM = value; }
        }
        public String BLRGDDH
        {
            get { return _BLRGDDH; }
            set { _BLRGDDH = value; }
        }
        public String BLRSJH
        {
            get { return _BLRSJH; }
            set { _BLRSJH = value; }
        }
        public String BLRYX
        {
            get { return _BLRYX; }
            set { _BLRYX = value; }
        }
        /// <summary>
        /// Kept as text, so whatever form the response uses for this time value passes through
        /// unparsed.
        /// </summary>
        public String ZCDSSJ
        {
            get { return _ZCDSSJ; }
            set { _ZCDSSJ = value; }
        }
        /// <summary>
        /// Serialized and mapped as ZCZT although the field is _ZT; renaming the property alone
        /// changes which XML element fills this value.
        /// </summary>
        public String ZCZT
        {
            get { return _ZT; }
            set { _ZT = value; }
        }
        /// <summary>
        /// Likewise, the ZCH element lands in _ZJH.
        /// </summary>
        public String ZCH
        {
            get { return _ZJH; }
            set { _ZJH = value; }
        }
        /// <summary>
        /// The underscore in SZ_SWJG_DM is part of the element name, while the field drops it.
        /// </summary>
        public String SZ_SWJG_DM
        {
            get { return _SZSWJGDM; }
            set { _SZSWJGDM = value; }
        }
    }
}
