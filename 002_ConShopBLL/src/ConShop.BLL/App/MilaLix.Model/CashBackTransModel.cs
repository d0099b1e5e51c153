/*
 * Holds one cashback transaction row, keyed by CBID, with its amount, rate, business date and
 * branch. TransType and TransStatus are integer codes that this class does not define.
 */
using System;
using System.Web;

namespace MilaLix.Model
{
    public class CashBackTransModel
    {
        public string CBID { get; set; }
        public string CID { get; set; }
        public string Mobile { get; set; }
        public string TransID { get; set; }
        public int TransType { get; set; }
        public double Amount { get; set; }
        public double CashBackRate { get; set; }
        public DateTime BusinessDate { get; set; }
        public int TransStatus { get; set; }
        public int BranchID { get; set; }
        public string Notes { get; set; }
    }
}
