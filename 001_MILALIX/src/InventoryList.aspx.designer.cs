#pragma warning disable 1591

namespace MILALIX {
    
    
    public partial class InventoryListReport {
        protected global::System.Web.UI.WebControls.Button btnExcel;
        
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        
        protected global::System.Web.UI.WebControls.Label Label2;
        
        protected global::System.Web.UI.WebControls.DropDownList cmbInventory;
        
        protected global::System.Web.UI.WebControls.Label lblCategory;
        
        protected global::System.Web.UI.WebControls.DropDownList cmbCategory;
        
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        
        protected global::System.Web.UI.WebControls.Button btnGenerateRpt;
        
        protected global::System.Web.UI.WebControls.Label lblGreeting;
        
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idGenReport;
        
        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;
        
        protected global::System.Web.UI.WebControls.Panel Panel8;
        
        protected global::System.Web.UI.WebControls.GridView gvInventoryList;
        
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
