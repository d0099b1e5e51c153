/*
 * Shows a branch's completed sales that still have NavSync = 0 for a date range, and uploads them
 * to the Quickbook API as one consolidated invoice plus one payment per payment type. Page_Load
 * picks the active branch from the session's super-admin, multi-branch and portal-type flags,
 * loads page rights and the license flag into Session, and redirects denied users to
 * DeniedPage.aspx. Each report load first refreshes the OAuth tokens kept in the branch's
 * QuickbookAuth table and rebuilds its payment-type and item lookup tables from the API, leaving
 * credentials and tokens in Session. The upload reads those Session values, so a report load must
 * have run earlier in the session; once the invoice and every payment succeed, it sets NavSync = 1
 * for the range so those sales drop out of later reports. The branch alias is formatted into each
 * query as the schema name.
 */
using System;
using System.Data;
using System.Configuration;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Drawing;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Text;
using System.Web.Services;
using CLS_BL;
using CLS_PL;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MilaLix.Model;

namespace MILALIX
{
    public partial class Quickbook : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        BL_API objAPI = new BL_API();

        /// <summary>
        /// Every write in the token refresh, lookup sync and NavSync update goes through this
        /// object, while reads and the usermaster update go through ObjMain.
        /// </summary>
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();

        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        int K = 0; int L = 0; int S = 0;
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Taken when the page instance is built, and ASP.NET builds a new instance for each
        /// request, so this is the request time.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();

        DataTable DT = new DataTable();
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable Dt3 = new DataTable();
        DataTable Dt4 = new DataTable();
        DataTable Dt5 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        private MySqlCommand Cmdv = new MySqlCommand();

        /// <summary>
        /// These fields live only for one request; values that later postbacks need, such as
        /// rights, license and tokens, go into Session instead.
        /// </summary>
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
        string L_QuickBook = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;

        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string BraNam = "";
        String FDate = "";
        String TDate = "";
        String ExecQry = "";

        /// <summary>
        /// Filled from the token response in Get_QuickbookAccessToken, then written back to
        /// QuickbookAuth and, for the access token, to Session.
        /// </summary>
        string saccessToken = string.Empty;
        string srefreshToken = string.Empty;
        /// <summary>
        /// Stat1 becomes "0" once the invoice is created and Stat2 once any payment is created.
        /// Both start empty on each request and must both be "0" before NavSync is updated.
        /// </summary>
        string Stat1 = string.Empty;
        string Stat2 = string.Empty;


        /// <summary>
        /// Query template whose {0} is replaced by the branch alias, which acts as the schema name;
        /// the dates are passed as MySQL parameters.
        /// </summary>
        public string sCmd;

        /// <summary>
        /// The order of the else-if branches matters: a user who is both super admin and
        /// multi-branch must match the first branch before the looser super-admin-only test. Only
        /// the last branch hides the dropdown, and later handlers test cmbBranches.Visible to
        /// choose between Session["Branch_HQ"] and the dropdown's branch.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page identifier passed to the rights lookups GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew.
            PID = "73";

            // Defaults the date range to today on the first load only, so dates the user typed
            // survive postbacks.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // user who is not logged in.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Super admin with multiple branches and no portal type: the full branch list is
            // loaded and ActiveCall selects the stored branch, on the first load only.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    string QueryCurr = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";

                    ActiveCallvalue = ObjMain.ExecuteScalar(QueryCurr);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // Runs on every request, postbacks included, so the alias follows the dropdown's
                // current text. This path does not call ActiveCall, so rights and license are not
                // re-read here.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }            
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // A multi-branch user who is not super admin gets their own branch list and the
                // stored active branch on the first load.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                // Hiding the dropdown is the signal that the report, paging and upload handlers
                // use to take Session["Branch_HQ"] as the branch alias.
                cmbBranches.Enabled = false; cmbBranches.Visible = false;

                // Resolves the company id from Cd_Id, then its HQ, then the display name of the
                // session's branch for the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString()); HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights are copied into Session because the access checks read Session. If no row
                // is found, Session keeps values from earlier requests.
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

