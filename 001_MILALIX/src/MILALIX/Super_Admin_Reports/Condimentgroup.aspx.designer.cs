namespace MILALIX
{

    public partial class Condimentgroup
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liBasic;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aBasic;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liList;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aList;
        protected global::System.Web.UI.WebControls.Panel hBasic;
        protected global::System.Web.UI.WebControls.Label lblModifierControlID;
        protected global::System.Web.UI.WebControls.DropDownList cmbStep1;
        protected global::System.Web.UI.WebControls.DropDownList cmbLevel1;
        protected global::System.Web.UI.WebControls.DropDownList cmbLevel2;
        protected global::System.Web.UI.WebControls.DropDownList cmbLevel3;
        protected global::System.Web.UI.WebControls.DropDownList cmbLevel4;
        protected global::System.Web.UI.WebControls.DropDownList cmbLevel5;
        protected global::System.Web.UI.WebControls.Button btnStep1;
        protected global::System.Web.UI.WebControls.Button btnLevel1;
        protected global::System.Web.UI.WebControls.Button btnLevel2;
        protected global::System.Web.UI.WebControls.Button btnLevel3;
        protected global::System.Web.UI.WebControls.Button btnLevel4;
        protected global::System.Web.UI.WebControls.Button btnLevel5;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label lblStep1Barcode;
        protected global::System.Web.UI.WebControls.Label lblStep1Desc;
        protected global::System.Web.UI.WebControls.Label lblLevel1ID;
        protected global::System.Web.UI.WebControls.Label lblLevel1Desc;
        protected global::System.Web.UI.WebControls.Label lblLevel2ID;
        protected global::System.Web.UI.WebControls.Label lblLevel2Desc;
        protected global::System.Web.UI.WebControls.Label lblLevel3ID;
        protected global::System.Web.UI.WebControls.Label lblLevel3Desc;
        protected global::System.Web.UI.WebControls.Label lblLevel4ID;
        protected global::System.Web.UI.WebControls.Label lblLevel4Desc;
        protected global::System.Web.UI.WebControls.Label lblLevel5ID;
        protected global::System.Web.UI.WebControls.Label lblLevel5Desc;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtMinStep1;
        protected global::System.Web.UI.WebControls.TextBox txtMin1;
        protected global::System.Web.UI.WebControls.TextBox txtMin2;
        protected global::System.Web.UI.WebControls.TextBox txtMin3;
        protected global::System.Web.UI.WebControls.TextBox txtMin4;
        protected global::System.Web.UI.WebControls.TextBox txtMin5;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtMaxStep1;
        protected global::System.Web.UI.WebControls.TextBox txtMax1;
        protected global::System.Web.UI.WebControls.TextBox txtMax2;
        protected global::System.Web.UI.WebControls.TextBox txtMax3;
        protected global::System.Web.UI.WebControls.TextBox txtMax4;
        protected global::System.Web.UI.WebControls.TextBox txtMax5;
        protected global::System.Web.UI.WebControls.Button btnSaveModifier;
        protected global::System.Web.UI.WebControls.Label lblHeader;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView GrdLinkView;
        protected global::System.Web.UI.WebControls.Panel hList;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView grdModList;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.WebControls.Label lblGreeting;
    }
}
