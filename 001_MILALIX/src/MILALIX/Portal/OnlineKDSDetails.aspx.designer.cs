namespace MILALIX
{
    public partial class OnlineKDSDetails
    {
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Label lblHTransNO;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.Label lblOrderDate;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.Label lblPaymentType;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.Label lblPaymentDate;
        protected global::System.Web.UI.WebControls.HiddenField hidTransid;
        protected global::System.Web.UI.WebControls.HiddenField hidUserid;
        protected global::System.Web.UI.WebControls.DataList dtOLOrderView;
        protected global::System.Web.UI.WebControls.Label lblQtyDL;
        protected global::System.Web.UI.WebControls.Label lblSubTotalDL;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label lblTQTY;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label lblSubtotal;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Label lblGST;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Label lblTOTAL;
        protected global::System.Web.UI.WebControls.Label lblCustomerName;
        protected global::System.Web.UI.WebControls.Label lblCustMobile;
        protected global::System.Web.UI.WebControls.Label lblAddress1;
        protected global::System.Web.UI.WebControls.Label lblAddress2;
        protected global::System.Web.UI.WebControls.Button btnCofirm;
        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}