                // Either the license's QuickBook flag or the page access flag being "N" denies the
                // page.
                if (Session["L_QuickBook"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Done on the first load only; the button's Visible setting is kept in
                        // view state across postbacks.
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
        /// Resolves the user's active branch from usermaster.ActiveValue, falling back to the first
        /// branch when it is empty. It then selects that branch in the dropdown, reloads rights for
        /// its branch id and reads the license through companydetails and then invoicedetails. A
        /// denial redirects to DeniedPage.aspx. The dropdown must already be bound by
        /// LoadBranchName or LoadBranchName4SuperAdmin.
        /// </summary>
        public void ActiveCall()
        {

            string QueryCurr = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(QueryCurr);
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }

            // Looks in the branch's own branches table for a row whose name equals the alias and
            // whose branchID is 1. A non-empty result marks the stored value as the HQ entry, so
            // it is replaced by the first branch and saved through UPDATEBRANCH.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias); Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has this text, so the resolved full name must
            // be one of the bound dropdown entries.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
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

            // The license is found in three steps: the company row for the selected branch id and
            // alias gives cd_id, cd_id gives portaltypeid in invoicedetails, and GetLicenseDetails
            // returns the license row for that portal type.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_QuickBook = DtLicense.Rows[0]["QUICKBOOK"].ToString();
                Session["L_QuickBook"] = L_QuickBook;
            }

            // If no license row was found, the L_QuickBook value stored in Session by an earlier
            // request decides.
            if (Session["L_QuickBook"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }

            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
            }

        }

        /// <summary>
        /// Binds the user's branches with the full name as text and the branch id as value, then
        /// inserts the "Select Branch" placeholder at index 0, which
        /// cmbBranches_SelectedIndexChanged treats as a reset. With no rows, the list is left
        /// unbound and gets no placeholder.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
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
        /// Same binding as LoadBranchName, but GetBranchOnSuperAdmin8 supplies the list offered to
        /// super admins.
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
        /// Saves the alias as usermaster.ActiveValue, which ActiveCall and Page_Load read to
        /// restore the branch on a later first load. The "as string" test treats a UserId that is
        /// missing or not stored as a string as absent, and sends the user to Login.aspx.
        /// </summary>
        public void UPDATEBRANCH(String ActiveCallvalue)
        {
            // Check Session Availability
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {

                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }

            else
            {

                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Index 0 is the placeholder, so choosing it redirects to a fresh GET of the page, which
        /// runs Page_Load's first-load path again. Any other choice reloads rights for the selected
        /// branch id, reads the license unless the HQ check matches, repeats the denial check and
        /// saves the branch as active.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("Quickbook.aspx");
            }
            else
            {
                // Rights are keyed by the selected item's value, which is the branch id bound in
                // LoadBranchName or LoadBranchName4SuperAdmin.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Microsoft.Security.Application.Encoder.HtmlEncode(cmbBranches.SelectedItem.Value));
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
                // If the active value is the HQ, the first branch is set

                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
                // When the HQ check returns a name, the license lookup in the else branch is
                // skipped, so DtLicense stays as it was and the Session license flag from earlier
                // requests decides the check below.
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }

                else
                {
                    // Maps the dropdown's full name to the branch alias, which is used in the
                    // companydetails lookup and saved as the active branch at the end.
                    BranchFullName = cmbBranches.SelectedItem.Text; Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + Microsoft.Security.Application.Encoder.HtmlEncode(cmbBranches.SelectedItem.Value) + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                }

                // An empty license table leaves Session["L_QuickBook"] unchanged.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();

                    L_QuickBook = DtLicense.Rows[0]["QUICKBOOK"].ToString();
                    Session["L_QuickBook"] = L_QuickBook;
                }

                if (Session["L_QuickBook"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (Session["Write_Acess"].ToString() == "N")
                    { }
                }
            }

