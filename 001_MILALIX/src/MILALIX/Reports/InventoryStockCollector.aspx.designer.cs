namespace MILALIX
{
    public partial class InventoryStockCollector
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl tb1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl tb2;
        protected global::System.Web.UI.WebControls.TextBox txtBarcodesearch;
        protected global::System.Web.UI.WebControls.TextBox txtDesc;
        protected global::System.Web.UI.WebControls.TextBox txtOnHand;
        protected global::System.Web.UI.WebControls.TextBox txtCheckqty;
        protected global::System.Web.UI.WebControls.TextBox hdnfldInventoryId;
        protected global::System.Web.UI.WebControls.TextBox txtSTCNo;
        protected global::System.Web.UI.WebControls.Label lblStockCheckNo;
        protected global::System.Web.UI.WebControls.TextBox txtSTCID;
        protected global::System.Web.UI.WebControls.TextBox txtUOM;
        protected global::System.Web.UI.WebControls.Button btnAddToCheckList;
        protected global::System.Web.UI.WebControls.GridView grdStockCheck;
        protected global::System.Web.UI.WebControls.Button btnVoid;
        protected global::System.Web.UI.WebControls.Button btnCheckListSave;
        protected global::System.Web.UI.WebControls.Button btnConfirm;
        protected global::System.Web.UI.WebControls.Button btnClearSess;
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.TextBox txtStkchkSearch;
        protected global::System.Web.UI.WebControls.Button btnStockCheckSearch;
        protected global::System.Web.UI.WebControls.GridView grdChkList;
    }
}
