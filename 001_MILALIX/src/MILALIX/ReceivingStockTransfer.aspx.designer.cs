namespace MILALIX
{
    public partial class ReceivingStockTransfer
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches1;

        protected global::System.Web.UI.WebControls.Label cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.TextBox txtRefNo;

        protected global::System.Web.UI.WebControls.TextBox txtTransDate;

        protected global::System.Web.UI.WebControls.TextBox txtFBranch;

        protected global::System.Web.UI.WebControls.TextBox txtSendDate;

        protected global::System.Web.UI.WebControls.TextBox txtConfirm;

        protected global::System.Web.UI.WebControls.TextBox txtConfirmStatus;

        protected global::System.Web.UI.WebControls.TextBox txtNotes;

        protected global::System.Web.UI.WebControls.TextBox txtUser;

        protected global::System.Web.UI.WebControls.GridView grdReceiveDetails;

        protected global::System.Web.UI.WebControls.Button btnReturn;

        protected global::System.Web.UI.WebControls.Button btnReceive;
    }
}
