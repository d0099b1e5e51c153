/*
 * Holds a cid with its current points as a double, a PointExpiryOn date and a dbName.
 */
using System;

namespace MilaLix.Model
{
    public class ICurrentPoints
    {
        public string cid { get; set; }
        public double currentPoints { get; set; }
        public DateTime PointExpiryOn { get; set; }
        public string dbName { get; set; }
    }
}
