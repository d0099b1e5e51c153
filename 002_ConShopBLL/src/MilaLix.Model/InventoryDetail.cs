/*
 * Holds one inventory item's identity, category, quantity totals and a list of
 * InventoryCostAverageDetail entries as a plain data object with settable properties and no logic.
 */
using System.Collections.Generic;

namespace MilaLix.Model
{
    public class InventoryDetail
    {
        public int? inventoryid { get; set; }
        public string barcode { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int? categoryid { get; set; }
        public string category { get; set; }
        public double totalinqty { get; set; }
        public double totaloutqty { get; set; }
        /// <summary>
        /// Stored as given; nothing here derives it from totalinqty and totaloutqty.
        /// </summary>
        public double qoh { get; set; }
        public List<InventoryCostAverageDetail> icadetail { get; set; }
        public InventoryDetail()
        {
        }

        /// <summary>
        /// Copies every argument into the same-named property without checks, so null ids are kept
        /// as null, and the icadetail list is held by reference.
        /// </summary>
        public InventoryDetail(int? inventoryid, string barcode, string name, string description, int? categoryid, string category, double totalinqty, double totaloutqty, double qoh, List<InventoryCostAverageDetail> icadetail)
        {
            this.inventoryid = inventoryid;
            this.barcode = barcode;
            this.name = name;
            this.description = description;
            this.categoryid = categoryid;
            this.category = category;
            this.totalinqty = totalinqty;
            this.totaloutqty = totaloutqty;
            this.qoh = qoh;
            this.icadetail = icadetail;
        }
    }
}
