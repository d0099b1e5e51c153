namespace MILALIX
{
    public partial class StockAdjust
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.TextBox txtBarcode;
        protected global::System.Web.UI.WebControls.Label lblDescription;
        protected global::System.Web.UI.WebControls.Label lblOnHand;
        protected global::System.Web.UI.WebControls.TextBox txtAdjustqty;
        protected global::System.Web.UI.WebControls.HiddenField hdInventoryid;
        protected global::System.Web.UI.WebControls.Button btnStockAdjust;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Label lblGreeting;
    }
}
