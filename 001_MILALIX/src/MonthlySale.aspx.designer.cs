namespace MILALIX
{
    public partial class MonthlySale
    {
        protected global::System.Web.UI.WebControls.TextBox txtFromDt;

        protected global::System.Web.UI.WebControls.TextBox txtToDt;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idGenReport;

        protected global::System.Web.UI.WebControls.Button btnGenerate;

        protected global::System.Web.UI.WebControls.Button btnExcel;

        protected global::System.Web.UI.WebControls.Button btnMonthlycondiment;

        protected global::System.Web.UI.WebControls.Button btnProductExcel;

        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
