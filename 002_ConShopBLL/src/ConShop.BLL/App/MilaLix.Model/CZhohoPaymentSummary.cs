/*
 * Builds a payment body with the customer, mode, total amount, date, reference and bank charges.
 * Its invoices list spreads the payment across invoices by invoice_id and amount_applied; for
 * example, 100 split as 60 and 40.
 */
using System.Collections.Generic;
using System.Web;

namespace MilaLix.Model
{
    public class CZhohoPaymentSummary
    {
        public class Invoice
        {
            public string invoice_id { get; set; }
            public double amount_applied { get; set; }
        }

        public class RootValP
        {
            public string customer_id { get; set; }
            public string payment_mode { get; set; }
            public double amount { get; set; }
            public string date { get; set; }
            public string reference_number { get; set; }
            public List<Invoice> invoices { get; set; }
            public double bank_charges { get; set; }
        }

    }
}
