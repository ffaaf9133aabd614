/*
 * Serializable holder pairing one FP_KJ with a list of FP_KJMX; both start null until assigned
 * through their properties.
 */
using System;
using System.Collections.Generic;

namespace InvoiceSync.Application.DataObjects
{
    [Serializable]
    public class FPXX
    {
        private FP_KJ _fp_kj;
        private List<FP_KJMX> _fp_kj_mx;
        public FP_KJ FP_KJ { get => _fp_kj; set => _fp_kj = value; }
        public List<FP_KJMX> FP_KJ_MX { get => _fp_kj_mx; set => _fp_kj_mx = value; }
    }
}
