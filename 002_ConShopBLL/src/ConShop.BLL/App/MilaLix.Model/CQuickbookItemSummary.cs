/*
 * These classes build a simpler sales document than CQuickbookCreateInvoice. Rootval holds the
 * customer, date, note, total and Line entries, and each line has only a SalesItemLineDetail, with
 * no tax code and no discount detail.
 */
using System.Collections.Generic;
using System.Web;

namespace MilaLix.Model
{
    public class CQuickbookItemSummary
    {
        public class CustomerRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class ItemRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class Line
        {

            public string DetailType { get; set; }
            public double Amount { get; set; }
            public SalesItemLineDetail SalesItemLineDetail { get; set; }
        }

        public class Rootval
        {
            public List<Line> Line { get; set; }
            public CustomerRef CustomerRef { get; set; }
            public string TxnDate { get; set; }
            public string PrivateNote { get; set; }
            public double TotalAmt { get; set; }
        }

        public class SalesItemLineDetail
        {
            public ItemRef ItemRef { get; set; }
            /// <summary>
            /// Qty is a double here, so fractional quantities such as 2.5 are kept, unlike the int
            /// Qty in CQuickbookCreateInvoice.
            /// </summary>
            public double Qty { get; set; }
            public double UnitPrice { get; set; }
        }
    }
}
