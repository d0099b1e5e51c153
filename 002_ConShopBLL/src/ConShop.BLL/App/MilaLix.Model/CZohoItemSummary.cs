/*
 * Builds an invoice body with a customer_id, reference, due date, status and line_items. Each
 * line's quantity is a double and its rate a decimal, so multiplying them needs an explicit cast.
 */
using System.Collections.Generic;
using System.Web;

namespace MilaLix.Model
{
    public class CZohoItemSummary
    {
        public class LineItem
        {
            public string name { get; set; }
            public double quantity { get; set; }
            public decimal rate { get; set; }
        }

        public class Rootval
        {
            public string customer_id { get; set; }
            public string reference_number { get; set; }
            public List<LineItem> line_items { get; set; }
            public string due_date { get; set; }
            public string status { get; set; }
        }
    }
}
