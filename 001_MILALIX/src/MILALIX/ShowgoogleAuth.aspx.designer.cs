namespace MILALIX
{
    public partial class ShowgoogleAuth
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Image imgqrcode;

        protected global::System.Web.UI.WebControls.Label lblvalue;

        protected global::System.Web.UI.WebControls.Label lblSetupCode;

        protected global::System.Web.UI.WebControls.TextBox txtEnteredCode;

        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
