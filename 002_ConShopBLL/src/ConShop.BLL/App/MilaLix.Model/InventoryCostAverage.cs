/*
 * Carries per-inventory cost averaging figures from JSON: purchase and cut quantities and amounts,
 * a unit cost, and a retail quantity and amount.
 */
using Newtonsoft.Json;

namespace MilaLix.Model
{
    public class InventoryCostAverage
    {
        [JsonProperty("InventoryID")]
        public int InventoryID { get; set; }

        [JsonProperty("PQuantity")]
        public decimal PQuantity { get; set; }

        [JsonProperty("PAmount")]
        public decimal PAmount { get; set; }

        [JsonProperty("CutQuantity")]
        public decimal CutQuantity { get; set; }

        [JsonProperty("CutAmount")]
        public decimal CutAmount { get; set; }

        [JsonProperty("UnitCost")]
        public decimal UnitCost { get; set; }

        /// <summary>
        /// RetailQTY is a double while the other figures are decimals, so combining them needs an
        /// explicit cast.
        /// </summary>
        [JsonProperty("RetailQTY")]
        public double RetailQTY { get; set; }

        [JsonProperty("RetailAmount")]
        public decimal RetailAmount { get; set; }
    }
}
