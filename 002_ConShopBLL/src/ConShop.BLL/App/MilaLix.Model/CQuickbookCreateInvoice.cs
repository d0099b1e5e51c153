/*
 * These classes build a request body for creating an invoice. Rootval holds the customer, date,
 * note, tax mode and total, and lists Line entries. Each Line has an Amount and a DetailType
 * string, plus room for either a SalesItemLineDetail (item, quantity, unit price, tax code) or a
 * DiscountLineDetail.
 */
using System.Collections.Generic;
using System.Web;
namespace MilaLix.Model
{
    public class CQuickbookCreateInvoice
    {
        public class CustomerRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class DiscountAccountRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class DiscountLineDetail
        {
            public bool PercentBased { get; set; }
            /// <summary>
            /// This is an int, so a 7.5 percent discount cannot be held and must be rounded to 7 or
            /// 8 first.
            /// </summary>
            public int DiscountPercent { get; set; }
            public DiscountAccountRef DiscountAccountRef { get; set; }
        }

        public class ItemRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class Line
        {

            /// <summary>
            /// Nothing here ties DetailType to the detail object that is filled in, so the caller
            /// keeps them consistent. Under default Json.NET settings, the unset detail is written
            /// as null.
            /// </summary>
            public string DetailType { get; set; }
            public double Amount { get; set; }
            public SalesItemLineDetail SalesItemLineDetail { get; set; }
            public DiscountLineDetail DiscountLineDetail { get; set; }
        }

        public class Rootval
        {
            public List<Line> Line { get; set; }
            public CustomerRef CustomerRef { get; set; }
            /// <summary>
            /// The date is plain text, so its format is whatever the caller writes.
            /// </summary>
            public string TxnDate { get; set; }
            public string PrivateNote { get; set; }
            public string GlobalTaxCalculation { get; set; }
            public double TotalAmt { get; set; }
        }

        public class SalesItemLineDetail
        {
            public ItemRef ItemRef { get; set; }
            /// <summary>
            /// Quantity is an integer here, unlike the double Qty in CQuickbookItemSummary.
            /// </summary>
            public int Qty { get; set; }
            public double UnitPrice { get; set; }
            public TaxCodeRef TaxCodeRef { get; set; }
        }

        public class TaxCodeRef
        {
            public string value { get; set; }
        }
    }
}
