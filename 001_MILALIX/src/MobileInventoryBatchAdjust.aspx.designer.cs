namespace MILALIX
{
    public partial class MobileInventoryBatchAdjust
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;

        protected global::System.Web.UI.WebControls.Label lblcurrentdb;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
    }
}
