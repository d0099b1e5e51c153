/*
 * Edits one branch's web-ordering configuration, kept in the WebOrderingIniSetting,
 * webtakeawaycharge, webtakeawaychargeonly, filedetails, menu and PriceFlag tables of that
 * branch's own MySQL schema. Page_Load checks the session role, fills cmbBranches and calls
 * ActiveCall, which resolves the schema from usermaster.ActiveValue, stores rights and license
 * flags in session and binds the grids. During binding, each RowDataBound handler shapes a row's
 * controls by its setting ID and preselects the stored value. The matching RowCommand handler
 * writes that row back by ID and reloads through an alert script. Handlers share page fields such
 * as BranchAlias and Cmb_BranchName, re-deriving them from the drop-down text before use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Data.OleDb;
using System.Web.UI.HtmlControls;
using System.Threading;
using System.Reflection;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Microsoft.Security.Application;
using Newtonsoft.Json;
using RestSharp;
using MySql.Data.MySqlClient;

namespace MILALIX
{
    public partial class Layoutsetting : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer helpers used for lookups. ObjSel answers branch, HQ and stored-setting
        /// queries, and ObjUserBL answers rights, license and branch-name mapping. ASP.NET builds a
        /// new page object for each request, so these helpers are created afresh every time.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        /// <summary>
        /// Scratch row counts from ExecuteQuery and ExecuteNonQuery calls. K is also read by
        /// grdPost_RowCommand and Force_Update to decide which alert script to register.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        int Q = 0;
        /// <summary>
        /// Affected-row counters, one per settings grid. The SMS handler shares iUpdateEmail and
        /// the CRM handler shares iIcrmUpdate. A fresh page instance starts them at 0 on every
        /// postback. So when a RowCommand handler matches none of its ID branches, the counter
        /// stays 0 and the failure alert is shown.
        /// </summary>
        int iUpdateSetting = 0;
        int iUpdateIndexSetting = 0;
        int iUpdateViewCart = 0;
        int iUpdateTakeaway = 0;
        int iUpdateCharge = 0;
        int iUpdateEmail = 0;
        int ifomo = 0;
        int iIcrmUpdate = 0;
        int iWebUpdate = 0;
        /// <summary>
        /// Both connection strings are read while the page object is being constructed. If either
        /// name is missing from configuration, ConnectionStrings returns null and construction
        /// throws before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Timestamps are captured once per request, when the page is constructed, in MySQL's text
        /// layout. Curr_Date becomes ModifiedDate when SaveImagedetailstoS3 updates a filedetails
        /// row. Curr_DateOnly seeds the two date boxes on first load.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Page_Load sets this to day 1 of the current month and year on every request.
        /// </summary>
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs the per-branch schema queries and updates. ObjCloudMain is used only by
        /// LoadBranchesOnID, to read the HQ branches list.
        /// </summary>
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();
        /// <summary>
        /// DT is reused by different methods for rights rows, branch-id lists and inventory
        /// categories, so its contents depend on which method ran last.
        /// </summary>
        DataTable DT = new DataTable();
        /// <summary>
        /// Dt2 receives the branch list that LoadBranchesOnID binds to the drop-down.
        /// </summary>
        DataTable Dt2 = new DataTable();
        /// <summary>
        /// DtLicense receives the license row that ActiveCall reads to set
        /// Session["L_LayoutSetting"].
        /// </summary>
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        DataTable DTImageResult = new DataTable();
        DataTable DTLogo = new DataTable();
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
        /// ActiveCallvalue holds the schema name that ActiveCall resolves and passes to the Load
        /// methods. Page_Load and btnMenucreation_Click also overwrite it.
        /// </summary>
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
        string L_LayoutSetting = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string BranchAlias = string.Empty;
        string FileID = string.Empty;
        /// <summary>
        /// Shape of the JSON held in the hdnPath hidden field. SaveImagedetailstoS3 deserializes it
        /// and reads only dbPath, the path later stored as both the file URL and the setting value.
        /// Json.NET ignores extra properties when mapping onto this type.
        /// </summary>
        public class Root
        {
            public string dbPath { get; set; }
        }
        string Vw_Chk = String.Empty;
        string RCategoryID = string.Empty;
        string RCategoryName = string.Empty;
        string RDescription = string.Empty;
        string URL = string.Empty;
        string SeqNO = string.Empty;
        /// <summary>
        /// ChkTable receives the schema's menu rows; its row count alone decides the created or
        /// empty status and whether btnMenucreation_Click inserts anything.
        /// </summary>
        DataTable ChkTable = new DataTable();
        /// <summary>
        /// DtPriceFlag and DtinventoryCnt are loaded whole by the price-flag methods so that their
        /// row counts can be compared.
        /// </summary>
        DataTable DtPriceFlag = new DataTable();
        DataTable DtinventoryCnt = new DataTable();
        DataTable DtRead = new DataTable();
        string ReadHQ = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;

        /// <summary>
        /// Runs on every request, before any control event handler. It seeds defaults on first load
        /// and checks the session. Then one of four role arms decides whether the branch list is
        /// shown and whether ActiveCall binds the grids. Later handlers (RowCommand,
        /// SelectedIndexChanged, button clicks) see cmbBranches as restored from view state plus
        /// whatever this method set.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page identifier passed to the page-rights lookups. Rights rows are found by user and
            // this value, and in ActiveCall also by a branch id.
            PID = "39";

            // Runs only on the first GET, so values typed before a postback are not overwritten.
            // txtntaxflag and txtnvalue prefill the form whose fields Insert reads for a new
            // takeaway-charge row.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
                txtntaxflag.Text = "0";
                txtnvalue.Text = "0.000";
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with one argument ends the response. So nothing below runs for a
            // request whose session has no user name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The combined super-admin plus multi-branch test comes first. If a single-flag test
            // were checked earlier, such a user would fall into that narrower arm instead.
            // Convert.ToBoolean turns a missing session value into false. Session["PortalTypeId"]
            // must exist, because ToString is called on it.
            if ((Convert.ToBoolean(Session["IsSuperAdmin"])) == true && Session["PortalTypeId"].ToString() == "" && (Convert.ToBoolean(Session["IsMultiBranch"])) == true)
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    // Reads the branch schema the user last chose, as saved by UPDATEBRANCH.
                    // ActiveCall repeats this read and applies fallbacks when the value is empty.
                    string branch = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(branch);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if ((Convert.ToBoolean(Session["IsSuperAdmin"])) == true && Session["PortalTypeId"].ToString() == "")
            {


                // Super admin without multi-branch: the list is filled once and ActiveCall is not
                // called in this arm. The grids stay unbound until the user picks a branch and
                // cmbBranches_SelectedIndexChanged runs ActiveCall.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();

                }
                // Runs on every request in this arm. On first load the selected item is the
                // "Select Branch" placeholder that LoadBranchesOnID inserts at index 0.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

            }

            else if ((Convert.ToBoolean(Session["IsMultiBranch"])) == true && Session["PortalTypeId"].ToString() == "")
            {

                // Multi-branch user who is not a super admin: the list and settings load once. On
                // postbacks the grids keep their rows through view state.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && (Convert.ToBoolean(Session["IsMultiBranch"])) == false)
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Company id is derived from the session's Cd_Id, then its HQ, then the full
                // branch name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";
                // For this arm the schema is the session's Branch_HQ value. The data path and
                // portal type are kept only for this request.
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights are copied into session because the checks below and later requests read
                // them from there. When no rights row is found, earlier session values remain.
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

                // A license flag of N, or a page access of N, sends the user to DeniedPage.aspx.
                // Both keys must already be present in session for ToString to succeed.
                if ((Session["L_LayoutSetting"].ToString() == "N") ||
                     (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Runs once per visit. With download right N, an alert script is written
                        // straight into the response; otherwise btnGetReports is made visible.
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
        /// Resolves the active branch schema and rebuilds the page for it. It uses the saved
        /// ActiveValue, or a fallback chosen by companymaster.IsHQ, and selects the matching
        /// drop-down item. It loads branch-scoped rights into session and follows companydetails
        /// and invoicedetails to the license row, storing its LAYOUTSETTING flag. Finally it binds
        /// the grids, image controls and count labels and reports whether the schema's menu table
        /// has rows. cmbBranches must already be filled, since items are found by text.
        /// </summary>
        public void ActiveCall()
        {
            string ishq = ObjMain.ExecuteScalar("select DefaultBranch from portaldb.companymaster where cm_id = " + Session["CM_ID"] + ";");
            string branch = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(branch);
            // No saved choice: when the company's IsHQ is "1", the HQ schema from GetHQ is used;
            // when it is "0", a branch alias from GETBrachAlias8 is used. Any other value leaves
            // ActiveCallvalue empty.
            if (ActiveCallvalue == "")
            {
                string qqq = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"] + " ;";
                string WWW = Convert.ToString(ObjMain.ExecuteScalar(qqq));
                if (WWW == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (WWW == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }
            }
            cd_BranchAlias = ActiveCallvalue;
            // ReadHQ is "HQ" when the resolved schema is the HQ one. FindByText returns null when
            // no item has the text, so the list must contain the text being selected.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // For a non-HQ schema the alias becomes the full name shown in the list, and that
                // item is selected. The branch id is then looked up for the rights query. On the
                // HQ path Branchidval stays empty.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }

            // Branch-scoped rights use the id found on the non-HQ path. On the HQ path the
            // session's Fistbranch value is passed instead. Either way the row found is copied
            // into session exactly like Page_Load's single-branch arm.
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

            // The company-details row is matched on the selected item's value (its Branchid)
            // together with the schema alias. The selection made above must therefore be in place
            // before this query runs.
            MySqlParameter[] cdparameters = new MySqlParameter[]
            {
                new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                new MySqlParameter("@cd_branchalias", ActiveCallvalue)
            };
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", cdparameters);
            // The portal type on that row's invoice selects the license row. Its LAYOUTSETTING
            // flag is copied into session only when a row exists; otherwise the previous session
            // value stays and drives the test below.
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_LayoutSetting = DtLicense.Rows[0]["LAYOUTSETTING"].ToString();
                Session["L_LayoutSetting"] = L_LayoutSetting;
            }
            // Both arms bind the same grids, image controls, count labels and menu status. This
            // arm runs when the license flag is missing or N, or page access is N, and takes the
            // schema from the selected text. The other arm uses ActiveCallvalue directly.
            if ((Session["L_LayoutSetting"] == null || Session["L_LayoutSetting"].ToString() == "N") ||
                    Session["Page_Acess"].ToString() == "N")
            {
                // The HQ text maps to the session's Branch_HQ schema. Any other text is mapped to
                // a schema by GetBranchRealValue using the session HQ and user. The same mapping
                // recurs in most handlers below.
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
                // Binding order matters. Each DataBind raises the grid's RowDataBound handler,
                // which reads cmbBranches.SelectedIndex and its text to fetch stored values. So
                // the item selected earlier in this method decides what the rows show.
                LoadProductIni(BranchAlias);
                LoadIndexIni(BranchAlias);
                LoadViewCart(BranchAlias);
                LoadVTakeawayCharge(BranchAlias);
                LoadVTakeawayChargeOnly(BranchAlias);
                LoadCharge(BranchAlias);
                LoadEmail(BranchAlias);
                LoadLandingImage(BranchAlias);
                LoadCompanyLogo(BranchAlias);
                LoadAdvertisementImage(BranchAlias);
                LoadICRMCompanyLogo(BranchAlias);
                LoadICRMCompanyBG(BranchAlias);
                LoadSms(BranchAlias);
                LoadFomo(BranchAlias);
                LoadPost(BranchAlias);
                LoadICRM(BranchAlias);
                LoadCRM(BranchAlias);
                LoadPortal(BranchAlias);
                LoadInventoryPriceFlagRows(BranchAlias);
                // The client label shows the company id and the store label shows the schema used
                // for the loads, so a user can check which schema the grids came from.
                lblclientname.Text = Session["CM_ID"].ToString();
                lblstorename.Text = BranchAlias;
                // Any row in the schema's menu table counts as a created menu.
                // btnMenucreation_Click applies the same test before it inserts anything.
                ChkTable = ObjMain.GetData_DT("Select  * from " + ActiveCallvalue + ".menu;");

                if (ChkTable.Rows.Count > 0)
                {
                    lblIsWeborderingMenuCreated.Text = "Webordering Menu Already Created! ";
                    lblIsWeborderingMenuCreated.ForeColor = Color.Green;

                }
                else
                {
                    lblIsWeborderingMenuCreated.Text = "Webordering Menu is Empty ! ";
                    lblIsWeborderingMenuCreated.ForeColor = Color.Red;
                }
            }
            else
            {
                // Here cd_BranchAlias receives the selected full-name text, not the schema alias.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Blocks the request thread for two seconds before the loads below.
                System.Threading.Thread.Sleep(2000);
                // ActiveCallvalue is already a schema name, so no name mapping is needed before
                // these loads.
                LoadProductIni(ActiveCallvalue);
                LoadIndexIni(ActiveCallvalue);
                LoadViewCart(ActiveCallvalue);
                LoadVTakeawayCharge(ActiveCallvalue);
                LoadVTakeawayChargeOnly(ActiveCallvalue);
                LoadCharge(ActiveCallvalue);
                LoadEmail(ActiveCallvalue);
                LoadLandingImage(ActiveCallvalue);
                LoadCompanyLogo(ActiveCallvalue);
                LoadAdvertisementImage(ActiveCallvalue);
                LoadICRMCompanyLogo(ActiveCallvalue);
                LoadICRMCompanyBG(ActiveCallvalue);
                LoadSms(ActiveCallvalue);
                LoadFomo(ActiveCallvalue);
                LoadPost(ActiveCallvalue);
                LoadICRM(ActiveCallvalue);
                LoadCRM(ActiveCallvalue);
                LoadPortal(ActiveCallvalue);
                LoadInventoryPriceFlagRows(ActiveCallvalue);
                lblclientname.Text = Session["CM_ID"].ToString();
                lblstorename.Text = ActiveCallvalue;

                ChkTable = ObjMain.GetData_DT("Select  * from " + ActiveCallvalue + ".menu;");

                if (ChkTable.Rows.Count > 0)
                {
                    lblIsWeborderingMenuCreated.Text = "Webordering Menu Already Created! ";
                    lblIsWeborderingMenuCreated.ForeColor = Color.Green;

                }
                else
                {
                    lblIsWeborderingMenuCreated.Text = "Webordering Menu is Empty ! ";
                    lblIsWeborderingMenuCreated.ForeColor = Color.Red;
                }

            }

        }
        /// <summary>
        /// Binds branches returned by GetBranchOnLoginValues8, with text branchfullname and value
        /// Branchid. "Select Branch" is inserted at index 0. Many handlers treat SelectedIndex 0 as
        /// "no branch chosen" because of that placeholder.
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
                // Inserted after DataBind because binding clears existing items. Inserting first
                // would lose the placeholder.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        /// <summary>
        /// Builds one SELECT over the HQ schema's branches table covering the branch ids the user
        /// may see. It runs the query through ObjCloudMain and binds the result, with the "Select
        /// Branch" placeholder at index 0.
        /// </summary>
        public void LoadBranchesOnID()
        {


            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            System.Text.StringBuilder objectsb3 = new System.Text.StringBuilder();
            // Worked example: ids 3, 5, 7 with HQ status "1" append "...where branchid in (1 , 3
            // ", then "  ,5    " and "  ,7    ". The final ")" completes in (1, 3, 5, 7). With
            // status "0" the list is in (3, 5, 7).
            for (Int32 i = 0; i < DT.Rows.Count; i++)
            {

                DataRow SRow = DT.Rows[i];
                RBranchid = SRow["Branchid"].ToString();
                // Once the builder holds the SELECT, later rows only add a comma and their id.
                if (objectsb3.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    objectsb3.Append("  " + RBranchid + "    ");
                }



                else
                {
                    // The HQ status is read only while the builder is empty, that is, for the row
                    // that opens the statement. It decides whether branch id 1 goes in front. If
                    // the status is neither "0" nor "1", nothing is appended and the next row
                    // takes this path again.
                    string hqconfig = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (hqconfig == "0")
                    {
                        Branchid = RBranchid;
                        objectsb3.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (hqconfig == "1")
                    {
                        Branchid = RBranchid;
                        objectsb3.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }

            }
            // Closes the IN list opened by the first row.
            objectsb3.Append(")");


            Dt2 = ObjCloudMain.GetData_DT(objectsb3.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Placeholder goes in after binding, as in LoadBranchName, so it stays at index 0.
                cmbBranches.Items.Insert(0, "Select Branch");
            }

        }
        /// <summary>
        /// Same binding as LoadBranchName, but from the super-admin branch query, again with the
        /// placeholder at index 0.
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
        /// Saves the chosen schema name in usermaster.ActiveValue, which ActiveCall and
        /// btnMenucreation_Click read back on later requests. The parameter hides the field of the
        /// same name, so the field is not changed here.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The session value is read with an as-string cast. A user id stored under another
            // type counts as missing and redirects to login.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] userparameters = new MySqlParameter[]
                {
                    new MySqlParameter("@ActiveValue", ActiveCallvalue),
                    new MySqlParameter("@Userid", Useridvalue)
                };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, userparameters);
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
        /// Creates the web-ordering menu for the active schema from its inventory categories. The
        /// schema comes from ActiveValue or, when that is empty, the HQ's first branch. The menu is
        /// filled only when its table has no rows, and the page reloads either way through the
        /// alert script.
        /// </summary>
        protected void btnMenucreation_Click(object sender, EventArgs e)
        {

            string branch = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(branch);
            // An empty ActiveValue falls back to GetFirstBranch for the session HQ, unlike
            // ActiveCall's IsHQ-based fallback.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            MySqlParameter[] hqparameters = new MySqlParameter[]
            {
                new MySqlParameter("@Branchname", ActiveCallvalue)
            };
            // Looks in the schema's own branches table for branch id 1 whose name equals the
            // schema name; an empty string is treated as no match. On a match the first branch is
            // used instead and saved as the user's ActiveValue, so later visits go straight there.
            ISHQ = ObjMain.NewExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname=@Branchname and branchID=1;", hqparameters);
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);

            }


            // The same created-or-empty test as ActiveCall: any existing row stops the build.
            ChkTable = ObjMain.GetData_DT("Select  * from " + ActiveCallvalue + ".menu;");
            if (ChkTable.Rows.Count == 0)
            {
                // Categories named Round and the category with id 0 are left out. Rows come in
                // category id order, so menu rows are inserted in that order.
                DT = ObjMain.GetData_DT("Select  Categoryid,CategoryName,Description from " + ActiveCallvalue + ".inventorycategories Where CategoryName<>'Round' and Categoryid<>0 order by categoryid");
                if (DT.Rows.Count > 0)
                {
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        DataRow SRow = DT.Rows[i];
                        // The next sequence number is read again for every category instead of
                        // once before the loop.
                        SeqNO = ObjSel.GetMax_SeqNo(ActiveCallvalue);
                        RCategoryID = SRow["Categoryid"].ToString();
                        RCategoryName = SRow["CategoryName"].ToString();
                        RDescription = SRow["Description"].ToString();

                        // Worked example: category 12 named Drinks becomes a top-level row
                        // (ParentMenuId 0) titled Drinks. Its Url is
                        // ~/ProductDetails.aspx?Categoryid=12 and its CategoryId is 12.
                        URL = "~/ProductDetails.aspx?Categoryid=" + RCategoryID;

                        MySqlParameter[] menuparameters = new MySqlParameter[]
                        {
                            new MySqlParameter("@Title", RCategoryName),
                            new MySqlParameter("@Description", RDescription),
                            new MySqlParameter("@Url", URL),
                            new MySqlParameter("@CategoryId", RCategoryID),
                            new MySqlParameter("@SeqNo", SeqNO)
                        };
                        K = ObjMain.ExecuteQuery("Insert into " + ActiveCallvalue + ".Menu(ParentMenuId,Title,Description,Url,CategoryId,SeqNo)" + "values(0,@Title,@Description,@Url,@CategoryId,@SeqNo)", menuparameters);

                    }
                }
                // Registered whenever the menu table was empty at the start, including when no
                // category qualified. location.href reloads the page so Page_Load rebinds
                // everything.
                ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Webordering menu Created Successfully');location.href='LayoutSetting.aspx'", true);
            }
            else
            {
                // Uses the same "err_msg" key as the success case; only one of the two is
                // registered per request.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Already menu Created');location.href='LayoutSetting.aspx'", true);
            }



        }
        /// <summary>
        /// Maps the chosen text to a schema: the HQ text means Session["Branch_HQ"], and other text
        /// goes through GetBranchRealValue. It saves the schema as the user's ActiveValue, then
        /// ActiveCall reselects and rebinds. Saving first matters, because ActiveCall reads
        /// ActiveValue back from the database.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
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
            ActiveCall();
        }
        /// <summary>
        /// The {0} placeholder takes the schema name, so one query text serves any branch. Index
        /// rows 2 and 71 are left out; row 2 on this page is what LoadLandingImage displays as an
        /// image.
        /// </summary>
        private void LoadIndexIni(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from {0}.WebOrderingIniSetting where Page = 'Index' and id<>2 and id<>71;";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdIniIndex.DataSource = TaxT1;
            grdIniIndex.DataBind();
        }
        /// <summary>
        /// Product rows except 66, which LoadAdvertisementImage displays as an image. Binding
        /// raises grdIniSettings_RowDataBound once per row.
        /// </summary>
        private void LoadProductIni(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from {0}.WebOrderingIniSetting where Page = 'Product' and id<>'66'";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdIniSettings.DataSource = TaxT1;
            grdIniSettings.DataBind();
        }
        /// <summary>
        /// All ViewCart rows are returned. grdViewCart_RowDataBound decides per ID whether a
        /// drop-down, a count box or a check box is shown.
        /// </summary>
        private void LoadViewCart(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from {0}.WebOrderingIniSetting where Page = 'ViewCart'";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdViewCart.DataSource = TaxT1;
            grdViewCart.DataBind();
        }
        /// <summary>
        /// Post rows; grdPost_RowDataBound gives row 48 its Disable/Enable list.
        /// </summary>
        private void LoadPost(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from {0}.WebOrderingIniSetting where Page = 'Post'";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdPost.DataSource = TaxT1;
            grdPost.DataBind();
        }
        /// <summary>
        /// ICRM rows, including 71, which LoadICRMCompanyLogo also reads for its image control.
        /// </summary>
        private void LoadICRM(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from {0}.WebOrderingIniSetting where Page = 'ICRM'";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdICRM.DataSource = TaxT1;
            grdICRM.DataBind();
        }

        /// <summary>
        /// CRM rows, shaped per ID by grdCRM_RowDataBound.
        /// </summary>
        private void LoadCRM(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from {0}.WebOrderingIniSetting where Page = 'CRM'";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdCRM.DataSource = TaxT1;
            grdCRM.DataBind();
        }
        /// <summary>
        /// Every column of webtakeawaycharge is bound. grdTakeAwaysetting_RowDataBound reads the
        /// enable state from the row's txtIsEnable box instead of querying again.
        /// </summary>
        private void LoadVTakeawayCharge(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select *  from {0}.webtakeawaycharge ;";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdTakeAwaysetting.DataSource = TaxT1;
            grdTakeAwaysetting.DataBind();
        }

        /// <summary>
        /// Same for webtakeawaychargeonly, the table that Insert adds rows to.
        /// </summary>
        private void LoadVTakeawayChargeOnly(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select *  from {0}.webtakeawaychargeOnly ;";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdTakeAwaysettingonly.DataSource = TaxT1;
            grdTakeAwaysettingonly.DataBind();
        }
        /// <summary>
        /// Charge rows. The options for IDs 10, 11 and 16 are added in grdCharge_RowDataBound, and
        /// only when a branch is selected.
        /// </summary>
        private void LoadCharge(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from {0}.WebOrderingIniSetting where Page = 'Charge'";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdCharge.DataSource = TaxT1;
            grdCharge.DataBind();
        }
        /// <summary>
        /// Email rows except 13, which LoadCompanyLogo shows as the logo image.
        /// </summary>
        private void LoadEmail(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from  {0}.WebOrderingIniSetting where Page = 'Email' and id<>13";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdEmailSetting.DataSource = TaxT1;
            grdEmailSetting.DataBind();
        }
        /// <summary>
        /// SMS rows. grdSMSSetting_RowDataBound masks row 32 and limits the length of row 30.
        /// </summary>
        private void LoadSms(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from  {0}.WebOrderingIniSetting where Page = 'SMS'";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdSMSSetting.DataSource = TaxT1;
            grdSMSSetting.DataBind();
        }
        /// <summary>
        /// FOMO rows. Rows 35, 36 and 51 are masked when bound.
        /// </summary>
        private void LoadFomo(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from  {0}.WebOrderingIniSetting where Page = 'FOMO'";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdFomoSetting.DataSource = TaxT1;
            grdFomoSetting.DataBind();
        }

        /// <summary>
        /// Portal rows. Row 82 gets a Disable/Enable list in grdweb_RowDataBound.
        /// </summary>
        private void LoadPortal(string sDB)
        {
            DataTable TaxT1 = new DataTable();
            string Comquery = "Select ID,IniName,IniValue from  {0}.WebOrderingIniSetting where Page = 'Portal'";
            string Final = string.Format(Comquery, sDB);
            TaxT1 = ObjMain.GetData_DT(Final);
            grdweb.DataSource = TaxT1;
            grdweb.DataBind();
        }
        /// <summary>
        /// Shows the row counts of Inventory and PriceFlag side by side, so a user can see whether
        /// PriceFlag lacks rows before using the price-flag buttons. The scalar text is shown as
        /// returned.
        /// </summary>
        public void LoadInventoryPriceFlagRows(string sDB)
        {
            string Inventoryrows = string.Empty;
            string Priceflagrows = string.Empty;
            string Comquery = "Select count(*) as InventoryRows from {0}.Inventory; ";
            string Final = string.Format(Comquery, sDB);
            Inventoryrows = ObjMain.ExecuteScalar(Final);
            lblInventoryrows.Text = Inventoryrows;
            string Comquery1 = "Select count(*) as PriceflagRows from {0}.priceflag; ";
            string Final1 = string.Format(Comquery1, sDB);
            Priceflagrows = ObjMain.ExecuteScalar(Final1);
            lblPriceflagrows.Text = Priceflagrows;
        }
        /// <summary>
        /// Saves one Product-page setting. CommandArgument carries the row index, which picks the
        /// GridViewRow whose ID label names the setting. Nothing is written and no alert appears
        /// while the placeholder branch is selected.
        /// </summary>
        protected void grdIniSettings_RowCommand(object sender, GridViewCommandEventArgs e)
        {

            if (e.CommandName == "UpdateProduct")
            {
                // Convert.ToInt32 turns the command argument into a row index, and Rows then
                // fetches that row of the current grid.
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdIniSettings.Rows[idIndex];
                string Lid = (rowIndex.FindControl("ID") as Label).Text;
                string LProduct = (rowIndex.FindControl("txtProductIniValue") as TextBox).Text;
                DropDownList CmbShow = (rowIndex.FindControl("cmbShow") as DropDownList);

                if (cmbBranches.SelectedIndex != 0)
                {
                    // The target schema is derived from the selected full name through
                    // GetBranchRealValue.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    // For these IDs the stored value is the drop-down position filled by
                    // grdIniSettings_RowDataBound. ID 4 lists Disable, Enable, so Enable stores 1.
                    // ID 1 lists Name and Desc, Name, Description, so Description stores 2. ID 37
                    // orders Name, Description, Name and Desc, so there 2 means Name and Desc.
                    if ((Lid.ToString() == "1") || (Lid.ToString() == "4") || (Lid.ToString() == "23")
                        || (Lid.ToString() == "37") || (Lid.ToString() == "41") || (Lid.ToString() == "44")
                        || (Lid.ToString() == "43") || (Lid.ToString() == "65") || (Lid.ToString() == "67") ||
                        (Lid.ToString() == "69") || (Lid.ToString() == "74") || (Lid.ToString() == "75") || (Lid.ToString() == "81") || (Lid.ToString() == "83"))
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id =@id ;";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", CmbShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                        };
                        iUpdateSetting = ObjMain.ExecuteQuery(Final3, parameters3);
                        if (iUpdateSetting > 0)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Product Page Layout Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                        }
                       
                        else
                        {
                            // The failure alert has no location change, so the page keeps the
                            // values the user typed.
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                        }
                    }
                    else if ((Lid.ToString() == "76") || (Lid.ToString() == "77") || (Lid.ToString() == "78") || (Lid.ToString() == "79"))
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id =@id ;";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                       { 
                       new MySqlParameter("@IniValue", LProduct),
                       new MySqlParameter("@id", Lid)
                       };
                        iUpdateSetting = ObjMain.ExecuteQuery(Final3, parameters3);
                        if (iUpdateSetting > 0)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Product Page Layout Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                        }
                        else
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                        }
                    }
                    else if (Lid.ToString() == "80")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id =@id ;";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                       { 
                       new MySqlParameter("@IniValue", LProduct),
                       new MySqlParameter("@id", Lid)
                       };
                        iUpdateSetting = ObjMain.ExecuteQuery(Final3, parameters3);
                        if (iUpdateSetting > 0)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Product Page Layout Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                        }
                        else
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Saves one Index-page setting into the selected branch's schema. IDs 2, 66 and 17 take
        /// the text box; 52, 63, 64 and 71 take the drop-down position. One result check follows
        /// the chain, so an ID outside it leaves the counter at 0 and reports failure.
        /// </summary>
        protected void grdIniIndex_RowCommand(object sender, GridViewCommandEventArgs e)
        {

            if (e.CommandName == "UpdateIndex")
            {
                // Row index from the command argument; IDIndex, cmbindexini and txtIniValue are
                // this grid's control names.
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdIniIndex.Rows[idIndex];
                string Lid = (rowIndex.FindControl("IDIndex") as Label).Text;
                DropDownList CmbShowIni = (rowIndex.FindControl("cmbindexini") as DropDownList);
                string LIni = (rowIndex.FindControl("txtIniValue") as TextBox).Text;
                if (cmbBranches.SelectedIndex != 0)
                {
                    // IDs 2 and 66 are free-text values.
                    if ((Lid.ToString() == "2") || (Lid.ToString() == "66"))
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id";
                        string Final1 = string.Format(Comquery1, Cmb_BranchName);
                        MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", LIni),
                            new MySqlParameter("@id", Lid)
                        };
                        iUpdateIndexSetting = ObjMain.ExecuteQuery(Final1, parameters1);

                    }
                    else if (Lid.ToString() == "17")
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue=@Inivalue where id=@id";
                        string Final1 = string.Format(Comquery1, Cmb_BranchName);
                        MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", LIni),
                            new MySqlParameter("@id", Lid)
                        };
                        iUpdateIndexSetting = ObjMain.ExecuteQuery(Final1, parameters1);

                    }
                    else if (Lid.ToString() == "52")
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue=@Inivalue where id=@id";
                        string Final1 = string.Format(Comquery1, Cmb_BranchName);
                        MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", CmbShowIni.SelectedIndex),
                            new MySqlParameter("@id", Lid)
                        };
                        iUpdateIndexSetting = ObjMain.ExecuteQuery(Final1, parameters1);

                    }
                    else if (Lid.ToString() == "63")
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue=@Inivalue where id=@id";
                        string Final1 = string.Format(Comquery1, Cmb_BranchName);
                        MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", CmbShowIni.SelectedIndex),
                            new MySqlParameter("@id", Lid)
                        };
                        iUpdateIndexSetting = ObjMain.ExecuteQuery(Final1, parameters1);

                    }
                    else if (Lid.ToString() == "64")
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue=@Inivalue where id=@id";
                        string Final1 = string.Format(Comquery1, Cmb_BranchName);
                        MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", CmbShowIni.SelectedIndex),
                            new MySqlParameter("@id", Lid)
                        };
                        iUpdateIndexSetting = ObjMain.ExecuteQuery(Final1, parameters1);

                    }
                    else if (Lid.ToString() == "71")
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue=@Inivalue where id=@id";
                        string Final1 = string.Format(Comquery1, Cmb_BranchName);
                        MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", CmbShowIni.SelectedIndex),
                            new MySqlParameter("@id", Lid)
                        };
                        iUpdateIndexSetting = ObjMain.ExecuteQuery(Final1, parameters1);

                    }

                    // The result check sits inside the branch test, so nothing is reported while
                    // the placeholder is selected.
                    if (iUpdateIndexSetting > 0)
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Index Page Layout Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong on index !'); ", true);
                    }
                }
            }
        }
        /// <summary>
        /// Saves one ViewCart setting. IDs 3, 8 and 18 store the count text box; the other IDs in
        /// the chain store the drop-down position. For example, ID 7 stores 0 for Top Selling and 1
        /// for Main and Sub Postion, in the order grdViewCart_RowDataBound lists them.
        /// </summary>
        protected void grdViewCart_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "UpdateViewCartPromoCount")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdViewCart.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblViewCartPromoID") as Label).Text;
                DropDownList LShow = (rowIndex.FindControl("cmbViewCart") as DropDownList);
                string lviewcart = (rowIndex.FindControl("txtViewCartShowCount") as TextBox).Text;
                // Placeholder selected: no write and no alert.
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;

                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    // ID 3's count box may hold "0", set by chkAll_Changed when its check box is
                    // ticked. That text is stored as it stands.
                    if (Lid.ToString() == "3")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", lviewcart),
                       new MySqlParameter("@id", Lid)
                        };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "5")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue = @IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                       { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                       };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "6")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                        };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "7")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue", LShow.SelectedIndex),
                        new MySqlParameter("@id", Lid)
                        };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "8")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", lviewcart),
                       new MySqlParameter("@id", Lid)
                     };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "18")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", lviewcart),
                       new MySqlParameter("@id", Lid)
                        };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);
                    }

                    else if (Lid.ToString() == "38")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                        };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "39")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                       };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "40")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                      };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "42")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                       };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "45")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                      new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                       };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "46")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                        };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "47")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                      new MySqlParameter("@IniValue", LShow.SelectedIndex),
                      new MySqlParameter("@id", Lid)
                     };

                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "70")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                        };
                        iUpdateViewCart = ObjMain.ExecuteQuery(Final3, parameters3);

                    }

                    // One result check serves the whole chain; an ID not listed leaves the counter
                    // at 0.
                    if (iUpdateViewCart > 0)
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' ViewCart Page Layout Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                    }
                }
            }
        }
        /// <summary>
        /// Saves the takeaway charge row with ID 1 only. Caption, value and tax flag come from text
        /// boxes, and IsEnable from the drop-down position (0 Disable, 1 Enable). Other IDs leave
        /// the counter at 0 and report failure.
        /// </summary>
        protected void grdTakeAwaysetting_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "UpdateTakaAway")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdTakeAwaysetting.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblTakwayID") as Label).Text;
                DropDownList LShow = (rowIndex.FindControl("cmbTakeAway") as DropDownList);
                string LiniName = (rowIndex.FindControl("TxtTakeAwayCaption") as TextBox).Text;
                string Lvalue = (rowIndex.FindControl("txtValue") as TextBox).Text;
                string Ltaxflag = (rowIndex.FindControl("TxtTaxFlag") as TextBox).Text;

                // Placeholder selected: nothing is written and no alert appears.
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    if (Lid.ToString() == "1")
                    {
                        string Comquery3 = "Update {0}.webtakeawaycharge set TakeAwayCaption=@TakeAwayCaption,Value=@Value,TaxFlag=@TaxFlag,IsEnable=@IsEnable  where ID=@ID; ";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@ID", Lid),
                       new MySqlParameter("@TakeAwayCaption", LiniName),
                       new MySqlParameter("@Value", Lvalue),
                       new MySqlParameter("@TaxFlag", Ltaxflag),
                        new MySqlParameter("@IsEnable", LShow.SelectedIndex)
                        };
                        iUpdateTakeaway = ObjMain.ExecuteQuery(Final3, parameters3);

                    }

                    if (iUpdateTakeaway > 0)
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Takeaway charge Setting Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                    }

                }

            }

        }

        /// <summary>
        /// Saves a row of webtakeawaychargeonly. Row 1 keeps its caption and enable state, but its
        /// value is written as "0.000" and its tax flag as "0" whatever was typed. Other rows store
        /// the typed value and tax flag, and any ID is accepted.
        /// </summary>
        protected void grdTakeAwaysettingonly_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "UpdateTakaAway")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdTakeAwaysettingonly.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblTakwayID") as Label).Text;
                DropDownList LShow = (rowIndex.FindControl("cmbTakeAway") as DropDownList);
                string LiniName = (rowIndex.FindControl("TxtTakeAwayCaption") as TextBox).Text;
                string Lvalue = (rowIndex.FindControl("txtValue") as TextBox).Text;
                string Ltaxflag = (rowIndex.FindControl("TxtTaxFlag") as TextBox).Text;

                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // The query is built once, before the branch on ID, because both cases update
                    // the same columns.
                    string Comquery3 = "Update {0}.webtakeawaychargeonly set TakeAwayCaption=@TakeAwayCaption,Value=@Value,TaxFlag=@TaxFlag,IsEnable=@IsEnable  where ID=@ID; ";
                    string Final3 = string.Format(Comquery3, Cmb_BranchName);
                    if (Lid == "1")
                    {
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@ID", Lid),
                       new MySqlParameter("@TakeAwayCaption", LiniName),
                       new MySqlParameter("@Value", "0.000"),
                       new MySqlParameter("@TaxFlag", "0"),
                        new MySqlParameter("@IsEnable", LShow.SelectedIndex)
                        };
                        iUpdateTakeaway = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else
                    {
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@ID", Lid),
                       new MySqlParameter("@TakeAwayCaption", LiniName),
                       new MySqlParameter("@Value", Lvalue),
                       new MySqlParameter("@TaxFlag", Ltaxflag),
                        new MySqlParameter("@IsEnable", LShow.SelectedIndex)
                        };
                        iUpdateTakeaway = ObjMain.ExecuteQuery(Final3, parameters3);
                    }

                    if (iUpdateTakeaway > 0)
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Takeaway charge Setting Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                    }

                }

            }

        }
        /// <summary>
        /// Adds a row to webtakeawaychargeonly from the form under the grid. No ID is supplied, and
        /// IsEnable starts at "0", so a new row begins in the first drop-down position. Unlike the
        /// grid handlers, it does not test for the placeholder branch.
        /// </summary>
        protected void Insert(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            string Comquery4 = "Insert into {0}.webtakeawaychargeonly(TakeAwayCaption,Value,TaxFlag,IsEnable)values(@TakeAwayCaption,@Value,@TaxFlag,@IsEnable);";
            string Final4 = string.Format(Comquery4, Cmb_BranchName);
            int ires;
            MySqlParameter[] parameters4 = new MySqlParameter[]
                    { 
                       new MySqlParameter("@TakeAwayCaption", txtnTakeawaycaption.Text),
                       new MySqlParameter("@Value", txtnvalue.Text),
                       new MySqlParameter("@TaxFlag", txtntaxflag.Text),
                        new MySqlParameter("@IsEnable", "0")
                    };
            // ires is the inserted row count; a positive count reloads the page so the new row is
            // bound.
            ires = ObjMain.ExecuteQuery(Final4, parameters4);
            if (ires > 0)
            {
                ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Takeaway charge Item added  Successfully');location.href='LayoutSetting.aspx'", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
            }
        }

        /// <summary>
        /// Saves a Charge setting. Writes go to BranchAlias, which maps the HQ text to
        /// Session["Branch_HQ"]. IDs 9, 12 and 22 store text; 10 and 11 store the Disable/Enable
        /// position; 16 stores 0 for Queue No or 1 for Table No. IDs are trimmed before comparing.
        /// </summary>
        protected void grdCharge_RowCommand(object sender, GridViewCommandEventArgs e)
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

            if (e.CommandName == "UpdateChargeIniValue")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdCharge.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblChargeID") as Label).Text;
                DropDownList CmbShow = (rowIndex.FindControl("cmbCharge") as DropDownList);
                string LinitName = (rowIndex.FindControl("txtChargeIniValue") as TextBox).Text;

                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    if ((Lid.ToString().Trim() == "9") || (Lid.ToString().Trim() == "12") || (Lid.ToString().Trim() == "22"))
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", LinitName),
                            new MySqlParameter("@id", Lid.ToString().Trim())
                        };
                        iUpdateCharge = ObjMain.ExecuteQuery(Final1, parameters1);
                    }
                    else if ((Lid.ToString().Trim() == "10") || (Lid.ToString().Trim() == "11"))
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue = @IniValue where id = @id ";
                        string Final7 = string.Format(Comquery1, BranchAlias);
                        MySqlParameter[] parameters7 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", CmbShow.SelectedIndex),
                            new MySqlParameter("@id", Lid.ToString().Trim())
                        };
                        iUpdateCharge = ObjMain.ExecuteQuery(Final7, parameters7);
                    }
                    else if (Lid.ToString().Trim() == "16")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue = @Inivalue where id = @id";
                        string Final7 = string.Format(Comquery1, BranchAlias);
                        MySqlParameter[] parameters7 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", CmbShow.SelectedIndex),
                            new MySqlParameter("@id", Lid.ToString().Trim())
                        };
                        iUpdateCharge = ObjMain.ExecuteQuery(Final7, parameters7);
                    }
                }

                // This check is outside the branch test, so the failure alert shows while the
                // placeholder is selected.
                if (iUpdateCharge > 0)
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Charge Page Layout Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong!'); ", true);
                }
            }
        }

        /// <summary>
        /// Saves Email rows 14 and 15 from the row's text box. The ID is fixed in each SQL text, so
        /// only the value is a parameter. The result check sits outside the branch test, as in
        /// grdCharge_RowCommand.
        /// </summary>
        protected void grdEmailSetting_RowCommand(object sender, GridViewCommandEventArgs e)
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

            if (e.CommandName == "UpdateEmailSettingIniValue")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdEmailSetting.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblEmailSettingID") as Label).Text;
                string lemailvalue = (rowIndex.FindControl("lblEmailSettingValue") as TextBox).Text;
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // Email row 15 is the one grdEmailSetting_RowDataBound renders as a password
                    // box.
                    if (Lid.ToString() == "14")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue = @IniValue where id =14";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", lemailvalue.ToString()),
                          
                        };
                        iUpdateEmail = ObjMain.ExecuteQuery(Final1, parameters1);
                    }

                    else if (Lid.ToString() == "15")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id = 15";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                                new MySqlParameter("@IniValue", lemailvalue.ToString()),
                               
                        };
                        iUpdateEmail = ObjMain.ExecuteQuery(Final1, parameters1);

                    }
                }

                if (iUpdateEmail > 0)
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Email Setting Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                }

            }
        }
        /// <summary>
        /// Saves SMS rows 30 to 33, counting into iUpdateEmail; each branch fixes its ID in the SQL
        /// text. An exception from ExecuteQuery propagates after the finally block clears the local
        /// query strings.
        /// </summary>
        protected void grdSMSSetting_RowCommand(object sender, GridViewCommandEventArgs e)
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

            if (e.CommandName == "UpdateSMSSettingIniValue")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdSMSSetting.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblSMSSettingID") as Label).Text;
                string lemailvalue = (rowIndex.FindControl("lblSMSSettingValue") as TextBox).Text;
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // Row 30 is the one whose box grdSMSSetting_RowDataBound limits to 11
                    // characters.
                    if (Lid.ToString() == "30")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue = @IniValue where id =30";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        try
                        {
                            MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", lemailvalue.ToString()),
                          
                        };
                            iUpdateEmail = ObjMain.ExecuteQuery(Final1, parameters1);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            Comquery1 = string.Empty;
                            Final1 = string.Empty;

                        }
                    }

                    else if (Lid.ToString() == "31")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id = 31";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        try
                        {
                            MySqlParameter[] parameters1 = new MySqlParameter[]
                            { 
                                new MySqlParameter("@IniValue", lemailvalue.ToString()),
                               
                            };
                            iUpdateEmail = ObjMain.ExecuteQuery(Final1, parameters1);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            Comquery1 = string.Empty;
                            Final1 = string.Empty;

                        }

                    }
                    else if (Lid.ToString() == "32")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id = 32";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        try
                        {
                            MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                                new MySqlParameter("@IniValue", lemailvalue.ToString()),
                               
                        };
                            iUpdateEmail = ObjMain.ExecuteQuery(Final1, parameters1);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            Comquery1 = string.Empty;
                            Final1 = string.Empty;

                        }

                    }
                    else if (Lid.ToString() == "33")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id = 33";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        try
                        {
                            MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                                new MySqlParameter("@IniValue", lemailvalue.ToString()),
                               
                        };
                            iUpdateEmail = ObjMain.ExecuteQuery(Final1, parameters1);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            Comquery1 = string.Empty;
                            Final1 = string.Empty;

                        }

                    }
                }

                // Checked outside the branch test, so the failure alert shows while the
                // placeholder is selected.
                if (iUpdateEmail > 0)
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Sms Setting Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                }

            }

        }

        /// <summary>
        /// Saves FOMO rows 34, 35, 36 and 51 into the selected schema, counting into ifomo; the
        /// structure mirrors the SMS handler.
        /// </summary>
        protected void grdFomoSetting_RowCommand(object sender, GridViewCommandEventArgs e)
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

            if (e.CommandName == "UpdateFomoSettingIniValue")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdFomoSetting.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblFomoSettingID") as Label).Text;
                string lvalue = (rowIndex.FindControl("lblFomoSettingValue") as TextBox).Text;
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    if (Lid.ToString() == "34")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue = @IniValue where id =34";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        try
                        {
                            MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", lvalue.ToString()),
                          
                        };
                            ifomo = ObjMain.ExecuteQuery(Final1, parameters1);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            Comquery1 = string.Empty;
                            Final1 = string.Empty;

                        }

                    }

                    else if (Lid.ToString() == "35")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id = 35";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        try
                        {
                            MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                                new MySqlParameter("@IniValue", lvalue.ToString()),
                               
                        };
                            ifomo = ObjMain.ExecuteQuery(Final1, parameters1);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            Comquery1 = string.Empty;
                            Final1 = string.Empty;

                        }

                    }
                    else if (Lid.ToString() == "36")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id = 36";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        try
                        {
                            MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                                new MySqlParameter("@IniValue", lvalue.ToString()),
                               
                        };
                            ifomo = ObjMain.ExecuteQuery(Final1, parameters1);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            Comquery1 = string.Empty;
                            Final1 = string.Empty;

                        }

                    }
                    else if (Lid.ToString() == "51")
                    {
                        string Comquery1 = "Update {0}.weborderinginisetting set IniValue =@IniValue where id = 51";
                        string Final1 = string.Format(Comquery1, BranchAlias);
                        try
                        {
                            MySqlParameter[] parameters1 = new MySqlParameter[]
                        { 
                                new MySqlParameter("@IniValue", lvalue.ToString()),
                               
                        };
                            ifomo = ObjMain.ExecuteQuery(Final1, parameters1);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            Comquery1 = string.Empty;
                            Final1 = string.Empty;

                        }
                    }
                }

                // ifomo stays 0 for any other ID or the placeholder, giving the failure alert.
                if (ifomo > 0)
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Fomo Setting Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                }

            }

        }
        /// <summary>
        /// Runs once per bound row. First it fills or hides controls by setting ID, whatever the
        /// branch. Then, when a real branch is selected, it reads the stored value with
        /// GetIniSettingValue and selects that position. The stored value must be integer text,
        /// since int.Parse throws on anything else.
        /// </summary>
        protected void grdIniSettings_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string bmode = string.Empty;
            // Header and footer rows lack these controls, so only data rows are shaped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblcommonname = (Label)e.Row.FindControl("ID") as Label;
                Label lblfunctionname = (Label)e.Row.FindControl("lblFunctionName") as Label;
                DropDownList cmbshow = (DropDownList)e.Row.FindControl("cmbShow") as DropDownList;
                TextBox txtini = (TextBox)e.Row.FindControl("txtProductIniValue") as TextBox;
                // The option order here defines what each stored number means for
                // grdIniSettings_RowCommand; the two must stay in step.
                if (lblcommonname.Text == "1")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Name and Desc");
                    cmbshow.Items.Add("Name");
                    cmbshow.Items.Add("Description");
                    cmbshow.DataBind();
                }
                else if (lblcommonname.Text == "4")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                    cmbshow.DataBind();
                }
                else if (lblcommonname.Text == "23")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                }
                else if (lblcommonname.Text == "37")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Name");
                    cmbshow.Items.Add("Description");
                    cmbshow.Items.Add("Name and Desc");
                    cmbshow.DataBind();
                }
                else if (lblcommonname.Text == "41")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Enable");
                    cmbshow.Items.Add("Disable");

                }

                else if (lblcommonname.Text == "44")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Enable");
                    cmbshow.Items.Add("Disable");
                }
                else if (lblcommonname.Text == "43")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                }
                else if (lblcommonname.Text == "65")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                }

                else if (lblcommonname.Text == "67")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                }
                else if (lblcommonname.Text == "69")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                }
                else if (lblcommonname.Text == "74")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                }
                else if (lblcommonname.Text == "75")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                }
                else if (lblcommonname.Text == "76")
                {
                    // IDs 76 to 80 are free-text settings edited in the text box.
                    cmbshow.Visible = false;
                    txtini.Visible = true;
                }
                else if (lblcommonname.Text == "77")
                {
                    cmbshow.Visible = false;
                    txtini.Visible = true;
                }
                else if (lblcommonname.Text == "78")
                {
                    cmbshow.Visible = false;
                    txtini.Visible = true;
                }
                else if (lblcommonname.Text == "79")
                {
                    cmbshow.Visible = false;
                    txtini.Visible = true;
                }
                else if (lblcommonname.Text == "80")
                {
                    cmbshow.Visible = false;
                    txtini.Visible = true;
                }
                else if (lblcommonname.Text == "81")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                }
                else if (lblcommonname.Text == "83")
                {
                    txtini.Visible = false;
                    cmbshow.Items.Add("Disable");
                    cmbshow.Items.Add("Enable");
                }




                // The HQ text maps to Session["Branch_HQ"], and other text maps to a schema via
                // GetBranchRealValue. This lookup repeats for every bound row.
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
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);


                    bmode = ObjSel.GetIniSettingValue(Cmb_BranchName, lblcommonname.Text);
                    // Free-text rows get an enabled text box. The other listed IDs select their
                    // stored position; ID 37 gets the same treatment in its own arm.
                    if ((lblcommonname.Text == "76") || (lblcommonname.Text == "77") || (lblcommonname.Text == "78") || (lblcommonname.Text == "79") || (lblcommonname.Text == "80"))
                    {
                        cmbshow.Visible = false;
                        txtini.Enabled = true;
                    }
                    else if ((lblcommonname.Text == "1") || (lblcommonname.Text == "4") || (lblcommonname.Text == "23")
                        || (lblcommonname.Text == "41") || (lblcommonname.Text == "44")
                        || (lblcommonname.Text == "43") || (lblcommonname.Text == "65") || (lblcommonname.Text == "67") ||
                        (lblcommonname.Text == "69") || (lblcommonname.Text == "74") || (lblcommonname.Text == "75") || (lblcommonname.Text == "81")
                        || (lblcommonname.Text == "83"))
                    {
                        txtini.Visible = false;
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblcommonname.Text.Trim());
                        cmbshow.SelectedIndex = int.Parse(bmode);
                    }
                    else if (lblcommonname.Text == "37")
                    {
                        txtini.Visible = false;
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblcommonname.Text.Trim());
                        cmbshow.SelectedIndex = int.Parse(bmode);
                    }
                }

            }
        }
        /// <summary>
        /// Resolves BranchAlias before checking the row type, so header and footer rows also
        /// trigger the lookup. IDs 52, 63 and 64 get Disable/Enable and hide the text box. With a
        /// branch selected, IDs 2, 17 and 71 enable the text box and hide the drop-down.
        /// </summary>
        protected void grdIniIndex_RowDataBound(object sender, GridViewRowEventArgs e)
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

            string bmode = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblcommonname = (Label)e.Row.FindControl("IDIndex") as Label;
                TextBox txtini = (TextBox)e.Row.FindControl("txtIniValue") as TextBox;
                Label lblinitxt = (Label)e.Row.FindControl("lblIniName") as Label;
                DropDownList cmbindex = (DropDownList)e.Row.FindControl("cmbindexini") as DropDownList;

                if ((lblcommonname.Text == "52") || (lblcommonname.Text == "63") || (lblcommonname.Text == "64"))
                {
                    cmbindex.Items.Add("Disable");
                    cmbindex.Items.Add("Enable");
                    cmbindex.DataBind();
                    txtini.Visible = false;
                }

                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    if ((lblcommonname.Text == "2") || (lblcommonname.Text == "17") || (lblcommonname.Text == "71"))
                    {
                        txtini.Enabled = true;
                        cmbindex.Visible = false;
                    }


                    // The stored 0 or 1 selects Disable or Enable for 52, 63 and 64.
                    if (lblcommonname.Text == "52")
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblcommonname.Text);
                        cmbindex.SelectedIndex = int.Parse(bmode);
                    }
                    else if (lblcommonname.Text == "63")
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblcommonname.Text);
                        cmbindex.SelectedIndex = int.Parse(bmode);
                    }
                    else if (lblcommonname.Text == "64")
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblcommonname.Text);
                        cmbindex.SelectedIndex = int.Parse(bmode);
                    }

                }
            }
        }
        /// <summary>
        /// Shapes ViewCart rows. ID 3 shows the count box and check box; 8 and 18 show only the
        /// count box; the Disable/Enable IDs and ID 7 show only the drop-down. With a branch
        /// selected, the listed IDs select their stored position and the check box mirrors the
        /// count.
        /// </summary>
        protected void grdViewCart_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string bmode = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblcommonname = (Label)e.Row.FindControl("lblViewCartPromoID") as Label;
                TextBox txtcount = (TextBox)e.Row.FindControl("txtViewCartShowCount") as TextBox;
                CheckBox chkAll = (CheckBox)e.Row.FindControl("chkAll") as CheckBox;
                Label LblViewCartCaption = (Label)e.Row.FindControl("lblViewCartName") as Label;
                DropDownList cmbviewcartshow = (DropDownList)e.Row.FindControl("cmbViewCart") as DropDownList;

                if (lblcommonname.Text == "3")
                {
                    cmbviewcartshow.Visible = false;
                }
                if (lblcommonname.Text == "5")
                {
                    cmbviewcartshow.Items.Add("Disable");
                    cmbviewcartshow.Items.Add("Enable");
                    cmbviewcartshow.DataBind();
                    txtcount.Visible = false;
                    chkAll.Visible = false;
                }
                if (lblcommonname.Text == "6")
                {
                    cmbviewcartshow.Items.Add("Disable");
                    cmbviewcartshow.Items.Add("Enable");
                    cmbviewcartshow.DataBind();
                    txtcount.Visible = false;
                    chkAll.Visible = false;
                }
                if (lblcommonname.Text == "7")
                {
                    // ID 7's order fixes the stored meaning: 0 Top Selling, 1 Main and Sub
                    // Postion.
                    cmbviewcartshow.Items.Add("Top Selling");
                    cmbviewcartshow.Items.Add("Main and Sub Postion");
                    cmbviewcartshow.DataBind();
                    txtcount.Visible = false;
                    chkAll.Visible = false;
                }
                if (lblcommonname.Text == "8")
                {
                    txtcount.Enabled = true;
                    cmbviewcartshow.Visible = false;
                    chkAll.Visible = false;
                }
                if (lblcommonname.Text == "18")
                {
                    txtcount.Enabled = true;
                    cmbviewcartshow.Visible = false;
                    chkAll.Visible = false;
                }
                if (lblcommonname.Text == "38")
                {
                    cmbviewcartshow.Items.Add("Disable");
                    cmbviewcartshow.Items.Add("Enable");
                    cmbviewcartshow.DataBind();
                    txtcount.Visible = false;
                    chkAll.Visible = false;
                }
                if (lblcommonname.Text == "39")
                {
                    cmbviewcartshow.Items.Add("Disable");
                    cmbviewcartshow.Items.Add("Enable");
                    cmbviewcartshow.DataBind();
                    txtcount.Visible = false;
                    chkAll.Visible = false;
                }
                if (lblcommonname.Text == "40")
                {
                    cmbviewcartshow.Items.Add("Disable");
                    cmbviewcartshow.Items.Add("Enable");
                    cmbviewcartshow.DataBind();
                    txtcount.Visible = false;
                    chkAll.Visible = false;
                }
                if (lblcommonname.Text == "42")
                {
                    cmbviewcartshow.Items.Add("Disable");
                    cmbviewcartshow.Items.Add("Enable");
                    cmbviewcartshow.DataBind();
                    txtcount.Visible = false;
                    chkAll.Visible = false;
                }
                if (lblcommonname.Text == "70")
                {
                    cmbviewcartshow.Items.Add("Disable");
                    cmbviewcartshow.Items.Add("Enable");
                    cmbviewcartshow.DataBind();
                    txtcount.Visible = false;
                    chkAll.Visible = false;
                }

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
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    // The stored value is parsed with int.Parse, so it must be integer text.
                    if ((lblcommonname.Text == "3") || (lblcommonname.Text == "5") || (lblcommonname.Text == "6")
                        || (lblcommonname.Text == "7") || (lblcommonname.Text == "38")
                        || (lblcommonname.Text == "39") || (lblcommonname.Text == "40") || (lblcommonname.Text == "42")
                        || (lblcommonname.Text == "45") || (lblcommonname.Text == "46") || (lblcommonname.Text == "47")
                        || (lblcommonname.Text == "70"))
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblcommonname.Text);
                        cmbviewcartshow.SelectedIndex = int.Parse(bmode);
                    }
                    // A count of "0" ticks chkAll and locks the box, the same state chkAll_Changed
                    // creates when the box is ticked.
                    if (txtcount.Text == "0")
                    {
                        chkAll.Checked = true;
                        txtcount.Enabled = false;
                    }
                    else
                    {
                        chkAll.Checked = false;
                    }
                    // Runs after the "0" rule, so ID 8's box stays editable even when its count is
                    // "0".
                    if (lblcommonname.Text == "8")
                    {
                        txtcount.Enabled = true;
                        cmbviewcartshow.Visible = false;
                        chkAll.Visible = false;
                    }
                }

            }
        }
        /// <summary>
        /// Row ID 1 gets Disable/Enable. With a branch selected, the position comes from the row's
        /// own IsEnable text, which must be integer text for int.Parse.
        /// </summary>
        protected void grdTakeAwaysetting_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string bmode = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lbltakewayid = (Label)e.Row.FindControl("lblTakwayID") as Label;
                TextBox txtcaption = (TextBox)e.Row.FindControl("TxtTakeAwayCaption") as TextBox;
                TextBox txtvalue = (TextBox)e.Row.FindControl("txtValue") as TextBox;
                TextBox txttaxflag = (TextBox)e.Row.FindControl("TxtTaxFlag") as TextBox;
                TextBox txtenable = (TextBox)e.Row.FindControl("txtIsEnable") as TextBox;
                DropDownList cmbtakeaway = (DropDownList)e.Row.FindControl("cmbTakeAway") as DropDownList;
                if (lbltakewayid.Text == "1")
                {
                    cmbtakeaway.Items.Add("Disable");
                    cmbtakeaway.Items.Add("Enable");
                    cmbtakeaway.DataBind();
                    txtvalue.Visible = true;
                }




                if (cmbBranches.SelectedIndex != 0)
                {
                    cmbtakeaway.SelectedIndex = int.Parse(txtenable.Text);

                }

            }

        }

        /// <summary>
        /// Same shaping for webtakeawaychargeonly rows, including rows added by Insert with
        /// IsEnable "0".
        /// </summary>
        protected void grdTakeAwaysettingonly_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string bmode = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lbltakewayid = (Label)e.Row.FindControl("lblTakwayID") as Label;
                TextBox txtcaption = (TextBox)e.Row.FindControl("TxtTakeAwayCaption") as TextBox;
                TextBox txtvalue = (TextBox)e.Row.FindControl("txtValue") as TextBox;
                TextBox txttaxflag = (TextBox)e.Row.FindControl("TxtTaxFlag") as TextBox;
                TextBox txtenable = (TextBox)e.Row.FindControl("txtIsEnable") as TextBox;
                DropDownList cmbtakeaway = (DropDownList)e.Row.FindControl("cmbTakeAway") as DropDownList;
                if (lbltakewayid.Text == "1")
                {
                    cmbtakeaway.Items.Add("Disable");
                    cmbtakeaway.Items.Add("Enable");
                    cmbtakeaway.DataBind();
                    txtvalue.Visible = true;
                }




                if (cmbBranches.SelectedIndex != 0)
                {
                    cmbtakeaway.SelectedIndex = int.Parse(txtenable.Text);

                }

            }

        }

        /// <summary>
        /// Options are added only when a real branch is selected, unlike the other option-filling
        /// grids here. IDs 9, 12 and 22 keep the text box; 10 and 11 list Disable, Enable; 16 lists
        /// Queue No, Table No. The stored value picks the position.
        /// </summary>
        protected void grdCharge_RowDataBound(object sender, GridViewRowEventArgs e)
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
            string bmode = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblchargeid = (Label)e.Row.FindControl("lblChargeID") as Label;
                Label lblchargefunction = (Label)e.Row.FindControl("lblChargeName") as Label;
                TextBox txtinivalue = (TextBox)e.Row.FindControl("txtChargeIniValue") as TextBox;
                DropDownList cmbshowhide = (DropDownList)e.Row.FindControl("cmbCharge") as DropDownList;

                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // These three IDs are edited as text, so the drop-down is hidden.
                    if ((lblchargeid.Text == "9") || (lblchargeid.Text == "12") || (lblchargeid.Text == "22"))
                    {
                        cmbshowhide.Visible = false;
                    }
                    else if ((lblchargeid.Text == "10") || (lblchargeid.Text == "11"))
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblchargeid.Text.Trim());
                        cmbshowhide.Items.Add("Disable");
                        cmbshowhide.Items.Add("Enable");
                        cmbshowhide.DataBind();
                        txtinivalue.Visible = false;
                        cmbshowhide.SelectedIndex = int.Parse(bmode);
                    }
                    else if (lblchargeid.Text == "16")
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblchargeid.Text.Trim());
                        cmbshowhide.Items.Add("Queue No");
                        cmbshowhide.Items.Add("Table No");
                        cmbshowhide.DataBind();
                        txtinivalue.Visible = false;
                        cmbshowhide.SelectedIndex = int.Parse(bmode);
                    }
                }
            }
        }

        /// <summary>
        /// With a branch selected, row 15's box becomes a password field whose value attribute is
        /// asterisks of the same length. An 8-character value renders as eight asterisks, so the
        /// length shows but not the text.
        /// </summary>
        protected void grdEmailSetting_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblemailid = (Label)e.Row.FindControl("lblEmailSettingID") as Label;
                Label lblemailfunction = (Label)e.Row.FindControl("lblEmailSettingName") as Label;

                TextBox txtemailvalue = (TextBox)e.Row.FindControl("lblEmailSettingValue") as TextBox;
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    if (lblemailid.Text == "15")
                    {
                        string pwdvalue = new string('*', txtemailvalue.Text.Length);
                        txtemailvalue.Attributes["value"] = pwdvalue;
                        txtemailvalue.TextMode = TextBoxMode.Password;
                    }

                }
            }
        }
        /// <summary>
        /// Row 32 is masked the same way. Row 30's box accepts at most 11 characters in the
        /// browser.
        /// </summary>
        protected void grdSMSSetting_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblsmsid = (Label)e.Row.FindControl("lblSMSSettingID") as Label;
                Label lblsmsfunction = (Label)e.Row.FindControl("lblSMSSettingName") as Label;

                TextBox txtsmsvalue = (TextBox)e.Row.FindControl("lblSMSSettingValue") as TextBox;
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    if (lblsmsid.Text == "32")
                    {
                        string pwdvalue = new string('*', txtsmsvalue.Text.Length);
                        txtsmsvalue.Attributes["value"] = pwdvalue;
                        txtsmsvalue.TextMode = TextBoxMode.Password;
                    }
                    if (lblsmsid.Text == "30")
                    {
                        txtsmsvalue.MaxLength = 11;
                    }

                }
            }
        }
        /// <summary>
        /// Rows 35, 36 and 51 are masked with asterisks of matching length, as in the Email grid.
        /// </summary>
        protected void grdFomoSetting_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblfomoid = (Label)e.Row.FindControl("lblFomoSettingID") as Label;
                Label lblsmsfunction = (Label)e.Row.FindControl("lblFomoSettingName") as Label;

                TextBox txtfomovalue = (TextBox)e.Row.FindControl("lblFomoSettingValue") as TextBox;
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    if (lblfomoid.Text == "35")
                    {
                        string pwdvalue = new string('*', txtfomovalue.Text.Length);
                        txtfomovalue.Attributes["value"] = pwdvalue;
                        txtfomovalue.TextMode = TextBoxMode.Password;
                    }
                    if (lblfomoid.Text == "36")
                    {
                        string pwdvalue = new string('*', txtfomovalue.Text.Length);
                        txtfomovalue.Attributes["value"] = pwdvalue;
                        txtfomovalue.TextMode = TextBoxMode.Password;

                    }
                    if (lblfomoid.Text == "51")
                    {
                        string pwdvalue = new string('*', txtfomovalue.Text.Length);
                        txtfomovalue.Attributes["value"] = pwdvalue;
                        txtfomovalue.TextMode = TextBoxMode.Password;

                    }

                }
            }
        }
        /// <summary>
        /// Toggles the count box of ViewCart row 3 from its check box. Ticking sets "0" and locks
        /// the box; unticking unlocks it without changing the text. Other rows are skipped.
        /// </summary>
        protected void chkAll_Changed(object sender, EventArgs e)
        {
            foreach (GridViewRow row in grdViewCart.Rows)
            {
                Label lblid = (Label)row.Cells[0].FindControl("lblViewCartPromoID") as Label;
                TextBox txtviewcount = (TextBox)row.Cells[2].FindControl("txtViewCartShowCount") as TextBox;
                CheckBox chk = (CheckBox)row.Cells[2].FindControl("chkAll") as CheckBox;

                if (lblid.Text == "3")
                {
                    if (chk.Checked)
                    {
                        txtviewcount.Text = "0";
                        txtviewcount.Enabled = false;

                    }
                    else
                    {
                        txtviewcount.Enabled = true;
                    }
                }

            }

        }

        /// <summary>
        /// Records the uploaded landing image for the selected schema: module LANDINGPAGE, ini row
        /// 2 on the Index page. The second lookup below sets Cmb_BranchName, but the call uses
        /// BranchAlias.
        /// </summary>
        protected void BtnSaveImage_Click(object sender, EventArgs e)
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

            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

            SaveImagedetailstoS3(BranchAlias, "LANDINGPAGE", 2, "Index");
        }
        /// <summary>
        /// Same flow for the company logo: module COMPANYLOGO, ini row 13 on the Email page.
        /// </summary>
        protected void btnSaveImageLogo_Click(object sender, EventArgs e)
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
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

            SaveImagedetailstoS3(BranchAlias, "COMPANYLOGO", 13, "Email");

        }
        /// <summary>
        /// Same flow for the advertisement image: module ADVERTISEMENTIMAGE, ini row 66 on the
        /// Product page.
        /// </summary>
        protected void btnSaveImageAds_Click(object sender, EventArgs e)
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
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

            SaveImagedetailstoS3(BranchAlias, "ADVERTISEMENTIMAGE", 66, "Product");

        }
        /// <summary>
        /// Binds the single IniValue of Index row 2 to dtimg. SaveImagedetailstoS3 writes the new
        /// path into that row, so rebinding shows the new image path.
        /// </summary>
        public void LoadLandingImage(string branchAlias)
        {
            string imgquery = "Select IniValue from {0}.WebOrderingIniSetting where Page = 'Index' and id=2; ";
            string Final1 = string.Format(imgquery, branchAlias);
            DTImageResult = ObjMain.GetData_DT(Final1);
            dtimg.DataSource = DTImageResult;
            dtimg.DataBind();
        }

        /// <summary>
        /// Email row 13 is bound to dtimglogo.
        /// </summary>
        public void LoadCompanyLogo(string branchAlias)
        {
            string Companylogo = "Select IniValue from {0}.WebOrderingIniSetting where Page = 'Email' and id=13;";
            string FinalLogo = string.Format(Companylogo, branchAlias);
            DTLogo = ObjMain.GetData_DT(FinalLogo);
            dtimglogo.DataSource = DTLogo;
            dtimglogo.DataBind();
        }
        /// <summary>
        /// ICRM row 71 is bound to dtICRmimglogo. DTLogo is reused by the logo, background and
        /// advertisement loaders, so the field keeps only the last one's data.
        /// </summary>
        public void LoadICRMCompanyLogo(string branchAlias)
        {
            string Companylogo = "Select IniValue from {0}.WebOrderingIniSetting where Page = 'ICRM' and id=71;";
            string FinalLogo = string.Format(Companylogo, branchAlias);
            DTLogo = ObjMain.GetData_DT(FinalLogo);
            dtICRmimglogo.DataSource = DTLogo;
            dtICRmimglogo.DataBind();
        }
        /// <summary>
        /// ICRM row 84 is bound to the background image control.
        /// </summary>
        public void LoadICRMCompanyBG(string branchAlias)
        {
            string Companylogo = "Select IniValue from {0}.WebOrderingIniSetting where Page = 'ICRM' and id=84;";
            string FinalLogo = string.Format(Companylogo, branchAlias);
            DTLogo = ObjMain.GetData_DT(FinalLogo);
            dtICRmimgBg.DataSource = DTLogo;
            dtICRmimgBg.DataBind();
        }
        /// <summary>
        /// Product row 66 is bound to the advertisement image control.
        /// </summary>
        public void LoadAdvertisementImage(string branchAlias)
        {
            string Companylogo = "Select IniValue from {0}.WebOrderingIniSetting where Page = 'Product' and id=66;";
            string FinalLogo = string.Format(Companylogo, branchAlias);
            DTLogo = ObjMain.GetData_DT(FinalLogo);
            dtimgAdv.DataSource = DTLogo;
            dtimgAdv.DataBind();
        }
        /// <summary>
        /// Records an uploaded image path for one module. It inserts or updates the filedetails
        /// row, reads its fileid into hdnfileid, writes the full path into the
        /// WebOrderingIniSetting row (PageValue, IniID) and rebinds the image controls. The path
        /// arrives as JSON in hdnPath; if that field is empty nothing happens. The success alert
        /// depends only on the ini update's row count.
        /// </summary>
        public void SaveImagedetailstoS3(string branchalias, string module, int IniID, string PageValue)
        {
            if (hdnPath.Value != "")
            {
                string jsonstring = hdnPath.Value;
                Root dyn = JsonConvert.DeserializeObject<Root>(jsonstring);
                string pathdet = dyn.dbPath;
                // The raw path is echoed into hdnurl for the page.
                hdnurl.Value = pathdet;
                string[] strsplit = pathdet.Split('/');
                string Https = strsplit[0];
                string Separator = strsplit[1];
                string BucketHost = strsplit[2];
                string CompanyName = strsplit[3];
                string Folder = strsplit[4];
                string Inifolder = strsplit[5];
                string filepath = strsplit[6];
                string fileName = filepath.ToString().Trim();
                // A fixed bucket name is stored with each record; this method itself only writes
                // database rows.
                string Bucketname = @"fentevan-aws-s3";
                string StoreName = Folder.ToString().Trim();
                string path = pathdet.ToString().Trim();
                string DefImgName = Inifolder.ToString().Trim();
                int iupdate = 0;
                int ires = 0;
                string chkfilename = string.Empty;
                // Existence is tested by module alone. The update below also matches CompanyName
                // and StoreName, so an existing row for another company or store is left as is
                // while the ini row still changes.
                string SsQry3 = " Select fileName from  {0}.filedetails where Module='{1}' ";
                string FinSsQry3 = string.Format(SsQry3, branchalias, module);
                chkfilename = ObjMain.ExecuteScalar(FinSsQry3);
                if (chkfilename != "")
                {
                    string UpdQry = "UPDATE {0}.filedetails SET fileName=@fileName, BucketName=@BucketName,Url=@Url,Extention=@Extention ,ModifiedDate=@ModifiedDate where Module=@Module AND CompanyName=@CompanyName AND StoreName=@StoreName ; ";
                    string FinalUpd = string.Format(UpdQry, branchalias);
                    MySqlParameter[] invparameters = new MySqlParameter[]
                    { 
                        new MySqlParameter("@fileName", fileName),
                        new MySqlParameter("@BucketName", Bucketname),
                        new MySqlParameter("@Url", path),
                        new MySqlParameter("@Extention", DefImgName),
                        new MySqlParameter("@ModifiedDate", Curr_Date),
                         new MySqlParameter("@Module", module),
                       new MySqlParameter("@CompanyName", CompanyName),
                     new MySqlParameter("@StoreName", StoreName)
                    };
                    iupdate = ObjMain.ExecuteQuery(FinalUpd, invparameters);

                    // The id is read back by module, company and store and kept in the hidden
                    // field hdnfileid.
                    string SqlQry = "select fileid from {0}.filedetails  where Module=@Module and companyname=@companyname and StoreName=@StoreName ;";
                    string FinalQry = string.Format(SqlQry, branchalias);
                    MySqlParameter[] Ordparameters = new MySqlParameter[]{   
                      new MySqlParameter("@Module", module),                         
                      new MySqlParameter("@CompanyName", CompanyName.ToString().Trim()),
                     new MySqlParameter("@StoreName", StoreName)};
                    FileID = ObjMain.NewExecuteScalar(FinalQry, Ordparameters);
                    hdnfileid.Value = FileID;

                    // Pointing the ini row at the full path is what makes the image loaders show
                    // the new image.
                    string iniUpdateSql = "UPDATE {0}.WebOrderingIniSetting SET iniValue=@iniValue where Page=@Page and id=@id ;";
                    string finaliniUpdateSql = string.Format(iniUpdateSql, branchalias);
                    MySqlParameter[] invparameters1 = new MySqlParameter[]
                    { 
                        new MySqlParameter("@iniValue", path),
                        new MySqlParameter("@Page",PageValue),
                        new MySqlParameter("@id", IniID)
                    };
                    ires = ObjMain.ExecuteQuery(finaliniUpdateSql, invparameters1);
                    // The update path rebinds all five image controls; the insert path below
                    // rebinds three.
                    LoadLandingImage(branchalias);
                    LoadCompanyLogo(branchalias);
                    LoadAdvertisementImage(branchalias);
                    LoadICRMCompanyLogo(branchalias);
                    LoadICRMCompanyBG(branchalias);
                    if (ires > 0)
                    {
                        // Row 2 gets a plain alert. The others reload Request.RawUrl,
                        // JavaScript-string-encoded so quotes in the URL cannot break the script
                        // literal.
                        if (IniID == 2)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' LandingPage Image  Updated Successfully '); ", true);

                        }
                        else if (IniID == 13)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Company Logo  Updated Successfully ');window.location.href='" + HttpUtility.JavaScriptStringEncode(Request.RawUrl) + "';", true);
                        }
                        else if (IniID == 66)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Advertisement Image  Updated Successfully ');window.location.href='" + HttpUtility.JavaScriptStringEncode(Request.RawUrl) + "';", true);
                        }
                        else if (IniID == 71)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('ICRM Company Logo  Added Successfully ');window.location.href='" + HttpUtility.JavaScriptStringEncode(Request.RawUrl) + "';", true);
                        }
                        else if (IniID == 84)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('ICRM Company Background Image  Added Successfully ');window.location.href='" + HttpUtility.JavaScriptStringEncode(Request.RawUrl) + "';", true);
                        }
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                    }



                }
                else
                {
                    // First upload for the module: a filedetails row is inserted without
                    // ModifiedDate, then the same id read-back and ini update follow.
                    string InsQry = " INSERT INTO  {0}.filedetails(fileName,BucketName,CompanyName,StoreName, Url, Extention,Module)values(@fileName,@BucketName,@CompanyName ,@StoreName,@Url,@Extention,@Module)";
                    string FinalInsrt = string.Format(InsQry, branchalias);
                    MySqlParameter[] invparameters = new MySqlParameter[]
                    { 
                        new MySqlParameter("@fileName", fileName),
                        new MySqlParameter("@BucketName", Bucketname),
                        new MySqlParameter("@CompanyName", CompanyName),
                         new MySqlParameter("@StoreName", StoreName),
                        new MySqlParameter("@Url", path),
                        new MySqlParameter("@Extention", DefImgName),
                        new MySqlParameter("@Module", module)
                    };
                    iupdate = ObjMain.ExecuteQuery(FinalInsrt, invparameters);

                    string SqlQry = "select fileid from {0}.filedetails  where Module=@Module and companyname=@companyname and StoreName=@StoreName ;";
                    string FinalQry = string.Format(SqlQry, branchalias);
                    MySqlParameter[] Ordparameters = new MySqlParameter[]{   
                      new MySqlParameter("@Module", module),                         
                      new MySqlParameter("@CompanyName", CompanyName .ToString().Trim()),
                     new MySqlParameter("@StoreName", StoreName)};
                    FileID = ObjMain.NewExecuteScalar(FinalQry, Ordparameters);

                    hdnfileid.Value = FileID;

                    string iniUpdateSql = "UPDATE {0}.WebOrderingIniSetting SET iniValue=@iniValue where Page=@Page and id=@id ;";
                    string finaliniUpdateSql = string.Format(iniUpdateSql, branchalias);
                    MySqlParameter[] invparameters1 = new MySqlParameter[]
                    { 
                        new MySqlParameter("@iniValue", path),
                        new MySqlParameter("@Page",PageValue),
                        new MySqlParameter("@id", IniID)
                    };
                    ires = ObjMain.ExecuteQuery(finaliniUpdateSql, invparameters1);
                    LoadLandingImage(branchalias);
                    LoadCompanyLogo(branchalias);
                    LoadAdvertisementImage(branchalias);

                    if (ires > 0)
                    {
                        if (IniID == 2)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' LandingPage Image  Added Successfully '); ", true);

                        }
                        else if (IniID == 13)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Company Logo  Added Successfully ');window.location.href='" + HttpUtility.JavaScriptStringEncode(Request.RawUrl) + "';", true);
                        }
                        else if (IniID == 71)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('ICRM Company Logo  Added Successfully ');window.location.href='" + HttpUtility.JavaScriptStringEncode(Request.RawUrl) + "';", true);
                        }
                        else if (IniID == 84)
                        {
                            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('ICRM Company Background Image  Added Successfully ');window.location.href='" + HttpUtility.JavaScriptStringEncode(Request.RawUrl) + "';", true);
                        }
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                    }
                }
            }
        }
        /// <summary>
        /// Saves Post row 48 as the drop-down position (0 Disable, 1 Enable) into BranchAlias.
        /// Unlike the other grid handlers, it does not test for the placeholder branch.
        /// </summary>
        protected void grdPost_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "UpdatePost")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdPost.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblPostId") as Label).Text;
                DropDownList LShow = (rowIndex.FindControl("cmbPost") as DropDownList);
                string lpost = (rowIndex.FindControl("txtPostValue") as TextBox).Text;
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

                if (Lid.ToString() == "48")
                {
                    string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ;";
                    string Final3 = string.Format(Comquery3, BranchAlias);
                    MySqlParameter[] parameters3 = new MySqlParameter[]
                    { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                    };
                    K = ObjMain.ExecuteQuery(Final3, parameters3);
                    if (K > 0)
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Post Page Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                    }
                }
            }
        }
        /// <summary>
        /// Row 48 gets Disable/Enable and hides its text box. With a branch selected, the stored
        /// value picks the position.
        /// </summary>
        protected void grdPost_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string bmode = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblevpostid = (Label)e.Row.FindControl("lblPostId") as Label;
                TextBox txtinipost = (TextBox)e.Row.FindControl("txtPostValue") as TextBox;
                Label lblinipostname = (Label)e.Row.FindControl("lblPostName") as Label;
                DropDownList cmbcompost = (DropDownList)e.Row.FindControl("cmbPost") as DropDownList;
                if (lblevpostid.Text == "48")
                {
                    cmbcompost.Items.Add("Disable");
                    cmbcompost.Items.Add("Enable");
                    cmbcompost.DataBind();
                    txtinipost.Visible = false;
                }


                if (cmbBranches.SelectedIndex != 0)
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
                    if (lblevpostid.Text == "48")
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblevpostid.Text);
                        cmbcompost.SelectedIndex = int.Parse(bmode);
                    }

                }

            }
        }

        /// <summary>
        /// Shapes ICRM rows. 45, 46 and 47 list Disable, Enable; 49 lists memberships from the HQ
        /// schema; 50 lists No Rounding, Round Up, Round Down as positions 0 to 2. The remaining
        /// listed IDs use the text box.
        /// </summary>
        protected void grdICRM_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string bmode = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblicrmid = (Label)e.Row.FindControl("lblICRMId") as Label;
                TextBox txtinicrm = (TextBox)e.Row.FindControl("txtICRMValue") as TextBox;
                Label icrmininame = (Label)e.Row.FindControl("lblICRMIniName") as Label;
                DropDownList cmbicrm = (DropDownList)e.Row.FindControl("cmbICRM") as DropDownList;

                if (lblicrmid.Text == "45")
                {
                    cmbicrm.Items.Add("Disable");
                    cmbicrm.Items.Add("Enable");
                    cmbicrm.DataBind();
                    txtinicrm.Visible = false;
                }
                else if (lblicrmid.Text == "46")
                {
                    cmbicrm.Items.Add("Disable");
                    cmbicrm.Items.Add("Enable");
                    cmbicrm.DataBind();
                    txtinicrm.Visible = false;
                }
                else if (lblicrmid.Text == "47")
                {
                    cmbicrm.Items.Add("Disable");
                    cmbicrm.Items.Add("Enable");
                    cmbicrm.DataBind();
                    txtinicrm.Visible = false;
                }
                else if (lblicrmid.Text == "49")
                {
                    // Membership options come from LoadIMembership for the session HQ, with
                    // MembershipName shown and Membershipid as the value.
                    DataTable Dt = new DataTable();
                    Dt = ObjSel.LoadIMembership(Session["Branch_HQ"].ToString());
                    cmbicrm.DataSource = Dt;
                    cmbicrm.DataTextField = "MembershipName";
                    cmbicrm.DataValueField = "Membershipid";
                    cmbicrm.DataBind();
                    txtinicrm.Visible = false;
                }
                else if (lblicrmid.Text == "50")
                {
                    cmbicrm.Items.Add("No Rounding");
                    cmbicrm.Items.Add("Round Up");
                    cmbicrm.Items.Add("Round Down");
                    cmbicrm.DataBind();
                    txtinicrm.Visible = false;
                }
                else if (lblicrmid.Text == "55")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;
                }
                else if (lblicrmid.Text == "56")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;
                }
                else if (lblicrmid.Text == "57")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;
                }
                else if (lblicrmid.Text == "68")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;
                }
                else if (lblicrmid.Text == "71")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;
                }
                else if (lblicrmid.Text == "72")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;
                }
                else if (lblicrmid.Text == "73")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;
                }

                if (cmbBranches.SelectedIndex != 0)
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

                    if ((lblicrmid.Text == "45") || (lblicrmid.Text == "46") || (lblicrmid.Text == "47") || (lblicrmid.Text == "50"))
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblicrmid.Text);
                        cmbicrm.SelectedIndex = int.Parse(bmode);
                    }
                    else if (lblicrmid.Text == "49")
                    {
                        // Membership row 49 is matched by value, not position, because it stores a
                        // membership id. grdICRM_RowCommand writes SelectedValue for it.
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblicrmid.Text);
                        cmbicrm.SelectedValue = bmode;
                    }

                }

            }
        }

        /// <summary>
        /// Saves one ICRM setting into BranchAlias: positions for 45, 46, 47 and 50, the membership
        /// id for 49, and text for 55, 56, 57, 68, 72 and 73. After the chain, Force_Update runs on
        /// the same schema and may reset row 47.
        /// </summary>
        protected void grdICRM_RowCommand(object sender, GridViewCommandEventArgs e)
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
            if (e.CommandName == "UpdateICRM")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdICRM.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblICRMId") as Label).Text;
                DropDownList LShow = (rowIndex.FindControl("cmbICRM") as DropDownList);
                string lICRM = (rowIndex.FindControl("txtICRMValue") as TextBox).Text;

                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    if (Lid.ToString() == "45")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "46")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "47")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue", LShow.SelectedIndex),
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "49")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue", LShow.SelectedValue),
                        new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "50")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue", LShow.SelectedIndex),
                        new MySqlParameter("@id", Lid)
                         };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "55")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue",lICRM),
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "56")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue",lICRM),
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "57")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue",lICRM), 
                        new MySqlParameter("@id", Lid)
                         };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);


                    }
                    else if (Lid.ToString() == "68")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue",lICRM), 
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "72")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue",lICRM), 
                        new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "73")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                         new MySqlParameter("@IniValue",lICRM),
                         new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    // Force_Update can register its script under the same "err_msg" key first.
                    // ScriptManager keeps the first script for a type and key, so its message then
                    // replaces the one below.
                    Force_Update(BranchAlias);
                    if (iIcrmUpdate > 0)
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' ViewCart Page Layout Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps rows 46 and 47 from both being 1: when both read "1", row 47 is set to "0". Saving
        /// 47 as Enable while 46 is already Enable leaves 46 at 1 and 47 at 0. When the pair is not
        /// both "1", it registers nothing.
        /// </summary>
        public void Force_Update(string db)
        {
            string MenuQry = "select inivalue from {0}.weborderinginisetting where id=46;";
            string FinalMenuQry = string.Format(MenuQry, db);
            string Menu46 = ObjMain.ExecuteScalar(FinalMenuQry);

            string MenuQry1 = "select inivalue from {0}.weborderinginisetting where id=47;";
            string FinalMenuQry1 = string.Format(MenuQry1, db);
            string Menu47 = ObjMain.ExecuteScalar(FinalMenuQry1);
            if ((Menu46 == "1") && (Menu47 == "1"))
            {
                string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id =@id ;";
                string Final3 = string.Format(Comquery3, db);
                MySqlParameter[] parameters3 = new MySqlParameter[]
                    { 
                       new MySqlParameter("@IniValue", "0"),
                       new MySqlParameter("@id", "47")
                    };
                // K is the reset's row count; the alert registered here carries this method's own
                // message.
                K = ObjMain.ExecuteQuery(Final3, parameters3);
                if (K > 0)
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Post Page Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                }
            }


        }
        /// <summary>
        /// Saves one CRM setting into BranchAlias: text for 19 to 21, 24 to 29 and 60, and
        /// positions for 58 and 59. Then Force_Update runs on Cmb_BranchName.
        /// </summary>
        protected void grdCRM_RowCommand(object sender, GridViewCommandEventArgs e)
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
            if (e.CommandName == "UpdateCRM")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdCRM.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblCRMId") as Label).Text;
                DropDownList LShow = (rowIndex.FindControl("cmbCRM") as DropDownList);
                string lcrm = (rowIndex.FindControl("txtCRMValue") as TextBox).Text;

                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    if (Lid.ToString() == "19")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue",lcrm.ToString()), 
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "20")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue",lcrm.ToString()),
                        new MySqlParameter("@id", Lid)
                         };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "21")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue",lcrm.ToString()),
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "24")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue",lcrm.ToString()),
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "25")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue",lcrm.ToString()),
                        new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);


                    }
                    else if (Lid.ToString() == "26")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                       new MySqlParameter("@IniValue",lcrm.ToString()),
                       new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "27")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                         new MySqlParameter("@IniValue",lcrm.ToString()),
                         new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "28")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue",lcrm.ToString()),
                        new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "29")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue",lcrm.ToString()), 
                         new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "58")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue",LShow.SelectedIndex), 
                         new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    else if (Lid.ToString() == "59")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue",LShow.SelectedIndex),
                        new MySqlParameter("@id", Lid)
                        };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    else if (Lid.ToString() == "60")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue=@IniValue where id=@id ";
                        string Final3 = string.Format(Comquery3, BranchAlias);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                        new MySqlParameter("@IniValue",lcrm.ToString()), 
                        new MySqlParameter("@id", Lid)
                         };
                        iIcrmUpdate = ObjMain.ExecuteQuery(Final3, parameters3);

                    }
                    // As in the ICRM handler, a script registered by Force_Update takes the
                    // "err_msg" key before the one below.
                    Force_Update(Cmb_BranchName);
                    if (iIcrmUpdate > 0)
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert(' Advacado  setting Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                    }
                }
            }
        }
        /// <summary>
        /// Shapes CRM rows. 58 and 59 list Disable, Enable and select the stored position when a
        /// branch is chosen; the other listed IDs show only the text box.
        /// </summary>
        protected void grdCRM_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string bmode = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblcrmid = (Label)e.Row.FindControl("lblCRMId") as Label;
                TextBox txtinicrm = (TextBox)e.Row.FindControl("txtCRMValue") as TextBox;
                Label cmbiniinctrmname = (Label)e.Row.FindControl("lblCRMIniName") as Label;
                DropDownList cmbicrm = (DropDownList)e.Row.FindControl("cmbCRM") as DropDownList;
                if (lblcrmid.Text == "19")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;

                }
                else if (lblcrmid.Text == "20")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;

                }
                else if (lblcrmid.Text == "21")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;
                }
                else if (lblcrmid.Text == "24")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;

                }
                else if (lblcrmid.Text == "25")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;

                }
                else if (lblcrmid.Text == "26")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;

                }
                else if (lblcrmid.Text == "27")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;

                }
                else if (lblcrmid.Text == "28")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;

                }
                else if (lblcrmid.Text == "29")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;

                }

                else if (lblcrmid.Text == "58")
                {
                    cmbicrm.Items.Add("Disable");
                    cmbicrm.Items.Add("Enable");
                    cmbicrm.DataBind();
                    txtinicrm.Visible = false;
                }
                else if (lblcrmid.Text == "59")
                {
                    cmbicrm.Items.Add("Disable");
                    cmbicrm.Items.Add("Enable");
                    cmbicrm.DataBind();
                    txtinicrm.Visible = false;
                }
                else if (lblcrmid.Text == "60")
                {
                    cmbicrm.Visible = false;
                    txtinicrm.Visible = true;
                }



                if (cmbBranches.SelectedIndex != 0)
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
                    if ((lblcrmid.Text == "58") || (lblcrmid.Text == "59"))
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblcrmid.Text);
                        cmbicrm.SelectedIndex = int.Parse(bmode);
                    }

                }

            }
        }

        /// <summary>
        /// Records the ICRM logo: module ICRMCOMPANYLOGO, ini row 71 on the ICRM page. When the
        /// drop-down is hidden, as Page_Load's last arm does, the session HQ schema is used.
        /// </summary>
        protected void BtnICMSaveImageLogo_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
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
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            SaveImagedetailstoS3(BranchAlias, "ICRMCOMPANYLOGO", 71, "ICRM");

        }

        /// <summary>
        /// Row 82 lists Disable, Enable and hides its text box. With a branch selected, the stored
        /// value picks the position.
        /// </summary>
        protected void grdweb_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string bmode = string.Empty;
            
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblevpostid = (Label)e.Row.FindControl("lblWebId") as Label;
                Label lblinipostname = (Label)e.Row.FindControl("lblWebIniName") as Label;
                DropDownList cmbcompost = (DropDownList)e.Row.FindControl("cmbWeb") as DropDownList;
                TextBox txtinipost = (TextBox)e.Row.FindControl("txtWebValue") as TextBox;
                if (lblevpostid.Text == "82")
                {
                    txtinipost.Visible = false;
                    cmbcompost.Items.Add("Disable");
                    cmbcompost.Items.Add("Enable");
                    cmbcompost.DataBind();
                }


                if (cmbBranches.SelectedIndex != 0)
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
                    if (lblevpostid.Text == "82")
                    {
                        bmode = ObjSel.GetIniSettingValue(BranchAlias, lblevpostid.Text);
                        cmbcompost.SelectedIndex = int.Parse(bmode);
                    }

                }

            }
        }

        /// <summary>
        /// Saves Portal row 82 as the drop-down position. It then stores the HTML-encoded schema
        /// name in the browser's localStorage under Initialbranch. That script has its own key, so
        /// it runs together with the alert.
        /// </summary>
        protected void grdweb_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "UpdateWeb")
            {
                int idIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow rowIndex = grdweb.Rows[idIndex];
                string Lid = (rowIndex.FindControl("lblWebId") as Label).Text;
                string LWeb = (rowIndex.FindControl("txtWebValue") as TextBox).Text;
                DropDownList CmbShow = (rowIndex.FindControl("cmbWeb") as DropDownList);

                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    if (Lid.ToString() == "82")
                    {
                        string Comquery3 = "Update {0}.weborderinginisetting set IniValue = @IniValue where id =82";
                        string Final3 = string.Format(Comquery3, Cmb_BranchName);
                        MySqlParameter[] parameters3 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@IniValue", CmbShow.SelectedIndex),
                          
                        };
                        iWebUpdate = ObjMain.ExecuteQuery(Final3, parameters3);
                    }
                    string initialBranch = Server.HtmlEncode(Cmb_BranchName);
                    string script = "localStorage.setItem('Initialbranch', '" + initialBranch + "');";
                    ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", script, true);
                }

                // iWebUpdate stays 0 while the placeholder is selected, so the failure alert shows
                // then.
                if (iWebUpdate > 0)
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('WebPortal Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                }
            }
        }
        /// <summary>
        /// Rebuilds PriceFlag from scratch. Truncate_priceflag empties it first, so INS_PriceFlage
        /// finds no rows and inserts one row per inventory item with all four flags "0". The alert
        /// is registered without checking row counts.
        /// </summary>
        protected void btnPriceflagcreate_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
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
            // Order matters: emptying first routes INS_PriceFlage into its insert-everything case.
            Truncate_priceflag();
            INS_PriceFlage(BranchAlias);
            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Priceflag created Successfully Updated ');location.href='LayoutSetting.aspx'", true);

        }
        /// <summary>
        /// Fills in PriceFlag without emptying it. INS_PriceFlage_Fix adds missing items and
        /// refreshes barcodes depending on the row counts.
        /// </summary>
        protected void btnPriceflagFix_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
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
            INS_PriceFlage_Fix(BranchAlias);

        }
        /// <summary>
        /// Compares the row totals of PriceFlag and Inventory. With no PriceFlag rows, every
        /// inventory item is inserted with flags "0". With fewer rows, each inventory id is checked
        /// and only missing ones are inserted. With as many or more rows, nothing is done. For
        /// example, 5 items and 3 PriceFlag rows give 5 lookups and 2 inserts.
        /// </summary>
        public void INS_PriceFlage(string sdb)
        {
            string inventoryid = string.Empty;
            string barcode = string.Empty;
            string Comquery = "select * from {0}.PriceFlag;";
            string FinalQry = string.Format(Comquery, sdb);
            DtPriceFlag = ObjMain.GetData_DT(FinalQry);

            string Comquery1 = "select * from {0}.Inventory; ";
            string FinalQry1 = string.Format(Comquery1, sdb);
            DtinventoryCnt = ObjMain.GetData_DT(FinalQry1);
            if (DtPriceFlag.Rows.Count == 0)
            {
                string Comquery2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string FinalQry2 = string.Format(Comquery2, sdb);
                DtRead = ObjMain.GetData_DT(FinalQry2);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow SRow = DtRead.Rows[i];
                    inventoryid = SRow["Inventoryid"].ToString();
                    barcode = SRow["BarCode"].ToString();
                    string Comquery3 = " insert into {0}.PriceFlag (Inventoryid,Barcode,Price_Flag,Price2_Flag,Price3_Flag,Price4_Flag) values  (@Inventoryid,@Barcode,@Price_Flag,@Price2_Flag,@Price3_Flag,@Price4_Flag);";
                    string FinalQry3 = string.Format(Comquery3, sdb);
                    MySqlParameter[] invparameters3 = new MySqlParameter[]
                    { 
                        new MySqlParameter("@Inventoryid", inventoryid),
                        new MySqlParameter("@Barcode", barcode),
                        new MySqlParameter("@Price_Flag", "0"),

                        new MySqlParameter("@Price2_Flag", "0"),
                        new MySqlParameter("@Price3_Flag", "0"),
                        new MySqlParameter("@Price4_Flag", "0") 

                    };
                    Q = ObjMain.ExecuteQuery(FinalQry3, invparameters3);
                }
            }
            else if (DtPriceFlag.Rows.Count < DtinventoryCnt.Rows.Count)
            {
                string Id = string.Empty;
                string Comquery2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string FinalQry2 = string.Format(Comquery2, sdb);
                DtRead = ObjMain.GetData_DT(FinalQry2);
                for (int j = 0; j < DtRead.Rows.Count; j++)
                {
                    DataRow SRow = DtRead.Rows[j];
                    inventoryid = SRow["Inventoryid"].ToString();
                    barcode = SRow["BarCode"].ToString();
                    string Comquery4 = "select Inventoryid from {0}.PriceFlag where  Inventoryid=@Inventoryid ; ";
                    string FinalQry4 = string.Format(Comquery4, sdb);
                    MySqlParameter[] invparameters4 = new MySqlParameter[]
                    { 
                         new MySqlParameter("@Inventoryid", inventoryid)
                    };
                    // An empty string from NewExecuteScalar is read as no PriceFlag row for this
                    // inventory id.
                    Id = ObjMain.NewExecuteScalar(FinalQry4, invparameters4);
                    if (Id != "")
                    {
                    }
                    else
                    {
                        string Comquery3 = " insert into {0}.PriceFlag (Inventoryid,Barcode,Price_Flag,Price2_Flag,Price3_Flag,Price4_Flag) values  (@Inventoryid,@Barcode,@Price_Flag,@Price2_Flag,@Price3_Flag,@Price4_Flag);";
                        string FinalQry3 = string.Format(Comquery3, sdb);
                        MySqlParameter[] invparameters3 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@Inventoryid", inventoryid),
                            new MySqlParameter("@Barcode", barcode),
                            new MySqlParameter("@Price_Flag", "0"),
                            new MySqlParameter("@Price2_Flag", "0"),
                            new MySqlParameter("@Price3_Flag", "0"),
                            new MySqlParameter("@Price4_Flag", "0") 
                        };
                        Q = ObjMain.ExecuteQuery(FinalQry3, invparameters3);
                    }
                }
            }
        }
        /// <summary>
        /// Resolves the schema itself from the drop-down or session rather than taking a parameter,
        /// then empties its PriceFlag table. Callers must pass the same schema to the insert step
        /// that follows.
        /// </summary>
        public void Truncate_priceflag()
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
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

            string Comquery3 = "truncate table  {0}.PriceFlag;";
            string FinalQry3 = string.Format(Comquery3, BranchAlias);
            Q = ObjMain.ExecuteNonQuery(FinalQry3);
        }
        /// <summary>
        /// Like INS_PriceFlage, but items already in PriceFlag get their barcode refreshed from
        /// Inventory. With equal counts, barcodes are refreshed and the success alert is
        /// registered. With fewer rows, missing items are inserted and existing barcodes refreshed,
        /// without an alert. With more PriceFlag rows than items, nothing happens.
        /// </summary>
        public void INS_PriceFlage_Fix(string sdb)
        {
            string inventoryid = string.Empty;
            string barcode = string.Empty;
            string Comquery = "select * from {0}.PriceFlag;";
            string FinalQry = string.Format(Comquery, sdb);
            DtPriceFlag = ObjMain.GetData_DT(FinalQry);

            string Comquery1 = "select * from {0}.Inventory; ";
            string FinalQry1 = string.Format(Comquery1, sdb);
            DtinventoryCnt = ObjMain.GetData_DT(FinalQry1);
            if (DtPriceFlag.Rows.Count == 0)
            {
                string Comquery2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string FinalQry2 = string.Format(Comquery2, sdb);
                DtRead = ObjMain.GetData_DT(FinalQry2);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow SRow = DtRead.Rows[i];
                    inventoryid = SRow["Inventoryid"].ToString();
                    barcode = SRow["BarCode"].ToString();
                    string Comquery3 = " insert into {0}.PriceFlag (Inventoryid,Barcode,Price_Flag,Price2_Flag,Price3_Flag,Price4_Flag) values  (@Inventoryid,@Barcode,@Price_Flag,@Price2_Flag,@Price3_Flag,@Price4_Flag);";
                    string FinalQry3 = string.Format(Comquery3, sdb);
                    MySqlParameter[] invparameters3 = new MySqlParameter[]
                    { 
                        new MySqlParameter("@Inventoryid", inventoryid),
                        new MySqlParameter("@Barcode", barcode),
                        new MySqlParameter("@Price_Flag", "0"),

                        new MySqlParameter("@Price2_Flag", "0"),
                        new MySqlParameter("@Price3_Flag", "0"),
                        new MySqlParameter("@Price4_Flag", "0") 

                    };
                    Q = ObjMain.ExecuteQuery(FinalQry3, invparameters3);
                }
            }
            else if (DtPriceFlag.Rows.Count < DtinventoryCnt.Rows.Count)
            {

                string Id = string.Empty;
                string Comquery2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string FinalQry2 = string.Format(Comquery2, sdb);
                DtRead = ObjMain.GetData_DT(FinalQry2);
                for (int j = 0; j < DtRead.Rows.Count; j++)
                {
                    DataRow SRow = DtRead.Rows[j];
                    inventoryid = SRow["Inventoryid"].ToString();
                    barcode = SRow["BarCode"].ToString();
                    string Comquery4 = "select Inventoryid from {0}.PriceFlag where  Inventoryid=@Inventoryid ; ";
                    string FinalQry4 = string.Format(Comquery4, sdb);
                    MySqlParameter[] invparameters4 = new MySqlParameter[]
                    { 
                         new MySqlParameter("@Inventoryid", inventoryid)
                    };
                    Id = ObjMain.NewExecuteScalar(FinalQry4, invparameters4);
                    if (Id != "")
                    {
                        string Comquery5 = "UPDATE {0}.PriceFlag SET Barcode=@Barcode Where Inventoryid=@Inventoryid ;";
                        string FinalQry5 = string.Format(Comquery5, sdb);
                        MySqlParameter[] parameters5 = new MySqlParameter[]
                        { 
                          new MySqlParameter("@Inventoryid", inventoryid),
                          new MySqlParameter("@Barcode", barcode)


                        };
                        Q = ObjMain.ExecuteQuery(FinalQry5, parameters5);
                    }
                    else
                    {
                        string Comquery3 = " insert into {0}.PriceFlag (Inventoryid,Barcode,Price_Flag,Price2_Flag,Price3_Flag,Price4_Flag) values  (@Inventoryid,@Barcode,@Price_Flag,@Price2_Flag,@Price3_Flag,@Price4_Flag);";
                        string FinalQry3 = string.Format(Comquery3, sdb);
                        MySqlParameter[] invparameters3 = new MySqlParameter[]
                        { 
                            new MySqlParameter("@Inventoryid", inventoryid),
                            new MySqlParameter("@Barcode", barcode),
                            new MySqlParameter("@Price_Flag", "0"),

                            new MySqlParameter("@Price2_Flag", "0"),
                            new MySqlParameter("@Price3_Flag", "0"),
                            new MySqlParameter("@Price4_Flag", "0") 

                        };
                        Q = ObjMain.ExecuteQuery(FinalQry3, invparameters3);
                    }
                }
            }
            else if (DtPriceFlag.Rows.Count == DtinventoryCnt.Rows.Count)
            {
                string Id = string.Empty;
                string Comquery2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string FinalQry2 = string.Format(Comquery2, sdb);
                DtRead = ObjMain.GetData_DT(FinalQry2);
                for (int j = 0; j < DtRead.Rows.Count; j++)
                {
                    DataRow SRow = DtRead.Rows[j];
                    inventoryid = SRow["Inventoryid"].ToString();
                    barcode = SRow["BarCode"].ToString();
                    string Comquery4 = "select Inventoryid from {0}.PriceFlag where  Inventoryid=@Inventoryid ; ";
                    string FinalQry4 = string.Format(Comquery4, sdb);
                    MySqlParameter[] invparameters4 = new MySqlParameter[]
                    { 
                         new MySqlParameter("@Inventoryid", inventoryid)
                    };
                    Id = ObjMain.NewExecuteScalar(FinalQry4, invparameters4);
                    if (Id != "")
                    {
                        string Comquery5 = "UPDATE {0}.PriceFlag SET Barcode=@Barcode Where Inventoryid=@Inventoryid ;";
                        string FinalQry5 = string.Format(Comquery5, sdb);
                        MySqlParameter[] parameters5 = new MySqlParameter[]
                        { 
                          new MySqlParameter("@Inventoryid", inventoryid),
                          new MySqlParameter("@Barcode", barcode)


                        };
                        Q = ObjMain.ExecuteQuery(FinalQry5, parameters5);
                    }

                    // Registered inside the loop, but registrations with the same type and key
                    // after the first are ignored, so the alert appears once.
                    ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Priceflag Fixes Successfully Updated ');location.href='LayoutSetting.aspx'", true);
                }


            }

        }

        /// <summary>
        /// Records the ICRM background image: module ICRMCOMPANYBG, ini row 84 on the ICRM page.
        /// SaveImagedetailstoS3's update path rebinds its control.
        /// </summary>
        protected void BtnICMSaveImageBackground_Click(object sender, EventArgs e)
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
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            SaveImagedetailstoS3(BranchAlias, "ICRMCOMPANYBG", 84, "ICRM");

        }
    }
}
