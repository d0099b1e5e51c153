/*
 * Runs the second login step by checking a typed authenticator code against the key stored for the
 * session's user. On success it sends the user to the dashboard. On failure it sets the user's
 * Active flag to 0 and returns them to login. Session["UserId"] must already be set, and without
 * it the page goes straight back to login. Page_Load hides the QR image and setup labels on every
 * request, so only the code box and submit button show.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using System.Text;
using MySql.Data.MySqlClient;
using Google.Authenticator;
using CLS_DL;


namespace MILALIX
{
    public partial class ShowgoogleAuth : System.Web.UI.Page
    {
        MYSQLDB ObjMain = new MYSQLDB();
        int L = 0;
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        private static string SqlText(string value)
        {
            return value == null ? string.Empty : MySqlHelper.EscapeString(value);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            imgqrcode.Visible = false;
            lblSetupCode.Visible = false;
            lblvalue.Visible = false;
        }
        private static byte[] ConvertSecretToBytes(string secret, bool secretIsBase32) =>
        secretIsBase32 ? Base32Encoding.ToBytes(secret) : Encoding.UTF8.GetBytes(secret);
        public bool ValidateToken(string token)
        {
            // With no user in session, validation fails without running the database query.
            if (Session["UserId"] == null) return false;
            string GetgtAuthkey = ObjMain.ExecuteScalar(" select googleauthLogic from  portaldb.googleauthdetails where userid='" + SqlText(Session["UserId"].ToString()) + "';");
            // Passed as the library's time-step tolerance, so a code from a neighbouring time
            // window can still be accepted; the final false argument says the stored key is plain
            // text rather than Base32.
            int _tolerance = 1;
            TwoFactorAuthenticator tfa = new TwoFactorAuthenticator();
            bool result = tfa.ValidateTwoFactorPIN(GetgtAuthkey, token, _tolerance, false);
            return result;
        }

        public void AuthenticateToken(string _token)
        {
            if (Session["UserId"] == null)
            {
                // Redirect with false does not end the response, so the explicit return is what
                // stops validation from running with no user.
                Response.Redirect("Login.aspx", false);
                return;
            }
            bool valid = ValidateToken(_token);
            Log.Info("IsValid - " + valid.ToString());

            if (valid)
            {
                Response.Redirect("Dashboard.aspx", false);
            }
            else
            {
                // A failed code deactivates the account before the redirect, stamping it with
                // Curr_Date, which was captured when this page object was created.
                UPTActiveUserid(Session["UserId"].ToString());
                Response.Redirect("Login.aspx", false);
            }
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            AuthenticateToken(txtEnteredCode.Text.ToString().Trim());
        }
        public void UPTActiveUserid(string UserId)
        {
            string Assignvalue = "0";
            L = ObjMain.ExecuteNonQuery("Update portaldb.Usermaster set  Active=" + Assignvalue + ", UPTTIME='" + Curr_Date + "' where   Userid='" + SqlText(UserId) + "' ");
        }
    }
}
