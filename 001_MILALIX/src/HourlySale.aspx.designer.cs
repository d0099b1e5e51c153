namespace MILALIX
{
    public partial class HourlySale
    {
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Button btnGetReports;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idGenReport;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idHourly;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.Literal FCLiteral1;

        protected global::System.Web.UI.WebControls.Literal lt;
    }
}
