namespace MILALIX
{
    public partial class GroupSale
    {
        protected global::System.Web.UI.WebControls.Button btnExcel;

        protected global::System.Web.UI.UpdatePanel updatepaneGroupSale;

        protected global::System.Web.UI.WebControls.TextBox txtFromDt;

        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;

        protected global::System.Web.UI.WebControls.TextBox txtToDt;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Button btnGenerate;

        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;

        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
