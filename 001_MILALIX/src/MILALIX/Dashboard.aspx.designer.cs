namespace MILALIX
{
    public partial class Dashboard
    {
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;

        protected global::System.Web.UI.WebControls.DataList dtDashboardList;

        protected global::System.Web.UI.WebControls.Literal lt;
    }
}
