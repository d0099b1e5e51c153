namespace MILALIX
{
    public partial class CRMCustomerMaster
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customeridmsg;

        protected global::System.Web.UI.WebControls.TextBox txtDateRegistered;

        protected global::System.Web.UI.WebControls.TextBox txtDOB;

        protected global::System.Web.UI.WebControls.CheckBox chkPDPAStatus;

        protected global::System.Web.UI.WebControls.CheckBox chkActive;

        protected global::System.Web.UI.WebControls.CheckBox chkAllowAds;

        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Button btnDelete;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.DropDownList cmbMembershipType;

        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        protected global::System.Web.UI.WebControls.TextBox txtPassword;

        protected global::System.Web.UI.WebControls.TextBox txtCustomerName;

        protected global::System.Web.UI.WebControls.TextBox txtMobileNo;

        protected global::System.Web.UI.WebControls.TextBox txtEmail;

        protected global::System.Web.UI.WebControls.TextBox txtAddress;

        protected global::System.Web.UI.WebControls.TextBox txtPostalCode;

        protected global::System.Web.UI.WebControls.TextBox txtNotes;

        protected global::System.Web.UI.WebControls.TextBox txtPIN;

        protected global::System.Web.UI.WebControls.TextBox txtCID;

        protected global::System.Web.UI.WebControls.TextBox txtUserNameSearch;

        protected global::System.Web.UI.WebControls.GridView grdMember;

        protected global::System.Web.UI.WebControls.TextBox txtPointExpiryDate;

        protected global::System.Web.UI.WebControls.DropDownList cmbYearSelected;
    }
}
