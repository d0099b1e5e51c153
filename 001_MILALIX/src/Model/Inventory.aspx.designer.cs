namespace MILALIX
{
    public partial class Inventory
    {
        protected global::System.Web.UI.UpdatePanel UpdatePaneInventoryAdjust;
        protected global::System.Web.UI.WebControls.Button btnExcel;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.Label lblAdjustPendingText;
        protected global::System.Web.UI.WebControls.GridView GrdInvAdjView;
        protected global::System.Web.UI.WebControls.Button btnAdjustStockSubmit;
        protected global::System.Web.UI.WebControls.DropDownList cmbSearch;
        protected global::System.Web.UI.WebControls.TextBox txtSearchVal;
        protected global::System.Web.UI.WebControls.CheckBox chkActiveonly;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.GridView grdInventoryView;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
        protected global::System.Web.UI.UpdatePanel upanelx;
    }
}
