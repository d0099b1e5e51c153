namespace MILALIX
{
    public partial class InventoryPackage
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.TextBox txtPInvID;
        protected global::System.Web.UI.WebControls.TextBox txtPBarcode;
        protected global::System.Web.UI.WebControls.TextBox txtPInventoryName;
        protected global::System.Web.UI.WebControls.TextBox txtPDescription;
        protected global::System.Web.UI.WebControls.Label lblCurrentPackageAmount;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Panel Panel3;
        protected global::System.Web.UI.WebControls.GridView GrdPackagedItems;
        protected global::System.Web.UI.WebControls.Label lblAdjustPendingText;
        protected global::System.Web.UI.WebControls.Panel Panel4;
        protected global::System.Web.UI.WebControls.GridView GrdInvPIList;
        protected global::System.Web.UI.WebControls.Button btnAddPackageItem;
        protected global::System.Web.UI.WebControls.TextBox txtFinalPackagePrice;
        protected global::System.Web.UI.WebControls.Button btnSetPackagePrice;
        protected global::System.Web.UI.WebControls.DropDownList cmbSearch;
        protected global::System.Web.UI.WebControls.TextBox txtSearchVal;
        protected global::System.Web.UI.WebControls.CheckBox chkActiveonly;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnPackageSearchClear;
        protected global::System.Web.UI.WebControls.GridView grdInventory;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.DropDownList cmbPISearch;
        protected global::System.Web.UI.WebControls.TextBox txtPISearchVal;
        protected global::System.Web.UI.WebControls.CheckBox chkPIActiveonly;
        protected global::System.Web.UI.WebControls.Button btnPISearch;
        protected global::System.Web.UI.WebControls.Button btnSearchClear;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView grdPIInventoryView;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
