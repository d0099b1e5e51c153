/*
 * Empty public class with no state; its parameterless constructor does nothing.
 */
using System.Web;

namespace PMS.App_Code.CLS_PL
{
    public class PLCOMPANY
    {
        public PLCOMPANY()
        {
        }
    }
}
