namespace MILALIX
{
    public partial class TakeAwaySetting
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        protected global::System.Web.UI.WebControls.Label lblGreeting;
    }
}
