namespace MILALIX
{

    public partial class ReturnStockTransfer
    {

        protected global::System.Web.UI.UpdatePanel UpdatePanel3;

        protected global::System.Web.UI.WebControls.Label cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox txtReturnNo;

        protected global::System.Web.UI.WebControls.TextBox txtFBranch;

        protected global::System.Web.UI.WebControls.TextBox txtRefNo;

        protected global::System.Web.UI.WebControls.TextBox txtRetrunDate;

        protected global::System.Web.UI.WebControls.TextBox txtConfirm;

        protected global::System.Web.UI.WebControls.TextBox txtReturnStatus;

        protected global::System.Web.UI.WebControls.TextBox txtNotes;

        protected global::System.Web.UI.WebControls.GridView GrdReturnItems;

        protected global::System.Web.UI.WebControls.Button btnConfirmReturn;
    }
}
