/*
 * Builds a stock movement report for one branch database and lets the user download it as a
 * spreadsheet. On load, session flags decide how the branch is chosen. Each path sets the branch
 * list, a stored active branch, and page-rights and license checks that can redirect to
 * DeniedPage.aspx. A report run rebuilds a work table t1invmove in the chosen branch schema with
 * one INSERT ... SELECT per checked movement type, then reads it back as category totals. Row
 * handlers on the grid bind nested per-barcode totals and raw rows from the same table.
 * BranchAlias holds the target schema name and is recomputed from cmbBranches by almost every
 * handler, because page fields do not survive between requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using CLS_BL;
using CLS_DL;
using CLS_PL;
using System.IO.Compression;
using System.Data;
using System.Configuration;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.IO;
using System.Globalization;
using AjaxControlToolkit;

namespace MILALIX
{
    public partial class StkMovement : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer helpers. ObjSel and ObjUserBL supply the branch, group, inventory and
        /// rights lookups used across the page. ObjLog records the exceptions that the grid row
        /// handlers catch and do not rethrow.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        BL_ErrorLog ObjLog = new BL_ErrorLog();
        
        /// <summary>
        /// K receives the row count from the purchase-invoice insert, L the result of creating the
        /// view, and S the result of the ActiveValue update.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// Shared by both nested-grid row handlers. Each child result set overwrites it just before
        /// being bound, so it holds only the last child query's rows.
        /// </summary>
        DataTable DtK = new DataTable();
        /// <summary>
        /// Both connection strings are read when the page object is constructed, so a missing
        /// ConMysql or ConRDS entry fails every request to this page before any handler runs.
        /// </summary>
        String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        String ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured once per page instance, which means once per request. Curr_DateOnly fills the
        /// date boxes on the first load in the yyyy-MM-dd form that the report queries compare
        /// against date(...) columns.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");

        System.DateTime MonthstartDt;
        System.Data.DataSet ds = new System.Data.DataSet();

        string STR;
        object D1;

        /// <summary>
        /// SQL text built in this page runs through this object. NewGetData_DT and ExecuteQuery
        /// receive parameter arrays. ExecuteNonQuery, ExecuteScalar and GetData_DT receive fully
        /// formatted text with the schema name already substituted.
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
        /// Holds the category summary bound to grdStockMoment. The hidden-branch export path
        /// replaces it with the rows of the common_stkmovement view.
        /// </summary>
        DataTable DTResult = new DataTable();
        DataTable dtTransdetailCosting = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();

        string ppp = String.Empty;
        string UserId = String.Empty;
        string UserName = String.Empty;
        string PortalTypeId = String.Empty;
        string cd_Id = String.Empty;
        string Datapath = String.Empty;
        string cd_BranchAlias = String.Empty;
        string IsMultiBranch = String.Empty;
        string IsSuperAdmin = String.Empty;
        /// <summary>
        /// Branch alias read from portaldb.usermaster.ActiveValue, or the first branch when that
        /// column is empty. UPDATEBRANCH writes this column, and its parameter of the same name
        /// hides this field inside that method.
        /// </summary>
        string ActiveCallvalue = String.Empty;
        string PID = String.Empty;

        /// <summary>
        /// Rights flags from the page-rights lookups, copied to session keys that btnExcel_Click
        /// and later requests read. A value of "N" denies that right.
        /// </summary>
        string Page_Acess = String.Empty;
        string Read_Acess = String.Empty;
        string Write_Acess = String.Empty;
        string Isdowld_Acess = String.Empty;

        string Rcd_id = String.Empty;
        string RPortalid = String.Empty;
        string Useridvalue = String.Empty;

        string QueryCurr_Select = String.Empty;

        /// <summary>
        /// License values copied to Session["L_MaxUserCnt"] and Session["L_StkMovement"]. An "N" in
        /// L_StkMovement denies the page except for the HQ branch.
        /// </summary>
        string L_MaxUserCnt = String.Empty;
        string L_StkMovement = String.Empty;
        string Branchidval = String.Empty;
        string BranchFullName = String.Empty;
        string Curr_BranchFullName = String.Empty;
        string Cmb_BranchName = String.Empty;
        string HQ = String.Empty;
        string Cm_id = String.Empty;
        string Ins_TempQry = string.Empty;
        int QRTemp = 0;

        string Index_Qry = string.Empty;
        int QR_Index = 0;

        string DrpIndex_Qry = string.Empty;
        int QR_DrpIndex = 0;

        string CQuery = String.Empty;
        string CDate = string.Empty;
        

        string Qrry = string.Empty;

        /// <summary>
        /// Each Qn/Kn pair holds one movement query's SQL text and the count that ExecuteQuery
        /// returns for it. The pairs are overwritten on every report run.
        /// </summary>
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
        string GroupTxt =string.Empty;
        /// <summary>
        /// Extra WHERE fragment for the basic selection (category, a group, or one inventory item).
        /// It is used only by the query variants that run when cmbBasicSelection is not at index 0.
        /// </summary>
        string SubQryValue =string.Empty;
        string ClassValue = string.Empty;
        string ActiveInAct = string.Empty;
        string Vw_Chk = string.Empty;
        /// <summary>
        /// Inventory id that txtSingleInventory_TextChanged looks up from the typed name. It is
        /// copied into hidInven so that it survives until the report postback.
        /// </summary>
        string RInventoryId = string.Empty;
        /// <summary>
        /// Schema name that every report query substitutes for {0}. It is either
        /// Session["Branch_HQ"] for the HQ entry or the branch's real database name resolved from
        /// its full name.
        /// </summary>
        string BranchAlias = string.Empty;

        string currentId = String.Empty;

        decimal totalStockIN = 0;
        decimal SubtotalStockIN = 0;

        decimal TotalStockOUT = 0;
        decimal SubTotalStockOUT = 0;

        decimal totalStockCheck = 0;
        decimal SubtotalStockCheck = 0;

        int subTotalRowIndex = 0;
        int subTotalRowIndex1 = 0;

        /// <summary>
        /// Filled while LoadBranchesOnID walks the branch rows. Branchid keeps the first row's id.
        /// </summary>
        string  RBranchid = string.Empty;
        string  Branchid = string.Empty;
        /// <summary>
        /// Full branch name for the active alias. ActiveCall compares it with the literal "HQ" to
        /// pick the HQ list entry.
        /// </summary>
        string ReadHQ = string.Empty; 

        /// <summary>
        /// Picks one of four setup paths from Session["IsSuperAdmin"], Session["IsMultiBranch"] and
        /// whether Session["PortalTypeId"] is empty. The first three show the branch list and defer
        /// rights checks to ActiveCall or the list's change handler. The last hides the list and
        /// checks rights and license on every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page identifier passed to every rights lookup. It is set first because ActiveCall
            // and the single-branch path below both use it.
            PID = "65";
            // The dates are defaulted only on the first request, so dates typed by the user
            // survive postbacks.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            // Response.Redirect with one argument ends the response, so the session reads below do
            // not run for a request without a login.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    // The list must be bound before ActiveCall, because ActiveCall selects an
                    // entry in it by text.
                    LoadBranchesOnID();
                    string selq = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] selParams = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
                    // ActiveCall repeats this same ActiveValue lookup itself and uses its own
                    // result.
                    ActiveCallvalue = GetScalarValue(selq, selParams);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {

                        ActiveCall();

                    }

                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Super-admin without multi-branch. The list is filled once, but cd_BranchAlias is
                // refreshed from the list's current text on every request. Straight after binding,
                // that text is the "Select Branch" entry at index 0.
                if (!IsPostBack)
                {

                    LoadBranchesOnID();

                }                
                cd_BranchAlias = this.cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    // Multi-branch user without super-admin. On the first request, the stored
                    // active branch is restored and its rights and license are checked.
                    LoadBranchesOnID();
                    ActiveCall();
                }

            }

            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Single-branch path. The list is hidden, so the report handlers fall back to
                // Session["Branch_HQ"] as the schema when they test cmbBranches.Visible.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // The company id comes from the session's company row, the HQ value from that
                // company id, and the label text from both.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                // Datapath and PortalTypeId are copied from session. The rights checks below then
                // run on every request, not only the first.
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();


                // Page-wide rights are loaded first. The branch-specific lookup that follows
                // overwrites them whenever it returns a row.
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

                // The branch id for the branch-specific lookup is read from the hidden list's
                // selected value.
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
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                // License chain: the company row matching the branch id and real branch name gives
                // cd_id. cd_id gives the portal type in invoicedetails, and the portal type gives
                // the license row. An empty result at any step yields "", and with no license row
                // the session values from earlier requests stay in place.
                Rcd_id = GetScalarValue("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", new MySqlParameter[] { new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", Cmb_BranchName) });
                RPortalid = GetScalarValue("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", new MySqlParameter[] { new MySqlParameter("@cd_id", Rcd_id) });
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_StkMovement = DtLicense.Rows[0]["STKMOVEMENT"].ToString();

                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_StkMovement"] = L_StkMovement;

                }
                

                // Either a denied license or denied page access sends the user to DeniedPage.aspx
                // before the page renders.
                if (Session["L_Stockmovement"].ToString() == "N"||Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");

                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Response.Write puts the alert script ahead of the page markup. It only
                        // warns; the download itself is blocked again in btnExcel_Click.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            if (this.cmbBranches.Visible == false)
                            {
                            }
                        }

                    }
                }

            }
            else
            {


            }
        }

        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder Branchname = new StringBuilder();
            List<MySqlParameter> branchParams = new List<MySqlParameter>();
            for (int i = 0; i < DT.Rows.Count; i++)
            {

                DataRow dr = DT.Rows[i];

                RBranchid = dr["Branchid"].ToString();
                // Invariant culture keeps the parameter names as plain digits (@Branchid0,
                // @Branchid1, ...) whatever the server culture is.
                string branchParamName = "@Branchid" + i.ToString(CultureInfo.InvariantCulture);
                branchParams.Add(new MySqlParameter(branchParamName, RBranchid));
                // The first row opens the SELECT and the IN list. Each later row adds a comma and
                // its parameter name; the closing parenthesis is appended after the loop.
                if (Branchname.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    Branchname.Append("" + "  ," + branchParamName + "    " + "");
                }
                else
                {
                    Branchid = RBranchid;
                    Branchname.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + branchParamName + " ");

                }
            }
            Branchname.Append(")");
            Dt2 = ObjMain.NewGetData_DT(Branchname.ToString(), branchParams.ToArray());
            if (Dt2.Rows.Count > 0)
            {
                // Text is the full branch name and the value is the Branchid. The "Select Branch"
                // entry at index 0 is what cmbBranches_SelectedIndexChanged and btnExcel_Click
                // treat as no branch chosen.
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");

            }

        }

        /// <summary>
        /// Switches the active branch. It reloads that branch's rights and license, denies non-HQ
        /// branches that fail either check, and stores the choice in usermaster.ActiveValue so that
        /// ActiveCall restores it on the next fresh load.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the placeholder reloads the page with a fresh GET. The redirect ends the
            // response, so the UPDATEBRANCH call at the end is not reached.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("StkMovement.aspx");
            }
            else
            {
                // The rights lookup is keyed by the selected Branchid. The session flags change
                // only when it returns a row.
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

                // For index 1, the database name is resolved through GetBranchDBNamebyFullName and
                // saved at once. This path does not reload DtLicense, so the check below relies on
                // whatever that field and the session already hold. UPDATEBRANCH then runs again
                // at the end of the handler.
                if (this.cmbBranches.SelectedIndex == 1)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    this.UPDATEBRANCH(Cmb_BranchName);


                }
                else
                {
                    // For any other branch, the real database name is resolved and the license is
                    // loaded through the same company, invoice and license chain used in
                    // Page_Load.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = GetScalarValue("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", new MySqlParameter[] { new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", Cmb_BranchName) });
                    RPortalid = GetScalarValue("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", new MySqlParameter[] { new MySqlParameter("@cd_id", Rcd_id) });
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_StkMovement = DtLicense.Rows[0]["STKMOVEMENT"].ToString();

                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_StkMovement"] = L_StkMovement;

                }
                // A missing or "N" license, or denied page access, redirects to DeniedPage.aspx
                // unless the selected text is exactly "HQ". The HQ entry stays usable either way.
                if ((Session["L_StkMovement"] == null || Session["L_StkMovement"].ToString() == "N")||Session["Page_Acess"].ToString() == "N")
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
            // Persists cd_BranchAlias as the user's ActiveValue. If no branch of the rules above
            // set it, the value from Page_Load or its empty initializer is written.
            this.UPDATEBRANCH(cd_BranchAlias);

        }

        /// <summary>
        /// Stores the given alias as the user's ActiveValue. The "as string" cast yields null when
        /// Session["UserId"] is missing or is not a string, and both cases redirect to Login.aspx
        /// instead of updating.
        /// </summary>
        public void UPDATEBRANCH(String ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] updParams = { new MySqlParameter("@ActiveValue", ActiveCallvalue), new MySqlParameter("@Userid", Useridvalue) };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, updParams);
            }
            else
            {
                Response.Redirect("Login.aspx");

            }
        }

        /// <summary>
        /// Returns the first column of the first row as text, or "" when the query returns no
        /// table, no rows or no columns. A database NULL also becomes "" through ToString. Callers
        /// treat "" as not found; for example, ActiveCall falls back to the first branch.
        /// </summary>
        private string GetScalarValue(string query, MySqlParameter[] parameters)
        {
            DataTable result = ObjMain.NewGetData_DT(query, parameters);
            if (result != null && result.Rows.Count > 0 && result.Columns.Count > 0)
            {
                return result.Rows[0][0].ToString();
            }
            return "";
        }




        /// <summary>
        /// Alternative list loader that uses GetBranchOnLoginValues8. When the lookup returns no
        /// rows, the list is left as it was.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";     // name of collumn in your table that you want to be in drop down list
                cmbBranches.DataValueField = "Branchid";   // id field in your table
                cmbBranches.DataBind();                     // binding everything together
                cmbBranches.Items.Insert(0, "Select Branch");   // default value in any drop down list "Select .... "

            }

        }

        /// <summary>
        /// Same binding as LoadBranchName, but with the super-admin branch lookup.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "branchfullname";     // name of collumn in your table that you want to be in drop down list
                cmbBranches.DataValueField = "Branchid";   // id field in your table
                cmbBranches.DataBind();                     // binding everything together
                cmbBranches.Items.Insert(0, "Select Branch");   // default value in any drop down list "Select .... "
            }
        }

        /// <summary>
        /// Binds the list with BranchName as the display text instead of branchfullname. Handlers
        /// that match the literal "HQ" or resolve by full name therefore see different text when
        /// this loader is used.
        /// </summary>
        public void LoadBranchNamewithPortalTypeid()
        {
            DtMultiBranch = ObjUserBL.GetBranchOnLoginPortalid(Session["Branch_HQ"].ToString());
            if (DtMultiBranch.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtMultiBranch;
                cmbBranches.DataTextField = "BranchName";     // name of collumn in your table that you want to be in drop down list
                cmbBranches.DataValueField = "Branchid";   // id field in your table
                cmbBranches.DataBind();                     // binding everything together
                cmbBranches.Items.Insert(0, "Select Branch");   // default value in any drop down list "Select .... "

            }
        }
        /// <summary>
        /// Restores the user's last active branch into cmbBranches, loads that branch's rights and
        /// license, and either denies access or prepares the page. The list must already be bound,
        /// because entries are selected by text.
        /// </summary>
        public void ActiveCall()
        {
            String selq = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] selParams = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
            ActiveCallvalue = GetScalarValue(selq, selParams);

            // An empty ActiveValue, as a user with no stored branch has, falls back to the first
            // branch of the HQ schema.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }

            cd_BranchAlias = ActiveCallvalue;
            // The stored value is an alias. It is turned into a full name so that the matching
            // list entry can be found by its display text.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            if (ReadHQ == "HQ")
            {
                // FindByText locates the HQ entry. Branchidval is not set on this path and keeps
                // its empty initializer, so the rights lookup below receives an empty branch id.
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;


            }
            else
            {
                // For a non-HQ branch, the full name is resolved, then the real database name, and
                // the entry is selected. The label shows the trimmed database name.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
                BranchAlias = Cmb_BranchName;
                this.lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();
            }
            // Branch rights overwrite the session flags only when a row is returned.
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

            // License chain keyed by the selected Branchid and the stored alias. With no license
            // row, the session values from earlier requests remain.
            Rcd_id = GetScalarValue("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", new MySqlParameter[] { new MySqlParameter("@cd_branchid", this.cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", ActiveCallvalue) });
            RPortalid = GetScalarValue("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", new MySqlParameter[] { new MySqlParameter("@cd_id", Rcd_id) });
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                L_StkMovement = DtLicense.Rows[0]["STKMOVEMENT"].ToString();

                Session["L_MaxUserCnt"] = L_MaxUserCnt;
                Session["L_StkMovement"] = L_StkMovement;

            }
            // Denied rights or license still allow HQ. In that case the category summary is loaded
            // immediately from the HQ schema's existing t1invmove contents, without rebuilding it.
            if ((Session["L_StkMovement"] == null || Session["L_StkMovement"].ToString() == "N")||Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                    this.LoadStockMovement();

                }
                else
                {

                    Response.Redirect("DeniedPage.aspx");
                }

            }
            else
            {
                // When access is granted, cd_BranchAlias takes the selected entry's display text.
                // The report itself waits for btnSaveReport_Click.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                string startdatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text);
                string enddatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text);
            }


        }


        /// <summary>
        /// Refills cmbSubSelection to match the basic selection. GetConsilidatedRPT reads
        /// cmbBasicSelection by index (1 category, 2 to 6 Group1 to Group5, 7 single inventory),
        /// while this handler reads it by text. The item order and texts must stay aligned.
        /// </summary>
        protected void cmbBasicSelection_SelectedIndexChanged(object sender, EventArgs e)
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

            // The sub-list is cleared first, so any branch below that finds no rows leaves it
            // empty and no stale choices remain.
            cmbSubSelection.DataSource = "";
            cmbSubSelection.DataBind();

            if (cmbBasicSelection.SelectedItem.Text == "All Inventory")
            {
                cmbSubSelection.DataSource = null;
                cmbSubSelection.DataBind();
            }

            else if (cmbBasicSelection.SelectedItem.Text == "Category")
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
                // Category items carry CategoryID as their value. The report filters categories on
                // SelectedItem.Value but filters groups on SelectedItem.Text.
                DT = ObjSel.Inv_CategoryList(BranchAlias);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "Description";     // name of collumn in your table that you want to be in drop down list
                    cmbSubSelection.DataValueField = "CategoryID";   // id field in your table
                    cmbSubSelection.DataBind();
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
                    BranchAlias = Cmb_BranchName;
                }
                txtSingleInventory.Text = "";
                // Group lists bind the group name as text. That text is what the report compares
                // with IV.Group1 to IV.Group5.
                DT = ObjSel.Inv_Grp1List(BranchAlias);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName1";     // name of collumn in your table that you want to be in drop down list
                    cmbSubSelection.DataValueField = "Groupid";   // id field in your table
                    cmbSubSelection.DataBind();
                    txtSingleInventory.Text = "";
                }
                else
                {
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
                DT = ObjSel.Inv_Grp2List(BranchAlias);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName2";     // name of collumn in your table that you want to be in drop down list
                    cmbSubSelection.DataValueField = "Groupid";   // id field in your table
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
                // Group3 to Group5 reuse the BranchAlias resolved at the top of this handler, so
                // they query the same schema as the other branches.
                txtSingleInventory.Text = "";
                DT = ObjSel.Inv_Grp3List(BranchAlias);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName3";     // name of collumn in your table that you want to be in drop down list
                    cmbSubSelection.DataValueField = "Groupid";   // id field in your table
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
                DT = ObjSel.Inv_Grp4List(BranchAlias);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName4";     // name of collumn in your table that you want to be in drop down list
                    cmbSubSelection.DataValueField = "Groupid";   // id field in your table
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
                DT = ObjSel.Inv_Grp5List(BranchAlias);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName5";     // name of collumn in your table that you want to be in drop down list
                    cmbSubSelection.DataValueField = "Groupid";   // id field in your table
                    cmbSubSelection.DataBind();
                }
                else
                {
                    // With no rows, the list is bound to null, which leaves it with no items.
                    DT = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName5";     // name of collumn in your table that you want to be in drop down list
                    cmbSubSelection.DataValueField = "Groupid";   // id field in your table
                    cmbSubSelection.DataBind();
                }
            }


        }



        /// <summary>
        /// Resolves the typed inventory name to an id and stores it in hidInven for the report
        /// postback. The lookup runs only when the basic selection text is "Single Inventory". A
        /// name that finds no match leaves whatever GetInvenID returns in the hidden field.
        /// </summary>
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

            if (cmbBasicSelection.SelectedItem.Text == "Single Inventory")
            {
                RInventoryId = ObjSel.GetInvenID(BranchAlias, Microsoft.Security.Application.Encoder.HtmlEncode(txtSingleInventory.Text.Trim()));
                hidInven.Value = RInventoryId;
            }

        }

        /// <summary>
        /// Rebuilds the work table for the chosen branch. The steps are: drop and recreate
        /// t1invmove, create the common_stkmovement view if it is absent, rebuild the index, and
        /// run one INSERT ... SELECT for each checked movement type, bounded by the date range.
        /// Every run replaces the previous contents, and LoadStockMovement and the export read only
        /// what this method leaves behind.
        /// </summary>
        public void GetConsilidatedRPT()
        {

            // The dates are bound as parameters. Text in yyyy-MM-dd form contains nothing that
            // HtmlEncode changes, so the bound value equals the typed date.
            string startdatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string enddatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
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

                // The table is dropped and recreated, so rows from earlier runs or other date
                // ranges never mix with this run's rows.
                string R3 = @"DROP TABLE IF EXISTS {0}.T1InvMove ; ";
                string QR3 = string.Format(R3, BranchAlias);
                int QR3_rslt = ObjMain.ExecuteNonQuery(QR3);



                // StockOutQty is double(19,4), while the other quantity columns are plain double.
                // Batchid is varchar(30), and values longer than that do not fit the column.
                Ins_TempQry = @"CREATE TABLE  {0}.`t1invmove` ( `InventoryID` double default NULL,`CategoryID` double default NULL,`Batchid` varchar(30),  `Barcode` varchar(128) default NULL,  `Description` varchar(60) default NULL,`RefDate` datetime default NULL,`RefType` varchar(30) default NULL, `RefNo` varchar(250) default NULL,`StockInQty` double default NULL,`StockOutQty` double(19,4) default NULL, `StockCheck` double default NULL,KEY `T1IND1` (`InventoryID`) ) ENGINE=InnoDB ;";
                string QRTempTbl = string.Format(Ins_TempQry, BranchAlias);
                QRTemp = ObjMain.ExecuteNonQuery(QRTempTbl);

                // SHOW FULL TABLES with TABLE_TYPE 'VIEW' returns a row only when
                // common_stkmovement already exists as a view, and ExecuteScalar's "" result means
                // it does not.
                string ViewChkQry = @"SHOW FULL TABLES IN {0} WHERE TABLE_TYPE LIKE 'VIEW' and Tables_in_{0}='common_stkmovement';";
                string CQVChk = string.Format(ViewChkQry, BranchAlias);
                Vw_Chk = ObjMain.ExecuteScalar(CQVChk);

                if (Vw_Chk == "")
                {
                    // The view joins the work table to inventorycategories and Inventory. It adds
                    // InventoryName and CategoryName, which the export queries sort and display,
                    // and because the joins are inner, rows without a matching category or
                    // inventory record drop out of the view.
                    string CrtView = @"Create view {0}.Common_StkMovement as SELECT t.InventoryID,INV.InventoryName, t.CategoryID,I.CategoryName,t.BatchID,t.Barcode,t.Description,t.RefDate,t.RefType,t.RefNo,t.StockInQty, t.StockOutQty,t.StockCheck FROM {0}.t1invmove t inner join {0}.inventorycategories AS I ON t.CategoryID=I.CategoryID inner join {0}.Inventory as INV on  t.InventoryId = INV.Inventoryid;";
                    string QViewTbl = string.Format(CrtView, BranchAlias);
                    L = ObjMain.ExecuteNonQuery(QViewTbl);

                }

                // The index declared by CREATE TABLE is dropped and created again on InventoryID
                // before the inserts.
                DrpIndex_Qry = @"Drop INDEX T1IND1 ON  {0}.T1InvMove";
                QR_DrpIndex = ObjMain.ExecuteNonQuery(string.Format(DrpIndex_Qry, BranchAlias));

                Index_Qry = @"CREATE INDEX T1IND1 ON  {0}.T1InvMove(InventoryID)";
                QR_Index = ObjMain.ExecuteNonQuery(string.Format(Index_Qry, BranchAlias));

                CQuery = @"INSERT INTO  {0}.T1InvMove(InventoryID,CategoryID,BatchID,Barcode,Description,RefDate,RefType,RefNo,StockInQty, StockOutQty,StockCheck)";
                int QryVal = 0;
                // Class filter example: index 0 adds nothing, and index 3 appends "AND IV.Class
                // =2", since the class value is SelectedIndex minus one.
                if (cmbInventoryClass.SelectedIndex == 0)
                {
                    CDate = " between  @StartDT and  @EndDt  ";
                }
                else
                {
                    CDate = " between  @StartDT and  @EndDt  ";
                    QryVal = (cmbInventoryClass.SelectedIndex - 1);
                    ClassValue = "AND  IV.Class =" + QryVal.ToString() + " ";
                    CDate += ClassValue;
                }

                int ActiveVal = 0;
                int InActiveVal = 0;

                // Active filter example: index 1 appends "AND IV.Active = 1". Index 2 computes 2-3
                // and 2-2 and appends "AND IV.Active IN (-1 ,0)". Index 0 adds no filter.
                if (cmbActiveInactive.SelectedIndex == 0)
                {

                }
                else if (cmbActiveInactive.SelectedIndex == 1)
                {
                    ActiveVal = cmbActiveInactive.SelectedIndex;
                    ActiveInAct = "AND  IV.Active = " + ActiveVal + "";
                    CDate += ActiveInAct;

                }
                else if (cmbActiveInactive.SelectedIndex == 2)
                {
                    ActiveVal = cmbActiveInactive.SelectedIndex - 3;
                    InActiveVal = cmbActiveInactive.SelectedIndex - 2;
                    ActiveInAct = "AND  IV.Active IN  (" + ActiveVal.ToString() + " ," + InActiveVal + ") ";
                    CDate += ActiveInAct;

                }



                // Category compares the item value with IV.CategoryID, and groups compare the item
                // text with IV.GroupN. EscapeString escapes quote characters in the selected value
                // before it is placed inside single quotes.
                if (cmbBasicSelection.SelectedIndex == 1)
                {
                    SubQryValue = " AND IV.CategoryID='" + MySqlHelper.EscapeString(cmbSubSelection.SelectedItem.Value) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 2)
                {
                    SubQryValue = " AND IV.Group1='" + MySqlHelper.EscapeString(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 3)
                {
                    SubQryValue = " AND IV.Group2='" + MySqlHelper.EscapeString(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 4)
                {
                    SubQryValue = " AND IV.Group3='" + MySqlHelper.EscapeString(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 5)
                {
                    SubQryValue = " AND IV.Group4='" + MySqlHelper.EscapeString(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 6)
                {
                    SubQryValue = " AND IV.Group5='" + MySqlHelper.EscapeString(cmbSubSelection.SelectedItem.Text) + "' ";
                }
                else if (cmbBasicSelection.SelectedIndex == 7)
                {
                    // The id is parsed from hidInven with the invariant culture. If parsing fails,
                    // TryParse leaves 0, giving " AND IV.InventoryID = 0 ". A value of 1234 gives
                    // " AND IV.InventoryID = 1234 ".
                    double InventoryIdVal;
                    double.TryParse(hidInven.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out InventoryIdVal);
                    SubQryValue = " AND IV.InventoryID = " + InventoryIdVal.ToString(CultureInfo.InvariantCulture) + " ";
                }


                // Every movement type below follows the same pattern. Index 0 ("All Inventory")
                // runs the unfiltered query, any other index appends SubQryValue, and nothing runs
                // when that type's checkbox is clear.
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkInventoryAdjust.Checked == true)
                    {
                        // Positive adjustments become stock in, with RefNo "IN " plus the trimmed
                        // notes. The join on inventorycostaveragedetail by InventoryID and exact
                        // DateAdjusted supplies BatchID, so an adjustment without a matching cost
                        // row is skipped.
                        Q2 = @"SELECT A.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,DateAdjusted AS RefDate,'Inventory Adjustment' AS RefType,CONCAT('IN ',trim(A.Notes)) AS RefNo,  AdjustQuantity As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck   FROM  {0}.InventoryAdjust A Inner Join  {0}.Inventory IV On A.InventoryID=IV.InventoryID  INNER JOIN {0}.inventorycostaveragedetail ic    ON A.InventoryID = ic.InventoryID AND A.DateAdjusted = ic.StockDate   WHERE AdjustQuantity>0 and    (date(DateAdjusted) " + CDate + ")   Order By A.InventoryID  ";

                        // The INSERT prefix is joined to the SELECT first, and string.Format then
                        // replaces every {0} in both with BranchAlias. CDate and SubQryValue are
                        // already in the text at that point.
                        Q2 = CQuery + Q2;
                        string CQ11 = string.Format(Q2, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) }; 
                         K2 = ObjMain.ExecuteQuery(CQ11, myArrPara2);
                    }
                }
                else
                {

                    if (chkInventoryAdjust.Checked == true)
                    {
                        Q2 = @"SELECT A.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,DateAdjusted AS RefDate,'Inventory Adjustment' AS RefType,CONCAT('IN ',trim(A.Notes)) AS RefNo,  AdjustQuantity As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck   FROM  {0}.InventoryAdjust A Inner Join  {0}.Inventory IV On A.InventoryID=IV.InventoryID   INNER JOIN {0}.inventorycostaveragedetail ic    ON A.InventoryID = ic.InventoryID AND A.DateAdjusted = ic.StockDate   WHERE AdjustQuantity>0  And   ( date(DateAdjusted) " + CDate + ")  " + SubQryValue + "   Order By A.InventoryID ";
                        Q2 = CQuery + Q2;
                        string CQ12 = string.Format(Q2, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K2 = ObjMain.ExecuteQuery(CQ12, myArrPara2);

                    }
                }


                if (cmbBasicSelection.SelectedIndex == 0)
                {


                    if (chkReceiveStock.Checked == true)
                    {
                        // Only confirmed receipts (Confirmflag=1) count. AcceptedQty is the
                        // stock-in quantity, and the date range filters on TransferDate even
                        // though RefDate shows SendDateTime.
                        Q3 = @"  SELECT IV.InventoryID,IV.CategoryID, B.BatchID,IV.Barcode,IV.Description,date(SendDateTime) As RefDate,'Receive Stock IN' As RefType, TransferNo As RefNo, B.AcceptedQty AS StockInQty,  0.00 AS StockOutQty, 0 As StockCheck  FROM(({0}.receivestock A  INNER JOIN  {0}.receivestockdetailedcost B ON A.ReceiveID = B.ReceiveID and A.Confirmflag=1)  Inner Join {0}.Inventory IV  On B.InventoryID = IV.InventoryID)  WHERE DATE(A.TransferDate)   " + CDate + " ; ";
                         
                        Q3 = CQuery + Q3;
                        string CQ13 = string.Format(Q3, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K3 = ObjMain.ExecuteQuery(CQ13, myArrPara2);
                    }

                }
                else
                {

                    if (chkReceiveStock.Checked == true)
                    {
                        Q3 = @"  SELECT IV.InventoryID,IV.CategoryID, B.BatchID,IV.Barcode,IV.Description,date(SendDateTime) As RefDate,'Receive Stock IN' As RefType, TransferNo As RefNo, B.AcceptedQty AS StockInQty,  0.00 AS StockOutQty, 0 As StockCheck  FROM(({0}.receivestock A INNER JOIN {0}.receivestockdetailedcost B ON A.ReceiveID = B.ReceiveID and A.Confirmflag=1)  Inner Join {0}.Inventory IV  On B.InventoryID = IV.InventoryID)  WHERE DATE(A.TransferDate)   " + CDate + " " + SubQryValue + " ; ";

                        Q3 = CQuery + Q3;
                        string CQ13 = string.Format(Q3, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K3 = ObjMain.ExecuteQuery(CQ13, myArrPara2);
                    }
                }



                if (cmbBasicSelection.SelectedIndex == 0)
                {


                    if (chkRetailSale.Checked == true)
                    {
                        // Two halves joined with UNION ALL. Transactions with TransStatus 2 add
                        // C.SQty as stock out, labelled 'Retail Sales' when positive and
                        // 'Exchange/Return' otherwise. Transactions with TransStatus 5 add cost
                        // rows noted 'RSC' as stock in, labelled by the sign of inQty. RefNo reads
                        // as TransID(TransNo).
                        Q6 = @"SELECT I.InventoryID,I.CategoryID,C.Batchid as BatchID,I.BarCode,I.Description,A.TransDate As RefDate,  IF(C.SQty > 0, 'Retail Sales', 'Exchange/Return') As RefType,  Concat(A.TransID, '(', Trim(A.TransNo), ')') AS RefNo, 0.00 AS StockInQty, C.SQty As StockOutQty, 0 As StockCheck  FROM {0}.trans as A  inner join  {0}.Transdetail as B  ON A.Transid = B.Transid  INNER JOIN  {0}.transdetailcosting as C  ON C.Transid = A.Transid AND C.Itemid = B.Itemid  INNER JOIN  {0}.Inventory as I  on I.Inventoryid = C.Inventoryid  where  A.TransStatus = 2 and b.ItemStatus<>1 AND  date(A.Businessdate) " + CDate + "   UNION ALL SELECT I.InventoryID,I.CategoryID,iC.Batchid as BatchID,I.BarCode,I.Description,A.TransDate As RefDate,  IF(ic.inQty < 0, 'Cancel Transaction', 'Sales-Cancel') As RefType, Concat(A.TransID, '(', Trim(A.TransNo), ')') AS RefNo, iC.iNQty As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM {0}.trans as A  inner join  {0}.Transdetail as B  ON A.Transid = B.Transid  INNER JOIN  {0}.Inventory as I  on I.Barcode = B.Barcode  INNER JOIN  {0}.inventoryCostaveragedetail as ic on I.Inventoryid = ic.Inventoryid  where  A.TransStatus = 5 and b.ItemStatus<>1 AND ic.notes = 'RSC' AND  date(A.Businessdate) " + CDate + " ;";
                        Q6 = CQuery + Q6;
                        string CQ16 = string.Format(Q6, BranchAlias);

                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K6 = ObjMain.ExecuteQuery(CQ16, myArrPara2);


                    }
                }
                else
                {
                    if (chkRetailSale.Checked == true)
                    {
                        Q6 = @"SELECT I.InventoryID,I.CategoryID,C.Batchid as BatchID,I.BarCode,I.Description,A.TransDate As RefDate,  IF(C.SQty > 0, 'Retail Sales', 'Exchange/Return') As RefType,  Concat(A.TransID, '(', Trim(A.TransNo), ')') AS RefNo, 0.00 AS StockInQty, C.SQty As StockOutQty, 0 As StockCheck  FROM {0}.trans as A  inner join  {0}.Transdetail as B  ON A.Transid = B.Transid  INNER JOIN  {0}.transdetailcosting as C  ON C.Transid = A.Transid AND C.Itemid = B.Itemid  INNER JOIN  {0}.Inventory as I  on I.Inventoryid = C.Inventoryid  where  A.TransStatus = 2 and b.ItemStatus<>1 AND  date(A.Businessdate) " + CDate + "  " + SubQryValue + "  UNION ALL SELECT I.InventoryID,I.CategoryID,iC.Batchid as BatchID,I.BarCode,I.Description,A.TransDate As RefDate,  IF(ic.inQty < 0, 'Cancel Transaction', 'Sales-Cancel') As RefType, Concat(A.TransID, '(', Trim(A.TransNo), ')') AS RefNo, iC.iNQty As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM {0}.trans as A  inner join  {0}.Transdetail as B  ON A.Transid = B.Transid  INNER JOIN  {0}.Inventory as I  on I.Barcode = B.Barcode  INNER JOIN  {0}.inventoryCostaveragedetail as ic on I.Inventoryid = ic.Inventoryid  where  A.TransStatus = 5 and b.ItemStatus<>1 AND ic.notes = 'RSC' AND  date(A.Businessdate) " + CDate + " " + SubQryValue + " ;";
                        Q6 = CQuery + Q6;
                        string CQ16 = string.Format(Q6, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K6 = ObjMain.ExecuteQuery(CQ16, myArrPara2);
                    }
                }


                if (cmbBasicSelection.SelectedIndex == 0)
                {

                    if (chkReturnStock.Checked == true)
                    {


                        // Cost rows noted exactly '(TrR) Stock In' are counted as stock in with
                        // the absolute value of inQty, so a stored -5 is recorded as 5.
                        Q11 = @"SELECT ic.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,ic.StockDate AS RefDate, 'Transfer Stock In(return)' AS RefType, CONCAT('', trim(ic.Notes)) AS RefNo, Abs(ic.inQty) AS StockInQty, 0.00 As StockOutQty, 0 As StockCheck  FROM  {0}.inventorycostaveragedetail ic  Inner Join {0}.Inventory IV On ic.InventoryID = IV.InventoryID  where ic.notes = '(TrR) Stock In'  And  date(ic.StockDate)   " + CDate + " Order By IV.InventoryID; ";
                        
                        Q11 = CQuery + Q11;
                        string CQ111 = string.Format(Q11, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K11 = ObjMain.ExecuteQuery(CQ111, myArrPara2);

                    }
                }
                else
                {
                    if (chkReturnStock.Checked == true)
                    {
                        Q11 = @"SELECT ic.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,ic.StockDate AS RefDate, 'Transfer Stock In(return)' AS RefType, CONCAT('', trim(ic.Notes)) AS RefNo, Abs(ic.inQty) AS StockInQty, 0.00 As StockOutQty, 0 As StockCheck  FROM  {0}.inventorycostaveragedetail ic  Inner Join {0}.Inventory IV On ic.InventoryID = IV.InventoryID  where ic.notes = '(TrR) Stock In' And  date(ic.StockDate)   " + CDate + " " + SubQryValue + " Order By IV.InventoryID; ";
                        
                        Q11 = CQuery + Q11;
                        string CQ111 = string.Format(Q11, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K11 = ObjMain.ExecuteQuery(CQ111, myArrPara2);
                    }
                }

                if (cmbBasicSelection.SelectedIndex == 0)
                {




                    if (chkInventoryAdjust.Checked == true)
                    {
                        // Negative adjustments become stock out with their absolute value.
                        // Adjustments whose notes are '*STOCKCHECK*' are excluded. This query is
                        // also gated by chkInventoryAdjust, the same box as the stock-in half.
                        Q7 = @" SELECT A.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,DateAdjusted AS RefDate, 'Inventory Adjustment' AS RefType,CONCAT('OUT ',trim(A.Notes)) AS RefNo, 0.00 AS StockInQty, Abs(AdjustQuantity) As StockOutQty, 0 As StockCheck   FROM {0}.InventoryAdjust A Inner Join {0}.Inventory IV On A.InventoryID=IV.InventoryID   INNER JOIN {0}.inventorycostaveragedetail ic  ON A.InventoryID = ic.InventoryID AND A.DateAdjusted = ic.StockDate  WHERE AdjustQuantity<0 And A.Notes<>'*STOCKCHECK*' And   (date(DateAdjusted) " + CDate + ")   Order By A.InventoryID ";
                      
                        Q7 = CQuery + Q7;
                        string CQ17 = string.Format(Q7, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K7 = ObjMain.ExecuteQuery(CQ17, myArrPara2);

                    }
                }
                else
                {

                    if (chkInventoryAdjust.Checked == true)
                    {
                        Q7 = @" SELECT A.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,DateAdjusted AS RefDate, 'Inventory Adjustment' AS RefType,CONCAT('OUT ',trim(A.Notes)) AS RefNo, 0.00 AS StockInQty, Abs(AdjustQuantity) As StockOutQty, 0 As StockCheck   FROM {0}.InventoryAdjust A Inner Join {0}.Inventory IV On A.InventoryID=IV.InventoryID   INNER JOIN {0}.inventorycostaveragedetail ic  ON A.InventoryID = ic.InventoryID AND A.DateAdjusted = ic.StockDate  WHERE AdjustQuantity<0 And A.Notes<>'*STOCKCHECK*' And   (date(DateAdjusted) " + CDate + ")  " + SubQryValue + "  Order By A.InventoryID ";
                        
                        Q7 = CQuery + Q7;
                        string CQ17 = string.Format(Q7, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K7 = ObjMain.ExecuteQuery(CQ17, myArrPara2);
                    }
                }


                if (cmbBasicSelection.SelectedIndex == 0)
                {


                    if (chkTransferStock.Checked == true)
                    {
                        // Sent (SendFlag=1) and confirmed transfers count as stock out net of
                        // rejections. For example, Qty 10 with rejectedqty 2 records 8 out.
                        Q8 = @" SELECT IV.InventoryID,IV.CategoryID, B.BatchID,IV.Barcode,IV.Description,date(SendDateTime) As RefDate,'(Tr) Stock Out' As RefType,TransferNo As RefNo, 0.00 AS StockInQty,  (Qty - rejectedqty) As StockOutQty, 0 As StockCheck  FROM(({0}.TransferStock A INNER JOIN {0}.transferstockdetailedcost B ON A.TransferID = B.TransferID and A.confirmflag=1)  Inner Join {0}.Inventory IV  On B.InventoryID = IV.InventoryID)  Where A.SendFlag = 1 And   (DATE(A.TransferDate) " + CDate + ")   Order By B.InventoryID ";
                    
                        Q8 = CQuery + Q8;
                        string CQ18 = string.Format(Q8, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K8 = ObjMain.ExecuteQuery(CQ18, myArrPara2);
                    }
                }
                else
                {
                    if (chkTransferStock.Checked == true)
                    {
                        Q8 = @" SELECT IV.InventoryID,IV.CategoryID, B.BatchID,IV.Barcode,IV.Description,date(SendDateTime) As RefDate,'(Tr) Stock Out' As RefType,TransferNo As RefNo, 0.00 AS StockInQty,  (Qty - rejectedqty) As StockOutQty, 0 As StockCheck  FROM(({0}.TransferStock A INNER JOIN {0}.transferstockdetailedcost B ON A.TransferID = B.TransferID and A.confirmflag=1)  Inner Join {0}.Inventory IV  On B.InventoryID = IV.InventoryID)  Where A.SendFlag = 1 And   ( DATE(A.TransferDate) " + CDate + ") " + SubQryValue + "   Order By B.InventoryID ";
                        
                        Q8 = CQuery + Q8;
                        string CQ18 = string.Format(Q8, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K8 = ObjMain.ExecuteQuery(CQ18, myArrPara2);
                    }
                }



                if (cmbBasicSelection.SelectedIndex == 0)
                {

                    if (chkPurchaseInvoice.Checked == true)
                    {
                        // Stock in is packs times pack size plus loose and free units. For
                        // example, PackCapacity 12, PackQuantity 3, LO 2 and FOC 1 give 12*3+2+1 =
                        // 39.
                        Qrry =  @"SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.PInvoiceDate As RefDate,'Purchase Invoice' AS RefType,A.PInvoiceNumber AS RefNo,(PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck FROM (( {0}.PurchaseInvoice A INNER JOIN   {0}.PurchaseInvoiceDetail B ON A.InvoiceID = B.InvoiceID) Inner Join  {0}.Inventory IV ON B.InventoryID = IV.InventoryID) WHERE ( A.PInvoiceDate  " + CDate + ")  Order By B.InventoryID   ";
                        Qrry = CQuery + Qrry;
                        string CQ1 = string.Format(Qrry, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K = ObjMain.ExecuteQuery(CQ1, myArrPara2);
                    }
                }
                else
                {
                    if (chkPurchaseInvoice.Checked == true)
                    {
                        Qrry = @"SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.PInvoiceDate As RefDate,'Purchase Invoice' AS RefType,A.PInvoiceNumber AS RefNo,(PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck FROM (( {0}.PurchaseInvoice A INNER JOIN   {0}.PurchaseInvoiceDetail B ON A.InvoiceID = B.InvoiceID) Inner Join  {0}.Inventory IV ON B.InventoryID = IV.InventoryID) WHERE ( A.PInvoiceDate  " + CDate+ ") " + SubQryValue + "  Order By B.InventoryID   ";
                        Qrry = CQuery + Qrry;
                        string CQ1 = string.Format(Qrry, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K = ObjMain.ExecuteQuery(CQ1, myArrPara2);
                    }
                }


                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkSalesInvoiceReturn.Checked == true)
                    {
                        // Sales returns use the same quantity formula as purchases (packs times
                        // capacity plus LO and FOC) and count as stock in.
                        Q4 = @" SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.SReturnDate As RefDate,'Sales Return' AS RefType,A.SReturnNumber AS RefNo,   (PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck   FROM (({0}.SalesReturn A INNER JOIN {0}.SalesReturnDetail B   ON A.ReturnID = B.ReturnID) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( A.SReturnDate " + CDate + ")   Order By B.InventoryID ";
                        Q4 = CQuery + Q4;
                        string CQ14 = string.Format(Q4, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K4 = ObjMain.ExecuteQuery(CQ14, myArrPara2);
                    }
                }
                else
                {
                    if (chkSalesInvoiceReturn.Checked == true)
                    {
                        Q4 = @" SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.SReturnDate As RefDate,'Sales Return' AS RefType,A.SReturnNumber AS RefNo,   (PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck   FROM (({0}.SalesReturn A INNER JOIN {0}.SalesReturnDetail B   ON A.ReturnID = B.ReturnID) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( A.SReturnDate " + CDate + ") " + SubQryValue + "   Order By B.InventoryID ";
                        Q4 = CQuery + Q4;
                        string CQ14 = string.Format(Q4, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K4 = ObjMain.ExecuteQuery(CQ14, myArrPara2);
                    }
                }


                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkSalesInvoice.Checked == true)
                    {
                        // Sales invoices count as stock out, using LooseQuantity and FreeOfCharge
                        // in place of LO and FOC.
                        Q5 = @" SELECT B.InventoryId,IV.CategoryID,'' as BatchID,Barcode,IV.Description,sInvDt AS RefDate,'Sales Invoice' AS RefType,SInvoiceNo AS REfNo, 0.00 AS StockInQty,   (PackCapacity * PackQuantity) + LooseQuantity+FreeOfCharge As StockOutQty, 0 As StockCheck   FROM (({0}.SalesInvoice A INNER JOIN {0}.SalesInvoiceDetail B ON   A.InvoiceId = B.InvoiceId) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   Where (A.sInvDt " + CDate + ")   Order By B.InventoryId  ";
                        Q5 = CQuery + Q5;
                        string CQ15 = string.Format(Q5, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K5 = ObjMain.ExecuteQuery(CQ15, myArrPara2);
                    }
                }
                else
                {
                    if (chkSalesInvoice.Checked == true)
                    {
                        Q5 = @" SELECT B.InventoryId,IV.CategoryID,'' as BatchID,Barcode,IV.Description,sInvDt AS RefDate,'Sales Invoice' AS RefType,SInvoiceNo AS REfNo, 0.00 AS StockInQty,   (PackCapacity * PackQuantity) + LooseQuantity+FreeOfCharge As StockOutQty, 0 As StockCheck   FROM (({0}.SalesInvoice A INNER JOIN {0}.SalesInvoiceDetail B ON   A.InvoiceId = B.InvoiceId) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   Where (A.sInvDt " + CDate + ")  " + SubQryValue + "  Order By B.InventoryId  ";
                        Q5 = CQuery + Q5;
                        string CQ15 = string.Format(Q5, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K5 = ObjMain.ExecuteQuery(CQ15, myArrPara2);
                    }
                }

                if (cmbBasicSelection.SelectedIndex == 0)
                {

                    if (chkPurchaseInvoiceReturn.Checked == true)
                    {
                        // Purchase returns reuse the purchase formula but record it as stock out.
                        Q9 = @" SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.PReturnDate As RefDate,'Purchase Return' AS RefType,A.PReturnNumber AS RefNo,   0.00 As StockInQty, (PackCapacity*PackQuantity)+LO+FOC AS StockOutQty, 0 As StockCheck   FROM (({0}.PurchaseReturn A INNER JOIN {0}.PurchaseReturnDetail B   ON A.ReturnID = B.ReturnID) Inner Join  {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( A.PReturnDate " + CDate + ")    Order By B.InventoryID  ";


                        Q9 = CQuery + Q9;
                        string CQ19 = string.Format(Q9, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K9 = ObjMain.ExecuteQuery(CQ19, myArrPara2);
                    }
                }
                else
                {
                    if (chkPurchaseInvoiceReturn.Checked == true)
                    {
                        Q9 = @" SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.PReturnDate As RefDate,'Purchase Return' AS RefType,A.PReturnNumber AS RefNo,   0.00 As StockInQty, (PackCapacity*PackQuantity)+LO+FOC AS StockOutQty, 0 As StockCheck   FROM (({0}.PurchaseReturn A INNER JOIN {0}.PurchaseReturnDetail B   ON A.ReturnID = B.ReturnID) Inner Join  {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( A.PReturnDate " + CDate + ") " + SubQryValue + "  Order By B.InventoryID  ";

                        Q9 = CQuery + Q9;
                        string CQ19 = string.Format(Q9, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K9 = ObjMain.ExecuteQuery(CQ19, myArrPara2);
                    }
                }

                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkStockCheck.Checked == true)
                    {
                        // Only confirmed stock checks are included. CheckedQty fills the
                        // StockCheck column while both movement columns stay 0, so these rows
                        // affect only the StockCheck totals.
                        Q10 = @" SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.TransDate As RefDate,'Stock Check' AS RefType,A.StockCheckNo AS RefNo,  0.00 As StockInQty, 0.00 AS StockOutQty,CheckedQty AS Stockcheck   FROM (({0}.StockCheckMaster A INNER JOIN {0}.StockCheckDetail B   ON A.StockCheckId = B.StockCheckId) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( Confirmed=True And A.TransDate " + CDate + ")  Order By B.InventoryID ";
                        Q10 = CQuery + Q10;
                        string CQStkChk = string.Format(Q10, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K10 = ObjMain.ExecuteQuery(CQStkChk, myArrPara2);
                    }
                }
                else
                {
                    if (chkStockCheck.Checked == true)
                    {
                        Q10 = @" SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.TransDate As RefDate,'Stock Check' AS RefType,A.StockCheckNo AS RefNo,  0.00 As StockInQty, 0.00 AS StockOutQty,CheckedQty AS Stockcheck   FROM (({0}.StockCheckMaster A INNER JOIN {0}.StockCheckDetail B   ON A.StockCheckId = B.StockCheckId) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( Confirmed=True And A.TransDate " + CDate + ") " + SubQryValue + "   Order By B.InventoryID ";
                        Q10 = CQuery + Q10;
                        string CQStkChk = string.Format(Q10, BranchAlias);
                        MySqlParameter[] myArrPara2 = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };
                        K10 = ObjMain.ExecuteQuery(CQStkChk, myArrPara2);
                    }
                }
            }
            catch (Exception er)
            {
                // Any failure in the rebuild goes back to the caller. Statements already executed
                // stay applied, so the table may hold only the movement types inserted before the
                // failure.
                throw er;
            }


        }


        

        /// <summary>
        /// Order matters: the work table must be rebuilt before LoadStockMovement reads it, or the
        /// grid shows the previous run's rows.
        /// </summary>
        protected void btnSaveReport_Click(object sender, EventArgs e)
        {
            GetConsilidatedRPT();
            LoadStockMovement();
        }



        /// <summary>
        /// Checks every movement type box. chk2InventoryadjustOut is set as well, although the
        /// report queries test chkInventoryAdjust for both adjustment directions.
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
        /// Clears every movement box, then checks them all only when the concatenated texts of the
        /// selected items equal exactly "All". With "All" alone, STR is "All". With "All" and
        /// another item named, say, "Sales", STR becomes "AllSales", and every box stays cleared.
        /// STR starts as null, and null concatenates as empty.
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
        /// Binds the top grid with one row per category, holding summed stock in, stock out and
        /// stock check from t1invmove within the date range. Binding this grid fires
        /// grdStockMoment_RowDataBound for each row, and that handler fills the nested levels.
        /// </summary>
        public void LoadStockMovement()
        {

            string startdatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string enddatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

            // With the branch list hidden (the single-branch path), the HQ schema from session is
            // used. Otherwise the "HQ" entry maps to the session schema and any other entry maps
            // to its real database name.
            if (!this.cmbBranches.Visible)
            {

                BranchAlias = Session["Branch_HQ"].ToString();

            }
            else if (this.cmbBranches.Visible)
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


            // Grouped by category id, so each grid row is one category. Its CategoryID value is
            // what the row handler passes to the per-barcode query.
            string selQ = @"SElect  C.CategoryName ,T.Barcode,  C.categoryid , sum(T.StockInQty) as StockInQty , Sum(T.StockOutQty) as StockOutQty,sum(T.StockCheck) as StockCheck  from {0}.t1invmove as T   inner join {0}.inventory  as i    On T.inventoryid=i.inventoryid inner join {0}.inventorycategories as C on T.Categoryid=C.Categoryid     where date(refdate) Between @StartDT  and @EndDt     group by C.categoryid ;";
            string selqueryDT = string.Format(selQ, BranchAlias);

            MySqlParameter[] myArrPara = { new MySqlParameter("@StartDT", startdatestring), new MySqlParameter("@EndDt", enddatestring) };

            DTResult = ObjMain.NewGetData_DT(selqueryDT, myArrPara);

            grdStockMoment.DataSource = DTResult;
            grdStockMoment.DataBind();
        }





        /// <summary>
        /// Binds the top grid directly to every row of the common_stkmovement view, sorted by
        /// category and date, with no date filter. btnExcel_Click uses it to render the full work
        /// table.
        /// </summary>
        public void LoadStockMovement4Excel(string BranchName)
        {

            string selQ = @"SELECT * FROM  {0}.common_stkmovement   order by categoryid,RefDate ;";
            string selqueryDT = string.Format(selQ, BranchName);
            DTResult = ObjMain.GetData_DT(selqueryDT);
            grdStockMoment.DataSource = DTResult;
            grdStockMoment.DataBind();
        }

        /// <summary>
        /// Sends the report as an HTML table served as an .xls download. With the branch list
        /// visible, a new grid of per-item rows and subtotal rows is built. With the list hidden,
        /// the page grid is re-bound from the HQ view and rendered. A denied download only shows an
        /// alert.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {


            // The session flag comes from the last rights lookup, so denial follows the branch
            // whose rights were loaded most recently.
            if (Session["Isdowld_Acess"].ToString() == "N")
            {
                Page page = HttpContext.Current.Handler as Page;
                string err_msg = "No Access To download";
                ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg", "alert('" + err_msg + "');", true);
            }
            else
            {

                // Nothing is sent while the list sits on "Select Branch" at index 0. The
                // single-branch path reaches this check too, because it tests SelectedIndex even
                // when the list is hidden.
                if (this.cmbBranches.SelectedIndex != 0)
                {

                    MySqlConnection oConn = new MySqlConnection(ConStr_Rds);
                    oConn.Open();
                    oConn.Dispose();
                    if (this.cmbBranches.Visible)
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
                        string UserRecordName = System.Configuration.ConfigurationManager.AppSettings["UserRecord"];
                        string PageGoName = System.Configuration.ConfigurationManager.AppSettings["PageNumber"];

                        int PageNum = Convert.ToInt32(UserRecordName);
                        int currentSplit = 0;
                        string programPath = Server.MapPath("StockMovement");
                        DataTable data = new DataTable();

                        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
                        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

                        DataTable DtB = new DataTable();

                        // Sorted by category, then InventoryName, then date, so rows for one item
                        // are contiguous. The subtotal loop below depends on that.
                        string SQlInsertQuery = @"SELECT Barcode,InventoryName,Description,RefDate as TransactionDate,RefType as Type , RefNo as ReceiptNo , StockInQty, StockOutQty, StockCheck   FROM  {0}.common_stkmovement   order by categoryid,InventoryName,Refdate ;";
                        string selqueryDT = string.Format(SQlInsertQuery, BranchAlias);
                        DtB = ObjMain.GetData_DT(selqueryDT);

                        decimal subTotStockInQty = 0;
                        decimal subTotStockOutQty = 0;
                        decimal subTotStockCheck = 0;
                        // Inserts a subtotal row whenever InventoryName changes, comparing without
                        // case. Example for names A, A, B: at j=2 B differs from A, so a blank row
                        // holding A's sums is inserted at index 2 and the sums reset. j then
                        // advances to B's row, whose quantities start the next sums. Null
                        // quantities would fail in Convert.ToDecimal.
                        for (int j = 0; j <= DtB.Rows.Count - 1; j++)
                        {
                            if (j > 0)
                            {
                                if (DtB.Rows[j]["InventoryName"].ToString().ToLower() != DtB.Rows[j - 1]["InventoryName"].ToString().ToLower())
                                {
                                    // The inserted row is blank except for the three totals, so
                                    // its text columns render empty and mark the end of each item.
                                    DtB.Rows.InsertAt(DtB.NewRow(), j);
                                    DtB.Rows[j]["StockInQty"] = subTotStockInQty;
                                    subTotStockInQty = 0;

                                    DtB.Rows[j]["StockOutQty"] = subTotStockOutQty;
                                    subTotStockOutQty = 0;

                                    DtB.Rows[j]["StockCheck"] = subTotStockCheck;
                                    subTotStockCheck = 0;

                                    // Skips past the inserted row so the current data row, now at
                                    // j, is added to the fresh subtotal. The next comparison then
                                    // sees this data row as its predecessor.
                                    j++;
                                }
                            }
                            subTotStockInQty = subTotStockInQty + Convert.ToDecimal(DtB.Rows[j]["StockInQty"]);
                            subTotStockOutQty = subTotStockOutQty + Convert.ToDecimal(DtB.Rows[j]["StockOutQty"]);
                            subTotStockCheck = subTotStockCheck + Convert.ToDecimal(DtB.Rows[j]["StockCheck"]);
                            

                        }
                        // The last item's subtotal is appended after the loop. With an empty
                        // result, this single row of zero totals is the whole sheet.
                        DtB.Rows.Add(DtB.NewRow());
                        DtB.Rows[DtB.Rows.Count - 1]["StockInQty"] = subTotStockInQty;
                        DtB.Rows[DtB.Rows.Count - 1]["StockOutQty"] = subTotStockOutQty;
                        DtB.Rows[DtB.Rows.Count - 1]["StockCheck"] = subTotStockCheck;
                        

                        // A detached grid is used so the nested templates of grdStockMoment do not
                        // affect the export. Paging is off so every row is rendered.
                        GridView GView = new GridView();

                        GView.ShowFooter = true;

                        GView.AllowPaging = false;

                        GView.DataSource = DtB;
                        GView.DataBind();

                        // Clearing the response discards the page markup already buffered. Only
                        // the style block and the rendered table reach the client, with a filename
                        // of StockMovement.xls.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition", "attachment;filename=StockMovement.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        System.IO.StringWriter sw = new System.IO.StringWriter();
                        HtmlTextWriter htmltextw = new HtmlTextWriter(sw);

                        // Each row is marked with the class "textmode". The style written below
                        // targets every TD, so all cells get the text format either way.
                        for (int k = 0; k < GView.Rows.Count; k++)
                        {
                            GView.Rows[k].Attributes.Add("class", "textmode");
                        }

                        GView.RenderControl(htmltextw);

                        // mso-number-format:\@ makes a spreadsheet program read each cell as text,
                        // so barcodes and numbers keep their exact characters, including leading
                        // zeros.
                        string style = @"<style> TD { mso-number-format:\@;  } </style>";

                        Response.Write(style);

                        Response.Output.Write(sw.ToString());
                        Response.Flush();
                        // Response.End stops the page, so no markup follows the table in the
                        // download.
                        Response.End();


                    }
                    else
                    {
                        // Path for a hidden branch list: the page's own grid is re-bound from the
                        // HQ schema's view and rendered with its colours copied into each cell.
                        // The downloaded file is named StockMovementReport.xls.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition", "attachment;filename=StockMovementReport.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {

                            HtmlTextWriter hw = new HtmlTextWriter(sw);

                            grdStockMoment.AllowPaging = false;
                            // Re-binding replaces the category summary with raw view rows. The
                            // header styling below needs the grid's HeaderRow, which exists once
                            // this bind has run.
                            this.LoadStockMovement4Excel(Session["Branch_HQ"].ToString());

                            grdStockMoment.HeaderRow.BackColor = System.Drawing.Color.White;
                            foreach (TableCell cell in grdStockMoment.HeaderRow.Cells)
                            {
                                cell.BackColor = grdStockMoment.HeaderStyle.BackColor;
                            }
                            foreach (GridViewRow row in grdStockMoment.Rows)
                            {
                                row.BackColor = System.Drawing.Color.White;
                                foreach (TableCell cell in row.Cells)
                                {
                                    // Rows with an even RowIndex (0, 2, 4, ...) take the
                                    // alternating style colour, and odd rows take the normal row
                                    // colour. The colours are set per cell so they survive outside
                                    // the page's CSS.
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

                            // The style here targets only the textmode class, which each cell
                            // receives above.
                            string style = @"<style> .textmode { mso-number-format:\@; } </style>";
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
        /// For each category row of the top grid, binds the nested grdDetails grid with per-barcode
        /// sums from t1invmove for that category and date range. Binding grdDetails in turn fires
        /// grdDetails_RowDataBound for the third level.
        /// </summary>
        protected void grdStockMoment_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            try
            {

                if (this.cmbBranches.Visible)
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

                    // With the list hidden, this branch sets cd_BranchAlias. The query then uses
                    // whatever BranchAlias already holds from earlier in this request, such as the
                    // session schema set by LoadStockMovement.
                    cd_BranchAlias = Session["Branch_HQ"].ToString();
                }

                // Header and footer rows carry no DataItem, so only data rows run the child query.
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    string startdatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
                    string enddatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
                    GridView grdGrp = (GridView)e.Row.FindControl("grdDetails");
                    // CategoryID comes from the bound category summary row and is passed as a
                    // parameter, not concatenated.
                    string categoryID = ((System.Data.DataRowView)e.Row.DataItem)["CategoryID"].ToString().Trim();

                    // Grouping by barcode gives one child row per item. The non-grouped columns
                    // (RefDate, RefType, RefNo) come from one of the group's rows, and the Barcode
                    // value is the key the next level filters on.
                    string selQ = @"Select    T.InventoryID, i.InventoryName ,C.CategoryName, T.Categoryid,T.Barcode,T.RefDate, T.RefType, T.RefNo,    sum(T.StockInQty) as StockInQty,  sum(T.StockOutQty) as StockOutQty,sum(T.StockCheck) as StockCheck  from {0}.t1invmove as T   inner join {0}.inventory  as i  On T.inventoryid=i.inventoryid inner join {0}.inventorycategories as C on T.Categoryid=C.Categoryid  where  date(refdate) Between  @D1 and @D2   and  T.categoryid=@categoryid   group by i.Barcode ";

                    string selqueryDT = string.Format(selQ, BranchAlias);

                    MySqlParameter[] myArrPara = { new MySqlParameter("@D1", startdatestring), new MySqlParameter("@D2", enddatestring), new MySqlParameter("@categoryid", categoryID) };

                    DtK = ObjMain.NewGetData_DT(selqueryDT, myArrPara);

                    grdGrp.DataSource = DtK;
                    grdGrp.DataBind();
                }


            }
            catch (Exception er)
            {
                // Errors are logged and not rethrown, so a failing child query leaves that
                // category's nested grid unbound while the rest of the page renders.
                ObjLog.Write(er);

            }

        }


        /// <summary>
        /// For each per-barcode row, binds the innermost grdTransDetails grid with the raw
        /// t1invmove rows for that barcode in the date range. The branch is resolved the same way
        /// as at the other levels.
        /// </summary>
        protected void grdDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
           

            string startdatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string enddatestring = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
            try
            {

                if (this.cmbBranches.Visible)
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

                    // Unlike the category-level handler, this handler sets BranchAlias itself when
                    // the list is hidden, so it always queries the session schema in that case.
                    BranchAlias = Session["Branch_HQ"].ToString();
                }


                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    GridView grdGrp = (GridView)e.Row.FindControl("grdTransDetails");
                    string Barcode = ((System.Data.DataRowView)e.Row.DataItem)["Barcode"].ToString().Trim();

                    // Rows are matched by Barcode alone, so every work-table row carrying that
                    // barcode within the date range is listed.
                    string selQ = @"Select * from {0}.t1invmove where date(refdate) between  @D1 and @D2 and  Barcode=@Barcode ;";

                    string selqueryDT = string.Format(selQ, BranchAlias);

                    MySqlParameter[] myArrPara = { new MySqlParameter("@D1", startdatestring), new MySqlParameter("@D2", enddatestring), new MySqlParameter("@Barcode", Barcode) };

                    DtK = ObjMain.NewGetData_DT(selqueryDT, myArrPara);

                    grdGrp.DataSource = DtK;
                    grdGrp.DataBind();
                }


            }
            catch (Exception er)
            {
                // As at the category level, a failure is only logged, and that barcode's
                // transaction grid stays empty.
                ObjLog.Write(er);

            }
        
        }
        
        /// <summary>
        /// Has no body, so any row event routed here changes nothing.
        /// </summary>
        protected void OnRowDataBoundChild(Object sender, GridViewRowEventArgs e)
        {

        }
    }
}
