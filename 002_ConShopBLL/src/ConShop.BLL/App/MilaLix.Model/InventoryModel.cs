/*
 * Carries a full item record to and from JSON. Each property is pinned by JsonProperty to the key
 * spelled as shown, including MaxiumLevel, so renaming in C# leaves the JSON unchanged. Only
 * InventoryID is nullable. Every other value-type field reads as 0 or DateTime.MinValue when its
 * key is absent, and Json.NET throws if the JSON holds null for one of them. Copying from
 * CsvDataModel needs care: its prices and OnHand are nullable but Price and Onhand here are not,
 * so nulls need a default first.
 */
using Newtonsoft.Json;
using System;

namespace MilaLix.Model
{
    public class InventoryModel
    {
        /// <summary>
        /// This is nullable, so a record with no id, or a null one, can still be read.
        /// </summary>
        [JsonProperty("InventoryID")]
        public int? InventoryID { get; set; }

        [JsonProperty("Barcode")]
        public string Barcode { get; set; }

        [JsonProperty("InventoryName")]
        public string InventoryName { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        /// <summary>
        /// This is not nullable here, although InventoryCategories.CategoryID is int?, so a null
        /// category id must be resolved before it is assigned.
        /// </summary>
        [JsonProperty("CategoryID")]
        public int CategoryID { get; set; }

        [JsonProperty("Class")]
        public int Class { get; set; }

        [JsonProperty("Unit")]
        public string Unit { get; set; }

        /// <summary>
        /// The four price tiers are decimals for exact arithmetic, while the stock levels below are
        /// doubles, so mixing the two needs a cast.
        /// </summary>
        [JsonProperty("Price")]
        public decimal Price { get; set; }

        [JsonProperty("Price2")]
        public decimal Price2 { get; set; }

        [JsonProperty("Price3")]
        public decimal Price3 { get; set; }

        [JsonProperty("Price4")]
        public decimal Price4 { get; set; }

        /// <summary>
        /// Onhand and the three level fields are doubles, so fractional stock such as 2.5 can be
        /// represented.
        /// </summary>
        [JsonProperty("Onhand")]
        public double Onhand { get; set; }

        [JsonProperty("ReorderLevel")]
        public double ReorderLevel { get; set; }

        [JsonProperty("MaxiumLevel")]
        public double MaxiumLevel { get; set; }

        [JsonProperty("SafetyLevel")]
        public double SafetyLevel { get; set; }

        [JsonProperty("DateCreated")]
        public DateTime DateCreated { get; set; }

        [JsonProperty("Group1")]
        public string Group1 { get; set; }

        [JsonProperty("Group2")]
        public string Group2 { get; set; }

        [JsonProperty("Group3")]
        public string Group3 { get; set; }

        [JsonProperty("Group4")]
        public string Group4 { get; set; }

        [JsonProperty("Group5")]
        public string Group5 { get; set; }

        /// <summary>
        /// NoPriceShift and the other int switches that follow hold codes whose values this class
        /// does not define.
        /// </summary>
        [JsonProperty("NoPriceShift")]
        public int NoPriceShift { get; set; }

        [JsonProperty("Active")]
        public int Active { get; set; }

        [JsonProperty("Updated")]
        public int Updated { get; set; }

        [JsonProperty("Photograph")]
        public string Photograph { get; set; }

        [JsonProperty("Notes")]
        public string Notes { get; set; }

        [JsonProperty("BranchUpdated")]
        public int BranchUpdated { get; set; }

        [JsonProperty("StockCode")]
        public string StockCode { get; set; }

        [JsonProperty("Flag1")]
        public string Flag1 { get; set; }

        [JsonProperty("Flag2")]
        public string Flag2 { get; set; }

        [JsonProperty("PriceShiftId")]
        public int PriceShiftId { get; set; }

        [JsonProperty("AllowDecimalValue")]
        public int AllowDecimalValue { get; set; }

        [JsonProperty("PackageType")]
        public int PackageType { get; set; }

        [JsonProperty("PackageValue")]
        public double PackageValue { get; set; }

        [JsonProperty("PackageDiscount")]
        public double PackageDiscount { get; set; }

        [JsonProperty("Serialized")]
        public int Serialized { get; set; }

        /// <summary>
        /// Percentage commissions are doubles and fixed commission amounts are decimals, so working
        /// out a total commission needs an explicit conversion between them.
        /// </summary>
        [JsonProperty("CommissionPercent1")]
        public double CommissionPercent1 { get; set; }

        [JsonProperty("CommissionPercent2")]
        public double CommissionPercent2 { get; set; }

        [JsonProperty("CommissionPercent3")]
        public double CommissionPercent3 { get; set; }

        [JsonProperty("CommissionAmount1")]
        public decimal CommissionAmount1 { get; set; }

        [JsonProperty("CommissionAmount2")]
        public decimal CommissionAmount2 { get; set; }

        /// <summary>
        /// The ERP codes and description are free strings, with no length limit enforced here.
        /// </summary>
        [JsonProperty("ERPItemCode1")]
        public string ERPItemCode1 { get; set; }

        [JsonProperty("ERPItemCode2")]
        public string ERPItemCode2 { get; set; }

        [JsonProperty("ERPItemDesc")]
        public string ERPItemDesc { get; set; }

        [JsonProperty("OutofStock")]
        public int OutofStock { get; set; }

        [JsonProperty("DynamicpriceID")]
        public int DynamicpriceID { get; set; }
    }
}
