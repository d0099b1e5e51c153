namespace MILALIX
{
    public partial class WhatsappIntegration
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button btnApiKey;
        protected global::System.Web.UI.WebControls.TextBox txtSearch;
        protected global::System.Web.UI.WebControls.ListBox lstContacts;
        protected global::System.Web.UI.WebControls.ListBox lstTemplates;
        protected global::System.Web.UI.WebControls.Button btnUseTemplate;
        protected global::System.Web.UI.WebControls.Label lblChatTitle;
        protected global::System.Web.UI.WebControls.Repeater rptMessages;
        protected global::System.Web.UI.WebControls.TextBox txtMessage;
        protected global::System.Web.UI.WebControls.Button btnSend;
        protected global::System.Web.UI.WebControls.Label lblDetails;
        protected global::System.Web.UI.WebControls.Literal litLogs;
    }
}
