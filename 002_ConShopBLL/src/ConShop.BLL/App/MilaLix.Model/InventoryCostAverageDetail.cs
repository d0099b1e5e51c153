/*
 * Holds one stock row for an inventory id and batch, with in and out quantities, unit cost, dates,
 * notes and an expiryalarm integer. Dates that are never set stay at DateTime.MinValue.
 */
using System;
using System.Web;

namespace MilaLix.Model
{
    public class InventoryCostAverageDetail
    {
        public int stockid { get; set; }
        public int inventoryid { get; set; }
        public string batchid { get; set; }
        public decimal inqty { get; set; }
        public decimal outqty { get; set; }
        public decimal unitcost { get; set; }
        public DateTime stockdate { get; set; }
        public string notes { get; set; }
        public DateTime expirydate { get; set; }
        public int expiryalarm { get; set; }
    }
}
