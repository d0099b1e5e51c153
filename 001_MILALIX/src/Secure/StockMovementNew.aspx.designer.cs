namespace MILALIX
{
    public partial class StockMovementNew
    {
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList cmbBasicSelection;
        protected global::System.Web.UI.WebControls.DropDownList cmbSubSelection;
        protected global::System.Web.UI.WebControls.TextBox txtSingleInventory;
        protected global::System.Web.UI.WebControls.HiddenField hidInven;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.DropDownList cmbInventoryClass;
        protected global::System.Web.UI.WebControls.DropDownList cmbActiveInactive;
        protected global::System.Web.UI.WebControls.Label lblcurrentdb;
        protected global::System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
        protected global::System.Web.UI.WebControls.CheckBox chkPurchaseInvoice;
        protected global::System.Web.UI.WebControls.CheckBox chkSalesInvoice;
        protected global::System.Web.UI.WebControls.CheckBox chkInventoryAdjust;
        protected global::System.Web.UI.WebControls.CheckBox chkRetailSale;
        protected global::System.Web.UI.WebControls.CheckBox chkReceiveStock;
        protected global::System.Web.UI.WebControls.CheckBox chk2InventoryadjustOut;
        protected global::System.Web.UI.WebControls.CheckBox chkSalesInvoiceReturn;
        protected global::System.Web.UI.WebControls.CheckBox chkTransferStock;
        protected global::System.Web.UI.WebControls.CheckBox chkStockCheck;
        protected global::System.Web.UI.WebControls.CheckBox chkPurchaseInvoiceReturn;
        protected global::System.Web.UI.WebControls.CheckBox chkReturnStock;
        protected global::System.Web.UI.WebControls.Button btnSaveReport;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idGenReport;
        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;
        protected global::System.Web.UI.WebControls.GridView grdStockMoment;
    }
}
