/*
 * These classes build a request body for recording a payment. Root names the customer, the payment
 * method and the total, and each Line applies an Amount to transactions identified by TxnId and
 * TxnType. TotalAmt and the line amounts are separate fields, so the caller keeps them consistent:
 * for example, a TotalAmt of 150 over lines of 100 and 50.
 */
using System.Collections.Generic;
using System.Web;
namespace MilaLix.Model
{
    public class CQuickbookCreatePayment
    {
        public class CustomerRef
        {
            public string value { get; set; }
        }

        public class Line
        {
            public double Amount { get; set; }
            public List<LinkedTxn> LinkedTxn { get; set; }
        }

        public class LinkedTxn
        {
            public string TxnId { get; set; }
            public string TxnType { get; set; }
        }

        public class PaymentMethodRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class Root
        {
            public CustomerRef CustomerRef { get; set; }
            public double TotalAmt { get; set; }
            public PaymentMethodRef PaymentMethodRef { get; set; }
            public List<Line> Line { get; set; }
        }
    }
}
