namespace MILALIX
{
    public partial class StockTransferReports
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
    }
}
