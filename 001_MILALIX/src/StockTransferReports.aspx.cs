/*
 * Page class that holds a start-date text box and calendar extender; its load handler leaves both
 * untouched.
 */
using System;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using System.Web.UI;

namespace MILALIX
{
    public partial class StockTransferReports : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
