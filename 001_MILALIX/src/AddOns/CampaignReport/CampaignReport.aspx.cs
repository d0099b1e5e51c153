/*
 * Serves a campaign report page with two views: cashback transactions in GridA and points
 * redemptions in GridB, each with nested grids per transaction, plus a member picker that fills
 * the mobile filter. Page_Load picks one of four paths from the session flags IsSuperAdmin,
 * IsMultiBranch and PortalTypeId. Two of those paths run ActiveCall on first load, which restores
 * the user's active branch, writes page rights and the license flag into session, and redirects to
 * DeniedPage when either says "N". Report loaders fetch DataTables, decrypt the UserName and
 * CustomerName columns with a per-branch AES key, then bind them; mobile filters are encrypted
 * with that key first. Nearly every method rewrites the shared fields BranchAlias, Cmb_BranchName
 * and AES_Key, so call order decides which branch and key a later method sees.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using CsvHelper;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace MILALIX
{
    public partial class CampaignReport : System.Web.UI.Page
    {
       
        /// <summary>
        /// Supplies the per-branch AES key through Get_AESKey; Get_Generic_Webordingini builds its
        /// own BL_API instance instead of using this one.
        /// </summary>
        private CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();
        /// <summary>
        /// Report queries, branch-name lookups and the EncryptString/DecryptString pair that every
        /// loader uses on the UserName and CustomerName columns all go through this object.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        /// <summary>
        /// Page rights, license rows, branch lists for the dropdown and the mapping from a branch's
        /// full name to its database alias (GetBranchRealValue) all come from here.
        /// </summary>
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// A new page object is built for each request, so a missing "ConMysql" or "ConRDS" entry
        /// makes the indexer return null and the property access throw before Page_Load runs.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are fixed when the page object is constructed, once per request, in
        /// sortable "yyyy-MM-dd" form.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Set in Page_Load to midnight on day 1 of the current month.
        /// </summary>
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        /// <summary>
        /// Shared scratch table: it holds page-rights rows in Page_Load, ActiveCall and
        /// cmbBranches_SelectedIndexChanged, and point-redemption rows in LoadPointRedeption_Data;
        /// several loaders declare a local DT that hides this field.
        /// </summary>
        DataTable DT = new DataTable();
        /// <summary>
        /// Holds the cashback history bound by LoadITransHistory.
        /// </summary>
        DataTable Dt2 = new DataTable();
        /// <summary>
        /// Starts as an empty table; only ActiveCall and the non-index-1 path of
        /// cmbBranches_SelectedIndexChanged fill it, so on other paths the license check sees no
        /// rows and the session value stays as it was.
        /// </summary>
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        /// <summary>
        /// Running totals for the points grid: grdMain_RowDataBound adds each data row's label
        /// values and writes the sums into the footer. They start at zero on each request because
        /// the page object is new.
        /// </summary>
        decimal _tot_Points;
        decimal _tot_RdPoints;
        MySqlCommand Cmdv = new MySqlCommand();

        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Database alias of the user's active branch, read from and written back to
        /// portaldb.usermaster.ActiveValue.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;
        /// <summary>
        /// Access flags copied from the page-rights row; the value "N" on the page or write flag
        /// leads to DeniedPage.
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        /// <summary>
        /// License flag read from the CAMPAIGNREPORT column; "N" denies the page.
        /// </summary>
        string L_campaignReport = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        /// <summary>
        /// Schema name placed in front of table names in the queries; each event handler and loader
        /// re-derives it from the branch dropdown or Session["Branch_HQ"].
        /// </summary>
        string BranchAlias = string.Empty;
        /// <summary>
        /// Key used for both EncryptString and DecryptString; it keeps its last value when a
        /// loader's branch lookup yields nothing.
        /// </summary>
        string AES_Key = string.Empty;
        string en_userName = string.Empty;
        string en_CustomerName = string.Empty;
        string en_Mobile = string.Empty;
        string en_password = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to every rights lookup so the rights rows belong to this page.
            PID = "52";

            // Example: any day in a month gives day 1 of that month at 00:00.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect(string) ends the response by throwing ThreadAbortException, so
            // nothing after it runs for an anonymous visitor.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The four checks are tried in order and the first match wins, so a super admin with
            // multi-branch takes this path before the plain super-admin one.
            // Convert.ToBoolean(null) returns false, but a null PortalTypeId throws on ToString.
            // When PortalTypeId is non-empty and IsMultiBranch is true, none of the four paths
            // match and the page renders with its defaults.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {

                // The dropdown and the active-branch state are built only on the first GET;
                // postbacks keep the dropdown items through view state.
                if (!IsPostBack)
                {
                    // The dropdown has to be filled before ActiveCall, which selects an item by
                    // its text.
                    LoadBranchName4SuperAdmin();

                    // The user's stored active branch alias, read again inside ActiveCall.
                    string SQLActive = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(SQLActive);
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
                // Runs on every request in this path. If the branch list came back empty, the
                // dropdown has no items, SelectedItem is null and this line throws.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }

            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // LoadBranchName comes first because ActiveCall calls FindByText on the
                    // dropdown items.
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                // With the dropdown hidden, the handlers that test cmbBranches.Visible fall back
                // to Session["Branch_HQ"] as the branch alias.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Chain for the label text: company id from Cd_Id, then its HQ value, then the
                // full name of the session's Branch_HQ under that HQ.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                // A Label renders its text as HTML, so the &nbsp; entities show as spaces around
                // the dash.
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();
               
                // Single-branch users get their rights through the lookup without a branch id,
                // unlike ActiveCall and the dropdown handler.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();

                    // Stored in session so the check below and later postbacks read the same flags
                    // even when no rights row was found on this request.
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }

                // Session["L_campaignReport"] must already hold a value here, because this path
                // never loads the license row and ToString on a null entry throws.
                if (Session["L_campaignReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {

                        // When the download flag is "N" an alert script is written into the
                        // response; otherwise the report button is shown. This happens on the
                        // first load only.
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
        /// Restores the active branch, loads rights and the license flag for it, and on the report
        /// page fills the campaign-type list and the matching grid. It is called only on a first
        /// load, after the branch dropdown has been filled.
        /// </summary>
        public void ActiveCall()
        {
            string SQLActive = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(SQLActive);
            // An empty stored value means no active branch yet, so the first branch for this user
            // and company is used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            // Looks in the schema named by the alias for a branches row with the same name and
            // branchID 1. A non-empty result makes the code switch to the first branch and store
            // that choice. Example: if ActiveValue names a schema listing itself with id 1,
            // ActiveCallvalue becomes GetFirstBranch8's result and usermaster is updated.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            // Alias to full name for selecting the dropdown item, then full name back to the real
            // alias value.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);

            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has that text, and setting Selected on it then
            // throws; the dropdown must already hold the user's branches.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            // The branch id picks the rights row. An empty id falls back to Session["Fistbranch"],
            // which must then be set or ToString throws.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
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

            // Rows are resolved step by step: the company row matching the selected dropdown value
            // and the alias, then its invoice portal type, then the license row for that type.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_campaignReport = DtLicense.Rows[0]["CAMPAIGNREPORT"].ToString();


                Session["L_campaignReport"] = L_campaignReport;
            }

            // Same deny rule as the single-branch path; the redirect stops the request before any
            // grid is loaded.
            if (Session["L_campaignReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {

                // String.Equals here is ordinal and case-sensitive, so the grids load only when
                // the last URL segment is exactly "CampaignReport.aspx".
                string FileName = System.IO.Path.GetFileName(Request.Url.ToString());
                if (FileName.Equals("CampaignReport.aspx"))
                {
                    // Load_CampaingnType appends items, so calling it on postbacks would add
                    // "CashBack" and "Points" again.
                    if (!IsPostBack)
                    {
                        Load_CampaingnType();
                    }

                    // The argument is the BranchAlias that Load_CampaingnType has just set on this
                    // first load; Get_Generic_Webordingini also rewrites BranchAlias before the
                    // second call.
                    string CBACK = Get_Generic_Webordingini(BranchAlias, "46");
                    string POINTS = Get_Generic_Webordingini(BranchAlias, "47");
                    // A "1" for the setting requested with id 46 selects index 0, otherwise a "1"
                    // for id 47 selects index 1. If neither is "1", Load_CampaingnType added no
                    // items, SelectedIndex stays at -1 and no grid is loaded.
                    if (CBACK.Equals("1"))
                    {
                        cmbCampaignType.SelectedIndex = 0;
                    }
                    else if (POINTS.Equals("1"))
                    {
                        cmbCampaignType.SelectedIndex = 1;
                    }
                                       

                    // Index 0 is "CashBack" and index 1 is "Points", the order that
                    // Load_CampaingnType inserts them in.
                    if (cmbCampaignType.SelectedIndex == 0)
                    {
                        GridA.Visible = true;
                        GridB.Visible = false;
                        // Both grids read from the Session["Branch_HQ"] database whatever branch
                        // the dropdown shows; only the decryption key in the Points and member
                        // loaders follows the dropdown.
                        LoadITransHistory(Session["Branch_HQ"].ToString());
                        LoadMemberDataList(Session["Branch_HQ"].ToString());
                    }
                    else if (cmbCampaignType.SelectedIndex == 1)
                    {
                        GridA.Visible = false;
                        GridB.Visible = true;
                        LoadPointRedeption_Data(Session["Branch_HQ"].ToString());
                        LoadMemberDataList(Session["Branch_HQ"].ToString());
                    }
                }

               


            }

        }

        #region LoadBranchName()
        /// <summary>
        /// Binds the user's branches with the full name as text and Branchid as value. "Select
        /// Branch" then goes in at index 0, so real branches start at index 1. An empty result
        /// leaves the dropdown with no items at all.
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
        #endregion LoadBranchName()

        #region LoadBranchName_SuperAdmin()
        /// <summary>
        /// Same binding as LoadBranchName, using the branch list returned for super admins.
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
        #endregion LoadBranchName_SuperAdmin()

        #region UPDATEBRANCH()
        /// <summary>
        /// Writes the given alias as the user's active branch. The session value is read with "as
        /// string", so a UserId stored as any other type counts as empty and sends the user to
        /// Login.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (Session["UserId"] != null && !String.IsNullOrEmpty(Session["UserId"] as string))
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
        #endregion UPDATEBRANCH()
        #region btnGetReports_Click()
        /// <summary>
        /// Picks a loader from which inputs are filled: mobile only, both dates only, or both dates
        /// with mobile. Any other mix, such as a single date or nothing at all, runs no query and
        /// the grids keep their current rows.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            if (cmbCampaignType.SelectedItem.Text == "CashBack")
            {
                if (txtStartDt.Text == "" && txtEndDt.Text == "" && (txtRMobileNo.Text != ""))
                {
                    // The mobile-only path passes hidMobileNo, while the date-and-mobile path
                    // below passes the text box. grdMember_SelectedIndexChanged sets both to the
                    // same value, but typing in the box changes only the box.
                    LoadIcashBack_By_Mobile(Session["Branch_HQ"].ToString(), hidMobileNo.Value);
                }
                else if (txtStartDt.Text != "" && txtEndDt.Text != "" && (txtRMobileNo.Text == ""))
                {
                    LoadIcashBack_By_Date_Alone(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                }
                else if (txtStartDt.Text != "" && txtEndDt.Text != "" && (txtRMobileNo.Text != ""))
                {
                    LoadIcashBack_By_Date_and_Mobile(Session["Branch_HQ"].ToString(), txtRMobileNo.Text, txtStartDt.Text, txtEndDt.Text);
                }

            }


            else if (cmbCampaignType.SelectedItem.Text == "Points")
            {
                if (txtStartDt.Text == "" && txtEndDt.Text == "" && (txtRMobileNo.Text != ""))
                {
                    LoadPoints_By_Mobile(Session["Branch_HQ"].ToString(), hidMobileNo.Value);
                }

                else if (txtStartDt.Text != "" && txtEndDt.Text != "" && (txtRMobileNo.Text != ""))
                {
                    LoadPoints_By_Mobile_and_Dates(Session["Branch_HQ"].ToString(), txtRMobileNo.Text, txtStartDt.Text, txtEndDt.Text);
                }

                else if (txtStartDt.Text != "" && txtEndDt.Text != "" && (txtRMobileNo.Text == ""))
                {
                    LoadPoints_By_Dates_Alone(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                }

            }
        }
        #endregion btnGetReports_Click()
             
        #region cmbBranches_SelectedIndexChanged()
        /// <summary>
        /// Index 0 is the "Select Branch" prompt; redirecting reloads the page as a GET, so
        /// Page_Load's first-load path runs ActiveCall again.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("CampaignReport.aspx");
            }
            else
            {
                // The selected item's value is Branchid, so the rights row is looked up for that
                // branch.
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
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }

                // Index 1 is the first real branch. Its database name is found by full name and
                // stored as active at once, and the license row is not reloaded, so DtLicense
                // stays empty and the session license flag keeps its earlier value.
                if (cmbBranches.SelectedIndex == 1)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                    Session["BranchDB"] = Cmb_BranchName;
                }
                else
                {
                    // For other branches the license comes from the company, invoice and license
                    // chain, the same one ActiveCall uses.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                    Session["BranchDB"] = Cmb_BranchName;
                }

                // This check is skipped whenever DtLicense has no rows, as on the index-1 path
                // above.
                if (DtLicense.Rows.Count > 0)
                {
                    L_campaignReport = DtLicense.Rows[0]["CAMPAIGNREPORT"].ToString();


                    Session["L_campaignReport"] = L_campaignReport;
                }

                // With a denied license or page flag, only index 1 goes on to reload the grids;
                // every other index redirects to DeniedPage.
                if (Session["L_campaignReport"] == null || Session["L_campaignReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                    {
                        if (cmbBranches.SelectedIndex == 1)
                        {
                            BranchFullName = cmbBranches.SelectedItem.Text;
                            // The literal text "HQ" maps to the session's Branch_HQ database; any
                            // other text is mapped to its alias through GetBranchRealValue.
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

                            string CBACK = Get_Generic_Webordingini(BranchAlias, "46");
                            string POINTS = Get_Generic_Webordingini(BranchAlias, "47");
                            string FileName = System.IO.Path.GetFileName(Request.Url.ToString());
                            if (FileName.Equals("CampaignReport.aspx"))
                            {
                                if (CBACK.Equals("1"))
                                {
                                    cmbCampaignType.SelectedIndex = 0;
                                }
                                else if (POINTS.Equals("1"))
                                {
                                    cmbCampaignType.SelectedIndex = 1;
                                }

                                if (cmbCampaignType.SelectedIndex == 0)
                                {
                                    GridA.Visible = true;
                                    GridB.Visible = false;
                                    LoadITransHistory(Session["Branch_HQ"].ToString());
                                    LoadMemberDataList(Session["Branch_HQ"].ToString());
                                }
                                else if (cmbCampaignType.SelectedIndex == 1)
                                {
                                    GridA.Visible = false;
                                    GridB.Visible = true;
                                    LoadPointRedeption_Data(Session["Branch_HQ"].ToString());
                                    LoadMemberDataList(Session["Branch_HQ"].ToString());
                                }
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



                        // Later pages and handlers read the chosen branch database from this
                        // session key.
                        Session["BranchDB"] = BranchAlias;


                        string FileName = System.IO.Path.GetFileName(Request.Url.ToString());

                        string CBACK = Get_Generic_Webordingini(BranchAlias, "46");
                        string POINTS = Get_Generic_Webordingini(BranchAlias, "47");

                        if (FileName.Equals("CampaignReport.aspx"))
                        {
                            if (CBACK.Equals("1"))
                            {
                                cmbCampaignType.SelectedIndex = 0;
                            }
                            else if (POINTS.Equals("1"))
                            {
                                cmbCampaignType.SelectedIndex = 1;
                            }

                            if (cmbCampaignType.SelectedIndex == 0)
                            {
                                GridA.Visible = true;
                                GridB.Visible = false;
                                LoadITransHistory(Session["Branch_HQ"].ToString());
                                LoadMemberDataList(Session["Branch_HQ"].ToString());
                            }
                            else if (cmbCampaignType.SelectedIndex == 1)
                            {
                                GridA.Visible = false;
                                GridB.Visible = true;
                                LoadPointRedeption_Data(Session["Branch_HQ"].ToString());
                                LoadMemberDataList(Session["Branch_HQ"].ToString());
                            }
                        }
                    }
            }

                // Reached only when no redirect ran; it stores the alias resolved above as the
                // user's active branch.
                UPDATEBRANCH(BranchAlias);
        }
        #endregion cmbBranches_SelectedIndexChanged()

        #region LoadITransHistory()
        /// <summary>
        /// Cashback history for the given database. Rows are decrypted in place with that
        /// database's key before binding; with zero rows the loop does nothing and the grid shows
        /// no rows.
        /// </summary>
        public void LoadITransHistory(string HQ)
        {
            Dt2 = ObjSel.Get_iTransHistory(HQ);
           
            AES_Key = ObjApi.Get_AESKey(HQ);
            foreach (DataRow drUserData in Dt2.Rows)
            {
                drUserData.SetField("UserName", ObjSel.DecryptString(drUserData.Field<string>("UserName"), AES_Key));
                drUserData.SetField("CustomerName", ObjSel.DecryptString(drUserData.Field<string>("CustomerName"), AES_Key));
            }
            grdWebTransHistory.DataSource = Dt2;
            grdWebTransHistory.DataBind();
        }
        #endregion LoadTransHistory()

        #region LoadPointRedeption_Data()
        /// <summary>
        /// Points redemption rows from the given database. The decryption key, however, follows the
        /// dropdown: "HQ" uses Session["Branch_HQ"] and any other text uses the alias from
        /// GetBranchRealValue.
        /// </summary>
        public void LoadPointRedeption_Data(string HQ)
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

            // The test passes when either field is non-empty. Cmb_BranchName may hold a value left
            // by an earlier method, so once set it keeps the test true. When both are empty,
            // AES_Key keeps its previous value.
            if (Cmb_BranchName != "" || BranchAlias != "")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
            }



            DT = ObjSel.Get_Point_Redemption(HQ);
            if (DT.Rows.Count > 0)
            {
                foreach (DataRow drUserData in DT.Rows)
                {
                    string UserName = drUserData.Field<string>("UserName");
                    drUserData.SetField("UserName", ObjSel.DecryptString(UserName, AES_Key));

                    string CustomerName = drUserData.Field<string>("CustomerName");
                    drUserData.SetField("CustomerName", ObjSel.DecryptString(CustomerName, AES_Key));
                }
                // The decrypted table goes to grdMain; grdMain_RowDataBound then fills the nested
                // grids and totals row by row.
                grdMain.DataSource = DT;
                grdMain.DataBind();

            }
            else
            {
                // Binding null clears the grid so rows from an earlier report are not left
                // showing.
                grdMain.DataSource = null;
                grdMain.DataBind();
            }



        }
        #endregion LoadPointRedeption_Data()


        #region LoadIcashBack_By_Date_and_Mobile()
        /// <summary>
        /// Cashback rows for one mobile within a date range. The mobile is encrypted with the
        /// branch key before the query, which is the same form in which the UserName column comes
        /// back; the dates go through as the raw text-box strings.
        /// </summary>
        public void LoadIcashBack_By_Date_and_Mobile(string HQ, string username, string D1, string D2)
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

            if (Cmb_BranchName != "" || BranchAlias != "")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
            }

            string username_enc = ObjSel.EncryptString(username, AES_Key);

            // This local DT hides the page-level DT field for the rest of the method.
            DataTable DT = new DataTable();
            DT = ObjSel.Get_iTrans_CashBack_By_MobileNo_and_Date(HQ, username_enc, D1, D2);
            if (DT.Rows.Count > 0)
            {
                foreach (DataRow drUserData in DT.Rows)
                {
                    string UserName = drUserData.Field<string>("UserName");
                    drUserData.SetField("UserName", ObjSel.DecryptString(UserName, AES_Key));

                    string CustomerName = drUserData.Field<string>("CustomerName");
                    drUserData.SetField("CustomerName", ObjSel.DecryptString(CustomerName, AES_Key));
                }


                // Each bound row then raises grdWebTransHistory_RowDataBound, which fills its
                // nested grid and recomputes the footer totals.
                grdWebTransHistory.DataSource = DT;
                grdWebTransHistory.DataBind();

            }
            else
            {
                grdWebTransHistory.DataSource = null;
                grdWebTransHistory.DataBind();
            }
        }
        #endregion LoadIcashBack_By_Date_and_Mobile()

        #region LoadIcashBack_By_Mobile()
        /// <summary>
        /// Same flow as the date-and-mobile loader without the date limits; the caller passes the
        /// hidden-field copy of the mobile.
        /// </summary>
        public void LoadIcashBack_By_Mobile(string HQ, string username)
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

            if (Cmb_BranchName != "" || BranchAlias != "")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
            }



            DataTable DT = new DataTable();
            string username_enc = ObjSel.EncryptString(username, AES_Key);
            DT = ObjSel.Get_iTrans_CashBack_By_MobileNo(HQ, username_enc);
            if (DT.Rows.Count > 0)
            {
                foreach (DataRow drUserData in DT.Rows)
                {
                    string UserName = drUserData.Field<string>("UserName");
                    drUserData.SetField("UserName", ObjSel.DecryptString(UserName, AES_Key));

                    string CustomerName = drUserData.Field<string>("CustomerName");
                    drUserData.SetField("CustomerName", ObjSel.DecryptString(CustomerName, AES_Key));
                }

                grdWebTransHistory.DataSource = DT;
                grdWebTransHistory.DataBind();

            }
            else
            {
                grdWebTransHistory.DataSource = null;
                grdWebTransHistory.DataBind();
            }

        }

        #endregion LoadIcashBack_By_Mobile()

        #region LoadIcashBack_By_Date_Alone()
        /// <summary>
        /// Unlike the other cashback loaders, the key comes from the HQ argument rather than the
        /// dropdown, and an empty result is bound as an empty table instead of null.
        /// </summary>
        public void LoadIcashBack_By_Date_Alone(string HQ, string D1, string D2)
        {
            DataTable DT = new DataTable();
            DT = ObjSel.Get_iTrans_CashBack_By_Date_Alone(HQ, D1, D2);
            AES_Key = ObjApi.Get_AESKey(HQ);
            foreach (DataRow drUserData in DT.Rows)
            {
                drUserData.SetField("UserName", ObjSel.DecryptString(drUserData.Field<string>("UserName"), AES_Key));
                drUserData.SetField("CustomerName", ObjSel.DecryptString(drUserData.Field<string>("CustomerName"), AES_Key));
            }
            grdWebTransHistory.DataSource = DT;
            grdWebTransHistory.DataBind();

        }

        #endregion LoadIcashBack_By_Date_Alone()


        #region LoadPoints_By_Mobile()
        /// <summary>
        /// Points rows for one mobile; it also records the resolved alias in Session["BranchDB"]
        /// before querying.
        /// </summary>
        public void LoadPoints_By_Mobile(string HQ, string username)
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


            Session["BranchDB"] = BranchAlias;

            if (Cmb_BranchName != "" || BranchAlias != "")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
            }

            // Encrypted with the same key that is later used to decrypt the result rows.
            string username_enc = ObjSel.EncryptString(username, AES_Key);
            DataTable DT = new DataTable();
            DT = ObjSel.Get_Point_Redemption_By_MobileNo(HQ, username_enc);
            if (DT.Rows.Count > 0)
            {
                foreach (DataRow drUserData in DT.Rows)
                {
                    string UserName = drUserData.Field<string>("UserName");
                    drUserData.SetField("UserName", ObjSel.DecryptString(UserName, AES_Key));
                    string CustomerName = drUserData.Field<string>("CustomerName");
                    drUserData.SetField("CustomerName", ObjSel.DecryptString(CustomerName, AES_Key));
                }
                grdMain.DataSource = DT;
                grdMain.DataBind();

            }
            else
            {
                grdMain.DataSource = null;
                grdMain.DataBind();
            }
        }
        #endregion LoadPoints_By_Mobile()

        #region LoadPoints_By_Mobile_and_Dates()
        /// <summary>
        /// Points rows for one mobile within a date range. The encrypted mobile is kept in the
        /// en_userName field rather than in a local variable.
        /// </summary>
        public void LoadPoints_By_Mobile_and_Dates(string HQ, string username, string D1, string D2)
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
            Session["BranchDB"] = BranchAlias;

            if (Cmb_BranchName != "" || BranchAlias != "")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
            }

            DataTable DT = new DataTable();
            en_userName = ObjSel.EncryptString(username, AES_Key);
            DT = ObjSel.Get_Point_Redemption_By_MobileNo_Date(HQ, en_userName, D1, D2);
            if (DT.Rows.Count > 0)
            {
                foreach (DataRow drUserData in DT.Rows)
                {
                    string UserName = drUserData.Field<string>("UserName");
                    drUserData.SetField("UserName", ObjSel.DecryptString(UserName, AES_Key));

                    string CustomerName = drUserData.Field<string>("CustomerName");
                    drUserData.SetField("CustomerName", ObjSel.DecryptString(CustomerName, AES_Key));
                }
                grdMain.DataSource = DT;
                grdMain.DataBind();

            }
            else
            {
                grdMain.DataSource = null;
                grdMain.DataBind();
            }
        }
        #endregion LoadPoints_By_Mobile_and_Dates

        #region LoadPoints_By_Dates_Alone()
        /// <summary>
        /// Points rows for a date range; the key is resolved only for decrypting the result, since
        /// no filter value is encrypted.
        /// </summary>
        public void LoadPoints_By_Dates_Alone(string HQ, string D1, string D2)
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
            Session["BranchDB"] = BranchAlias;

            if (Cmb_BranchName != "" || BranchAlias != "")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
            }

            DataTable DT = new DataTable();
            DT = ObjSel.Get_Point_Redemption_By_Date_Alone(HQ, D1, D2);
            if (DT.Rows.Count > 0)
            {
                foreach (DataRow drUserData in DT.Rows)
                {
                    string UserName = drUserData.Field<string>("UserName");
                    drUserData.SetField("UserName", ObjSel.DecryptString(UserName, AES_Key));

                    string CustomerName = drUserData.Field<string>("CustomerName");
                    drUserData.SetField("CustomerName", ObjSel.DecryptString(CustomerName, AES_Key));
                }
                grdMain.DataSource = DT;
                grdMain.DataBind();
            }
            else
            {
                grdMain.DataSource = null;
                grdMain.DataBind();
            }
        }
        #endregion LoadPoints_By_Dates_Alone()

        #region grdWebTransHistory_RowDataBound()
        /// <summary>
        /// Runs once for every header, data and footer row, and resolves the branch alias each
        /// time, so a non-HQ branch costs one lookup per row.
        /// </summary>
        protected void grdWebTransHistory_RowDataBound(object sender, GridViewRowEventArgs e)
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

            Session["BranchDB"] = BranchAlias;

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Ids containing "ADJ" (case-sensitive) fill the adjustment grid from the
                // Branch_HQ database. Other ids fill the transaction grid from the dropdown's
                // branch. Example: "ADJ-12" goes to grdAdjustment, "adj12" to grdWebtrans.
                string MasterTransId = grdWebTransHistory.DataKeys[e.Row.RowIndex].Value.ToString();
                GridView grdWebtrans = e.Row.FindControl("grdWebtrans") as GridView;

                GridView grdAdjustment = e.Row.FindControl("grdAdjustment") as GridView;

                string b = "ADJ";
                if (MasterTransId.Contains(b))
                {
                    grdAdjustment.DataSource = ObjSel.Get_CashBack_Adjustment_Details(Session["Branch_HQ"].ToString(), MasterTransId);
                    grdAdjustment.DataBind();
                }

                else
                {
                    grdWebtrans.DataSource = ObjSel.Get_iTransHistory_WebTrans(BranchAlias, MasterTransId);
                    grdWebtrans.DataBind();
                }
               
            }

            // The sums are recomputed on every row event, but only the footer row shows them; for
            // any campaign type other than "CashBack" they stay 0.
            decimal CB_Earn = 0;
            decimal CB_Redeem = 0;
            string SQL = string.Empty;
            string SQL2 = string.Empty;


            if (cmbCampaignType.SelectedItem.Text == "CashBack")
            {
                // The filter cases match btnGetReports_Click, so the footer totals cover the same
                // rows that were loaded; @Mobile is read from hidMobileNo inside GetCashBackSum.
                if (txtStartDt.Text == "" && txtEndDt.Text == "" && (txtRMobileNo.Text != ""))
                {
                    SQL = "SELECT Sum(amount) FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans where TransType = 1 AND Mobile = @Mobile ;";
                    CB_Redeem = GetCashBackSum(SQL);

                    SQL2 = "SELECT Sum(amount) FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans  where TransType=0 and Mobile= @Mobile ;";
                    CB_Earn = GetCashBackSum(SQL2);

                }
                else if (txtStartDt.Text != "" && txtEndDt.Text != "" && (txtRMobileNo.Text != ""))
                {
                    SQL = "SELECT Sum(amount) FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans where TransType = 1 AND Mobile = @Mobile and date(BusinessDate) between  @StartDt and  @EndDt";
                    CB_Redeem = GetCashBackSum(SQL);

                    SQL2 = "SELECT Sum(amount) FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans  where TransType=0 and Mobile= @Mobile and date(BusinessDate) between  @StartDt and  @EndDt ;";
                    CB_Earn = GetCashBackSum(SQL2);
                }
                else if (txtStartDt.Text != "" && txtEndDt.Text != "" && (txtRMobileNo.Text == ""))
                {
                    // Sums whose TransType is 1 go to CB_Redeem and those whose TransType is 0 go
                    // to CB_Earn, both limited to the date range.
                    SQL = "SELECT Sum(amount) FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans where TransType = 1 AND  date(BusinessDate) between  @StartDt and  @EndDt";
                    CB_Redeem = GetCashBackSum(SQL);

                    SQL2 = "SELECT Sum(amount) FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans  where TransType=0  and date(BusinessDate) between  @StartDt and  @EndDt ;";
                    CB_Earn = GetCashBackSum(SQL2);
                }
                else
                {
                    // With no filter at all, IfNull turns an empty SUM into 0, so decimal.Parse
                    // always receives a number.
                    SQL = "SELECT IfNull(Sum(amount),0) FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans where TransType = 1 ;";
                    CB_Redeem = decimal.Parse(ObjMain.ExecuteScalar(SQL));

                    SQL2 = "SELECT IfNull(Sum(amount),0) FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans where  TransType= 0 ;";
                    CB_Earn = decimal.Parse(ObjMain.ExecuteScalar(SQL2));
                }
            }

            // FindControl returns null when the footer template lacks these labels, and setting
            // Text then throws.
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                Label lblTotalCB_Redeem = e.Row.FindControl("lblTotalCB_Redeem") as Label;
                Label lblTotalCB_Earn = e.Row.FindControl("lblTotalCB_Earn") as Label;
                lblTotalCB_Redeem.Text = CB_Redeem.ToString();
                lblTotalCB_Earn.Text = CB_Earn.ToString();
            }
        }
        #endregion grdWebTransHistory_RowDataBound()

        /// <summary>
        /// Runs one aggregate query and returns its first cell. All three parameters are bound on
        /// every call from the current inputs, whether the query names them or not. A missing
        /// table, zero rows or a NULL sum all give 0; in MySQL, SUM over no matching rows is NULL,
        /// so a mobile with no transactions shows 0.
        /// </summary>
        private decimal GetCashBackSum(string Qry)
        {
            MySqlParameter[] ParamsSum ={
                                          new MySqlParameter("@Mobile", hidMobileNo.Value),
                                          new MySqlParameter("@StartDt", txtStartDt.Text),
                                          new MySqlParameter("@EndDt", txtEndDt.Text)
                                     };
            DataTable dtSum = ObjMain.NewGetData_DT(Qry, ParamsSum);
            if (dtSum == null || dtSum.Rows.Count == 0 || dtSum.Rows[0][0] == DBNull.Value)
            {
                return 0;
            }
            return decimal.Parse(dtSum.Rows[0][0].ToString());
        }

        #region grdWebtransdetails_RowDataBound()
        /// <summary>
        /// Third nesting level: condiments for one item of one transaction. A visible dropdown
        /// always maps its text through GetBranchRealValue, even when it reads "HQ", unlike the
        /// second-level handlers.
        /// </summary>
        protected void grdWebtransdetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            else
            {

                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                BranchAlias = Cmb_BranchName;
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView grdWebtrans = (GridView)sender;
                // The sender is the nested grid instance raising the event, so DataKeys gives the
                // id for this row of that instance.
                string MasterTransId = grdWebtrans.DataKeys[e.Row.RowIndex].Value.ToString();
                Label lblItemid = (Label)e.Row.FindControl("lblItemid");

                GridView grdWebtransdetailsCondiment = e.Row.FindControl("grdWebtransdetailsCondiment") as GridView;
                grdWebtransdetailsCondiment.DataSource = ObjSel.Get_iTransHistory_WebTransDetailscondiment(BranchAlias, MasterTransId, lblItemid.Text);
                grdWebtransdetailsCondiment.DataBind();
            }
        }
        #endregion grdWebtransdetails_RowDataBound()

        #region grdWebtrans_RowDataBound()

        /// <summary>
        /// Second nesting level of the cashback view: item lines for each transaction row, read
        /// from the resolved branch database.
        /// </summary>
        protected void grdWebtrans_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (cmbBranches.Visible)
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
               BranchAlias = Session["Branch_HQ"].ToString();
            }

            
                    



            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView grdWebtrans = (GridView)sender;
                string MasterTransId = grdWebtrans.DataKeys[e.Row.RowIndex].Value.ToString();

                GridView grdWebtransdetails = e.Row.FindControl("grdWebtransdetails") as GridView;

                grdWebtransdetails.DataSource = ObjSel.Get_iTransHistory_WebTransDetails(BranchAlias, MasterTransId);
                grdWebtransdetails.DataBind();
            }

        }
        #endregion grdWebtrans_RowDataBound()

        #region grdMember_SelectedIndexChanged()
        /// <summary>
        /// Copies the chosen member's decrypted UserName into the mobile filter. Choosing "HQ" also
        /// stores the branch as the user's active one.
        /// </summary>
        protected void grdMember_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            else
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    BranchAlias = Cmb_BranchName;
                }
            }

            if (Cmb_BranchName != "" || BranchAlias != "")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
            }


            DataTable DT = new DataTable();

            // The selected row's template must contain lblCustomerID, whose text is the customer
            // id used for the lookup.
            Label lblCID = grdMember.SelectedRow.FindControl("lblCustomerID") as Label;
            string SelectedCustomerID = lblCID.Text;

            // ReadMemberInformations reads from Session["Branch_HQ"]; with no matching row,
            // Rows[0] throws.
            DT = ObjSel.ReadMemberInformations(Session["Branch_HQ"].ToString(), SelectedCustomerID);

            string MSISDN = DT.Rows[0]["Mobile"].ToString();
            string CardUID = DT.Rows[0]["CID"].ToString();
            string CustomerFullname = DT.Rows[0]["CustomerName"].ToString();
            string Username = DT.Rows[0]["UserName"].ToString();
            string MembershipType = DT.Rows[0]["MembershipType"].ToString();




            // The hidden field keeps a copy that btnGetReports_Click and GetCashBackSum read for
            // the mobile-only path and the totals.
            txtRMobileNo.Text = ObjSel.DecryptString(Username, AES_Key);
            hidMobileNo.Value = ObjSel.DecryptString(Username, AES_Key);

        }
        #endregion grdMember_SelectedIndexChanged()
        #region btnMemSearch_Click()
        protected void btnMemSearch_Click(object sender, EventArgs e)
        {
            BranchAlias = Session["Branch_HQ"].ToString();
            Load_SearchData(BranchAlias, txtMobSearch.Text.ToString().Trim());
            // Registers a call to ShowModalMemberInformationList for when the page loads in the
            // browser, so the member list shows again after this postback.
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "Pop", "ShowModalMemberInformationList();", true);
        }
        #endregion
        #region   Load_SearchData()
        /// <summary>
        /// Both branches end with BranchAlias set to Session["Branch_HQ"]; the dropdown branch only
        /// also refreshes Cmb_BranchName, which later methods read.
        /// </summary>
        public void Load_SearchData(string BranchNam, string SearchTxt)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Session["Branch_HQ"].ToString();
            }
         
            // The schema name goes in through string.Format while the search text is a bound
            // parameter. CONCAT wraps it in % so any Mobile containing it matches; example: "98"
            // matches every Mobile with "98" anywhere in it. Search results are bound without the
            // decryption step LoadMemberDataList applies.
            string MyStringc = "Select CustomerID,Mobile,CustomerName  From   {0}.icustomers  Where  Mobile like CONCAT('%', @Mobile, '%')  ;";
            string QryStmc = string.Format(MyStringc, BranchAlias);
            MySqlParameter[] Paramsc ={
                                          new MySqlParameter("@Mobile", SearchTxt)
                                     };
            DataTable dtSrch = new DataTable();
           
            dtSrch = ObjMain.NewGetData_DT(QryStmc, Paramsc);
            if (dtSrch.Rows.Count > 0)
            {
                grdMember.DataSource = dtSrch;
                grdMember.DataBind();


            }
            else
            {
                // With no match, the full member list is shown instead of an empty grid.
                LoadMemberDataList(BranchAlias);
            }
        }
        #endregion
        #region LoadMemberDataList()
        /// <summary>
        /// Member list from the given database, decrypted with the key of the dropdown's branch and
        /// bound to grdMember; it also records the alias in Session["BranchDB"].
        /// </summary>
        public void LoadMemberDataList(string sDb)
        {
            DataTable DT = new DataTable();
            DT = ObjSel.GetMemberList(sDb);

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

            Session["BranchDB"] = BranchAlias;

            if (Cmb_BranchName != "" || BranchAlias != "")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
            }

            if (DT.Rows.Count > 0)
            {


                foreach (DataRow drUserData in DT.Rows)
                {
                    string UserName = drUserData.Field<string>("UserName");
                    drUserData.SetField("UserName", ObjSel.DecryptString(UserName, AES_Key));

                    string CustomerName = drUserData.Field<string>("CustomerName");
                    drUserData.SetField("CustomerName", ObjSel.DecryptString(CustomerName, AES_Key));

                }

                grdMember.DataSource = DT;
                grdMember.DataBind();
            }

            else
            {
                grdMember.DataSource = null;
                grdMember.DataBind();
            }
        }
        #endregion LoadMemberDataList()

        #region grdMain_RowDataBound()
        /// <summary>
        /// For each data row the grid key is looked up in the branch's webtrans table to get its
        /// orderid, and that orderid keys the nested grid. The lookup runs before the "ADJ" check,
        /// and ADJ ids use the key itself for the adjustment grid.
        /// </summary>
        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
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

            Session["BranchDB"] = BranchAlias;

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string MasterTransId = grdMain.DataKeys[e.Row.RowIndex].Value.ToString();
                string masterid = ObjMain.ExecuteScalar("select orderid from " + BranchAlias + ".webtrans  where Webtransid='" + MasterTransId + "';");
                GridView grdWebtrans2 = e.Row.FindControl("grdWebtrans2") as GridView;
                GridView grdAdjustment2 = e.Row.FindControl("grdAdjustment2") as GridView;

                string b = "ADJ";
                if (MasterTransId.Contains(b))
                {
                    grdAdjustment2.DataSource = ObjSel.Get_CashBack_Adjustment_Details(Session["Branch_HQ"].ToString(), MasterTransId);
                    grdAdjustment2.DataBind();
                }

                else
                {
                    grdWebtrans2.DataSource = ObjSel.Get_iTransHistory_WebTrans(BranchAlias, masterid);
                    grdWebtrans2.DataBind();
                }
               
               
               
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                GridView grdDetails = e.Row.FindControl("grdMain") as GridView;
                Label lblRPointsEarn = e.Row.FindControl("lblRPointsEarn") as Label;
                Label lblRDPoints = e.Row.FindControl("lblRDPoints") as Label;
                // Convert.ToDecimal throws on empty or non-numeric label text. Example: rows
                // showing 10 and 5.5 leave _tot_Points at 15.5 for the footer.
                _tot_Points += Convert.ToDecimal(lblRPointsEarn.Text);
                _tot_RdPoints += Convert.ToDecimal(lblRDPoints.Text);
            }

            // The footer is bound after all data rows, so the totals are complete when they are
            // written here.
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                Label lblTotalPoint = e.Row.FindControl("lblTotalPoint") as Label;
                Label lblTotalRDPoint = e.Row.FindControl("lblTotalRDPoint") as Label;
                lblTotalPoint.Text = _tot_Points.ToString();
                lblTotalRDPoint.Text = _tot_RdPoints.ToString();
            }
        }
        #endregion grdMain_RowDataBound()

        #region grdWebtrans2_RowDataBound()

        /// <summary>
        /// Second nesting level of the points view; it mirrors grdWebtrans_RowDataBound but targets
        /// the "2" controls.
        /// </summary>
        protected void grdWebtrans2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (cmbBranches.Visible)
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
                BranchAlias = Session["Branch_HQ"].ToString();
            }





            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView grdWebtrans = (GridView)sender;
                string MasterTransId = grdWebtrans.DataKeys[e.Row.RowIndex].Value.ToString();

                GridView grdWebtransdetails = e.Row.FindControl("grdWebtransdetails2") as GridView;

                grdWebtransdetails.DataSource = ObjSel.Get_iTransHistory_WebTransDetails(BranchAlias, MasterTransId);
                grdWebtransdetails.DataBind();
            }

        }
        #endregion grdWebtrans2_RowDataBound()

        #region grdWebtransdetails2_RowDataBound()
        /// <summary>
        /// Third nesting level of the points view; it mirrors grdWebtransdetails_RowDataBound with
        /// the "2" controls.
        /// </summary>
        protected void grdWebtransdetails2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            else
            {

                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                BranchAlias = Cmb_BranchName;
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView grdWebtrans = (GridView)sender;
                string MasterTransId = grdWebtrans.DataKeys[e.Row.RowIndex].Value.ToString();
                Label lblItemid = (Label)e.Row.FindControl("lblItemid");

                GridView grdWebtransdetailsCondiment = e.Row.FindControl("grdWebtransdetailsCondiment2") as GridView;
                grdWebtransdetailsCondiment.DataSource = ObjSel.Get_iTransHistory_WebTransDetailscondiment(BranchAlias, MasterTransId, lblItemid.Text);
                grdWebtransdetailsCondiment.DataBind();
            }
        }
        #endregion grdWebtransdetails2_RowDataBound()

        #region cmbCampaignType_SelectedIndexChanged()
        /// <summary>
        /// Reloads only the chosen report and switches panels. The member list and the text-box
        /// filters stay unchanged, and the report is unfiltered.
        /// </summary>
        protected void cmbCampaignType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbCampaignType.SelectedItem.Text == "CashBack")
            {
                LoadITransHistory(Session["Branch_HQ"].ToString());

                GridA.Visible = true;
                GridB.Visible = false;
            }

           else if (cmbCampaignType.SelectedItem.Text == "Points")
            {
                LoadPointRedeption_Data(Session["Branch_HQ"].ToString());
                GridB.Visible = true;
                GridA.Visible = false;
            }



        }
        #endregion cmbCampaignType_SelectedIndexChanged

        #region Load_CampaingnType
        /// <summary>
        /// Both settings add the same two items in the same order: Add puts "Points" at index 0 and
        /// Insert(0) pushes it to 1 under "CashBack". Only the preselected index differs, and when
        /// neither setting is "1" the list stays empty.
        /// </summary>
        public void Load_CampaingnType()
        {
            if (cmbBranches.Visible)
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
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            
            string CBACK = Get_Generic_Webordingini(BranchAlias, "46");
            string POINTS = Get_Generic_Webordingini(BranchAlias, "47");
            if (CBACK.Equals("1"))
            {
                cmbCampaignType.Items.Add("Points");
                cmbCampaignType.Items.Insert(0, "CashBack");
                cmbCampaignType.DataBind();
                cmbCampaignType.SelectedIndex = 0;
            }
            else if (POINTS.Equals("1"))
            {
                cmbCampaignType.Items.Add("Points");
                cmbCampaignType.Items.Insert(0, "CashBack");
                cmbCampaignType.DataBind();
                cmbCampaignType.SelectedIndex = 1;
            }
        }

        #endregion Load_CampaingnType

        /// <summary>
        /// Clears the inputs without rebinding any grid. hidMobileNo keeps its last value, but
        /// every report path and total that reads it first requires txtRMobileNo to be non-empty,
        /// so clearing the box is enough.
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            cmbCampaignType.SelectedIndex = 0;
            txtRMobileNo.Text = string.Empty;
            txtStartDt.Text = string.Empty;
            txtEndDt.Text = string.Empty;
        }

        // Web Ordering  Ini Values 

        private string Get_Generic_Webordingini(string DB, string IniID)
        {
            // Returns one ini value for database DB and setting IniID. The block below only
            // rewrites the shared BranchAlias and Cmb_BranchName fields; the request itself uses
            // the DB argument alone.
            if (cmbBranches.Visible)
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
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            // A new API object and a new bearer token are fetched on every call, so ActiveCall's
            // two lookups make two token requests.
            BL_API api = new BL_API();
            string ini_value = string.Empty;
            string tokenvalue = api.GetBarerToken();
            string ResponseString = api.API_GET_INIWebOrderingIniValue(tokenvalue, DB, IniID);
            // The parsed response is re-serialized and wrapped in brackets so the DataTable
            // converter receives an array. Example: {"ini_value":"1"} becomes [{"ini_value":"1"}],
            // which gives one row with ini_value "1".
            string json = "[" + (JsonConvert.DeserializeObject(ResponseString)).ToString().Trim() + "]";
            DataTable dT = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));
            // No rows gives "", so the callers' Equals("1") tests fail and neither campaign type
            // is preselected.
            if (dT.Rows.Count == 0)
            {
                ini_value = "";

            }
            else
            {
                ini_value = dT.Rows[0]["ini_value"].ToString();
            }
            return ini_value;
        }

    }
}
