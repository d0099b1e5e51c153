namespace MILALIX
{
    public partial class Mine
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManag4455;

        protected global::System.Web.UI.WebControls.Label lblcurrenttime;

        protected global::System.Web.UI.WebControls.Label lblSessionUser;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    }
}
