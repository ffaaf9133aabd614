/*
 * Serializable container grouping one FPXX, a list of FP_WLXX and one FP_ZFXX; none is
 * initialized, so each starts null.
 */
using System;
using System.Collections.Generic;

namespace InvoiceSync.Application.DataObjects
{
    [Serializable]
    public class FPALLObject
    {
        private FPXX _fpxx;
        private List<FP_WLXX> _fp_wl_xx;
        private FP_ZFXX _fp_zf_xx;
        public FPXX FPXX { get => _fpxx; set => _fpxx = value; }
        public List<FP_WLXX> FP_WL_XX { get => _fp_wl_xx; set => _fp_wl_xx = value; }
        public FP_ZFXX FP_ZF_XX { get => _fp_zf_xx; set => _fp_zf_xx = value; }
    }
}
