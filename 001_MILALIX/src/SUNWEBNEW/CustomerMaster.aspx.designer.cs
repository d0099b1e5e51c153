namespace MILALIX
{

    public partial class CustomerMaster
    {
        protected global::System.Web.UI.WebControls.Button btnExcel;

        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.TextBox txtCustNo;

        protected global::System.Web.UI.WebControls.HiddenField hidCustomerID;

        protected global::System.Web.UI.WebControls.TextBox txtCustomerName;

        protected global::System.Web.UI.WebControls.TextBox txtBirthDate;

        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;

        protected global::System.Web.UI.WebControls.TextBox txtMobileNo;

        protected global::System.Web.UI.WebControls.TextBox txtEmail;

        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected global::System.Web.UI.WebControls.DropDownList cmbSearch;

        protected global::System.Web.UI.WebControls.TextBox txtSearchVal;

        protected global::System.Web.UI.WebControls.Button btnSearchbyVal;

        protected global::System.Web.UI.WebControls.Label lblSearchResult;

        protected global::System.Web.UI.WebControls.Panel Panel8;

        protected global::System.Web.UI.WebControls.GridView grdCustomerMaster;

        protected global::System.Web.UI.WebControls.Label lblGreeting;
    }
}
