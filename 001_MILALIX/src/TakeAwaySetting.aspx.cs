/*
 * Code-behind for a take-away settings page that chooses the user's working branch from session
 * flags and lets them stay only when both page rights and the licence allow it. Page_Load picks
 * one of four paths from IsSuperAdmin, IsMultiBranch and PortalTypeId. The multi-branch paths
 * first fill cmbBranches, then ActiveCall resolves the stored active branch, may reset it through
 * UPDATEBRANCH, and loads rights and the licence flag into session. The single-branch path hides
 * the dropdown and reads rights directly. Both paths redirect to DeniedPage.aspx when the
 * Page_Acess or L_TakeAwaysetting session value is "N".
 */
using AjaxControlToolkit;
using CLS_DL;
using Google.Authenticator;
using MySql.Data.MySqlClient;
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CLS_BL;
using System.Threading;
using CLS_PL;
using System.Drawing;


namespace MILALIX
{
    public partial class TakeAwaySetting : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// ConnectionStrings returns null for a missing name, so both entries must exist in config
        /// or constructing the page throws.
        /// </summary>
        String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both date strings are taken once, when the page instance is created for the request.
        /// </summary>
        String Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        String Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();

        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_TakeAwaysetting = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        DateTime MonthstartDt;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id used to look up this page's rows in the rights tables.
            PID = "35";
            // The date boxes default to today only on first load, so the user's edits survive
            // postbacks.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            // Midnight on day 1 of the current month and year.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // user without a session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The order of these checks matters. The first path needs super admin, multi-branch
            // and an empty portal type. The second is super admin without multi-branch. The third
            // is multi-branch without super admin. The last covers everyone else who is not
            // multi-branch.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // Reads the branch alias last stored for this user in portaldb.usermaster.
                    string Qry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Qry);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();

                    }                  
                        
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // Runs on every request, so the alias follows the dropdown's current text,
                // including the "Select Branch" placeholder.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }

            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    ActiveCall();


                }
            }
            
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Single-branch users get no dropdown. Their branch comes from
                // Session["Branch_HQ"].
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // The company id from Cd_Id gives the HQ, and the HQ plus the session branch gives
                // the full name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);


                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";


                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();



                PortalTypeId = Session["PortalTypeId"].ToString();
                //Users rights

                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                // Only the first rights row is used. No row means every right is set to "N".
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    //Add to session for control acess
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }
                else
                {
                    Session["Page_Acess"] = "N";
                    Session["Read_Acess"] = "N";
                    Session["Write_Acess"] = "N";
                    Session["Isdowld_Acess"] = "N";
                }
                // This path reads the licence flag from session without setting it, so the key
                // must already hold a value.
                if (Session["L_TakeAwaysetting"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The download right controls the report button. When it is denied, an
                        // alert script is written into the response instead.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;
                        }
                    }
                }

            }
            
        }

        public void ActiveCall()
        {
            string Qry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Qry);
            // An empty stored value falls back to the first branch of the HQ.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());

            }
            // Looks in the branches table of the schema named by the alias for a row with the same
            // name and branchID 1. A non-empty result resets the active branch to the HQ's first
            // branch and saves it.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);

            }
            cd_BranchAlias = ActiveCallvalue;

            // Turns the alias into the full name, which is the text the dropdown displays.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);


            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // The dropdown must already contain an item with this exact text, so
            // LoadBranchName4SuperAdmin has to run before this method.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // Rights are looked up per branch. An empty branch id falls back to
            // Session["Fistbranch"].
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }

            if (DT.Rows.Count > 0)
            {
                Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();

                Session["Page_Acess"] = Page_Acess;
                Session["Read_Acess"] = Read_Acess;
                Session["Write_Acess"] = Write_Acess;
                Session["Isdowld_Acess"] = Isdowld_Acess;
            }
            else
            {
                Session["Page_Acess"] = "N";
                Session["Read_Acess"] = "N";
                Session["Write_Acess"] = "N";
                Session["Isdowld_Acess"] = "N";
            }


            // The selected item's value, its branch id, together with the alias finds the company
            // row. From there the portal type on its invoice leads to the licence.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                // The licence's RETAILPAYMENT column drives the take-away flag. If there is no
                // licence row, the earlier session value stays.
                L_TakeAwaysetting = DtLicense.Rows[0]["RETAILPAYMENT"].ToString();
                Session["L_TakeAwaysetting"] = L_TakeAwaysetting;
            }

            if (Session["L_TakeAwaysetting"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // The alias becomes the selected full name, and the request thread is then blocked
                // for 2000 ms.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Binds branch full names as text and branch ids as values. Index 0 gets the placeholder
        /// "Select Branch", whose text and value are both that string. If no rows come back, the
        /// dropdown is left unchanged.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");

            }
        }
        /// <summary>
        /// Same binding as LoadBranchName, but the branch list is also filtered by
        /// Session["CM_ID"].
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");

            }
        }
        /// <summary>
        /// Saves the alias as the user's ActiveValue, which ActiveCall reads on the next load. S
        /// receives the integer returned by ExecuteNonQuery.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // A missing UserId, or one that is not stored as a string, sends the user to
            // Login.aspx instead of updating.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }

        }

     
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
        }
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

    }
}