            // Saves Cmb_BranchName as the user's active branch for later first loads.
            UPDATEBRANCH(Cmb_BranchName);
        }
        /// <summary>
        /// The hidden dropdown means a single-branch user, so the session branch is used; otherwise
        /// the alias is resolved from the dropdown's full name. LoadJournalMainQuery reads the
        /// dates and branch from the controls again, so the values passed here are replaced inside
        /// it.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            string StartDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string EndDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (!cmbBranches.Visible)
            {
                btnGetReports.Visible = true;
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + StartDt + "&nbsp;&nbsp to &nbsp;&nbsp;" + EndDt;
                LoadJournalMainQuery(Session["Branch_HQ"].ToString(), StartDt, EndDt);
                System.Threading.Thread.Sleep(1000);
            }
            else if (cmbBranches.Visible)
            {
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + StartDt + "&nbsp;&nbsp to &nbsp;&nbsp;" + EndDt;

                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                BraNam = cd_BranchAlias;
                FDate = txtStartDt.Text;
                TDate = txtEndDt.Text;
                LoadJournalMainQuery(cd_BranchAlias, StartDt, EndDt);
            }
        }

        /// <summary>
        /// Runs three API-backed steps before querying, in a fixed order: the token refresh must
        /// come first because the other two read Session["sessionQuickbookAccessToken"] and
        /// Session["sQBRealmID"], which it sets. Each call therefore refreshes tokens and rewrites
        /// both lookup tables before the grid is bound.
        /// </summary>
        protected void LoadJournalMainQuery(string BranchAlias, string D1, string D2)
        {
            string StartDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string EndDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text; BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }


            Get_QuickbookAccessToken(BranchAlias);
            Get_QuickbookSyncPaymentTypes(BranchAlias);
            Get_QuickbookSyncItems(BranchAlias);

            System.Threading.Thread.Sleep(1000);

            // Lists completed transactions (TransStatus 2) not yet synced, leaving out detail rows
            // whose ItemStatus is 1, grouped per day, barcode, description, price and discount and
            // sorted by day then barcode. Disc is DiscValue times 100 rounded to two places, so
            // 0.125 shows as 12.5.
            sCmd = " Select Date(T.BusinessDate) as BusinessDate,TD.Barcode as Barcode,TD.InventoryDesc as InventoryDesc, Sum(TD.QTY) as Qty,Round(TD.Price,2) as Price,Round(TD.DiscValue*100,2) as Disc  From {0}.Trans T Left Outer Join {0}.TransDetail TD On T.TransID=TD.TransID Where T.TransStatus = 2 And T.NavSync = 0 And TD.ItemStatus <> 1 And T.BusinessDate Between  @StartDT  and  @EndDt  Group By T.BusinessDate,TD.Barcode, TD.InventoryDesc,TD.Price,TD.DiscValue Order by 1,2;  ";

            // The alias becomes the schema qualifier for Trans and TransDetail; only the two dates
            // are bound as parameters.
            var ExecQry = string.Format(sCmd, BranchAlias);
            var scnn = new MySqlParameter[] { new MySqlParameter("@StartDT", StartDt), new MySqlParameter("@EndDt", EndDt) };
            Dt1 = ObjMain.NewGetData_DT(ExecQry, scnn);

            GridView1.DataSource = Dt1; GridView1.DataBind();
        }

        /// <summary>
        /// Reads the branch's QuickbookAuth row, which must exist because Rows[0] is read directly,
        /// and copies every column into Session for the later API calls. It then exchanges the
        /// stored refresh token for new tokens and writes both back, so the next refresh uses the
        /// new refresh token.
        /// </summary>
        public void Get_QuickbookAccessToken(string BranchAlias)
        {
            sCmd = "Select AppID, ClientID, ClientSecret, Code, RealmID, TokenBaseURL, TransBaseURL, AccessToken, RefreshToken, CustomerRef From {0}.QuickbookAuth";
            var ExecQry = string.Format(sCmd, BranchAlias);
            var scnn = new MySqlParameter[] { };
            Dt4 = ObjMain.NewGetData_DT(ExecQry, scnn);

            Session["sQBAppID"] = Dt4.Rows[0]["AppID"].ToString();
            Session["sQBClientID"] = Dt4.Rows[0]["ClientID"].ToString();
            Session["sQBClientSecret"] = Dt4.Rows[0]["ClientSecret"].ToString();
            Session["sQBCode"] = Dt4.Rows[0]["Code"].ToString();
            Session["sQBRealmID"] = Dt4.Rows[0]["RealmID"].ToString();
            Session["sQBTokenBaseURL"] = Dt4.Rows[0]["TokenBaseURL"].ToString();
            Session["sQBTransBaseURL"] = Dt4.Rows[0]["TransBaseURL"].ToString();
            Session["sQBAccessToken"] = Dt4.Rows[0]["AccessToken"].ToString();
            Session["sQBRefreshToken"] = Dt4.Rows[0]["RefreshToken"].ToString();
            Session["sQBCustomerRef"] = Dt4.Rows[0]["CustomerRef"].ToString();

            string sJson = objAPI.Quickbook_GetAccessToken(Session["sQBRefreshToken"].ToString(), Session["sQBTokenBaseURL"].ToString(), Session["sQBClientID"].ToString(), Session["sQBClientSecret"].ToString());
            // The response is a single JSON object; wrapping it in a JArray makes the loop run
            // exactly once, so the last values read are that object's tokens.
            var people = JObject.Parse(sJson.ToString());
            var fetchedPeople = new JArray();
            fetchedPeople.Add(people);

            foreach (var person in fetchedPeople)
            {
                saccessToken = person["access_token"].ToString();
                srefreshToken = person["refresh_token"].ToString();
            }
            // Only the new access token goes into this key; Session["sQBAccessToken"] still holds
            // the value read from the table, and the sync and upload calls use this key.
            Session["sessionQuickbookAccessToken"] = saccessToken;

            string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The UPDATE has no WHERE clause, so every row in the branch's QuickbookAuth table
            // receives the new tokens and generation time.
            string SQLCurr = "UPDATE {0}.Quickbookauth SET accesstoken=@AccessToken, refreshtoken=@RefreshToken,gendate=@GenDate ";
            var query = string.Format(SQLCurr, BranchAlias);
            var sprm = new MySqlParameter[] { new MySqlParameter("@AccessToken", saccessToken), new MySqlParameter("@RefreshToken", srefreshToken), new MySqlParameter("@GenDate", Curr_Date) };
            int P = ObjCloudMain.ExecuteQuery(query, sprm);

        }
        /// <summary>
        /// Rebuilds the branch's QuickbookPaymentType table from the API's payment methods, then
        /// maps each row to a POS payment id by matching names. The truncate runs before the API
        /// call, so if the call or the parse throws, the table stays empty.
        /// </summary>
        public void Get_QuickbookSyncPaymentTypes(string BranchAlias)
        {
            string SQLCurr = "Truncate Table {0}.QuickbookPaymentType ";
            var Query = string.Format(SQLCurr, BranchAlias);
            int t = ObjCloudMain.ExecuteNonQuery(Query);

            string sJson = objAPI.Quickbook_GetPaymenttypes(Session["sessionQuickbookAccessToken"].ToString(), Session["sQBRealmID"].ToString(), Session["sQBTransBaseURL"].ToString());

            CQuickbookPaymenttype.Root pt = JsonConvert.DeserializeObject<CQuickbookPaymenttype.Root>(sJson);

            foreach (var p in pt.QueryResponse.PaymentMethod)
            {
                System.Console.WriteLine(p.Id + " - " + p.Name + " - " + p.Type);

                SQLCurr = "INSERT INTO {0}.QuickbookPaymentType (PaymentID,PaymentType,Type) Values (@PaymentID,@PaymentType,@Type) ";

                Query = string.Format(SQLCurr, BranchAlias);
                var sprm = new MySqlParameter[] { new MySqlParameter("@PaymentID", p.Id), new MySqlParameter("@PaymentType", p.Name), new MySqlParameter("@Type", p.Type) };
                int i = ObjCloudMain.ExecuteQuery(Query, sprm);

            }

            // The left join sets POSPaymentID to the PaymentType row with the same name, or to
            // NULL when none matches. For example, an API method named "Cash" with a POS
            // PaymentType "Cash" of id 3 gets 3, while an unmatched name gets NULL and is set to 1
            // by the next statement.
            SQLCurr = "Update {0}.quickbookpaymenttype QP Left Outer Join {0}.PaymentType PT On QP.PaymentType=PT.PaymentType SET QP.POSPaymentID=PT.PaymentTypeID; ";
            Query = string.Format(SQLCurr, BranchAlias);
            int K = ObjCloudMain.ExecuteNonQuery(Query);

            SQLCurr = "Update {0}.quickbookpaymenttype SET POSPaymentID=1 Where POSPaymentID IS NULL; ";
            Query = string.Format(SQLCurr, BranchAlias);
            int I = ObjCloudMain.ExecuteNonQuery(Query);

        }


        /// <summary>
        /// Rebuilds the branch's QuickbookItem table from the API's items. Its SKU column is what
        /// the upload joins to TransDetail.Barcode to find each line's item id (QID). As with
        /// payment types, the table is emptied before the API call.
        /// </summary>
        public void Get_QuickbookSyncItems(string BranchAlias)
        {
            string SQLCurr = "TRUNCATE TABLE {0}.QuickbookItem";
            var Query = string.Format(SQLCurr, BranchAlias);
            int t = ObjCloudMain.ExecuteNonQuery(Query);

            string sJson = objAPI.Quickbook_GetItems(Session["sessionQuickbookAccessToken"].ToString(), Session["sQBRealmID"].ToString(), Session["sQBTransBaseURL"].ToString());

            CQuickbookItem.Root it = JsonConvert.DeserializeObject<CQuickbookItem.Root>(sJson);

            foreach (var i in it.QueryResponse.Item)
            {
                System.Console.WriteLine(i.Id + " - " + i.Name + " - " + i.Sku);
                SQLCurr = "INSERT INTO {0}.QuickbookItem (QID, Name,SKU) VALUES (@QID, @Name, @SKU)";
                Query = string.Format(SQLCurr, BranchAlias);
                var sprm = new MySqlParameter[] { new MySqlParameter("@QID", i.Id), new MySqlParameter("@Name", i.Name), new MySqlParameter("@SKU", i.Sku) };
                int p = ObjCloudMain.ExecuteQuery(Query, sprm);

            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        /// <summary>
        /// PageIndex must be set before LoadJournalMainQuery rebinds the grid; each page change
        /// also re-runs the token refresh and both lookup syncs.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            string StartDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string EndDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (!cmbBranches.Visible)
            {
                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Session["Branch_HQ"].ToString(), StartDt, EndDt);
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text; Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Cmb_BranchName, StartDt, EndDt);
            }
        }


        /// <summary>
        /// Builds one invoice dated EndDt from the unsynced sales in the range and posts it. It
        /// then posts one payment per POS payment type linked to that invoice, and finally marks
        /// the range as synced. Any exception, such as a NULL total or a response without the
        /// expected Id, falls to the catch and shows the generic failure alert. It uses the tokens
        /// and realm that a previous report load put in Session.
        /// </summary>
        public void btnUploadSales_Click(object sender, EventArgs e)
        {
            try
            {
                string BranchAlias = "";
                string StartDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
                string EndDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

                if (!cmbBranches.Visible)
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text; BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                }

                //GET Sales Query
                sCmd = "Select Sum(Total) as Total From {0}.Trans T Where T.BusinessDate Between  @StartDT  and  @EndDt And TransStatus in (2) And T.NavSync = 0;";

                string exesql;
                var ExecQry = string.Format(sCmd, BranchAlias);
                var scnn = new MySqlParameter[] { new MySqlParameter("@StartDT", StartDt), new MySqlParameter("@EndDt", EndDt) };
                DataTable TotDt = ObjMain.NewGetData_DT(ExecQry, scnn);

                // Groups item lines by barcode, description and price. The left join on
                // QuickbookItem.SKU = Barcode supplies QID, which is NULL when the barcode has no
                // synced item; ToString then sends an empty ItemRef value.
                sCmd = "Select TD.Barcode, TD.InventoryDesc, Sum(TD.QTY) as Qty, TD.Price, Sum(TD.Amount) As Amount,TD.DiscValue*100 as Disc,Q.QID From {0}.Trans T Left Join {0}.TransDetail TD On T.TransID=TD.TransID Left Outer Join {0}.QuickbookItem Q on TD.Barcode=Q.SKU Where T.TransStatus = 2 And T.NavSync = 0 And TD.ItemStatus <> 1 And T.BusinessDate Between @StartDT and @EndDt Group By TD.Barcode, TD.InventoryDesc, TD.Price;";

                exesql = string.Format(sCmd, BranchAlias);
                scnn = new MySqlParameter[] { new MySqlParameter("@StartDT", StartDt), new MySqlParameter("@EndDt", EndDt) };
                DataTable exeDt = ObjMain.NewGetData_DT(exesql, scnn);

                // The invoice header uses the end date as the transaction date and the customer
                // reference read from QuickbookAuth; tax calculation is set to NotApplicable.
                CQuickbookCreateInvoice.Rootval rcd = new CQuickbookCreateInvoice.Rootval
                {
                    TxnDate = EndDt,
                    PrivateNote = "Consolidated POS Sales for " + EndDt,
                    CustomerRef = new CQuickbookCreateInvoice.CustomerRef
                    {
                        value = Session["sQBCustomerRef"].ToString(),
                        name = "POS"
                    },
                    GlobalTaxCalculation = "NotApplicable",
                    Line = new List<CQuickbookCreateInvoice.Line>()

                };

                foreach (System.Data.DataRow row3 in exeDt.Rows)
                {
                    // Qty is truncated by the int cast while Amount is the summed line amount, so
                    // the two can disagree: 2.5 units at 4.00 sends Qty 2, UnitPrice 4.00 and
                    // Amount 10.00.
                    double Q = Convert.ToDouble(row3["Qty"]);
                    double P = Convert.ToDouble(row3["Price"]);
                    CQuickbookCreateInvoice.Line sli = new CQuickbookCreateInvoice.Line
                    {
                        DetailType = "SalesItemLineDetail",
                        Amount = Convert.ToDouble(row3["Amount"]),
                        SalesItemLineDetail = new CQuickbookCreateInvoice.SalesItemLineDetail
                        {
                            ItemRef = new CQuickbookCreateInvoice.ItemRef
                            {
                                value = row3["QID"].ToString(),
                                name = row3["InventoryDesc"].ToString()
                            },
                            Qty = (int)Q,
                            UnitPrice = P,
                            TaxCodeRef = new CQuickbookCreateInvoice.TaxCodeRef
                            {
                                value = "Non"
                            }
                        }
                    };
                    rcd.Line.Add(sli);
                }

                // A discount line with zero amount and zero percent is appended after all item
                // lines.
                CQuickbookCreateInvoice.Line sld = new CQuickbookCreateInvoice.Line
                {
                    DetailType = "DiscountLineDetail",
                    Amount = 0.00,
                    DiscountLineDetail = new CQuickbookCreateInvoice.DiscountLineDetail
                    {
                        PercentBased = true,
                        DiscountPercent = 0,
                        DiscountAccountRef = new CQuickbookCreateInvoice.DiscountAccountRef
                        {
                            value = "86",
                            name = "Discounts Given"
                        }
                    }
                };

                rcd.Line.Add(sld);
                // TotalAmt comes from the summed Trans.Total, not from the line amounts built
                // above.
                rcd.TotalAmt = Convert.ToDouble(TotDt.Rows[0]["Total"]);

                var sendData = JsonConvert.SerializeObject(rcd, Newtonsoft.Json.Formatting.Indented);
                var data = objAPI.Quickbook_CreateInvoice(Session["sessionQuickbookAccessToken"].ToString(), Session["sQBRealmID"].ToString(), sendData, Session["sQBTransBaseURL"].ToString());

                dynamic json_String = JsonConvert.DeserializeObject<dynamic>(data);
                // Reading Invoice.Id from the dynamic response throws if the response has no
                // Invoice object, which sends control to the catch.
                string Id = json_String["Invoice"]["Id"].ToString();

                // An empty or "0" id ends the handler with no message and no payments or NavSync
                // update.
                if (Id == "" || Id == "0")
                { return; }
                else
                {
                    Session["Invoice_ID"] = Id;
                    Stat1 = "0";

                    //GET Payment Query
                    sCmd = "Select TP.PaymentType as PaymentType, Sum(TP.PaymentAmount) as PaymentAmount,QP.PaymentID as QbPaymentID  From {0}.TransPayment TP Left Outer Join {0}.Trans T on TP.TransID=T.TransID  Left Outer Join {0}.quickbookpaymenttype QP on TP.Paymenttype=QP.PaymentType Where TP.BusinessDate Between @StartDT  and  @EndDt  And T.TransStatus in (2) And T.NavSync=0   Group By TP.PaymentType Order By 1,2;  ";

                    var exeqryPmt = string.Format(sCmd, BranchAlias);
                    var scnnPmt = new MySqlParameter[] { new MySqlParameter("@StartDT", StartDt), new MySqlParameter("@EndDt", EndDt) };
                    DataTable pmtDt = ObjMain.NewGetData_DT(exeqryPmt, scnnPmt);

                    foreach (System.Data.DataRow prow in pmtDt.Rows)
                    {
                        var Customer_ID = Session["sQBCustomerRef"].ToString();
                        // The double cast through decimal requires PaymentAmount to come back as a
                        // decimal; a NULL sum throws and is caught below.
                        double Amount = (double)(decimal) prow["PaymentAmount"];
                        string sPaymentType = (string)prow["QbPaymentID"].ToString();
                        string sPaymentTypeName = (string)prow["PaymentType"].ToString();

                        // Each payment's total and single line amount equal that type's sum, and
                        // the line links to the invoice id saved in Session.
                        CQuickbookCreatePayment.Root rpmt = new CQuickbookCreatePayment.Root
                        {
                            CustomerRef = new CQuickbookCreatePayment.CustomerRef { value = Customer_ID },
                            TotalAmt = Amount,
                            PaymentMethodRef = new CQuickbookCreatePayment.PaymentMethodRef { value = sPaymentType, name = sPaymentTypeName },
                            Line = new List<CQuickbookCreatePayment.Line>
                        {
                          new CQuickbookCreatePayment.Line
                          {
                            Amount =  Amount,
                            LinkedTxn = new List<CQuickbookCreatePayment.LinkedTxn>(){
                                new CQuickbookCreatePayment.LinkedTxn(){
                                    TxnId = Session["Invoice_ID"].ToString(),
                                    TxnType = "Invoice"
                                }
                            }
                          }
                        }

                        };

                        var sendPmt = JsonConvert.SerializeObject(rpmt, Newtonsoft.Json.Formatting.Indented);
                        System.Console.WriteLine(sendPmt);

                        var pmtData = objAPI.Quickbook_CreatePayment(Session["sessionQuickbookAccessToken"].ToString(), Session["sQBRealmID"].ToString(), sendPmt, Session["sQBTransBaseURL"].ToString());

                        dynamic pmt_String = JsonConvert.DeserializeObject<dynamic>(pmtData);
                        string pmtId = pmt_String["Payment"]["Id"].ToString();

                        // A failed payment ends the handler at once. Payments already created for
                        // earlier types stay posted, and NavSync is not updated.
                        if (pmtId == "" || pmtId == "0")
                        { return; }
                        else { Stat2 = "0"; }
                    }

                    // Stat2 is set only after a payment succeeds, so a range with no payment rows
                    // leaves it empty and takes the failure branch even though the invoice was
                    // created.
                    if (Stat1 == "0" && Stat2 == "0")
                    {
                        // Marks every completed transaction in the range as synced, so the report
                        // and upload queries, which require NavSync = 0, skip them from now on.
                        sCmd = "Update {0}.Trans Set NavSync=1 Where BusinessDate Between @StartDT  and  @EndDt And TransStatus in (2) ";
                        var exeqrytrans = string.Format(sCmd, BranchAlias);
                        var scnn3 = new MySqlParameter[] { new MySqlParameter("@StartDT", StartDt), new MySqlParameter("@EndDt", EndDt) };
                        int qtrans = ObjCloudMain.ExecuteQuery(exeqrytrans, scnn3);

                        // Re-runs the report handler to refresh the grid, which also refreshes
                        // tokens and both lookup tables again; the rows just uploaded no longer
                        // appear.
                        btnGetReports_Click(btnGetReports, EventArgs.Empty);
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Sales Summary uploaded to Quickbook successfully ') ", true);
                    }
                    else
                    {
                        btnGetReports_Click(btnGetReports, EventArgs.Empty);
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Sales Summary Upload has been Failed ') ", true);
                    }

                }
            }
            catch (Exception)
            {
                // Any exception in the upload, from the database, the API or the response parsing,
                // ends here with only this alert.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Upload Process has been Failed ') ", true);
            }

        }
    }
}
