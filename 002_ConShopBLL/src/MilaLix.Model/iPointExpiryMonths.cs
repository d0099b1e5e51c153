/*
 * Pairs an id with a month count; both default to zero.
 */
namespace MilaLix.Model
{
    public class iPointExpiryMonths
    {
        public int PeId { get; set; }
        public int PeMonths { get; set; }
        public iPointExpiryMonths()
        {
        }
    }
}
