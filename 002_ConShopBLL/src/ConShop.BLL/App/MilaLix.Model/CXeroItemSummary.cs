/*
 * These classes build an invoice body. Rootval holds the type, number, due date, line amount mode
 * and status, and names the Contact only by ContactID. Each LineItem adds an item code, discount,
 * account code and tax type to its description and amounts.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace MilaLix.Model
{
    public class CXeroItemSummary
    {
        public class ContactS
        {
            public string ContactID { get; set; }
        }
        public class LineItem
        {
            public string ItemCode { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Quantity and DiscountRate are ints, so values such as 1.5 units or a 12.5 rate
            /// cannot be held.
            /// </summary>
            public int Quantity { get; set; }
            public double UnitAmount { get; set; }
            public int DiscountRate { get; set; }
            public string AccountCode { get; set; }
            public string TaxType { get; set; }
        }

        public class Rootval
        {
            public string Type { get; set; }
            public string InvoiceNumber { get; set; }
            public string DueDate { get; set; }
            public string LineAmountTypes { get; set; }
            public string Status { get; set; }
            public ContactS Contact { get; set; }
            public List<LineItem> LineItems { get; set; }
        }
    }
}
