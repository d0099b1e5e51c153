namespace MILALIX
{
    public partial class DetailstockReport
    {
        protected global::System.Web.UI.WebControls.Button btnExcel;
        protected global::System.Web.UI.UpdatePanel updatepanel174;
        protected global::System.Web.UI.WebControls.TextBox txtFromDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtToDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Label lblCategoryName;
        protected global::System.Web.UI.WebControls.DropDownList cmbCategoryname;
        protected global::System.Web.UI.WebControls.Label lblSearchBy;
        protected global::System.Web.UI.WebControls.DropDownList cmbSearchBy;
        protected global::System.Web.UI.WebControls.Label lblBarcode;
        protected global::System.Web.UI.WebControls.TextBox txtBarcode;
        protected global::System.Web.UI.WebControls.Label lblcurrentdb;
        protected global::System.Web.UI.WebControls.Button btnGenerate;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idGenReport;
        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
