/*
 * Code-behind for a page where a signed-in user changes their password. Page_Load sends any
 * request without a UserName session value to Login.aspx. On save, the new and repeated passwords
 * must match, then the stored password for the session's UserId is read and compared with the
 * typed old one. Only on a match is the new password written and UPTActiveUserid called to set the
 * user inactive with a timestamp. Each outcome is reported through a client-side alert script.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MySql.Data.MySqlClient;
using System.Data.OleDb;
using CLS_BL;
using CLS_PL;
namespace MILALIX
{
    public partial class ChangePassword : System.Web.UI.Page
    {
        CLS_BL.BL_ErrorLog ObjLog = new CLS_BL.BL_ErrorLog();
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        int K = 0;
        int L = 0;
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        /// <summary>
        /// Formatted once when the page instance is built, so UPTTIME records when the request
        /// began, not the moment of the update.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtEnduer = new DataTable();
        string UserId = string.Empty;
        string RoldPwd = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

        }
        protected void btnSave_Click(object sender, EventArgs e)
        {

            // Both sides are trimmed before comparing, so "abc " and "abc" count as equal, and the
            // trimmed value is what gets stored.
            if (txtNewPassword.Text.ToString().Trim() == txtRepeatPassword.Text.ToString().Trim())
            {
                UserId = Session["UserId"].ToString();

                using (MySqlConnection Con = new MySqlConnection(ConStr))
                using (MySqlCommand Cmd = new MySqlCommand("select Password from portaldb.usermaster where userid=@UserId ", Con))
                {
                    Cmd.Parameters.AddWithValue("@UserId", UserId);
                    Con.Open();
                    // Convert.ToString returns an empty string for a null scalar, so a missing row
                    // does not throw here.
                    RoldPwd = Convert.ToString(Cmd.ExecuteScalar());
                }

                // Plain string equality, so the check is exact and case-sensitive after trimming
                // the typed value.
                if (RoldPwd == txtOldPassword.Text.ToString().Trim())
                {

                    using (MySqlConnection Con = new MySqlConnection(ConStr))
                    using (MySqlCommand Cmd = new MySqlCommand("Update portaldb.usermaster set Password=@Password  where userid=@UserId ", Con))
                    {
                        Cmd.Parameters.AddWithValue("@Password", txtNewPassword.Text.ToString().Trim());
                        Cmd.Parameters.AddWithValue("@UserId", UserId);
                        Con.Open();
                        K = Cmd.ExecuteNonQuery();
                    }

                    // Runs right after the password update without looking at the affected row
                    // count in K.
                    UPTActiveUserid(UserId);

                    // The success alert then sends the browser to Login.aspx. All three branches
                    // register under the same "err_msg" key, and only one runs per click.
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Password Updated Successfuly  !  ');location.href='Login.aspx'", true);
                }
                else
                {

                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' OldPasword is wrong !  ');", true);
                }

            }
            else
            {

                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Pasword Mismatch ');", true);
            }



        }

        public void UPTActiveUserid(string UserId)
        {
            // Active is joined into the SQL text as a constant, while the timestamp and user id
            // are passed as parameters.
            string Active = "0";

            using (MySqlConnection Con = new MySqlConnection(ConStr))
            using (MySqlCommand Cmd = new MySqlCommand("Update portaldb.Usermaster set  Active=" + Active + ", UPTTIME=@UptTime where   Userid=@UserId ", Con))
            {
                Cmd.Parameters.AddWithValue("@UptTime", Curr_Date);
                Cmd.Parameters.AddWithValue("@UserId", UserId);
                Con.Open();
                L = Cmd.ExecuteNonQuery();
            }
        }

    }
}
