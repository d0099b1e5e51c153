/*
 * This is a variant of the CXeroItemSummary body with its own V2 type names. It adds a Date and
 * drops ItemCode, DiscountRate and TaxType from lines, so each line is just a description,
 * quantity, unit amount and account code.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace MilaLix.Model
{
    public class CXeroItemSummaryV2
    {
        public class ContactSV2
        {
            public string ContactID { get; set; }
        }
        public class LineItemV2
        {
            public string Description { get; set; }
            public int Quantity { get; set; }
            public double UnitAmount { get; set; }
            public string AccountCode { get; set; }
        }

        public class RootvalV2
        {
            public string Type { get; set; }
            public string InvoiceNumber { get; set; }
            public string Date { get; set; }
            public string DueDate { get; set; }
            public string LineAmountTypes { get; set; }
            public string Status { get; set; }
            public ContactSV2 Contact { get; set; }
            public List<LineItemV2> LineItems { get; set; }
        }
    }
}
