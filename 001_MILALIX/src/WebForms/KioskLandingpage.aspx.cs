/*
 * Serves the kiosk landing-page screen. Page_Load reads session flags to pick one of four user
 * kinds, fills or hides the branch dropdown, works out the active branch, and copies page rights
 * and the kiosk license flag into session, redirecting to DeniedPage.aspx when they deny access.
 * ActiveCall resolves the branch from the user's stored ActiveValue and publishes it as
 * Session["selecteddb"], and UPDATEBRANCH writes a chosen branch back to ActiveValue. Changing the
 * dropdown repeats the rights and license checks for the new branch, saves it and reloads the
 * page. The static page methods call the landing-image API for Session["selecteddb"], so a branch
 * must be resolved by Page_Load or the dropdown handler before the client calls them.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Data;
using System.Configuration;
using MySql.Data.MySqlClient;
using AjaxControlToolkit;
using System.Web.Services;
using System.Data.SqlClient;
using System.Text;
using CLS_DL;
using CLS_PL;
using CLS_BL;
using Newtonsoft.Json;

namespace MILALIX
{
    public partial class KioskLandingpage : System.Web.UI.Page
    {
        //---Common classes &Var defintions---
        //Common Classes
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        //Common Variables
        int K = 0, L = 0, S = 0;        
        /// <summary>
        /// Connection strings are read when the page object is built; a missing entry makes the
        /// indexer return null and .ConnectionString throw, so the page cannot be created.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both date strings are fixed when the page instance is constructed, and ASP.NET builds a
        /// new instance per request; "yyyy-MM-dd" gives a ten-character date used below as the
        /// default start and end date.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        //Session variables
        String UserId = string.Empty;
        String UserName = string.Empty;
        String PortalTypeId = string.Empty;
        String cd_Id = string.Empty;
        String Datapath = string.Empty;
        String cd_BranchAlias = string.Empty;
        String IsMultiBranch = string.Empty;
        String IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;
        //Controls listing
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
        string L_KioskLandingpage = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        //DataSet and variable defintion
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string BranchAlias = string.Empty;
        string ReadHQ = string.Empty;

        /// <summary>
        /// Escapes a value with MySqlHelper.EscapeString before it is placed inside single quotes
        /// in hand-built SQL, so a quote in a branch alias is escaped rather than ending the
        /// literal; null becomes an empty string first.
        /// </summary>
        private static string SqlText(string value)
        {
            return MySqlHelper.EscapeString(value ?? string.Empty);
        }
        
        /// <summary>
        /// PID is the page id passed to every rights lookup in this class, set on every request
        /// because fields do not survive postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //---Session management---
            PID = "69";
            //Populate dates
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            // First day of the current month, built from today's year and month with the day fixed
            // at 1.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Session management starts -When the page call through backward bottom this condition called
            if (Session["UserName"] == null)
            {
                // Response.Redirect(string) ends the response, so nothing below runs for a request
                // without a logged-in user.
                Response.Redirect("Login.aspx");
            }
            //Check whether the super admin , MultiBranch or Normal User
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                //Load Branches for super admin
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    //Get the Active Call of login user
                    string queryact = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    // ActiveCall queries ActiveValue again itself, so this value only decides
                    // whether ActiveCall is entered.
                    ActiveCallvalue = ObjMain.ExecuteScalar(queryact);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {

                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                //Load Branches for super admin
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                // On every request, including postbacks, the dropdown's current text becomes the
                // branch alias for a super admin without multi-branch rights.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                //Load Branch Name for department User
                if (!IsPostBack)
                {
                    LoadBranchName();
                    //Get the Active Call of login user
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                // &nbsp; entities keep the spaces around the dash when the label is rendered as
                // HTML.
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;"+ " ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // The first rights row supplies the page, read, write and download flags, which
                // are copied to session so later checks and the page methods can read them.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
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

                // Session["L_KioskLandingpage"] is read with ToString, so it must already hold a
                // value for this user; "N" in either the license flag or page access sends the
                // user to the denied page.
                if (Session["L_KioskLandingpage"].ToString() == "N" || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // On first load only, a download flag of "N" writes an alert script into
                        // the response; any other value shows the reports button.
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
        /// <summary>
        /// Builds a SELECT over the branches table of the Branch_HQ schema, listing every branch id
        /// returned for the user. The first row opens the IN list and, when GetHQ_Status returns
        /// "1", puts branch 1 in front; each later row adds ",id". Example: ids 3 and 5 with status
        /// "1" give "... where branchid in (1 , 3   ,5    )". With status "0" the same ids give "in
        /// ( 3   ,5    )".
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow DR = DT.Rows[i];
                RBranchid = DR["Branchid"].ToString();
                if (sb.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    sb.Append("  " + RBranchid +"    ");
                }
                else
                {
                    // The HQ status is fetched only while the builder is still empty; if it is
                    // neither "0" nor "1", nothing is appended and the next row reaches this
                    // branch again.
                    string query = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (query == "0")
                    {
                        Branchid = RBranchid;
                        sb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (query == "1")
                    {
                        Branchid = RBranchid;
                        sb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }
            }
            // The closing parenthesis is added after the loop, whatever the number of rows.
            sb.Append(")");

            Dt2 = ObjMain.GetData_DT(sb.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder sits at index 0, so real branches start at index 1; the dropdown
                // handler relies on both indexes.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        /// <summary>
        /// Works out which branch the user is on, sets the dropdown to it, loads that branch's
        /// rights and license into session, and stores the result as Session["selecteddb"] for the
        /// page methods.
        /// </summary>
        public void ActiveCall()
        {
            //Get the Active Call of login user
            string queryact = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(queryact);
            // With no stored ActiveValue, the company's IsHQ flag picks the fallback: "1" uses the
            // HQ value from GetHQ, "0" uses the branch alias from GETBrachAlias8.
            if (ActiveCallvalue == "")
            {
                string cm_id1 = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"]?.ToString() + " ;";
                string isHQ = Convert.ToString(ObjMain.ExecuteScalar(cm_id1));
                if (isHQ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());                                         
                }
                else if (isHQ == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());                 
                }
            }
            // If the active value is the name of the branch with id 1, it is replaced by the first
            // branch and written back through UPDATEBRANCH, so the next load starts from that
            // branch.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // FindByText needs an exact text match in the bound dropdown; when no item matches, it
            // returns null and setting Selected throws.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                // Branchidval is set only on this non-HQ path; on the HQ path it stays empty and
                // the rights lookup below falls back to Session["Fistbranch"].
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }
            //--For Page access---Start---            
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
            //--For Page access---End---
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_KioskLandingpage = DtLicense.Rows[0]["KIOSKLANDINGPAGE"].ToString();
                Session["L_KioskLandingpage"] = L_KioskLandingpage;

            }
            // When the license or page access denies entry, a user whose selected branch is HQ is
            // kept on HQ by saving Branch_HQ as the active value; any other branch goes to the
            // denied page.
            if ((Session["L_KioskLandingpage"] == null || Session["L_KioskLandingpage"].ToString() == "N")|| (Session["Page_Acess"].ToString() == "N"))
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    if (BranchFullName == "HQ")
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                    }
                    UPDATEBRANCH(BranchAlias);
                    
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            // The page methods read this key to decide which branch's landing images they act on.
            Session["selecteddb"] = ActiveCallvalue;
            // On the HQ path Cmb_BranchName is never assigned during this request, so the label is
            // set to an empty string.
            lblcurrent_db.Text = Cmb_BranchName.Trim();

            // Blocks the request thread for two seconds before the page continues.
            System.Threading.Thread.Sleep(2000);
        }
        /// <summary>
        /// Binds the branches allowed for a multi-branch user, using the same text and value fields
        /// and index-0 placeholder as the other branch loaders.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(),Session["CM_ID"].ToString());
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
        /// Same binding as LoadBranchName, but takes the branch list from GetBranchOnSuperAdmin8.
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
        /// Saves the given branch as the user's ActiveValue, which ActiveCall reads on the next
        /// load. The session check uses "as string", so a UserId stored as any other type counts as
        /// missing and redirects to login.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
           
                if (!string.IsNullOrEmpty(Session["UserId"] as string))
                {
                    Useridvalue = Session["UserId"].ToString();
                    QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid=" + Useridvalue;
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
        /// <summary>
        /// Handles a branch choice: index 0 (the placeholder) leaves for CategoryCustomize.aspx,
        /// otherwise rights and license are rechecked for the chosen branch, the branch is saved
        /// and the page reloads.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Threading.Thread.Sleep(1000);
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("CategoryCustomize.aspx");

            }
            //--For Page access---Start---            
            else
            {
                // Rights are looked up by the selected item's value, the branch id bound from the
                // Branchid column.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, cmbBranches.SelectedItem.Value);
                if (DT.Rows.Count > 0)
                {

                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    // The download flag is stored under Isdowld_Acess_7 here, not under the
                    // Isdowld_Acess key that Page_Load reads.
                    Session["Isdowld_Acess_7"] = Isdowld_Acess;
                }
                //--For Page access---End---
                if (cmbBranches.SelectedIndex == 1)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                // On the index-1 path DtLicense is still the empty table made with the page, so
                // the session license flag from an earlier request stays in force.
                if (DtLicense.Rows.Count > 0)
                {
                    L_KioskLandingpage = DtLicense.Rows[0]["KIOSKLANDINGPAGE"].ToString();

                    Session["L_KioskLandingpage"] = L_KioskLandingpage;

                }

                // A denied license or page access still lets index 1 through; any other branch
                // goes to the denied page.
                if ((Session["L_KioskLandingpage"] == null || Session["L_KioskLandingpage"].ToString() == "N" || (Session["Page_Acess"].ToString() == "N")))
                {
                    if (cmbBranches.SelectedIndex == 1)
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        if (BranchFullName == "HQ")
                        {
                            BranchAlias = Session["Branch_HQ"].ToString();
                        }
                        else
                        {
                            BranchFullName = cmbBranches.SelectedItem.Text;
                            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                            BranchAlias = Cmb_BranchName;
                        }

                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }


                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    if (BranchFullName == "HQ")
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                    }
                }
                lblcurrent_db.Text = Cmb_BranchName.Trim();
                // The trimmed alias becomes the branch the page methods work on.
                Session["selecteddb"] = Cmb_BranchName.Trim();
            }
            // Cmb_BranchName, the alias resolved above, becomes the stored ActiveValue that
            // Page_Load uses after the redirect.
            UPDATEBRANCH(Cmb_BranchName);

            System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", " generaterow(GET_AllLandingImage());", true);

                // Reloading the page makes Page_Load rebuild the dropdown and rights from the
                // ActiveValue just saved.
                Response.Redirect("KioskLandingpage.aspx");
        }
       

        /// <summary>
        /// Page method called from client script: checks write rights through BL_USER.CanWrite,
        /// gets a fresh bearer token, posts the JSON to the API for the branch in
        /// Session["selecteddb"], and returns the API response re-serialized by Json.NET. A denied
        /// caller gets the plain text "Access Denied" instead of JSON.
        /// </summary>
        [WebMethod]
        public static string POST_LandingImage(String jsondata)

        {
            HttpContext context = HttpContext.Current;
            if (!CLS_BL.BL_USER.CanWrite())
            {
                return "Access Denied";
            }
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();
            string AccessTokenval = string.Empty;

            string Curr_branchVal = (context.Session["selecteddb"].ToString());
            AccessTokenval = ObjApi.GetBarerToken();
            string GetArray = ObjApi.POST_LandingImage(AccessTokenval, Curr_branchVal, jsondata);
            object d = JsonConvert.DeserializeObject(GetArray); // json

            return d.ToString(); // value


        }

        /// <summary>
        /// Same steps as POST_LandingImage, but sends the JSON to the update-by-id API call; the
        /// record to change is identified inside jsondata.
        /// </summary>
        [WebMethod]
        public static string PUT_LandingImage(String jsondata)
        {
            HttpContext context = HttpContext.Current;
            if (!CLS_BL.BL_USER.CanWrite())
            {
                return "Access Denied";
            }
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();
            string AccessTokenval = string.Empty;

            string Curr_branchVal = (context.Session["selecteddb"].ToString());
            AccessTokenval = ObjApi.GetBarerToken();
            string GetArray = ObjApi.PUT_LandingImageByID(AccessTokenval, Curr_branchVal, jsondata);
            object d = JsonConvert.DeserializeObject(GetArray); // json 

            return d.ToString(); // value      
        }
        /// <summary>
        /// Lists all landing images for the selected branch; unlike the other three methods it has
        /// no CanWrite check, and it needs Session["selecteddb"] to be set.
        /// </summary>
        [WebMethod]
        public static string GET_AllLandingImage()
        {
            HttpContext context = HttpContext.Current;
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();
            string AccessTokenval = string.Empty;

            string Curr_branchVal = (context.Session["selecteddb"].ToString());

            AccessTokenval = ObjApi.GetBarerToken();
            string GetArray = ObjApi.GET_AllLandingImage(AccessTokenval, Curr_branchVal);

            // The API text is parsed and turned back into a string, so the caller receives JSON
            // text rather than a parsed object.
            object d = JsonConvert.DeserializeObject(GetArray); // json 

            return d.ToString(); // value      



        }
        /// <summary>
        /// Deletes one landing image by numeric id for the selected branch, after the same
        /// write-rights check as POST_LandingImage and PUT_LandingImage.
        /// </summary>
        [WebMethod]
        public static string DELETE_LandingImage(int id)
        {
            HttpContext context = HttpContext.Current;
            if (!CLS_BL.BL_USER.CanWrite())
            {
                return "Access Denied";
            }
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();
            string AccessTokenval = string.Empty;

            string Curr_branchVal = (context.Session["selecteddb"].ToString());
            AccessTokenval = ObjApi.GetBarerToken();
            string GetArray = ObjApi.DELETE_LandingImageByID(AccessTokenval, Curr_branchVal, id);
            object d = JsonConvert.DeserializeObject(GetArray); // json 
            return d.ToString(); // value  

        }
    }
}
