/*
 * Carries one record as an integer ID, two DateTime values and nineteen strings, each a get/set
 * property over its own private field with no validation or conversion. The inherited Clone gives
 * a memberwise copy. All fields are value types or immutable strings, so editing the copy leaves
 * the original untouched.
 */
using System;

namespace InvoiceSync.Application.DataObjects
{
    public class CopyFileDataObject : BaseDataObject
    {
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
        private string _fpzl;

        public string FPZL
        {
            get { return _fpzl; }
            set { _fpzl = value; }
        }
        /// <summary>
        /// Typed as string, so the setter accepts any text including null, and no fixed set of
        /// values is enforced here.
        /// </summary>
        private string _isfinished;

        public string ISFINISHED
        {
            get { return _isfinished; }
            set { _isfinished = value; }
        }
        /// <summary>
        /// DateTime is a value type, so until set this holds default(DateTime), that is
        /// DateTime.MinValue, rather than null; an unset value cannot be told apart from that
        /// minimum.
        /// </summary>
        private DateTime _operatedate;

        public DateTime OPERATEDATE
        {
            get { return _operatedate; }
            set { _operatedate = value; }
        }
        private string _xfbz;

        public string XFBZ
        {
            get { return _xfbz; }
            set { _xfbz = value; }
        }
        private string _zfbz;

        public string ZFBZ
        {
            get { return _zfbz; }
            set { _zfbz = value; }
        }
        /// <summary>
        /// Stored as a string rather than a numeric type, so no parsing, range or format check
        /// happens on set, and any arithmetic needs a conversion by the caller.
        /// </summary>
        private string _hjse;

        public string HJSE
        {
            get { return _hjse; }
            set { _hjse = value; }
        }
        private string _fpdm;

        public string FPDM
        {
            get { return _fpdm; }
            set { _fpdm = value; }
        }
        private string _fphm;

        public string FPHM
        {
            get { return _fphm; }
            set { _fphm = value; }
        }
        /// <summary>
        /// Like OPERATEDATE, this is never null and reads as DateTime.MinValue when not set.
        /// </summary>
        private DateTime _kprq;

        public DateTime KPRQ
        {
            get { return _kprq; }
            set { _kprq = value; }
        }
        /// <summary>
        /// Also a string, like HJSE, with no numeric check on set.
        /// </summary>
        private string _hjje;

        public string HJJE
        {
            get { return _hjje; }
            set { _hjje = value; }
        }
        /// <summary>
        /// Independent of FILEPATH and FILENAME below; setting one never updates the others.
        /// </summary>
        private string _fppath;

        public string FPPath
        {
            get { return _fppath; }
            set { _fppath = value; }
        }
        private string _fjh;

        public string FJH
        {
            get { return _fjh; }
            set { _fjh = value; }
        }
        private string _filename;

        public string FILENAME
        {
            get { return _filename; }
            set { _filename = value; }
        }
        private string _filepath;

        public string FILEPATH
        {
            get { return _filepath; }
            set { _filepath = value; }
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
        private string _byzd4;

        public string BYZD4
        {
            get { return _byzd4; }
            set { _byzd4 = value; }
        }
        private string _byzd5;

        public string BYZD5
        {
            get { return _byzd5; }
            set { _byzd5 = value; }
        }
        private string _byzd6;

        public string BYZD6
        {
            get { return _byzd6; }
            set { _byzd6 = value; }
        }
    }
}
