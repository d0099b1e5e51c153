/*
 * Holds one membership record: a numeric MembershipID, MID, name, cashback rate as a double, LpID,
 * PeID, registration date and notes.
 */
using System;

namespace MilaLix.Model
{
    public class imembershipModel
    {
        public int MembershipID { get; set; }
        public string MID { get; set; }
        public string MembershipName { get; set; }
        public double CashBackRate { get; set; }
        public string LpID { get; set; }
        public int PeID { get; set; }

        public DateTime RegistrationDate { get; set; }
        public string Notes { get; set; }
    }
}
