/*
 * Builds a payment body that points to an invoice by InvoiceNumber and to an account by Code, with
 * the payment Date as text and the Amount as a double.
 */
using System.Web;

namespace MilaLix.Model
{
    public class CXeroPaymentSummary
    {
        public class AccountS
        {
            public string Code { get; set; }
        }

        public class InvoiceS
        {
            public string InvoiceNumber { get; set; }
        }

        public class RootPay
        {
            public InvoiceS Invoice { get; set; }
            public AccountS Account { get; set; }
            public string Date { get; set; }
            public double Amount { get; set; }
        }
    }
}
