/*
 * Carries one loyalty points transaction record as settable properties, with no logic; point
 * values are doubles while Amount and LPRate are decimals.
 */
using System;

namespace MilaLix.Model
{
    public class LoyaltyPointsDetailsTransactionModel
    {
        public int ID { get; set; }
        public string LpID { get; set; }
        public string TransID { get; set; }
        public string TransNo { get; set; }
        public string BranchName { get; set; }
        public string CID { get; set; }
        public decimal Amount { get; set; }
        public double Points { get; set; }
        public double RDPoints { get; set; }
        public double CurrentPoint { get; set; }
        public decimal LPRate { get; set; }
        public DateTime TransDate { get; set; }
        public DateTime DateofExpiry { get; set; }
        public string CashierID { get; set; }
        /// <summary>
        /// A plain int; this class gives its values no meaning.
        /// </summary>
        public int TransStatus { get; set; }
    }
}
