/*
 * Builds a stock movement report for one branch, using the branch alias as the MySQL schema name
 * in every query. Page_Load checks the session, resolves the branch (from the user's stored
 * ActiveValue, or the session HQ when the dropdown is hidden), copies page rights and license
 * flags into the session, and redirects to DeniedPage.aspx when they forbid access. When a report
 * is generated, GetConsilidatedRPT rebuilds the work table t1invmove in that schema from the
 * ticked transaction sources. LoadStockMovement then sums that table per category into
 * grdStockMoment, whose row events fill nested per-barcode and per-transaction grids from the same
 * table. The view common_stkmovement over that table feeds the spreadsheet export, so grids and
 * export both show whatever the last rebuild for that schema wrote. Because the page object and
 * its fields are recreated on every request, most handlers work out the branch alias again from
 * the dropdown text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using System.IO;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Web.UI.DataVisualization.Charting;
using Newtonsoft.Json;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Configuration;
using Microsoft.Security.Application;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Net.Security;
using System.Web.Script.Serialization;
using Encoder = Microsoft.Security.Application.Encoder;

namespace MILALIX
{
    public partial class StockMovementNew : System.Web.UI.Page
    {

        /// <summary>
        /// Business-layer helpers for branch, company, rights and license lookups. They are created
        /// anew with each page object, so no state carries over between requests through them.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();

        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        /// <summary>
        /// Receives exceptions caught in the two grid row handlers, which log them and carry on
        /// instead of rethrowing.
        /// </summary>
        CLS_BL.BL_ErrorLog ObjLog = new CLS_BL.BL_ErrorLog();
        /// <summary>
        /// Row counts returned by non-query calls: K takes the purchase invoice insert count, L the
        /// view creation and S the ActiveValue update.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// Shared by both nested-grid row handlers. Each bound row replaces it before binding, so
        /// it only ever holds the detail for the row being bound.
        /// </summary>
        DataTable DtK = new DataTable();
        /// <summary>
        /// The ConfigurationManager indexer returns null for a missing name, so a missing entry
        /// makes reading ConnectionString throw while the page object is being built, before
        /// Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Both strings are fixed when the page object is constructed, so they reflect the server
        /// clock at the start of this request. Curr_DateOnly seeds the two date boxes on first
        /// load.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        /// <summary>
        /// Runs the raw SQL text built in this page. Its ExecuteScalar result is compared with ""
        /// in several places, so a missing row is expected to come back as an empty string.
        /// </summary>
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataSet DS = new DataSet();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        /// <summary>
        /// Result bound to grdStockMoment: the per-category summary from LoadStockMovement, or all
        /// view rows from LoadStockMovement4Excel.
        /// </summary>
        DataTable DTResult = new DataTable();
        /// <summary>
        /// Costing rows for the current branch. Page_Load serialises them to JSON for the
        /// client-side loadData call.
        /// </summary>
        DataTable dtTransdetailCosting = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        string ppp = string.Empty;

        /// <summary>
        /// Values copied from the session or looked up during this request. They start empty on
        /// every request.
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
        /// <summary>
        /// Rights flags taken from the first row of a rights lookup. A value of "N" in Page_Acess
        /// denies the page, and "N" in Isdowld_Acess blocks the export.
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        /// <summary>
        /// License values from the first license row. L_Stockmovement equal to "N" denies the page.
        /// </summary>
        string L_MaxUserCnt = string.Empty;
        string L_Stockmovement = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        /// <summary>
        /// Alias returned by GetBranchRealValue for the dropdown text. It serves as the schema name
        /// in queries and as cd_branchalias in companydetails lookups.
        /// </summary>
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;

        /// <summary>
        /// Collects the texts of the ticked CheckBoxList1 items. It starts null on each request,
        /// and null plus a string yields just that string.
        /// </summary>
        string STR;
        object D1;


        /// <summary>
        /// SQL text and affected-row counts for the table, index and insert statements run by
        /// GetConsilidatedRPT.
        /// </summary>
        string Ins_TempQry = string.Empty;
        int QRTemp = 0;
        string Index_Qry = string.Empty;
        int QR_Index = 0;
        string DrpIndex_Qry = string.Empty;
        int QR_DrpIndex = 0;
        string CQuery = string.Empty;

        /// <summary>
        /// Shared WHERE tail for every source query: the BETWEEN on the two date parameters,
        /// optionally followed by the class and active filters.
        /// </summary>
        string CDate = string.Empty;

        /// <summary>
        /// SQL text and row count for each insert source. Qrry is purchase invoices, Q2 adjustments
        /// in, Q3 receive stock, Q4 sales returns, Q5 sales invoices, Q6 retail sales, Q7
        /// adjustments out, Q8 transfers, Q9 purchase returns, Q10 stock checks and Q11 return
        /// stock.
        /// </summary>
        string Qrry = string.Empty;
        string Q2 = string.Empty;
        int K2 = 0;
        string Q3 = string.Empty;
        int K3 = 0;
        string Q4 = string.Empty;
        int K4 = 0;
        string Q5 = string.Empty;
        int K5 = 0;
        string Q6 = string.Empty;
        int K6 = 0;
        string Q7 = string.Empty;
        int K7 = 0;
        string Q8 = string.Empty;
        int K8 = 0;
        string Q9 = string.Empty;
        int K9 = 0;
        string Q10 = string.Empty;
        int K10 = 0;
        string Q11 = string.Empty;
        int K11 = 0;
        string Q12 = string.Empty;
        int K12 = 0;

        string GroupTxt = string.Empty;
        /// <summary>
        /// Extra filter chosen by the basic selection. It stays empty unless GetConsilidatedRPT
        /// sets it for selection index 1 to 7.
        /// </summary>
        string SubQryValue = string.Empty;

        /// <summary>
        /// ClassValue and ActiveInAct are SQL fragments appended to CDate. Vw_Chk holds the SHOW
        /// FULL TABLES result, and RInventoryId holds the id found for a typed single inventory.
        /// </summary>
        string ClassValue = string.Empty;
        string ActiveInAct = string.Empty;
        string Vw_Chk = string.Empty;
        string RInventoryId = string.Empty;

        /// <summary>
        /// Schema name substituted for {0} in the built SQL. Each handler sets it before building a
        /// query, because nothing keeps it between requests.
        /// </summary>
        string BranchAlias = string.Empty;
        string currentId = string.Empty;
        decimal totalStockIN = 0;
        decimal SubtotalStockIN = 0;
        decimal TotalStockOUT = 0;
        decimal SubTotalStockOUT = 0;
        decimal totalStockCheck = 0;
        decimal SubtotalStockCheck = 0;
        int subTotalRowIndex = 0;
        int subTotalRowIndex1 = 0;

        /// <summary>
        /// RBranchid and Branchid are working values while LoadBranchesOnID builds its IN list.
        /// ReadHQ is the full name ActiveCall finds for the stored alias.
        /// </summary>
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string ReadHQ = string.Empty;

        /// <summary>
        /// Gives an empty string for null. Otherwise MySqlHelper.EscapeString backslash-escapes
        /// quote and backslash characters, so O'Neil becomes O\'Neil. Callers place the result
        /// between single quotes in the SQL they build.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? string.Empty : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Runs on first load and on every postback. After the login check, the code reads Session
        /// keys such as PortalTypeId and Branch_HQ with ToString, so those keys are expected to be
        /// present once UserName is.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page key used for the rights lookups in this class; the rights tables are queried
            // with it together with the user and the branch.
            PID = "16";

            // Only the first GET fills the date boxes with today's date. On postback the boxes
            // keep the user's input through view state.
            if (!IsPostBack)
            {


                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;

            }

            // First day of the current month, from the server clock.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect(string) ends the response by throwing ThreadAbortException, so
            // nothing below runs for a request without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }


            // Four branches keyed on session flags, with PortalTypeId empty for the first three:
            // super admin with multi-branch, super admin only, multi-branch only, and otherwise a
            // single-branch user whose dropdown is hidden.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // The dropdown is filled only on first load. On postback its items and selection
                // come back from view state, so rebinding here would lose the user's choice.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    // Reads the branch the user last chose, which UPDATEBRANCH stores. ActiveCall
                    // repeats this read itself before using the value.
                    string Select_Name = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Select_Name);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        // ActiveCall selects the stored branch in the dropdown, refreshes rights
                        // and license in the session, and loads the summary grid.
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                // After LoadBranchesOnID the placeholder "Select Branch" sits at index 0 and is
                // selected on first load. This line therefore needs the dropdown to hold at least
                // one item.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    // Multi-branch users get the same first-load path as the first case, except
                    // that the stored ActiveValue is not read here first.
                    ActiveCall();
                }

            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Hiding the dropdown tells LoadStockMovement, the export and the grid row
                // handlers to use Session["Branch_HQ"] as the schema instead of the dropdown text.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Company id, then HQ, then the full name shown in the label. Each value feeds the
                // next lookup.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Page-level rights for the user. If a row exists they overwrite the session
                // flags; otherwise whatever the session already held stays.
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


                // Branch-specific rights keyed by the dropdown's selected value. When a row exists
                // it overrides the page-level flags set just above.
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



                BranchFullName = cmbBranches.SelectedItem.Text;
                // Maps the displayed full name to the branch alias used for the company lookup
                // below.
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);



                // Company id for this branch id and alias, then the portal type of that company's
                // invoice record, then the license row for that portal type. Each scalar feeds the
                // next query as text.
                Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + EscapeSql(Cmb_BranchName) + "';");
                RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                // License flags are copied to the session only when a row comes back. Otherwise
                // the session keeps values from an earlier request.
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_Stockmovement = DtLicense.Rows[0]["STOCKMOVEMENT"].ToString();
                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_Stockmovement"] = L_Stockmovement;
                }

                // Both tests read the session, so they also reflect values stored by earlier
                // requests. Redirect ends the request here when access is denied.
                if (Session["L_Stockmovement"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The no-download warning is shown once, on first load; later postbacks do
                        // not repeat it.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                             Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }

                    }
                }

            }


            // Runs for every user type and every request. The branch alias is worked out again
            // from the dropdown text so the costing data matches the current selection.
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

            dtTransdetailCosting = ObjSel.TransDetailCosting(Cmb_BranchName);
            // The JSON is kept in the session so btnSaveReport_Click can pass the same data to
            // loadData without querying again.
            String tdc = JsonConvert.SerializeObject(dtTransdetailCosting);
            Session["tdc"] = tdc;
            // JavaScriptStringEncode escapes quotes and backslashes in the dates and the JSON, so
            // each value stays inside its single-quoted argument of the loadData call.
            ScriptManager.RegisterStartupScript(this, GetType(), "Script", " loadData('" + HttpUtility.JavaScriptStringEncode(txtStartDt.Text) + "','" + HttpUtility.JavaScriptStringEncode(txtEndDt.Text) + "','" + HttpUtility.JavaScriptStringEncode(tdc) + "');", true);

        }

        /// <summary>
        /// Fills cmbBranches from the branches table of the HQ schema, limited to the branch ids
        /// returned for this user and company. Branch id 1 is put in the IN list before the
        /// returned ids.
        /// </summary>
        public void LoadBranchesOnID()
        {
            // Row list of branch ids the user may see. Only its Branchid column is used.
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            StringBuilder str = new StringBuilder();

            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow DR1 = DT.Rows[i];
                RBranchid = DR1["Branchid"].ToString();
                // The first row starts the SELECT and the IN list; each later row appends a comma
                // and its id. For ids 5 and 7 the text ends in "in (1 , 5   ,7    )" once the
                // closing parenthesis is added.
                if (str.Length > 0)
                {
                    RBranchid = ',' + RBranchid;
                    str.Append("  " + RBranchid + "    ");
                }
                else
                {
                    Branchid = RBranchid;

                    str.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                }
            }
            str.Append(")");

            // The built text is run as-is. Its rows give branchfullname as the shown text and
            // Branchid as the value.
            Dt2 = ObjMain.GetData_DT(str.ToString());

            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder at index 0 shifts real branches to index 1 and up.
                // cmbBranches_SelectedIndexChanged treats index 0 as "no branch" and index 1 as a
                // special case.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        //----------------------------------------------CMB BRANCHES---------------------------


        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the placeholder reloads the page with a fresh GET, which ends this request.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("StockMovementNew.aspx");
            }
            else
            {

                // Rights for the chosen branch id. When a row exists they replace the session
                // flags before the access check below.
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


                // For the first real branch the schema name comes from GetBranchDBNamebyFullName
                // and is stored at once. No license is fetched on this path, so the check below
                // only sees license values already in the session, or any DtLicense filled earlier
                // in this request.
                if (cmbBranches.SelectedIndex == 1)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // For every other branch the alias comes from GetBranchRealValue, followed by
                    // the same company-to-portal-to-license chain Page_Load uses.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + EscapeSql(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }

                // Copies license flags to the session only when the lookup returned a row.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_Stockmovement = DtLicense.Rows[0]["STOCKMOVEMENT"].ToString();
                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_Stockmovement"] = L_Stockmovement;
                }

                // A null license value counts as denied, but a branch whose shown text is "HQ"
                // still gets through and keeps its alias. Any other denied branch is redirected
                // away.
                if (Session["L_Stockmovement"] == null || Session["L_Stockmovement"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {
                        cd_BranchAlias = Cmb_BranchName;
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }
                else
                {
                    cd_BranchAlias = Cmb_BranchName;
                }
            }

            // Stores the chosen alias as the user's ActiveValue, so the next first load through
            // ActiveCall selects the same branch again.
            UPDATEBRANCH(cd_BranchAlias);

        }

        /// <summary>
        /// The parameter has the same name as the ActiveCallvalue field and hides it inside this
        /// method. The value is escaped and written between quotes into usermaster.ActiveValue for
        /// the session user.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast yields null when UserId is missing or was stored as a
            // non-string, and either case is sent to the login page.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + EscapeSql(ActiveCallvalue) + "' where Userid=" + Useridvalue;

                // S receives the affected-row count of the update.
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }


        }
        /// <summary>
        /// Alternative dropdown loader that binds rows from GetBranchOnLoginValues8 with the same
        /// text and value columns and the same placeholder at index 0.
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
        /// Same binding as LoadBranchName, but the rows come from the super-admin lookup
        /// GetBranchOnSuperAdmin8.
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
        /// Binds rows for the HQ schema and shows BranchName as the item text rather than
        /// branchfullname. Item text therefore differs from the other loaders, which matters to
        /// code that finds items by text.
        /// </summary>
        public void LoadBranchNamewithPortalTypeid()
        {

            DtMultiBranch = ObjUserBL.GetBranchOnLoginPortalid(Session["Branch_HQ"].ToString());

            if (DtMultiBranch.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtMultiBranch;
                cmbBranches.DataTextField = "BranchName";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }



        //--------------------------for on load call active branch name

        public void ActiveCall()
        {

            string Select_Name = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";

            ActiveCallvalue = ObjMain.ExecuteScalar(Select_Name);

            // With no stored value, the first branch of the HQ schema is used instead.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());


            }
            cd_BranchAlias = ActiveCallvalue;

            // Full name of the stored alias. The text "HQ" picks the HQ item directly; any other
            // name goes through the user-specific lookups below.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);


            if (ReadHQ == "HQ")
            {
                // FindByText returns the item whose text matches exactly, so the dropdown must
                // contain an item with that text for the selection to be made.
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // Full name and then alias as seen for this user. The dropdown item with that full
                // name is selected so the rest of the page uses it.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                // Branch id for the rights lookup below. On the HQ path it is not set and stays an
                // empty string.
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

                BranchAlias = Cmb_BranchName;
                lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();
            }






            // Branch rights for the restored branch. They replace the session flags only when a
            // row comes back.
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




            // License chain as in Page_Load, except that the stored ActiveValue is used as the
            // alias.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + EscapeSql(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                L_Stockmovement = DtLicense.Rows[0]["STOCKMOVEMENT"].ToString();
                Session["L_MaxUserCnt"] = L_MaxUserCnt;
                Session["L_Stockmovement"] = L_Stockmovement;
            }


            // Same rule as the dropdown handler: a denied "HQ" selection still loads the report,
            // and any other denied branch is redirected.
            if (Session["L_Stockmovement"] == null || Session["L_Stockmovement"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    // LoadStockMovement sets BranchAlias again from the dropdown (or the session
                    // when hidden), so this assignment does not decide the schema it queries.
                    BranchAlias = Session["Branch_HQ"].ToString();
                    LoadStockMovement();
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                LoadStockMovement();

            }


        }
        //----------------------------------------------BASIC SELECTION------------------------

        protected void cmbBasicSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;

            // "HQ" maps to the session HQ schema; any other branch text is turned into its alias.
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


            // Binding an empty string, an enumerable with no characters, clears the sub list
            // before the chosen case refills it.
            cmbSubSelection.DataSource = "";
            cmbSubSelection.DataBind();
            if (cmbBasicSelection.SelectedItem.Text == "All Inventory")
            {
                cmbSubSelection.DataSource = null;


                cmbSubSelection.DataBind();
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Category")
            {
                // The Category case works out the alias again and lists categories from that
                // schema, with CategoryID as the item value GetConsilidatedRPT later filters on.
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


                DT = ObjSel.Inv_CategoryList(BranchAlias);

                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "Description";
                    cmbSubSelection.DataValueField = "CategoryID";
                    cmbSubSelection.DataBind();
                    // Clears any typed single-inventory name, since the single-inventory filter no
                    // longer applies once a category is chosen.
                    txtSingleInventory.Text = "";


                }
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group1")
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
                    // For HQ this handler leaves Cmb_BranchName untouched, so the group list below
                    // uses the alias Page_Load set from GetBranchRealValue earlier in the same
                    // request.
                    BranchAlias = Cmb_BranchName;
                }



                txtSingleInventory.Text = "";
                // Group lists are filled from Cmb_BranchName. GetConsilidatedRPT filters on the
                // item text, so the Groupid value is not used there.
                DT = ObjSel.Inv_Grp1List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName1";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                    txtSingleInventory.Text = "";
                }
                else
                {
                    // An empty result rebinds with no source, which leaves the sub list empty.
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataBind();
                    txtSingleInventory.Text = "";

                }
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group2")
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

                txtSingleInventory.Text = "";
                // Same pattern for Group2: texts from GroupName2, cleared when no rows come back.
                DT = ObjSel.Inv_Grp2List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName2";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
                else
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataBind();
                }


            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group3")
            {

                txtSingleInventory.Text = "";
                // Group3 to Group5 do not work out the alias themselves and rely on Cmb_BranchName
                // as Page_Load set it in this request.
                DT = ObjSel.Inv_Grp3List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName3";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
                else
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataBind();
                }
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group4")
            {

                txtSingleInventory.Text = "";
                // Group4 list, filled like Group3.
                DT = ObjSel.Inv_Grp4List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName4";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
                else
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataBind();
                }
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group5")
            {

                txtSingleInventory.Text = "";
                // Group5 list. Its empty case binds null with the column names still set, which
                // leaves the sub list empty.
                DT = ObjSel.Inv_Grp5List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName5";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
                else
                {
                    DT = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName5";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
            }
        }


        //---------------------------------------SUB SELECTION ID FOR SINGLE-----------------

        protected void txtSingleInventory_TextChanged(object sender, EventArgs e)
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

            // The lookup only happens while "Single Inventory" is the basic selection; otherwise
            // the hidden field keeps its earlier value.
            if (cmbBasicSelection.SelectedItem.Text == "Single Inventory")
            {
                // The trimmed text is HTML-encoded before the lookup, so names containing
                // characters such as & are searched in their encoded form.
                RInventoryId = ObjSel.GetInvenID(BranchAlias, Encoder.HtmlEncode(txtSingleInventory.Text.Trim()));
                // GetConsilidatedRPT reads this field with long.TryParse at selection index 7. A
                // value that is empty or not a number parses to 0 and filters on InventoryID = 0.
                hidInven.Value = RInventoryId;
            }

        }



        //----------------------------------------------CONCOLIDATED REPORT------------------

        public void GetConsilidatedRPT()
        {
            // The date texts are passed as parameters, never concatenated, and fill @StartDT and
            // @EndDt in every source query.
            string Date1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string Date2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());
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

            try
            {

                // Drops and recreates the table so rows from an earlier run never mix with this
                // one.
                String dropDtTemp = "DROP TABLE IF EXISTS {0}.T1InvMove ; ";
                string dropDt = string.Format(dropDtTemp, BranchAlias);
                int DelDt = ObjMain.ExecuteNonQuery(dropDt);

                // Column order here must match the INSERT column list in CQuery. Each SELECT below
                // supplies its values by position in that same order.
                Ins_TempQry = "CREATE TABLE  {0}.`t1invmove` (" +
                              " `InventoryID` double default NULL," +
                              "`CategoryID` double default NULL," +
                              "`Barcode` varchar(128) default NULL, " +
                              "`Description` varchar(60) default NULL," +
                              "`RefDate` datetime default NULL," +
                              "`RefType` varchar(30) default NULL, " +
                              "`RefNo` varchar(250) default NULL," +
                              "`StockInQty` double default NULL," +
                              "`StockOutQty` double(19,4) default NULL, " +
                              "`StockCheck` double default NULL,KEY `T1IND1` (`InventoryID`) ) ENGINE=InnoDB ;";

                string CreateDt = string.Format(Ins_TempQry, BranchAlias);
                QRTemp = ObjMain.ExecuteNonQuery(CreateDt);

                // Looks for the view in the schema. An empty result means it does not exist yet.
                string ShowViewQryTemp = "SHOW FULL TABLES IN {0} WHERE TABLE_TYPE LIKE 'VIEW' and Tables_in_{0}='common_stkmovement';";
                string ShowViewQry = string.Format(ShowViewQryTemp, BranchAlias);
                Vw_Chk = ObjMain.ExecuteScalar(ShowViewQry);

                if (Vw_Chk == "")
                {
                    // The view joins the work table with categories and inventory to add names.
                    // The view refers to the table by name, so recreating the table on later runs
                    // leaves the view usable without rebuilding it.
                    string myString2 = "Create view {0}.Common_StkMovement as SELECT t.InventoryID,INV.InventoryName, t.CategoryID,I.CategoryName,t.Barcode,t.Description,t.RefDate,t.RefType,t.RefNo,t.StockInQty, t.StockOutQty,t.StockCheck FROM {0}.t1invmove t inner join {0}.inventorycategories AS I ON t.CategoryID=I.CategoryID inner join {0}.Inventory as INV on  t.InventoryId = INV.Inventoryid;";
                    string viewTb = string.Format(myString2, BranchAlias);
                    L = ObjMain.ExecuteNonQuery(viewTb);
                }

                // The CREATE TABLE above already defines index T1IND1, so this drops it and the
                // next statement creates it again on the same column.
                string DelIndexQry = "Drop INDEX T1IND1 ON  {0}.T1InvMove";
                DrpIndex_Qry = string.Format(DelIndexQry, BranchAlias);
                QR_DrpIndex = ObjMain.ExecuteNonQuery(DrpIndex_Qry);

                string Index = "CREATE INDEX T1IND1 ON  {0}.T1InvMove(InventoryID)";
                Index_Qry = string.Format(Index, BranchAlias);
                QR_Index = ObjMain.ExecuteNonQuery(Index_Qry);


                // Prefix prepended to each source SELECT, turning it into an insert into the work
                // table.
                CQuery = "INSERT INTO  {0}.T1InvMove(InventoryID,CategoryID,Barcode,Description,RefDate,RefType,RefNo,StockInQty, StockOutQty,StockCheck)";

                int cmbClassvalue = 0;
                // Index 0 of the class list adds no class filter. Index n adds IV.Class = n - 1,
                // so index 2 filters Class = 1.
                if (cmbInventoryClass.SelectedIndex == 0)
                {
                    CDate = " between  @StartDT and  @EndDt  ";
                }
                else
                {
                    CDate = " between  @StartDT and  @EndDt  ";
                    cmbClassvalue = cmbInventoryClass.SelectedIndex - 1;
                    ClassValue = "AND  IV.Class =" + cmbClassvalue.ToString() + " ";
                    CDate += ClassValue;
                }

                int cmbActiveVal = 0;
                int cmbInActiveVal = 0;
                int cmbInActiveVal2 = 0;

                // Index 0 adds no active filter. Index 1 adds IV.Active = 1, and index 2 adds
                // IV.Active IN (-1, 0), from 2 - 3 and 2 - 2.
                if (cmbActiveInactive.SelectedIndex == 0)
                {
                }
                else if (cmbActiveInactive.SelectedIndex == 1)
                {
                    cmbActiveVal = cmbActiveInactive.SelectedIndex;
                    ActiveInAct = "AND  IV.Active = " + cmbActiveVal.ToString();
                    CDate += ActiveInAct;
                }
                else if (cmbActiveInactive.SelectedIndex == 2)
                {
                    cmbInActiveVal = cmbActiveInactive.SelectedIndex - 3;
                    cmbInActiveVal2 = cmbActiveInactive.SelectedIndex - 2;
                    ActiveInAct = "AND  IV.Active IN  (" + cmbInActiveVal.ToString() + " ," + cmbInActiveVal2.ToString() + ") ";
                    CDate += ActiveInAct;
                }

                // Category filters on the sub list's value (CategoryID). Group1 to Group5 filter
                // on the sub list's text, and index 7 filters on the id kept in hidInven.
                if (cmbBasicSelection.SelectedIndex == 1)
                {
                    // Values taken from the sub list are escaped because they go between quotes in
                    // the SQL text.
                    SubQryValue = " AND IV.CategoryID='" + EscapeSql(cmbSubSelection.SelectedItem.Value) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 2)
                {
                    SubQryValue = " AND IV.Group1='" + EscapeSql(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 3)
                {
                    SubQryValue = " AND IV.Group2='" + EscapeSql(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 4)
                {
                    SubQryValue = " AND IV.Group3='" + EscapeSql(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 5)
                {
                    SubQryValue = " AND IV.Group4='" + EscapeSql(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 6)
                {
                    SubQryValue = " AND IV.Group5='" + EscapeSql(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 7)
                {
                    long invenId;
                    // TryParse leaves invenId at 0 when the hidden field is empty or not a number,
                    // and the resulting number is placed straight into the clause.
                    long.TryParse(hidInven.Value, out invenId);
                    SubQryValue = " AND IV.InventoryID = " + invenId.ToString() + " ";
                }




                // Each source has two forms: index 0 ("All Inventory") runs without SubQryValue,
                // and any other index appends it after the date and class filters.
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkPurchaseInvoice.Checked == true)
                    {
                        // Quantity in = packs × pack size + loose + free. For 2 packs of 12 with 3
                        // loose and 1 free: 2 × 12 + 3 + 1 = 28.
                        Qrry = "SELECT B.InventoryID,IV.CategoryID,Barcode,IV.Description,A.PInvoiceDate As RefDate,'Purchase Invoice' AS RefType,A.PInvoiceNumber AS RefNo,(PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck FROM (( {0}.PurchaseInvoice A INNER JOIN   {0}.PurchaseInvoiceDetail B ON A.InvoiceID = B.InvoiceID) Inner Join  {0}.Inventory IV ON B.InventoryID = IV.InventoryID) WHERE ( A.PInvoiceDate  " + CDate + ")  Order By B.InventoryID   ";


                        Qrry = CQuery + Qrry;


                        // String.Format fills every {0} with the schema name. The parameter
                        // placeholders contain no braces, so Format leaves them alone.
                        string QQQ = string.Format(Qrry, BranchAlias);

                        MySqlParameter[] myParameters1 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        // K gets the number of rows inserted from purchase invoices.
                        K = ObjMain.ExecuteQuery(QQQ, myParameters1);

                    }
                }
                else
                {
                    if (chkPurchaseInvoice.Checked == true)
                    {
                        Qrry = "SELECT B.InventoryID,IV.CategoryID,Barcode,IV.Description,A.PInvoiceDate As RefDate,'Purchase Invoice' AS RefType,A.PInvoiceNumber AS RefNo,(PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck FROM (( {0}.PurchaseInvoice A INNER JOIN   {0}.PurchaseInvoiceDetail B ON A.InvoiceID = B.InvoiceID) Inner Join  {0}.Inventory IV ON B.InventoryID = IV.InventoryID) WHERE ( A.PInvoiceDate  " + CDate + ") " + SubQryValue + "  Order By B.InventoryID   ";

                        Qrry = CQuery + Qrry;


                        string QQQ = string.Format(Qrry, BranchAlias);

                        MySqlParameter[] myParameters1 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K = ObjMain.ExecuteQuery(QQQ, myParameters1);

                    }
                }

                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkInventoryAdjust.Checked == true)
                    {
                        // Inventory adjustments with a positive quantity count as stock in. date()
                        // drops the time so the whole end day falls inside the range, and RefNo is
                        // the trimmed note prefixed with "IN ".
                        Q2 = "SELECT A.InventoryID,IV.CategoryID,Barcode,IV.Description,DateAdjusted AS RefDate,'Inventory Adjustment' AS RefType,CONCAT('IN ',trim(A.Notes)) AS RefNo, AdjustQuantity As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM  {0}.InventoryAdjust A Inner Join  {0}.Inventory IV On A.InventoryID=IV.InventoryID  WHERE AdjustQuantity>0 and   (date(DateAdjusted) " + CDate + ")   Order By A.InventoryID ";
                        Q2 = CQuery + Q2;


                        string Q22 = string.Format(Q2, BranchAlias);

                        MySqlParameter[] myParameters2 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K2 = ObjMain.ExecuteQuery(Q22, myParameters2);

                    }
                }
                else
                {
                    if (chkInventoryAdjust.Checked == true)
                    {
                        Q2 = "SELECT A.InventoryID,IV.CategoryID,Barcode,IV.Description,DateAdjusted AS RefDate,'Inventory Adjustment' AS RefType,CONCAT('IN ',trim(A.Notes)) AS RefNo, AdjustQuantity As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM  {0}.InventoryAdjust A Inner Join  {0}.Inventory IV On A.InventoryID=IV.InventoryID  WHERE AdjustQuantity>0  And  (date(DateAdjusted) " + CDate + ")  " + SubQryValue + "   Order By A.InventoryID ";
                        Q2 = CQuery + Q2;


                        string Q22 = string.Format(Q2, BranchAlias);

                        MySqlParameter[] myParameters2 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K2 = ObjMain.ExecuteQuery(Q22, myParameters2);

                    }
                }
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkReceiveStock.Checked == true)
                    {
                        // Received stock matches inventory by barcode, counts only confirmed
                        // receipts, and filters on TransferDate while reporting the confirm date.
                        // The index-0 form reports date(ConfirmDateTime), the filtered form the
                        // full ConfirmDateTime.
                        Q3 = "SELECT IV.InventoryID,IV.CategoryID,IV.BarCode,IV.Description,date(ConfirmDateTime) As RefDate, 'Receive Stock' As RefType,ConfirmNo As RefNo, B.DeliveryQuantity As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM ({0}.ReceiveStock A INNER JOIN {0}.ReceiveStockDetail B ON  A.ReceiveID = B.ReceiveID ) INNER JOIN  {0}.Inventory IV ON  IV.BarCode = B.BarCode   WHERE A.ConfirmFlag And  (A.TransferDate " + CDate + ")  Order By IV.InventoryID ";
                        Q3 = CQuery + Q3;


                        string Q33 = string.Format(Q3, BranchAlias);

                        MySqlParameter[] myParameters3 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K3 = ObjMain.ExecuteQuery(Q33, myParameters3);

                    }
                }
                else
                {
                    if (chkReceiveStock.Checked == true)
                    {
                        Q3 = "SELECT IV.InventoryID,IV.CategoryID,IV.BarCode,IV.Description,ConfirmDateTime As RefDate, 'Receive Stock' As RefType,ConfirmNo As RefNo, B.DeliveryQuantity As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM ({0}.ReceiveStock A INNER JOIN {0}.ReceiveStockDetail B ON  A.ReceiveID = B.ReceiveID ) INNER JOIN  {0}.Inventory IV ON  IV.BarCode = B.BarCode   WHERE A.ConfirmFlag And  (A.TransferDate " + CDate + ") " + SubQryValue + " Order By IV.InventoryID ";
                        Q3 = CQuery + Q3;


                        string Q33 = string.Format(Q3, BranchAlias);

                        MySqlParameter[] myParameters3 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K3 = ObjMain.ExecuteQuery(Q33, myParameters3);

                    }
                }
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkSalesInvoiceReturn.Checked == true)
                    {
                        // Sales returns add stock back, using the same pack, loose and free
                        // formula as purchase invoices.
                        Q4 = "SELECT B.InventoryID,IV.CategoryID,Barcode,IV.Description,A.SReturnDate As RefDate,'Sales Return' AS RefType,A.SReturnNumber AS RefNo,  (PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM (({0}.SalesReturn A INNER JOIN {0}.SalesReturnDetail B  ON A.ReturnID = B.ReturnID) Inner Join {0}.Inventory IV  ON B.InventoryID = IV.InventoryID)  WHERE ( A.SReturnDate " + CDate + ")   Order By B.InventoryID ";
                        Q4 = CQuery + Q4;


                        string Q44 = string.Format(Q4, BranchAlias);

                        MySqlParameter[] myParameters4 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K4 = ObjMain.ExecuteQuery(Q44, myParameters4);

                    }
                }
                else
                {
                    if (chkSalesInvoiceReturn.Checked == true)
                    {
                        Q4 = "SELECT B.InventoryID,IV.CategoryID,Barcode,IV.Description,A.SReturnDate As RefDate,'Sales Return' AS RefType,A.SReturnNumber AS RefNo,  (PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM (({0}.SalesReturn A INNER JOIN {0}.SalesReturnDetail B  ON A.ReturnID = B.ReturnID) Inner Join {0}.Inventory IV  ON B.InventoryID = IV.InventoryID)  WHERE ( A.SReturnDate " + CDate + ") " + SubQryValue + "   Order By B.InventoryID ";
                        Q4 = CQuery + Q4;


                        string Q44 = string.Format(Q4, BranchAlias);

                        MySqlParameter[] myParameters4 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K4 = ObjMain.ExecuteQuery(Q44, myParameters4);
                    }
                }
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkSalesInvoice.Checked == true)
                    {
                        // Sales invoices are stock out: packs × pack size + loose + free of
                        // charge, with StockInQty fixed at 0.
                        Q5 = "SELECT B.InventoryId,IV.CategoryID,Barcode,IV.Description,sInvDt AS RefDate,'Sales Invoice' AS RefType,SInvoiceNo AS REfNo, 0.00 AS StockInQty,  (PackCapacity * PackQuantity) + LooseQuantity+FreeOfCharge As StockOutQty, 0 As StockCheck   FROM (({0}.SalesInvoice A INNER JOIN {0}.SalesInvoiceDetail B ON   A.InvoiceId = B.InvoiceId) Inner Join {0}.Inventory IV  ON B.InventoryID = IV.InventoryID)  Where (A.sInvDt " + CDate + ")   Order By B.InventoryId  ";
                        Q5 = CQuery + Q5;


                        string Q55 = string.Format(Q5, BranchAlias);

                        MySqlParameter[] myParameters5 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K5 = ObjMain.ExecuteQuery(Q55, myParameters5);
                    }
                }
                else
                {
                    if (chkSalesInvoice.Checked == true)
                    {
                        Q5 = "SELECT B.InventoryId,IV.CategoryID,Barcode,IV.Description,sInvDt AS RefDate,'Sales Invoice' AS RefType,SInvoiceNo AS REfNo, 0.00 AS StockInQty,  (PackCapacity * PackQuantity) + LooseQuantity+FreeOfCharge As StockOutQty, 0 As StockCheck   FROM (({0}.SalesInvoice A INNER JOIN {0}.SalesInvoiceDetail B ON   A.InvoiceId = B.InvoiceId) Inner Join {0}.Inventory IV  ON B.InventoryID = IV.InventoryID)  Where (A.sInvDt " + CDate + ")  " + SubQryValue + "  Order By B.InventoryId  ";
                        Q5 = CQuery + Q5;


                        string Q55 = string.Format(Q5, BranchAlias);

                        MySqlParameter[] myParameters5 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K5 = ObjMain.ExecuteQuery(Q55, myParameters5);
                    }
                }
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkRetailSale.Checked == true)
                    {
                        // Retail sales come from two combined parts. The first takes completed
                        // transactions (TransStatus 2) except items with ItemStatus 1, with
                        // RefType "Exchange/Return" when the quantity is not positive. The second
                        // expands Class 3 items into their assembly components with quantity ×
                        // component quantity, so 2 kits of 3 components give 6 out for the
                        // component.
                        Q6 = " SELECT IV.InventoryID,IV.CategoryID,B.BarCode,IV.Description,A.TransDate As RefDate, " +
                             " IF(B.Qty>0,'Retail Sales','Exchange/Return') As RefType,  Concat(A.TransID,'(',Trim(A.TransNo),')') AS RefNo, " +
                             "0.00 AS StockInQty, B.Qty As StockOutQty, 0 As StockCheck  From ({0}.Trans A Inner Join {0}.TransDetail B on A.TransID=B.TransID) " +
                             " INNER JOIN {0}.Inventory IV ON B.BarCode = IV.BarCode  WHERE A.TransStatus=2 And B.ItemStatus<>1 And  (A.BusinessDate  " + CDate + " )  " +
                             " Union  All" +
                             " Select D.inventoryID,D.CategoryID,D.BarCode,D.Description,A.TransDate As RefDate, Concat(TRIM(B.BarCode),' X ',B.Qty) As RefType, Concat(A.TransID,'(',Trim(A.TransNo),')') AS RefNo,  0.00 AS StockInQty, B.Qty * C.Quantity  As StockOutQty, 0 As StockCheck " +
                             " From ({0}.Trans A Inner Join {0}.TransDetail B on A.TransID=B.TransID) " +
                             " INNER JOIN {0}.Inventory IV ON B.BarCode = IV.BarCode " +
                             " INNER JOIN {0}.inventoryassembly C ON C.InventoryID = IV.InventoryID " +
                             " INNER JOIN {0}.Inventory D on D.InventoryID=C.AssemblyInventoryID " +
                             " WHERE A.TransStatus=2 And B.ItemStatus<>1 And B.Class=3 And  (A.BusinessDate " + CDate + " ) ";

                        Q6 = CQuery + Q6;


                        string Q66 = string.Format(Q6, BranchAlias);

                        MySqlParameter[] myParameters6 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K6 = ObjMain.ExecuteQuery(Q66, myParameters6);
                    }
                }
                else
                {
                    if (chkRetailSale.Checked == true)
                    {
                        // In this filtered form SubQryValue sits inside the first part's date
                        // parentheses and after the second part. In the second part IV is the sold
                        // item, so the filter applies to the assembly while the inserted rows are
                        // its components.
                        Q6 = " SELECT IV.InventoryID,IV.CategoryID,B.BarCode,IV.Description,A.TransDate As RefDate, " +
                             " IF(B.Qty>0,'Retail Sales','Exchange/Return') As RefType,  Concat(A.TransID,'(',Trim(A.TransNo),')') AS RefNo, " +
                             "0.00 AS StockInQty, B.Qty As StockOutQty, 0 As StockCheck  From ({0}.Trans A Inner Join {0}.TransDetail B on A.TransID=B.TransID) " +
                             " INNER JOIN {0}.Inventory IV ON B.BarCode = IV.BarCode  WHERE A.TransStatus=2 And B.ItemStatus<>1 And  (A.BusinessDate  " + CDate + "  " + SubQryValue + " )  " +
                             " Union  All" +
                             " Select D.inventoryID,D.CategoryID,D.BarCode,D.Description,A.TransDate As RefDate, Concat(TRIM(B.BarCode),' X ',B.Qty) As RefType, Concat(A.TransID,'(',Trim(A.TransNo),')') AS RefNo,  0.00 AS StockInQty, B.Qty * C.Quantity  As StockOutQty, 0 As StockCheck " +
                             " From ({0}.Trans A Inner Join {0}.TransDetail B on A.TransID=B.TransID) " +
                             " INNER JOIN {0}.Inventory IV ON B.BarCode = IV.BarCode " +
                             " INNER JOIN {0}.inventoryassembly C ON C.InventoryID = IV.InventoryID " +
                             " INNER JOIN {0}.Inventory D on D.InventoryID=C.AssemblyInventoryID " +
                             " WHERE A.TransStatus=2 And B.ItemStatus<>1 And B.Class=3 And  (A.BusinessDate " + CDate + " ) " + SubQryValue + " ";

                        Q6 = CQuery + Q6;


                        string Q66 = string.Format(Q6, BranchAlias);

                        MySqlParameter[] myParameters6 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K6 = ObjMain.ExecuteQuery(Q66, myParameters6);
                    }
                }
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkInventoryAdjust.Checked == true)
                    {
                        // Negative adjustments become stock out as their absolute value, so -5 is
                        // stored as 5. Adjustments noted '*STOCKCHECK*' are left out, and
                        // chkInventoryAdjust controls both the in and the out rows.
                        Q7 = "SELECT A.InventoryID,IV.CategoryID,Barcode,IV.Description,DateAdjusted AS RefDate,'Inventory Adjustment' AS RefType,CONCAT('OUT ',trim(A.Notes)) AS RefNo, 0.00 AS StockInQty, Abs(AdjustQuantity) As StockOutQty, 0 As StockCheck  FROM {0}.InventoryAdjust A Inner Join {0}.Inventory IV On A.InventoryID=IV.InventoryID  WHERE AdjustQuantity<0 And A.Notes<>'*STOCKCHECK*' And  (date(DateAdjusted) " + CDate + ")   Order By A.InventoryID ";
                        Q7 = CQuery + Q7;


                        string Q77 = string.Format(Q7, BranchAlias);

                        MySqlParameter[] myParameters7 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K7 = ObjMain.ExecuteQuery(Q77, myParameters7);

                    }
                }
                else
                {
                    if (chkInventoryAdjust.Checked == true)
                    {
                        Q7 = "SELECT A.InventoryID,IV.CategoryID,Barcode,IV.Description,DateAdjusted AS RefDate,'Inventory Adjustment' AS RefType,CONCAT('OUT ',trim(A.Notes)) AS RefNo, 0.00 AS StockInQty, Abs(AdjustQuantity) As StockOutQty, 0 As StockCheck  FROM {0}.InventoryAdjust A Inner Join {0}.Inventory IV On A.InventoryID=IV.InventoryID  WHERE AdjustQuantity<0 And A.Notes<>'*STOCKCHECK*' And  (date(DateAdjusted) " + CDate + ")  " + SubQryValue + "  Order By A.InventoryID ";
                        Q7 = CQuery + Q7;


                        string Q77 = string.Format(Q7, BranchAlias);

                        MySqlParameter[] myParameters7 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K7 = ObjMain.ExecuteQuery(Q77, myParameters7);

                    }
                }
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkTransferStock.Checked == true)
                    {
                        // Sent transfers (SendFlag = 1) are stock out: packs × pack size + loose +
                        // free − rejected, so 24 + 2 + 0 − 1 = 25.
                        Q8 = "SELECT IV.InventoryID,IV.CategoryID,B.Barcode,IV.Description,date(SendDateTime) As RefDate, " +
                             "'Transfer Stock' As RefType,TransferNo As RefNo, 0.00 AS StockInQty,  ((PackCapacity * PackQuantity)+ LooseQuantity+FreeOfCharge-RejectQuantity) As StockOutQty, 0 As StockCheck  FROM (({0}.TransferStock A INNER JOIN {0}.TransferStockDetail B ON A.TransferID = B.TransferID) Inner " +
                             " Join {0}. Inventory IV  On B.Barcode=IV.Barcode)  Where A.SendFlag = 1 And  (A.TransferDate " + CDate + ")   Order By B.InventoryID ";
                        Q8 = CQuery + Q8;


                        string Q88 = string.Format(Q8, BranchAlias);

                        MySqlParameter[] myParameters8 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K8 = ObjMain.ExecuteQuery(Q88, myParameters8);

                    }
                }
                else
                {
                    if (chkTransferStock.Checked == true)
                    {
                        // Filtered form of the transfer query. It reports the full SendDateTime
                        // instead of its date part.
                        Q8 = "SELECT IV.InventoryID,IV.CategoryID,B.Barcode,IV.Description,SendDateTime As RefDate, " +
                             "'Transfer Stock' As RefType,TransferNo As RefNo, 0.00 AS StockInQty,  ((PackCapacity * PackQuantity)+ LooseQuantity+FreeOfCharge-RejectQuantity) As StockOutQty, 0 As StockCheck  FROM (({0}.TransferStock A INNER JOIN {0}.TransferStockDetail B ON A.TransferID = B.TransferID) Inner " +
                             " Join {0}. Inventory IV  On B.Barcode=IV.Barcode)  Where A.SendFlag = 1 And  (A.TransferDate " + CDate + ")  " + SubQryValue + "  Order By B.InventoryID ";
                        Q8 = CQuery + Q8;


                        string Q88 = string.Format(Q8, BranchAlias);

                        MySqlParameter[] myParameters8 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K8 = ObjMain.ExecuteQuery(Q88, myParameters8);

                    }
                }
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkPurchaseInvoiceReturn.Checked == true)
                    {
                        // Purchase returns take stock out, using the purchase invoice quantity
                        // formula.
                        Q9 = "SELECT B.InventoryID,IV.CategoryID,Barcode,IV.Description,A.PReturnDate As RefDate,'Purchase Return' AS RefType,A.PReturnNumber AS RefNo,  0.00 As StockInQty, (PackCapacity*PackQuantity)+LO+FOC AS StockOutQty, 0 As StockCheck  FROM (({0}.PurchaseReturn A INNER JOIN {0}.PurchaseReturnDetail B  ON A.ReturnID = B.ReturnID) Inner Join  {0}.Inventory IV  ON B.InventoryID = IV.InventoryID)  WHERE ( A.PReturnDate " + CDate + ")    Order By B.InventoryID  ";
                        Q9 = CQuery + Q9;


                        string Q99 = string.Format(Q9, BranchAlias);

                        MySqlParameter[] myParameters9 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K9 = ObjMain.ExecuteQuery(Q99, myParameters9);

                    }
                }
                else
                {
                    if (chkPurchaseInvoiceReturn.Checked == true)
                    {
                        Q9 = "SELECT B.InventoryID,IV.CategoryID,Barcode,IV.Description,A.PReturnDate As RefDate,'Purchase Return' AS RefType,A.PReturnNumber AS RefNo,  0.00 As StockInQty, (PackCapacity*PackQuantity)+LO+FOC AS StockOutQty, 0 As StockCheck  FROM (({0}.PurchaseReturn A INNER JOIN {0}.PurchaseReturnDetail B  ON A.ReturnID = B.ReturnID) Inner Join  {0}.Inventory IV  ON B.InventoryID = IV.InventoryID)  WHERE ( A.PReturnDate " + CDate + ") " + SubQryValue + "  Order By B.InventoryID  ";
                        Q9 = CQuery + Q9;


                        string Q99 = string.Format(Q9, BranchAlias);

                        MySqlParameter[] myParameters9 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K9 = ObjMain.ExecuteQuery(Q99, myParameters9);

                    }
                }
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkStockCheck.Checked == true)
                    {
                        // Confirmed stock checks put the counted quantity in the StockCheck column
                        // and leave in and out at zero.
                        Q10 = " SELECT B.InventoryID,IV.CategoryID,Barcode,IV.Description,A.TransDate As RefDate,'Stock Check' AS RefType,A.StockCheckNo AS RefNo, 0.00 As StockInQty, 0.00 AS StockOutQty,CheckedQty AS Stockcheck  FROM (({0}.StockCheckMaster A INNER JOIN {0}.StockCheckDetail B  ON A.StockCheckId = B.StockCheckId) Inner Join {0}.Inventory IV  ON B.InventoryID = IV.InventoryID)  WHERE ( Confirmed=True And A.TransDate " + CDate + ")  Order By B.InventoryID ";
                        Q10 = CQuery + Q10;


                        string Q1010 = string.Format(Q10, BranchAlias);

                        MySqlParameter[] myParameters10 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K10 = ObjMain.ExecuteQuery(Q1010, myParameters10);

                    }
                }
                else
                {
                    if (chkStockCheck.Checked == true)
                    {
                        Q10 = " SELECT B.InventoryID,IV.CategoryID,Barcode,IV.Description,A.TransDate As RefDate,'Stock Check' AS RefType,A.StockCheckNo AS RefNo, 0.00 As StockInQty, 0.00 AS StockOutQty,CheckedQty AS Stockcheck  FROM (({0}.StockCheckMaster A INNER JOIN {0}.StockCheckDetail B  ON A.StockCheckId = B.StockCheckId) Inner Join {0}.Inventory IV  ON B.InventoryID = IV.InventoryID)  WHERE ( Confirmed=True And A.TransDate " + CDate + ") " + SubQryValue + "   Order By B.InventoryID ";
                        Q10 = CQuery + Q10;


                        string Q1010 = string.Format(Q10, BranchAlias);

                        MySqlParameter[] myParameters10 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K10 = ObjMain.ExecuteQuery(Q1010, myParameters10);
                    }
                }

                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkReturnStock.Checked == true)
                    {
                        // Returned stock with ReturnFlag = 1 is stock in. The misspelt alias
                        // StockQutQty does not matter, because INSERT ... SELECT maps columns by
                        // position.
                        Q11 = "SELECT IV.InventoryID,IV.CategoryID,B.Barcode,IV.Description,date(ReturnDate) As RefDate," +
 "'Return Stock' As RefType,  ReturnNo as RefNo, ReturnQuantity as StockInQty,0.00 as StockQutQty, 0 as StockCheck  FROM(({0}.returnstock A  INNER JOIN {0}.returnstockdetail B ON A.ReturnID = B.ReturnID)  " +
 "Inner Join {0}.Inventory IV  On B.Barcode = IV.Barcode)   where A.ReturnFlag = 1  and(date(A.ReturnDate)   " + CDate + ")Order By IV.InventoryID; ";
                        Q11 = CQuery + Q11;


                        string Q1111 = string.Format(Q11, BranchAlias);

                        MySqlParameter[] myParameters11 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K11 = ObjMain.ExecuteQuery(Q1111, myParameters11);

                    }
                }
                else
                {
                    if (chkReturnStock.Checked == true)
                    {
                        // Filtered form of the return stock query. It reports the full ReturnDate
                        // instead of its date part.
                        Q11 = "SELECT IV.InventoryID,IV.CategoryID,B.Barcode,IV.Description,ReturnDate As RefDate,'Return Stock' As RefType,  ReturnNo as RefNo, ReturnQuantity as StockInQty,0.00 as StockQutQty, 0 as StockCheck  FROM(({0}.returnstock A  INNER JOIN {0}.returnstockdetail B ON A.ReturnID = B.ReturnID)  Inner Join {0}.Inventory IV  On B.Barcode = IV.Barcode)   where A.ReturnFlag = 1  and(date(A.ReturnDate)   " + CDate + ") " + SubQryValue + "   Order By IV.InventoryID; ";
                        Q11 = CQuery + Q11;


                        string Q1111 = string.Format(Q11, BranchAlias);

                        MySqlParameter[] myParameters11 = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


                        K11 = ObjMain.ExecuteQuery(Q1111, myParameters11);

                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// The work table must be rebuilt before the summary is read, so the two calls must stay in
        /// this order. The client script then gets the dates and the costing JSON kept by
        /// Page_Load.
        /// </summary>
        protected void btnSaveReport_Click(object sender, EventArgs e)
        {
            GetConsilidatedRPT();
            LoadStockMovement();
            // Reads the costing JSON from the session, so Page_Load must have stored it earlier in
            // this request or an earlier one.
            ScriptManager.RegisterStartupScript(this, GetType(), "Script", " loadData('" + HttpUtility.JavaScriptStringEncode(txtStartDt.Text) + "','" + HttpUtility.JavaScriptStringEncode(txtEndDt.Text) + "','" + HttpUtility.JavaScriptStringEncode(Session["tdc"].ToString().Trim()) + "');", true);

        }


        /// <summary>
        /// Ticks every source checkbox, including chk2InventoryadjustOut, which GetConsilidatedRPT
        /// does not test.
        /// </summary>
        public void LoadCheckBox()
        {
            chkPurchaseInvoice.Checked = true;
            chkSalesInvoice.Checked = true;
            chkInventoryAdjust.Checked = true;
            chkRetailSale.Checked = true;
            chkReceiveStock.Checked = true;
            chk2InventoryadjustOut.Checked = true;
            chkSalesInvoiceReturn.Checked = true;
            chkTransferStock.Checked = true;
            chkStockCheck.Checked = true;
            chkPurchaseInvoiceReturn.Checked = true;
            chkReturnStock.Checked = true;
        }

        /// <summary>
        /// Clears every source checkbox. The list handler calls it before deciding whether to tick
        /// them all.
        /// </summary>
        public void ResetCheckBox()
        {
            chkPurchaseInvoice.Checked = false;
            chkSalesInvoice.Checked = false;
            chkInventoryAdjust.Checked = false;
            chkRetailSale.Checked = false;
            chkReceiveStock.Checked = false;
            chk2InventoryadjustOut.Checked = false;
            chkSalesInvoiceReturn.Checked = false;
            chkTransferStock.Checked = false;
            chkStockCheck.Checked = false;
            chkPurchaseInvoiceReturn.Checked = false;
            chkReturnStock.Checked = false;
        }

        /// <summary>
        /// Clears all sources, then ticks them all only when the joined texts of the selected items
        /// are exactly "All". Selecting "All" together with another item gives a longer text, so
        /// every box stays cleared.
        /// </summary>
        protected void CheckBoxList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResetCheckBox();
            for (int i = 0; i < CheckBoxList1.Items.Count; i++)
            {
                if (CheckBoxList1.Items[i].Selected == true)
                {
                    STR = STR + CheckBoxList1.Items[i].Text;
                }

            }

            if (STR == "All")
            {

                LoadCheckBox();
            }
        }

        /// <summary>
        /// Sums the work table per category within the date range and binds the result to
        /// grdStockMoment. That binding raises one RowDataBound per row, which fills the nested
        /// grids.
        /// </summary>
        public void LoadStockMovement()
        {

            string Date1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string Date2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());
            // A hidden dropdown means a single-branch user, whose schema is the session HQ.
            // Otherwise "HQ" maps to the session HQ and any other branch to its alias.
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else if (cmbBranches.Visible == true)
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


            // The date filter is applied again to refdate, so a table built for a wider range can
            // still be summed for the dates now in the boxes.
            string Str = "SElect  C.CategoryName ,T.Barcode,  C.categoryid ,  sum(T.StockInQty) as StockInQty ," +
 " Sum(T.StockOutQty) as StockOutQty,sum(T.StockCheck) as StockCheck " +
 " from {0}.t1invmove as T   inner join {0}.inventory  as i    On T.inventoryid=i.inventoryid " +
 "inner join {0}.inventorycategories as C on T.Categoryid=C.Categoryid " +
 "   where date(refdate) Between @StartDT  and @EndDt  " +
 "   group by C.categoryid ;";

            string Ins_Qry = string.Format(Str, BranchAlias);
            MySqlParameter[] myParameters = {
                             new MySqlParameter("@StartDT", Date1),
                             new MySqlParameter("@EndDt",Date2)
                                                          };


            // The date texts are passed as parameters, while only the schema name is formatted
            // into the text.
            DTResult = ObjMain.NewGetData_DT(Ins_Qry, myParameters);

            grdStockMoment.DataSource = DTResult;

            grdStockMoment.DataBind();
        }

        /// <summary>
        /// Binds every row of the view in the given schema, ordered by category and date. No date
        /// filter applies, so the rows are exactly what the last GetConsilidatedRPT run inserted.
        /// </summary>
        public void LoadStockMovement4Excel(string BranchName)
        {

            string Str = "SELECT * FROM  {0}.common_stkmovement   order by categoryid,RefDate ;";
            string Ins_Qry = string.Format(Str, BranchName);
            DTResult = ObjMain.GetData_DT(Ins_Qry);
            grdStockMoment.DataSource = DTResult;

            grdStockMoment.DataBind();
        }

        /// <summary>
        /// Left empty so that RenderControl can render grids outside the page's server form during
        /// export. The base method throws in that case.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        /// <summary>
        /// Sends the report as a downloadable .xls file made of HTML. A visible dropdown exports
        /// the view with per-item subtotal rows for the chosen branch; a hidden one exports the
        /// page grid filled from the HQ view.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {

            // Blocked downloads only get an alert, and the response carries on as a normal
            // postback.
            if (Session["Isdowld_Acess"].ToString() == "N")
            {
                Page page = HttpContext.Current.Handler as Page;
                string strScript = "No Access To download";
                ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg", "alert('" + strScript + "');", true);
            }
            else
            {
                // Nothing is exported while the placeholder is selected.
                if (cmbBranches.SelectedIndex != 0)
                {
                    MySqlConnection myConn = new MySqlConnection(ConStr_Rds);
                    myConn.Open();
                    myConn.Close();

                    if (cmbBranches.Visible == true)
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

                        // Convert.ToInt32 gives 0 when the UserRecord setting is missing, because
                        // it returns 0 for a null string.
                        string UserRecord = ConfigurationManager.AppSettings["UserRecord"];
                        string STR_PageNO = ConfigurationManager.AppSettings["PageNumber"];
                        int iDisplayNoOfRecordsPerPage = Convert.ToInt32(UserRecord);
                        int iTotalNoOfRecords = 0;


                        String path = Server.MapPath("StockMovement");
                        DataTable Dt = new DataTable();
                        StringWriter tw = new StringWriter();
                        HtmlTextWriter hw = new HtmlTextWriter(tw);
                        DataTable dtTemp = new DataTable();

                        // Rows are ordered by category, inventory name and date, so each item's
                        // rows sit together for the subtotal pass below.
                        string Ins_Qry_Temp = "SELECT Barcode,InventoryName,Description,RefDate as TransactionDate,RefType as Type , RefNo as ReceiptNo , StockInQty, StockOutQty, StockCheck" +
                                              "   FROM  {0}.common_stkmovement   order by categoryid,InventoryName,Refdate ;";
                        string Ins_Qry = string.Format(Ins_Qry_Temp, BranchAlias);

                        dtTemp = ObjMain.GetData_DT(Ins_Qry);


                        // Running sums of in, out and check quantities for the current inventory
                        // name. They are reset after each subtotal row is written.
                        Decimal subtotl1, subtotal2, subtotal3; subtotl1 = subtotal2 = subtotal3 = 0;

                        for (int i = 0; i <= dtTemp.Rows.Count - 1; i++)
                        {
                            if (i > 0)
                            {
                                // When the name changes (ignoring case), a blank row holding the
                                // previous item's sums is inserted before the current row and the
                                // index steps past it. For rows A in 5, A in 3, B in 2, a subtotal
                                // row with 8 goes before B.
                                if (dtTemp.Rows[i]["InventoryName"].ToString().ToLower() != dtTemp.Rows[i - 1]["InventoryName"].ToString().ToLower())
                                {
                                    dtTemp.Rows.InsertAt(dtTemp.NewRow(), i);
                                    dtTemp.Rows[i]["StockInQty"] = subtotl1;
                                    subtotl1 = 0;
                                    dtTemp.Rows[i]["StockOutQty"] = subtotal2;
                                    subtotal2 = 0;
                                    dtTemp.Rows[i]["StockCheck"] = subtotal3;
                                    subtotal3 = 0;
                                    i++;
                                }
                            }

                            // Adds the current row after any subtotal insertion, so it starts the
                            // next item's sum.
                            subtotl1 += Convert.ToDecimal(dtTemp.Rows[i]["StockInQty"]);
                            subtotal2 += Convert.ToDecimal(dtTemp.Rows[i]["StockOutQty"]);
                            subtotal3 += Convert.ToDecimal(dtTemp.Rows[i]["StockCheck"]);
                        }

                        // The last item's subtotal is appended at the end. An empty result
                        // therefore exports a single row of zeros.
                        dtTemp.Rows.Add(dtTemp.NewRow());
                        dtTemp.Rows[dtTemp.Rows.Count - 1]["StockInQty"] = subtotl1;
                        dtTemp.Rows[dtTemp.Rows.Count - 1]["StockOutQty"] = subtotal2;
                        dtTemp.Rows[dtTemp.Rows.Count - 1]["StockCheck"] = subtotal3;

                        // A new grid built in code holds the export, so the page grid's templates
                        // and styling do not affect the file.
                        GridView GridView1 = new GridView();

                        GridView1.ShowFooter = true;
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = dtTemp;
                        GridView1.DataBind();

                        // Clearing the response and sending the attachment header and Excel
                        // content type makes the browser download the rendered HTML table as
                        // StockMovement.xls.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition",
                                           "attachment;filename=StockMovement.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";
                        StringWriter sw = new StringWriter();
                        HtmlTextWriter htw = new HtmlTextWriter(sw);


                        // Marks each data row with the textmode class. The style written below
                        // targets TD cells directly.
                        for (int k = 0; k < GridView1.Rows.Count; k++)
                        {
                            GridView1.Rows[k].Attributes.Add("class", "textmode");
                        }


                        GridView1.RenderControl(htw);

                        // mso-number-format:\@ makes Excel treat cells as text, so values such as
                        // barcodes with leading zeros are not turned into numbers.
                        string style = @"<style> TD { mso-number-format:\@;  } </style>";
                        Response.Write(style);

                        Response.Output.Write(sw.ToString());
                        Response.Flush();
                        // Response.End throws ThreadAbortException to stop the page, so nothing
                        // else is rendered into the file.
                        Response.End();

                    }
                    else
                    {

                        // Hidden-dropdown path: exports the page grid itself after binding it to
                        // the HQ view without paging.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition",
                         "attachment;filename=StockMovementReport.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";
                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);

                            //To Export all pages
                            grdStockMoment.AllowPaging = false;
                            // Binding from the HQ schema here raises the page grid's row events
                            // again, so its nested grids are filled for the export too.
                            LoadStockMovement4Excel(Session["Branch_HQ"].ToString());

                            // Header and row colours are copied onto each cell, so the exported
                            // HTML carries them as inline styles.
                            grdStockMoment.HeaderRow.BackColor = Color.White;
                            foreach (TableCell cell in grdStockMoment.HeaderRow.Cells)
                            {
                                cell.BackColor = grdStockMoment.HeaderStyle.BackColor;
                            }
                            foreach (GridViewRow row in grdStockMoment.Rows)
                            {
                                row.BackColor = Color.White;
                                foreach (TableCell cell in row.Cells)
                                {
                                    if (row.RowIndex % 2 == 0)
                                    {
                                        cell.BackColor = grdStockMoment.AlternatingRowStyle.BackColor;
                                    }
                                    else
                                    {
                                        cell.BackColor = grdStockMoment.RowStyle.BackColor;
                                    }
                                    cell.CssClass = "textmode";
                                }
                            }

                            grdStockMoment.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                            // Here the number-format style targets the textmode class set on every
                            // cell in the loop above.
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the nested grdDetails grid for each category row of the summary. It sums the work
        /// table for that category and date range, grouped by barcode.
        /// </summary>
        protected void grdStockMoment_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                // This alias check runs for every row, header and footer included, because it
                // comes before the row type test. When the dropdown is hidden, BranchAlias keeps
                // the value set earlier in the request, such as by LoadStockMovement.
                if (cmbBranches.Visible == true)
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
                    cd_BranchAlias = Session["Branch_HQ"].ToString();
                }


                // Only data rows carry a DataItem with CategoryID and contain the nested grid.
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    string Date1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
                    string Date2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());

                    // FindControl looks for the nested grid inside this row's template by its ID.
                    GridView GVGRP2 = (GridView)e.Row.FindControl("grdDetails");
                    string category = ((DataRowView)e.Row.DataItem)["CategoryID"].ToString().Trim();

                    // The category and dates are passed as parameters, while the schema name is
                    // formatted into the text.
                    string Str = "Select    T.InventoryID, i.InventoryName ,C.CategoryName, T.Categoryid,T.Barcode,T.RefDate, T.RefType, T.RefNo,    sum(T.StockInQty) as StockInQty,  sum(T.StockOutQty) as StockOutQty,sum(T.StockCheck) as StockCheck  from {0}.t1invmove as T   inner join {0}.inventory  as i  On T.inventoryid=i.inventoryid " +
                                 "inner join {0}.inventorycategories as C on T.Categoryid=C.Categoryid  where date(refdate) Between  @D1 and @D2   and  T.categoryid=@categoryid   group by i.Barcode ";
                    string Ins_Qry = string.Format(Str, BranchAlias);

                    MySqlParameter[] myParameters = {

                             new MySqlParameter("@D1", Date1),
                             new MySqlParameter("@D2",Date2),
                             new MySqlParameter("@categoryid",category)
                                                          };


                    DtK = ObjMain.NewGetData_DT(Ins_Qry, myParameters);



                    GVGRP2.DataSource = DtK;
                    GVGRP2.DataBind();

                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so one failing row leaves its nested grid
                // unbound while the rest of the page still renders.
                ObjLog.Write(ex);
            }
        }

        /// <summary>
        /// Fills the innermost grdTransDetails grid with the raw work-table rows for one barcode in
        /// the date range, ordered by reference date.
        /// </summary>
        protected void grdDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string Date1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string Date2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());
            try
            {
                // Same alias rule as the other handlers. When the dropdown is hidden, this handler
                // sets BranchAlias itself to the session HQ.
                if (cmbBranches.Visible == true)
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
                    GridView GVGRP2 = (GridView)e.Row.FindControl("grdTransDetails");
                    // The barcode comes from the grouped detail row and is passed as a parameter
                    // to match the transaction rows.
                    string Barcode = ((DataRowView)e.Row.DataItem)["Barcode"].ToString().Trim();

                    string Str = "Select * from {0}.t1invmove where date(refdate) between  @D1 and @D2 and  Barcode=@Barcode order by refdate ;";
                    string Ins_Qry = string.Format(Str, BranchAlias);

                    MySqlParameter[] myParameters = {
                             new MySqlParameter("@D1", Date1),
                             new MySqlParameter("@D2",Date2),
                             new MySqlParameter("@Barcode",Barcode )
                                                          };


                    DtK = ObjMain.NewGetData_DT(Ins_Qry, myParameters);


                    GVGRP2.DataSource = DtK;
                    GVGRP2.DataBind();
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed like the parent handler, so the rendering of other rows
                // continues.
                ObjLog.Write(ex);
            }
        }

        /// <summary>
        /// Leaves each row of the child grid exactly as bound.
        /// </summary>
        protected void OnRowDataBoundChild(object sender, GridViewRowEventArgs e)
        {
        }
    }
}
