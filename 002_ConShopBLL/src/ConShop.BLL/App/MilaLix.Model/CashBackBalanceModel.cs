/*
 * Holds a CID and a mobile number with their cashback balance as a decimal.
 */
using System.Web;

namespace MilaLix.Model
{
    public class CashBackBalanceModel
    {
        public string CID { get; set; }
        public string Mobile { get; set; }
        public decimal CashBackBalance { get; set; }
    }
}
