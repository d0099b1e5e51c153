/*
 * Property bag with no logic that holds an inventory ID with quantity and amount pairs for the P,
 * Cut and retail figures, plus a unit cost.
 */
using System.Web;

namespace MILALIX.App_Code.CLS_PL
{
    public class PLINVENTORYCOSTAVERAGE
    {
        public int InventoryID { get; set; }
        public decimal PQuantity { get; set; }
        public decimal PAmount { get; set; }
        public decimal CutQuantity { get; set; }
        public decimal CutAmount { get; set; }
        public decimal UnitCost { get; set; }

        public decimal RetailQty { get; set; }
        public decimal RetailAmount { get; set; }

    }
}
