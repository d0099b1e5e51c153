namespace MILALIX
{
    public partial class ReorderReport
    {
        protected global::System.Web.UI.WebControls.Button btnExcel;
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.DropDownList cmbSelectby;
        protected global::System.Web.UI.WebControls.TextBox txtID;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.Button btnApplySearch;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idSearch;
        protected global::System.Web.UI.WebControls.Label lblSearchResult;
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.GridView grv;
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl H1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label lblGreeting;
    }
}
