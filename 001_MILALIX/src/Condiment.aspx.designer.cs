namespace MILALIX
{
    public partial class Condiment
    {
        protected global::System.Web.UI.UpdatePanel upPanel;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liCondiment;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aCondiment;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liCondimentGroupID;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aCondimentGroupID;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liCondimentLinked;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aCondimentLinked;
        protected global::System.Web.UI.WebControls.Panel hCondiment;
        protected global::System.Web.UI.WebControls.TextBox txtCondimentID;
        protected global::System.Web.UI.WebControls.TextBox txtCondimentname;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.DropDownList dpGroupCondiment;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Panel hCondimentGroup;
        protected global::System.Web.UI.WebControls.TextBox txtGCondimentID;
        protected global::System.Web.UI.WebControls.TextBox txtGCondimentName;
        protected global::System.Web.UI.WebControls.Button btnSaveGCondiment;
        protected global::System.Web.UI.WebControls.Panel hCondimentLinked;
        protected global::System.Web.UI.WebControls.TextBox txtLGCondimentID;
        protected global::System.Web.UI.WebControls.TextBox txtLGCondimentName;
        protected global::System.Web.UI.WebControls.Panel Panel3;
        protected global::System.Web.UI.WebControls.GridView grdGCLinked;
        protected global::System.Web.UI.WebControls.Button btnViewLinked;
        protected global::System.Web.UI.WebControls.DropDownList cmbSearch;
        protected global::System.Web.UI.WebControls.Button btnApplySearch;
        protected global::System.Web.UI.WebControls.TextBox txtInput;
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.GridView grdCondimentList;
        protected global::System.Web.UI.WebControls.TextBox txtInputCondimentGroup;
        protected global::System.Web.UI.WebControls.Button btnApplySearchCndimentGroup;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView grdCondimentGroupList;
        protected global::System.Web.UI.WebControls.Label lblCondimentGroupHeader;
        protected global::System.Web.UI.WebControls.GridView grdLinked;
        protected global::System.Web.UI.WebControls.Button btnUpdateGCondiment;
    }
}
