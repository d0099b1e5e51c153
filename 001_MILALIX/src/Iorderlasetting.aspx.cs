/*
 * Edits item timing schedules for one branch at a time, inside the database named by the branch
 * alias. It works on base rows in Baseschedule, per-item rows in timeschedule, per-item flags in
 * timescheduleFlag and inventory.outofstock. Page_Load picks an access path from session flags;
 * the multi-branch paths fill cmbBranches and call ActiveCall, which restores the user's saved
 * branch, copies page rights and the license flag into session and loads the grids. Handlers
 * re-derive BranchAlias on each postback, falling back to Session["Branch_HQ"] when cmbBranches is
 * hidden. The chosen item travels between postbacks in hidvalue, and INS_ScheduleFlag seeds the
 * flag rows that the checkbox updates change.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using Microsoft.Security.Application;
using CLS_PL;
using CLS_BL;
using System.Data;
using MySql.Data.MySqlClient;
using CLS_DL;
using System.Drawing;

namespace MILALIX
{
    public partial class Iorderlasetting : System.Web.UI.Page
    {
        /// <summary>
        /// ObjCloudMain serves most of the reads that fill grids or fetch inventory rows; ObjMain
        /// (below) runs the parameterized reads and every insert and update. Both receive fully
        /// built SQL text.
        /// </summary>
        private MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        private BL_SELECT ObjSel = new BL_SELECT();
        private CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        private CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        private CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        private CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        int K = 0; int L = 0; int S = 0; int Q = 0;
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Taken once, when the page object is built for the request. Curr_DateOnly is put in front
        /// of each time typed into the grids, so a cell holding 09:30 is sent as today's date in
        /// yyyy-MM-dd form, then a space, then 09:30.
        /// </summary>
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs NewExecuteScalar and NewGetData_DT with MySqlParameter arrays, plus
        /// ExecuteQuery and ExecuteNonQuery for writes. Its scalar results are handled as strings
        /// everywhere in this class.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        /// <summary>
        /// DT is shared scratch space. Page-rights lookups, LoadBranchesOnID, LoadBaseTiming,
        /// LoadTimingByInventoryId, the search handlers and LoadInventoryview all assign it, so
        /// anything read from DT must be used before the next of these calls.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        /// <summary>
        /// DtRead holds the inventory id and barcode rows walked by the generate, availability and
        /// flag-seeding loops; like DT, each of them overwrites it.
        /// </summary>
        DataTable DtRead = new DataTable();
        DataTable DtTimeRead = new DataTable();
        DataTable DtInventoryList = new DataTable();
        DataTable DtinventoryCnt = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();
        String UserId = String.Empty;
        String UserName = String.Empty;
        String PortalTypeId = String.Empty;
        String cd_Id = String.Empty;
        String Datapath = String.Empty;
        String cd_BranchAlias = String.Empty;
        String IsMultiBranch = String.Empty;
        String IsSuperAdmin = String.Empty;
        /// <summary>
        /// Filled from usermaster.ActiveValue by Page_Load and ActiveCall on a first load, and
        /// replaced by the dropdown handler in its HQ-name case. On every other request it keeps
        /// its initial empty value.
        /// </summary>
        String ActiveCallvalue = String.Empty;
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = String.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = String.Empty;
        string QueryCurr_Select = String.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_IorderlaSetting = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        /// <summary>
        /// Cmb_BranchName is the database prefix resolved from the dropdown's full-name text
        /// through GetBranchRealValue; BranchFullName is the displayed text itself.
        /// </summary>
        string Cmb_BranchName = string.Empty;
        String HQ = string.Empty;
        string Cm_id = String.Empty;
        String ISHQ = String.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        /// <summary>
        /// BranchAlias is formatted into {0} of every schedule and inventory query. Handlers set it
        /// first: from Session["Branch_HQ"] when cmbBranches is hidden, otherwise from the dropdown
        /// choice.
        /// </summary>
        string BranchAlias = string.Empty;
        String sActive = string.Empty;
        String ReadHQ = String.Empty;
        /// <summary>
        /// Runs on every request. The first matching access region is chosen from the session's
        /// IsSuperAdmin, IsMultiBranch and PortalTypeId values. Only the sub-portal region repeats
        /// its rights check on postbacks; the others do their work on the first load alone.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to every page-rights lookup in this class, together with the user id
            // and, in the branch-aware lookups, a branch id.
            PID = "38";
            // Item-level controls stay hidden on the first load. LoadTimingByInventoryId,
            // LoadPOSKIOSKNotAvailable and OnSelectedIndexChanged show them once an item is
            // chosen.
            if (!IsPostBack)
            {
                    lblSInvetoryName.Visible = false;
                    lblSInvetoryDesc.Visible = false;
                    chkCommonUpdate.Visible = false;
                    lblCommonUpateText.Visible = false;
                    chkNotAvilable.Visible = false;
                    lblNotAvilable.Visible = false;
                    chkOutofStock.Visible = false;
                    lblOutofStock.Visible = false;
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect with one argument ends the current request, so nothing below runs
            // for a session without UserName.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            #region SPXAdmin-Access
            // Every condition here calls ToString on Session["PortalTypeId"], so that entry has to
            // exist; Convert.ToBoolean treats a missing IsSuperAdmin or IsMultiBranch entry as
            // false. The conditions are tested in order, so a super admin with IsMultiBranch set
            // takes this path and not the multi-branch one below.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    // The dropdown is filled first because ActiveCall selects its restored branch
                    // by finding that branch's text among the cmbBranches items.
                    LoadBranchesOnID();
                    // The saved branch is read here, and ActiveCall reads it again and overwrites
                    // ActiveCallvalue with its own result.
                    string bactive = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(bactive);
                    if (ActiveCallvalue != " " || ActiveCallvalue!= "Select Branch")
                    {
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
                // Super admins without multi-branch get no restore and no rights lookup in
                // Page_Load. On the first load the dropdown text is the Select Branch placeholder;
                // afterwards it is whatever item was posted back.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            #endregion SPXAdmin-Access

            #region Multibranch-Access
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // Same fill-then-restore order as the super-admin path, done only on the first
                    // load; later requests keep the dropdown's posted state.
                    LoadBranchesOnID();
                    ActiveCall();
                }
            }
            #endregion Multibranch-Access

            #region SubPortal_Controller
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // A hidden cmbBranches is what the handlers test with !cmbBranches.Visible before
                // using Session["Branch_HQ"] as the database prefix instead of a dropdown choice.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                //HQ branch Full Name 
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                /*-------page rights--------*/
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
                // A license flag of N or a page access of N ends the request with a redirect; any
                // other value, including an empty one, lets the page load.
                if ((Session["L_IorderlaSetting"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Missing download rights only produce a warning, and only on the first
                        // load. Response.Write emits the script ahead of the page markup.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
            #endregion SubPortal_controller
        }

        /// <summary>
        /// Keeps only text that parses as a 64-bit integer, because callers splice the result
        /// straight into SQL text. "42" stays "42" and " 42" becomes "42", since TryParse allows
        /// surrounding spaces. "", "abc" or a number beyond long's range all become "0", which
        /// matches no row unless an inventory id of 0 exists.
        /// </summary>
        private string ToInventoryId(string value)
        {
            long id;
            return long.TryParse(value, out id) ? id.ToString() : "0";
        }

        /// <summary>
        /// Restores the user's saved branch and loads the page for it, in this order: saved alias,
        /// fallback alias, dropdown selection, page rights, license flag, grid loads. cmbBranches
        /// must already be filled, because an item is selected by text and SelectedItem is read
        /// afterwards; FindByText returns null when the text is not among the items.
        /// </summary>
        public void ActiveCall()
        {
            string Aval = "select ActiveValue from portaldb.usermaster  where Userid={0} ; ";
            string Aval1 = string.Format(Aval, Session["UserId"].ToString());
            ActiveCallvalue = ObjMain.ExecuteScalar(Aval1);
            // An empty ActiveValue means no branch has been saved yet. The company's IsHQ value
            // then picks the source of the default alias: 1 uses GetHQ, 0 uses GETBrachAlias8, and
            // any other value leaves the alias empty.
            if (ActiveCallvalue == "")
            {
                if (ActiveCallvalue == "")
                {
                    string HQSTATUS = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"]?.ToString() + " ;";
                    string ISHQ = Convert.ToString(ObjMain.ExecuteScalar(HQSTATUS));
                    if (ISHQ == "1")
                    {
                        ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                    }
                    else if (ISHQ == "0")
                    {
                        ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                    }
                }
            }
            cd_BranchAlias = ActiveCallvalue;                
                // When GetBranchFullNameByBranchName returns the text HQ, the item with that text
                // is selected and Session["Branch_HQ"] becomes the database prefix. Branchidval
                // stays empty in that case.
                ReadHQ= ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(),cd_BranchAlias);
                if(ReadHQ== "HQ")
                {
                   cmbBranches.Items.FindByText(ReadHQ).Selected = true;
                   Cmb_BranchName = Session["Branch_HQ"].ToString();
                }
                else
                {
                  // For other branches the alias is turned into the list's full name for
                  // selection, then back into the database prefix through GetBranchRealValue, and
                  // the branch id is looked up for the rights query.
                  Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                  Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                  cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                 Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
                }

            // Rights are read for the restored branch id, or for Session["Fistbranch"] when no id
            // was found, as in the HQ case above.
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }
            // The four rights flags are copied to session so that later postbacks and handlers
            // test Session values; these fields are reset on every request.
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
            // The license is tied to the selected branch. Its companydetails id leads to the
            // portal type in invoicedetails, and that portal type's license row carries the
            // IORDERLAPRODUCTTIMING flag. If no license row comes back, the session keeps the flag
            // from an earlier request.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                if (DtLicense.Rows.Count > 0)
                {
                    L_IorderlaSetting = DtLicense.Rows[0]["IORDERLAPRODUCTTIMING"].ToString();
                    Session["L_IorderlaSetting"] = L_IorderlaSetting;
                }
           
            // Without the timing license or page access, only the HQ entry may continue, and it
            // loads with Session["Branch_HQ"] as prefix. Any other selected branch is redirected
            // to DeniedPage.aspx.
            if ((Session["L_IorderlaSetting"] == null || Session["L_IorderlaSetting"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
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
                    // Both loading outcomes use the same order: base schedule, inventory list,
                    // flag seeding, then the per-item grid is emptied until an item is picked.
                    LoadBaseTiming(BranchAlias);
                    LoadInventoryview();
                    INS_ScheduleFlag(BranchAlias);
                    grdTimingbyid.DataSource = null;
                    grdTimingbyid.DataBind();
                    grdTimingbyid.EmptyDataText = "Select the InventoryName To Fetch Data !";
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // With license and rights in place, the Cmb_BranchName set above serves as the
                // database prefix. LoadInventoryview resolves its own prefix from the dropdown
                // text.
                LoadBaseTiming(Cmb_BranchName);
                LoadInventoryview();
                INS_ScheduleFlag(Cmb_BranchName);
                grdTimingbyid.DataSource = null;
                grdTimingbyid.DataBind();
                grdTimingbyid.EmptyDataText = "Select the InventoryName To Fetch Data !";
            }
        }
        /// <summary>
        /// Binds branches from GetBranchOnLoginValues8, showing branchfullname and posting
        /// Branchid. The Select Branch placeholder is inserted at index 0 after binding, so it is
        /// the default choice and real branches start at index 1. With no rows the dropdown is left
        /// as it was.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(),Session["UserId"].ToString(), Session["CM_ID"].ToString());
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
        /// Same binding and placeholder as LoadBranchName, fed by GetBranchOnSuperAdmin8 instead.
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
        /// Saves the given alias as the user's usermaster.ActiveValue, which ActiveCall reads to
        /// restore the branch on a later first load. The parameter hides the field of the same
        /// name, so the field is not changed. Because of the as-string test, a UserId held in
        /// session as any other type counts as missing and redirects to Login.aspx.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!String.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // The alias is escaped and quoted; the user id from session goes in unquoted.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' where Userid=" + Useridvalue + "";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Builds one query over the HQ database's branches for the ids from GetBranchIDList,
        /// always including branch id 1. For ids 4 and 7, the first row opens the statement with in
        /// (1 , 4 and the second appends ,7, so the closing parenthesis gives in (1 , 4 ,7 ). The
        /// ids go in exactly as returned.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow RDB = DT.Rows[i];
                RBranchid = RDB["Branchid"].ToString();
                if (builder.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    builder.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // The first id opens the statement and is also kept in the Branchid field;
                    // each later id gets a leading comma.
                    Branchid = RBranchid;
                    builder.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                }
            }
            builder.Append(")");
            Dt2 = ObjCloudMain.GetData_DT(builder.ToString());
            if (Dt2.Rows.Count > 0)
            {
                // The dropdown shows branchfullname and posts Branchid, with the Select Branch
                // placeholder inserted at index 0 after binding.
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        #region branch Events
        /// <summary>
        /// Handles a new dropdown choice. Index 0 is the placeholder, and choosing it reloads the
        /// page from scratch so Page_Load restores the saved branch. Otherwise, rights for the
        /// chosen branch go to session, the license flag is refreshed, the grids are reloaded when
        /// write access allows, and the chosen branch is saved as ActiveValue.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("Iorderlasetting.aspx");
            }
            else
            {
                // The posted Branchid selects the rights row for this branch; HtmlEncode leaves a
                // plain numeric id unchanged.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Encoder.HtmlEncode(cmbBranches.SelectedItem.Value));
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
                // On a postback Page_Load never sets ActiveCallvalue, so it still holds the value
                // this handler sees at this point. A non-empty result moves the user to the first
                // branch from GetFirstBranch7 and saves it, skipping the license lookup.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' and branchID=1;");
                if (ISHQ != "")
                {                   
                        ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                        UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // The companydetails lookup pairs the posted branch id with the resolved
                    // prefix, then leads to the license row the same way as in ActiveCall.
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + Encoder.HtmlEncode(cmbBranches.SelectedItem.Value) + " and cd_branchalias='" + MySqlHelper.EscapeString(Cmb_BranchName ?? "") + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                // On the HQ-name path DtLicense is still the empty table created with the page, so
                // the session flag from an earlier request is reused.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_IorderlaSetting = DtLicense.Rows[0]["IORDERLAPRODUCTTIMING"].ToString();
                    Session["L_IorderlaSetting"] = L_IorderlaSetting;
                }
                // A missing license or page right lets only the HQ entry through, and even then
                // nothing is reloaded; any other branch is sent to DeniedPage.aspx.
                if ((Session["L_IorderlaSetting"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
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
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }
                else
                {
                    // Users without write access keep the grids already rendered but lose both
                    // generate buttons. Users with write access get flag seeding, the inventory
                    // list and the base schedule for the new branch, and both buttons are switched
                    // back on.
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        btnGeneratebyinventoryid.Enabled = false;
                        btnGenerateIorderlaTiming.Enabled = false;
                    }

                    else
                    {
                        // Flags are seeded before the lists load, so every item in this branch has
                        // a flag row before its checkboxes can be changed.
                        INS_ScheduleFlag(Cmb_BranchName);
                        LoadInventoryview();
                        btnGeneratebyinventoryid.Enabled = true;
                        btnGenerateIorderlaTiming.Enabled = true;
                        LoadBaseTiming(Cmb_BranchName);
                    }
                }
            }

            // Runs after every path that does not redirect, so the ActiveValue left after this
            // handler is Cmb_BranchName as it stands here.
            UPDATEBRANCH(Cmb_BranchName);
        }
        #endregion

        /// <summary>
        /// Binds every Baseschedule row of the given database to grdTiming. The name is formatted
        /// in as a prefix, so it has to be a valid database name. Overwrites DT.
        /// </summary>
        public void LoadBaseTiming(string Branchname)
        {
            string TxtQuery = "select * from  {0}.Baseschedule;";
            string Txt1 = string.Format(TxtQuery, Branchname);
            DT = ObjCloudMain.GetData_DT(Txt1);
            grdTiming.DataSource = DT;
            grdTiming.DataBind();
        }
        /// <summary>
        /// Fills the item panel for one inventory id: the two flag checkboxes from
        /// timescheduleFlag, the item's schedule rows in grdTimingbyid, and the out-of-stock box
        /// via LoadPOSKIOSKNotAvailable. The id is bound as a parameter; the database prefix is
        /// formatted in.
        /// </summary>
        public void LoadTimingByInventoryId(string Branchname,string inventoryid)
        {
            chkCommonUpdate.Visible = true;
            lblCommonUpateText.Visible = true;
            string InventoryId = "select IsCommonUpdate from  {0}.timescheduleFlag where inventoryid=@inventoryid;";
            string Invetoryid1 = string.Format(InventoryId, Branchname);
            MySqlParameter[] p = { new MySqlParameter("@inventoryid", inventoryid) };
            string CommonUpdate = ObjMain.NewExecuteScalar(Invetoryid1,p);
            // Only the exact text 0 clears the box; any other returned value checks it. The same
            // rule applies to the not-available flag below.
            if (CommonUpdate.Equals("0"))
            {
                chkCommonUpdate.Checked = false;
            }
            else
            {
                chkCommonUpdate.Checked = true;
            }

            chkNotAvilable.Visible = true;
              lblNotAvilable.Visible = true;
            string Avail = "select IsNotAvailable from  {0}.timescheduleFlag where inventoryid=@inventoryid;";
            string Avail1 = string.Format(Avail, Branchname);
            MySqlParameter[] paramavail = { new MySqlParameter("@inventoryid", inventoryid) };
            string NotAvailable = ObjMain.NewExecuteScalar(Avail1,paramavail);
            if (NotAvailable.Equals("0"))
            {
                chkNotAvilable.Checked = false;
            }
            else
            {
                chkNotAvilable.Checked = true;
            }
           
            // Rows inserted by btnGenerateIorderlaTiming show up here. The per-item updates later
            // read the id, Days and inventoryid labels of these grid rows to find their targets.
            string TxtQuery  = "select * from  {0}.timeschedule where inventoryid=@inventoryid;";
            string Txt1 = string.Format(TxtQuery, Branchname);
            MySqlParameter[] p2 = { new MySqlParameter("@inventoryid", inventoryid) };
            DT=ObjMain.NewGetData_DT(Txt1, p2);
            grdTimingbyid.DataSource = DT;
            grdTimingbyid.DataBind();
            LoadPOSKIOSKNotAvailable(Branchname, inventoryid);
        }
        /// <summary>
        /// Shows the item's inventory.outofstock value in chkOutofStock; as with the flags, only
        /// the text 0 leaves it unchecked.
        /// </summary>
        public void LoadPOSKIOSKNotAvailable(string Branchname,string inventoryid)
        {
            chkOutofStock.Visible = true;
            lblOutofStock.Visible = true;
            string query = "select outofstock from {0}.inventory where inventoryid = @inventoryid";
            string query2 = string.Format(query, Branchname);
            MySqlParameter[] p = { new MySqlParameter("@inventoryid",inventoryid) };
            string outofstock = ObjMain.NewExecuteScalar(query2,p);
            if(outofstock.Equals("0"))
            {
                chkOutofStock.Checked = false;
            }
            else
            {
                chkOutofStock.Checked = true;
            }
        }
        /// <summary>
        /// Works in two phases. First, the checked rows of grdTiming are written to Baseschedule.
        /// Then every inventory item is matched against every Baseschedule row: an existing
        /// timeschedule row for that day is refreshed from the base only while the item's
        /// IsCommonUpdate is 0, and a missing row is inserted with all six base times. With 3 items
        /// and 2 base rows, the inner body runs 6 times.
        /// </summary>
        protected void btnGenerateIorderlaTiming_Click(object sender, EventArgs e)
        {
            // When cmbBranches is hidden, as Page_Load does in its sub-portal path,
            // Session["Branch_HQ"] is the database prefix.
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            foreach (GridViewRow di in grdTiming.Rows)
            {
                CheckBox chk = (di.FindControl("chkSelect") as CheckBox);
                // Only checked rows are saved; edits in unchecked rows are lost when the page
                // reloads at the end.
                if (chk.Checked)
                {
                    Label lblid = (di.FindControl("lblid") as Label);
                    Label lblDays = (di.FindControl("lblDays") as Label);
                    TextBox txtT1_StTm = (TextBox)di.FindControl("txtT1_StTm");
                    TextBox txtT1_EndTm = (TextBox)di.FindControl("txtT1_EndTm");
                    TextBox txtT2_EndTm = (TextBox)di.FindControl("txtT2_EndTm");
                    string stdate = txtT1_StTm.Text;
                    // An empty box becomes a null parameter instead of a date-prefixed string; a
                    // box holding 09:30 is sent as today's date, a space and 09:30. T2 start and
                    // the T3 times are not edited in this grid.
                    string starttime = stdate == "" ? null : Curr_DateOnly + " " + stdate;
                    string etdate = txtT1_EndTm.Text;
                    string endtime = etdate == "" ? null : Curr_DateOnly + " " + etdate;
                    string t2etdate = txtT2_EndTm.Text;
                    string t2endtime = t2etdate == "" ? null : Curr_DateOnly + " " + t2etdate;
                    string delampmforbase= "Update  {0}.Baseschedule set T1_StTm=@T1_StTm, T1_EndTm=@T1_EndTm ," +
                                "T2_EndTm=@T2_EndTm where id=@id AND Days=@Days; ";
                    string insbase = string.Format(delampmforbase, BranchAlias);
                    MySqlParameter[] InsbaseParams = { new MySqlParameter("@T1_StTm", starttime),
                                new MySqlParameter("@T1_EndTm", endtime),
                                new MySqlParameter("@T2_EndTm", t2endtime),
                                  new MySqlParameter("@id",lblid.Text),
                                  new MySqlParameter("@Days",lblDays.Text)};
                    // Each Baseschedule row is matched by both the hidden id label and the Days
                    // label of its grid row.
                    K = ObjMain.ExecuteQuery(insbase, InsbaseParams);
                }
            }
                string InventoryIdval = string.Empty;
                string BarcodeVall = string.Empty;
            string ReadBarcode = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
            string QRead = string.Format(ReadBarcode, BranchAlias);
            // Items are walked in inventory id order. Baseschedule is read again for each item,
            // after the first phase has already stored its edits.
            DtRead = ObjCloudMain.GetData_DT(QRead);
            for (int rw = 0; rw < DtRead.Rows.Count; rw++)
            {
                DataRow dr = DtRead.Rows[rw];
                InventoryIdval = dr["Inventoryid"].ToString();
                BarcodeVall = dr["BarCode"].ToString();
                string Timebase = "select * from  {0}.Baseschedule;";
                string Timebase1 = string.Format(Timebase, BranchAlias);
                DtTimeRead = ObjCloudMain.GetData_DT(Timebase1);
                for (int twe = 0; twe < DtTimeRead.Rows.Count; twe++)
                {
                    DataRow RD = DtTimeRead.Rows[twe];
                    string Days = RD["Days"].ToString();
                    string T1_StTm = RD["T1_StTm"].ToString();
                    string T1_EndTm = RD["T1_EndTm"].ToString();
                    string T2_StTm = RD["T2_StTm"].ToString();
                    string T2_EndTm = RD["T2_EndTm"].ToString();
                    string T3_StTm = RD["T3_StTm"].ToString();
                    string T3_EndTm = RD["T3_EndTm"].ToString();
                    string DayQuery = "select Barcode from   {0}.timeschedule  where Days=@Days and Inventoryid=@Inventoryid ; ";
                    string DayQuery1 = string.Format(DayQuery, BranchAlias);
                    MySqlParameter[] ParaTimeCheck = { new MySqlParameter("@Days", Days), new MySqlParameter("@Inventoryid", InventoryIdval) };
                    // A non-empty Barcode result means a row already exists for this day and item.
                    string CountAvail = ObjMain.NewExecuteScalar(DayQuery1, ParaTimeCheck);
                    if (CountAvail != "")
                    {
                        string CheckFlag = "select IsCommonUpdate from {0}.timescheduleFlag where Inventoryid={1} ; ";
                        string CheckFlg = string.Format(CheckFlag, BranchAlias, InventoryIdval);
                        string flg = string.Empty;
                        flg = ObjMain.ExecuteScalar(CheckFlg);
                        // Items whose flag is anything but 0 keep their own times. For an existing
                        // row, only T1 start, T1 end and T2 end are copied from the base. A NULL
                        // base time arrives as an empty string, since DBNull converts to one, and
                        // NULLIF turns it back into NULL.
                        if (flg.Equals("0"))
                        {
                            string delampmforbase = "Update {0}.timeschedule  set  T1_StTm=NULLIF(@T1_StTm,''),T1_EndTm=NULLIF(@T1_EndTm,''),T2_EndTm=NULLIF(@T2_EndTm,'')  where Days=@Days and Inventoryid=@Inventoryid; ";
                            string insbase = string.Format(delampmforbase, BranchAlias);
                            MySqlParameter[] InsbaseParams = { new MySqlParameter("@T1_StTm", T1_StTm),
                                                 new MySqlParameter("@T1_EndTm", T1_EndTm),
                                                  new MySqlParameter("@T2_EndTm", T2_EndTm),
                                                   new MySqlParameter("@Days", Days),
                                                   new MySqlParameter("@Inventoryid", InventoryIdval)};
                            K = ObjMain.ExecuteQuery(insbase, InsbaseParams);
                        }
                    }
                    else
                    {
                        // A missing day row receives all six base times, with the same NULLIF
                        // handling of empty values, plus the item's barcode.
                        string insbase = "insert into {0}.timeschedule (Days,Days_Visibility,T1_StTm,T1_EndTm,T2_StTm,T2_EndTm,T3_StTm,T3_EndTm,Inventoryid,Barcode) " +
                                       " values(@Days,Days_Visibility,NULLIF(@T1_StTm,''),NULLIF(@T1_EndTm,''),NULLIF(@T2_StTm,''),NULLIF(@T2_EndTm,''),NULLIF(@T3_StTm,''),NULLIF(@T3_EndTm,''),@Inventoryid,@Barcode); ";
                        string insbase1 = string.Format(insbase, BranchAlias);
                        MySqlParameter[] InsTimebase = { new MySqlParameter("@Days", Days), new MySqlParameter("@Days_Visibility", "1"),
                                new MySqlParameter("@T1_StTm", T1_StTm),
                                new MySqlParameter("@T1_EndTm", T1_EndTm),
                                new MySqlParameter("@T2_StTm", T2_StTm),
                                new MySqlParameter("@T2_EndTm", T2_EndTm),
                                new MySqlParameter("@T3_StTm", T3_StTm),
                                new MySqlParameter("@T3_EndTm", T3_EndTm),
                                  new MySqlParameter("@Inventoryid",InventoryIdval),
                                  new MySqlParameter("@Barcode",BarcodeVall)  };
                        K = ObjMain.ExecuteQuery(insbase1, InsTimebase);
                    }
                }
            }
            // The alert runs first; then setting location.href reloads the page with a plain
            // request, so the grids show the stored values.
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('Timing Generated  Successfully ');location.href='Iorderlasetting.aspx'", true);
        }
        protected void btnGeneratebyinventoryid_Click(object sender, EventArgs e)
        {
            LoadTiming_Byid();
        }

        /// <summary>
        /// Saves the checked rows of grdTimingbyid for the item whose id is in hidvalue. The
        /// inventory lookup acts as a gate: when the id matches no inventory row, the loop body
        /// never runs, and nothing is saved or announced. Each update matches the row's id, Days
        /// and inventoryid labels, then the item grid is rebuilt.
        /// </summary>
        public void LoadTiming_Byid()
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            string InventoryIdval = string.Empty;
            string BarcodeVall = string.Empty;
            string ReadBarcode = "select Inventoryid,Barcode from {0}.inventory where Inventoryid={1} ; ";
            // hidvalue carries the item chosen in grdInventoryView; ToInventoryId keeps it numeric
            // before it goes into the SQL text.
            string QRead = string.Format(ReadBarcode, BranchAlias, ToInventoryId(hidvalue.Value));
            DtRead = ObjCloudMain.GetData_DT(QRead);
            for (int rw = 0; rw < DtRead.Rows.Count; rw++)
            {
                DataRow dr = DtRead.Rows[rw];
                InventoryIdval = dr["Inventoryid"].ToString();
                BarcodeVall = dr["BarCode"].ToString();
                // For the matching item, every checked row of the per-item grid is written, each
                // with its own labels.
                foreach (GridViewRow di in grdTimingbyid.Rows)
                {
                    CheckBox chk = (di.FindControl("chkSelect") as CheckBox);
                    if (chk.Checked)
                    {
                        Label lblid = (di.FindControl("lblid") as Label);
                        Label lblDays = (di.FindControl("lblDays") as Label);
                        Label lblinventoryid = (di.FindControl("lblInventoryid") as Label);
                        TextBox txtT1_StTm = (TextBox)di.FindControl("txtT1_StTm");
                        TextBox txtT1_EndTm = (TextBox)di.FindControl("txtT1_EndTm");
                        TextBox txtT2_EndTm = (TextBox)di.FindControl("txtT2_EndTm");
                        string stdate = txtT1_StTm.Text;
                        string starttime = stdate == "" ? null : Curr_DateOnly + " " + stdate;
                        string etdate = txtT1_EndTm.Text;
                        string endtime = etdate == "" ? null : Curr_DateOnly + " " + etdate;
                        string t2etdate = txtT2_EndTm.Text;
                        string t2endtime = t2etdate == "" ? null : Curr_DateOnly + " " + t2etdate;
                        // Uses the same time conversion as the base save: empty boxes become null,
                        // others get today's date in front.
                        string delampmforbase = "Update  {0}.timeschedule set T1_StTm=@T1_StTm, T1_EndTm=@T1_EndTm,T2_EndTm=@T2_EndTm  where id=@id AND Days=@Days and  inventoryid=@inventoryid ;";
                        string insbase = string.Format(delampmforbase, BranchAlias);
                        MySqlParameter[] InsbaseParams = { new MySqlParameter("@T1_StTm", starttime),
                            new MySqlParameter("@T1_EndTm", endtime),
                            new MySqlParameter("@T2_EndTm", t2endtime),
                              new MySqlParameter("@id",lblid.Text),
                              new MySqlParameter("@Days",lblDays.Text),
                              new MySqlParameter("@inventoryid", lblinventoryid.Text)};
                        K = ObjMain.ExecuteQuery(insbase, InsbaseParams);
                    }
                }
                // Rebuilding grdTimingbyid and the flag boxes from the database makes the shown
                // values the stored ones.
                LoadTimingByInventoryId(BranchAlias, hidvalue.Value);
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('Timing Generated  Successfully ');", true);
            }
        }
        protected void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
                // Registers a startup call to ShowModalInventoryList, which the browser runs once
                // the page from this postback loads.
                ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowModalInventoryList();", true);
        }
        protected void grdInventoryView_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Select")
            {
                int index = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = grdInventoryView.Rows[index];
                string Code = (row.FindControl("lblBarCode") as Label).Text.ToString().Trim();
            }
        }
        /// <summary>
        /// Reads the selected row of grdInventoryView. It resolves the database prefix, turns the
        /// row's barcode into an inventory id, stores that id in hidvalue for every later item
        /// handler, and loads the item's schedule, flags, name and description.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                // The HQ entry is mapped through GetBranchDBNamebyFullName and other entries
                // through GetBranchRealValue; both give the database prefix.
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            // The selected row's lblBarCode text is the lookup key; it is trimmed and escaped
            // before being quoted into the SQL text.
            string Code= (grdInventoryView.SelectedRow.FindControl("lblBarCode") as Label).Text;
            string query = " select inventoryid from {0}.inventory where barcode='{1}' ";
            string query2 = string.Format(query, BranchAlias, MySqlHelper.EscapeString(Code.ToString().Trim()));
            string Inventory_id =  ObjCloudMain.ExecuteScalar(query2);
            // hidvalue keeps the id across postbacks, since the fields of this page are rebuilt on
            // each request.
            hidvalue.Value = Inventory_id;
            LoadTimingByInventoryId(BranchAlias,Inventory_id);
            string sLastname = " select inventoryName from {0}.inventory where inventoryid={1} ";
            // Name and description are fetched by the numeric id, passed through ToInventoryId
            // because it is spliced into the SQL.
            string sLastname2 = string.Format(sLastname, BranchAlias, ToInventoryId(hidvalue.Value));
            string InvName = ObjCloudMain.ExecuteScalar(sLastname2);
            string sLastname1 = " select Description from {0}.inventory where inventoryid={1} ";
            string sLastname3 = string.Format(sLastname1, BranchAlias, ToInventoryId(hidvalue.Value));
            string InvDesc = ObjCloudMain.ExecuteScalar(sLastname3);
            lblRInventoryName.Text = InvName;
            lblRInventoryDescription.Text = InvDesc;
            lblSInvetoryName.Visible = true;
            lblSInvetoryDesc.Visible = true;
        }
        protected void txtSearchVal_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills grdInventoryView according to the search mode chosen in cmbSearch. Indexes 0 to 6
        /// query here, 8 to 12 go to LoadGroupDetail with the matching group column, and any other
        /// index leaves the grid as it was. Each mode adds an active filter: a checked
        /// chkActiveonly keeps items whose active is not 0, and an unchecked one shows only items
        /// whose active is 0.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            string IsActivequery = string.Empty;
            txtSearchVal.CssClass = "form-control";
            // Both startup scripts are registered before the search runs, so the page scrolls to
            // the Inventoryx anchor and calls ShowModalInventoryList whichever branch is taken.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "hash", "location.hash = '#Inventoryx';", true);
            ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowModalInventoryList();", true);
            if (cmbBranches.Visible)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            if (cmbSearch.SelectedIndex == 0)
            {
                if (chkActiveonly.Checked)
                {
                    // Mode 0 has no other condition, so the active filter opens the WHERE clause;
                    // the later modes append it with AND.
                    IsActivequery = " where I.active <> 0";

                }
                else
                {
                    IsActivequery = " where I.active = 0";
                }

                string query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " + IsActivequery;
                string query2 = string.Format(query, BranchAlias);
                // Mode 0 has no search text to bind, so it uses the plain GetData_DT.
                DT = ObjMain.GetData_DT(query2);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 1)
            {
                if (chkActiveonly.Checked)
                {
                    IsActivequery = " and I.active <> 0";

                }
                else
                {
                    IsActivequery = " and I.active = 0";
                }

                // Mode 1 compares the inventory id with the search text, bound as a parameter.
                string query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where I.Inventoryid=@SearchText " + IsActivequery;
                string query2 = string.Format(query, BranchAlias);
                MySqlParameter[] p = { new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(query2, p);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                if (chkActiveonly.Checked)
                {
                    IsActivequery = " and I.active <> 0";

                }
                else
                {
                    IsActivequery = " and I.active = 0";
                }

                // Modes 2 to 4 match the text anywhere in the barcode, name or description;
                // searching ab finds xaby.
                string query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where " +
                               " I.barcode like CONCAT('%',@SearchText,'%')  " + IsActivequery;
                string query2 = string.Format(query, BranchAlias);
                MySqlParameter[] p = { new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(query2, p); 
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                if (chkActiveonly.Checked)
                {
                    IsActivequery = " and I.active <> 0";

                }
                else
                {
                    IsActivequery = " and I.active = 0";
                }

                string query = "select * from {0}.inventory as I join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where " +
                               " I.InventoryName like CONCAT('%',@SearchText,'%') " + IsActivequery;
                string query2 = string.Format(query, BranchAlias);
                MySqlParameter[] p = { new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(query2, p);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                if (chkActiveonly.Checked)
                {
                    IsActivequery = " and I.active <> 0";

                }
                else
                {
                    IsActivequery = " and I.active = 0";
                }

                string query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where " +
                               " I.Description like CONCAT('%',@SearchText,'%') " + IsActivequery;
                string query2 = string.Format(query, BranchAlias);
                MySqlParameter[] p = { new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(query2, p);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                if (chkActiveonly.Checked)
                {
                    IsActivequery = " and I.active <> 0";

                }
                else
                {
                    IsActivequery = " and I.active = 0";
                }
                // Mode 5 matches the text against any of the four price columns.
                string query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where " +
                               "(Price =@SearchText  OR price2 =@SearchText  OR price3 =@SearchText OR  price4 =@SearchText) " + IsActivequery;

                string query2 = string.Format(query, BranchAlias);
                MySqlParameter[] p = { new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(query2, p);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 6)
            {
                String ActivevarQry = string.Empty;
                if (chkActiveonly.Checked)
                {
                    ActivevarQry = " and I.active <> 0";

                }
                else
                {
                    ActivevarQry = " and I.active = 0";
                }

                // Mode 6 searches category names and adds OnHandICA, summed per item over its
                // inventorycostaverage rows. Rows (10, 2, 1) and (5, 0, 0) for pquantity,
                // CutQuantity and RetailQty give 7 + 5 = 12. The inner join leaves out items with
                // no cost-average row.
                string query = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I "+
                     " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid "+                
                     " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid where c.categoryname like CONCAT('%',@SearchText,'%')  " + 
                     ActivevarQry + "    group by I.inventoryid" ;

                string query2 = string.Format(query, BranchAlias);
                MySqlParameter[] p = { new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(query2, p);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            // This second chain begins a new if, so modes 0 to 6 pass through it without a match.
            if (cmbSearch.SelectedIndex == 8)
            {
                string Groupname = "group1";
                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string Groupname = "group2";
                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
            }
            else if (cmbSearch.SelectedIndex == 10)
            {

                string Groupname = "group3";

                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));

            }
            else if (cmbSearch.SelectedIndex == 11)
            {

                string Groupname = "group4";

                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));

            }
            else if (cmbSearch.SelectedIndex == 12)
            {
                string Groupname = "group5";
                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
            }
        }
        /// <summary>
        /// Searches one of the group1 to group5 columns, which is formatted in as the column name.
        /// It uses the same active filter, joins and OnHandICA sum as search mode 6, and binds the
        /// LIKE text from the trimmed txtSearchVal.
        /// </summary>
        public void LoadGroupDetail(string groupname, string SearchText)
        {
            if (cmbBranches.Visible)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            if (chkActiveonly.Checked)
            {
                sActive = " and I.active <> 0";

            }
            else
            {
                sActive = " and I.active = 0";
            }

                string query = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I " +
                               " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                               " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid where   I.{1} like CONCAT('%',@SearchText,'%')  " +
                               sActive + "    group by I.inventoryid";


            string query2 = string.Format(query, BranchAlias, groupname);
            MySqlParameter[] p = { new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim()) };
            DT = ObjMain.NewGetData_DT(query2, p);
            grdInventoryView.DataSource = DT;
            grdInventoryView.DataBind();
        }
        /// <summary>
        /// Lists up to 50000 active items in id order, joined to their category and cost-average
        /// rows so each carries OnHandICA; items without a cost-average row are dropped by the
        /// inner join. The prefix comes from the dropdown unless the dropdown is hidden.
        /// </summary>
        public void LoadInventoryview(string sortExpression = null)
        {
            if (cmbBranches.Visible)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            string InventoryQry= "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I "+
                                 " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid "+                                 
                                 " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid "+
                                 " where i.active  <> 0 " +
                                 " group by i.inventoryid "+
                                 " ORDER BY I.inventoryID asc LIMIT 50000;";
            string Qry = string.Format(InventoryQry, BranchAlias);
            DT = ObjCloudMain.GetData_DT(Qry);
            if (sortExpression != null)
            {
                DataView DV = DT.AsDataView();
                grdInventoryView.DataSource = DV;
            }
            else
            {
                grdInventoryView.DataSource = DT;
            }
            grdInventoryView.DataBind();            
        }

        /// <summary>
        /// Marks the checked per-item rows of the item in hidvalue as not available. It writes T1
        /// start as today 23:59:59 and T1 end as today 00:00:01, and leaves the T2 times alone.
        /// </summary>
        protected void btnNotAvailable_Click(object sender, EventArgs e)
        {
            // An empty grdTimingbyid means no item has been loaded, so only the prompt is shown.
            if (grdTimingbyid.Rows.Count > 0)
            {
                if (!cmbBranches.Visible)
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                string InventoryIdval = string.Empty;
                string BarcodeVall = string.Empty;
                string ReadBarcode = "select Inventoryid,Barcode from {0}.inventory where Inventoryid={1} ; ";
                string QRead = string.Format(ReadBarcode, BranchAlias, ToInventoryId(hidvalue.Value));
                DtRead = ObjCloudMain.GetData_DT(QRead);
                for (int rw = 0; rw < DtRead.Rows.Count; rw++)
                {
                    DataRow dr = DtRead.Rows[rw];
                    InventoryIdval = dr["Inventoryid"].ToString();
                    BarcodeVall = dr["BarCode"].ToString();
                    foreach (GridViewRow di in grdTimingbyid.Rows)
                    {


                        CheckBox chk = (di.FindControl("chkSelect") as CheckBox);
                        if (chk.Checked)
                        {
                            Label lblid = (di.FindControl("lblid") as Label);
                            Label lblDays = (di.FindControl("lblDays") as Label);
                            Label lblinventoryid = (di.FindControl("lblInventoryid") as Label);

                            TextBox txtT1_StTm = (TextBox)di.FindControl("txtT1_StTm");

                            // With start 23:59:59 and end 00:00:01 on the same date, the start
                            // always comes after the end.
                            string stdate = "23:59:59";
                            string starttime = Curr_DateOnly + " " + stdate;
                            string etdate = "00:00:01";
                            string endtime = Curr_DateOnly + " " + etdate;
                            string delampmforbase = "Update  {0}.timeschedule set T1_StTm=@T1_StTm, T1_EndTm=@T1_EndTm where id=@id AND Days=@Days and  inventoryid=@inventoryid ;";
                            string insbase = string.Format(delampmforbase, BranchAlias);
                            MySqlParameter[] InsbaseParams = { new MySqlParameter("@T1_StTm", starttime),
                            new MySqlParameter("@T1_EndTm", endtime),
                              new MySqlParameter("@id",lblid.Text),
                              new MySqlParameter("@Days",lblDays.Text),
                              new MySqlParameter("@inventoryid", lblinventoryid.Text)};
                            K = ObjMain.ExecuteQuery(insbase, InsbaseParams);
                        }
                    }
                    LoadTimingByInventoryId(BranchAlias, hidvalue.Value);
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' This Item Changed to Not Available '); ", true);
                }
            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Select Any Inventory Item ! '); ", true);
            }
        }

        /// <summary>
        /// Reverses btnNotAvailable_Click: the checked rows get T1 from today 00:00:01 to today
        /// 23:59:59, which spans the day from its first second to its last.
        /// </summary>
        protected void btnAvailable_Click(object sender, EventArgs e)
        {
            if (grdTimingbyid.Rows.Count > 0)
            {
                if (!cmbBranches.Visible)
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                }
                string InventoryIdval = string.Empty;
                string BarcodeVall = string.Empty;
                string ReadBarcode = "select Inventoryid,Barcode from {0}.inventory where Inventoryid={1} ; ";
                string QRead = string.Format(ReadBarcode, BranchAlias, ToInventoryId(hidvalue.Value));
                DtRead = ObjCloudMain.GetData_DT(QRead);
                for (int rw = 0; rw < DtRead.Rows.Count; rw++)
                {
                    DataRow dr = DtRead.Rows[rw];
                    InventoryIdval = dr["Inventoryid"].ToString();
                    BarcodeVall = dr["BarCode"].ToString();
                    foreach (GridViewRow di in grdTimingbyid.Rows)
                    {
                        CheckBox chk = (di.FindControl("chkSelect") as CheckBox);
                        if (chk.Checked)
                        {
                            Label lblid = (di.FindControl("lblid") as Label);
                            Label lblDays = (di.FindControl("lblDays") as Label);
                            Label lblinventoryid = (di.FindControl("lblInventoryid") as Label);

                            TextBox txtT1_StTm = (TextBox)di.FindControl("txtT1_StTm");

                            string stdate = "00:00:01";
                            string starttime = Curr_DateOnly + " " + stdate;
                            string etdate = "23:59:59";
                            string endtime = Curr_DateOnly + " " + etdate;
                            string delampmforbase = "Update  {0}.timeschedule set T1_StTm=@T1_StTm, T1_EndTm=@T1_EndTm where id=@id AND Days=@Days and  inventoryid=@inventoryid ;";
                            string insbase = string.Format(delampmforbase, BranchAlias);
                            MySqlParameter[] InsbaseParams = { new MySqlParameter("@T1_StTm", starttime),
                            new MySqlParameter("@T1_EndTm", endtime),
                              new MySqlParameter("@id",lblid.Text),
                              new MySqlParameter("@Days",lblDays.Text),
                              new MySqlParameter("@inventoryid", lblinventoryid.Text)};
                            K = ObjMain.ExecuteQuery(insbase, InsbaseParams);
                        }
                    }
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' This Item Changed to Available '); ", true);
                    LoadTimingByInventoryId(BranchAlias, hidvalue.Value);
                }
            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Select Any Inventory Item ! '); ", true);
            }
        }

        /// <summary>
        /// Stores the checkbox as IsCommonUpdate 1 or 0 for the item in hidvalue.
        /// btnGenerateIorderlaTiming overwrites an item's existing day rows from Baseschedule only
        /// while this flag is 0, so checking it keeps the item's own times. For an item without a
        /// flag row the update changes nothing; INS_ScheduleFlag creates those rows.
        /// </summary>
        protected void chkCommonUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            string Checkstatus = string.Empty;
            if (chkCommonUpdate.Checked)
            {
                Checkstatus = "1";
            }
            else
            {
                Checkstatus = "0";
            }
            string DelQry = "Update  {0}.timescheduleFlag set IsCommonUpdate=@IsCommonUpdate where  inventoryid=@inventoryid ;";
            string DelQryNew = string.Format(DelQry, BranchAlias);
            MySqlParameter[] p = { new MySqlParameter("@IsCommonUpdate",Checkstatus),
            new MySqlParameter("@inventoryid",hidvalue.Value) };
            K = ObjMain.ExecuteQuery(DelQryNew, p);

        }

        /// <summary>
        /// Stores IsNotAvailable for the item, then applies the same time writes as
        /// btnNotAvailable_Click or btnAvailable_Click to the checked rows of grdTimingbyid. The
        /// flag is written even when the grid is empty; in that case only the prompt follows.
        /// </summary>
        protected void chkNotAvilable_CheckedChanged(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            string Checkstatus = string.Empty;
            if (chkNotAvilable.Checked)
            {
                Checkstatus = "1";               
            }
            else
            {
                Checkstatus = "0";
               
            }
            string DelQry = "Update  {0}.timescheduleFlag set IsNotAvailable=@IsNotAvailable where  inventoryid=@inventoryid ;";
            string DelQryNew = string.Format(DelQry, BranchAlias);
            MySqlParameter[] p = { new MySqlParameter("@IsNotAvailable",Checkstatus),
            new MySqlParameter("@inventoryid",hidvalue.Value) };
            L = ObjMain.ExecuteQuery(DelQryNew, p);
            if (chkNotAvilable.Checked)
            {
                if (grdTimingbyid.Rows.Count > 0)
                {
                    if (!cmbBranches.Visible)
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                    }
                    string InventoryIdval = string.Empty;
                    string BarcodeVall = string.Empty;
                    string ReadBarcode = "select Inventoryid,Barcode from {0}.inventory where Inventoryid={1} ; ";
                    string QRead = string.Format(ReadBarcode, BranchAlias, ToInventoryId(hidvalue.Value));
                    DtRead = ObjCloudMain.GetData_DT(QRead);
                    for (int rw = 0; rw < DtRead.Rows.Count; rw++)
                    {
                        DataRow dr = DtRead.Rows[rw];
                        InventoryIdval = dr["Inventoryid"].ToString();
                        BarcodeVall = dr["BarCode"].ToString();
                        foreach (GridViewRow di in grdTimingbyid.Rows)
                        {


                            CheckBox chk = (di.FindControl("chkSelect") as CheckBox);
                            if (chk.Checked)
                            {
                                Label lblid = (di.FindControl("lblid") as Label);
                                Label lblDays = (di.FindControl("lblDays") as Label);
                                Label lblinventoryid = (di.FindControl("lblInventoryid") as Label);

                                TextBox txtT1_StTm = (TextBox)di.FindControl("txtT1_StTm");

                                string stdate = "23:59:59";
                                string starttime = Curr_DateOnly + " " + stdate;
                                string etdate = "00:00:01";
                                string endtime = Curr_DateOnly + " " + etdate;
                                string delampmforbase = "Update  {0}.timeschedule set T1_StTm=@T1_StTm, T1_EndTm=@T1_EndTm where id=@id AND Days=@Days and  inventoryid=@inventoryid ;";
                                string insbase = string.Format(delampmforbase, BranchAlias);
                                MySqlParameter[] InsbaseParams = { new MySqlParameter("@T1_StTm", starttime),
                            new MySqlParameter("@T1_EndTm", endtime),
                              new MySqlParameter("@id",lblid.Text),
                              new MySqlParameter("@Days",lblDays.Text),
                              new MySqlParameter("@inventoryid", lblinventoryid.Text)};
                                K = ObjMain.ExecuteQuery(insbase, InsbaseParams);
                            }
                        }
                        LoadTimingByInventoryId(BranchAlias, hidvalue.Value);
                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' This Item Changed to Not Available '); ", true);
                    }
                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Select Any Inventory Item ! '); ", true);
                }
            }
            else if (!chkNotAvilable.Checked)
            {
                if (grdTimingbyid.Rows.Count > 0)
                {
                    if (!cmbBranches.Visible)
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }
                    else
                    {
                            BranchFullName = cmbBranches.SelectedItem.Text;
                            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                            BranchAlias = Cmb_BranchName;
                    }
                    string InventoryIdval = string.Empty;
                    string BarcodeVall = string.Empty;
                    string ReadBarcode = "select Inventoryid,Barcode from {0}.inventory where Inventoryid={1} ; ";
                    string QRead = string.Format(ReadBarcode, BranchAlias, ToInventoryId(hidvalue.Value));
                    DtRead = ObjCloudMain.GetData_DT(QRead);
                    for (int rw = 0; rw < DtRead.Rows.Count; rw++)
                    {
                        DataRow dr = DtRead.Rows[rw];
                        InventoryIdval = dr["Inventoryid"].ToString();
                        BarcodeVall = dr["BarCode"].ToString();
                        foreach (GridViewRow di in grdTimingbyid.Rows)
                        {
                            CheckBox chk = (di.FindControl("chkSelect") as CheckBox);
                            if (chk.Checked)
                            {
                                Label lblid = (di.FindControl("lblid") as Label);
                                Label lblDays = (di.FindControl("lblDays") as Label);
                                Label lblinventoryid = (di.FindControl("lblInventoryid") as Label);

                                TextBox txtT1_StTm = (TextBox)di.FindControl("txtT1_StTm");

                                string stdate = "00:00:01";
                                string starttime = Curr_DateOnly + " " + stdate;
                                string etdate = "23:59:59";
                                string endtime = Curr_DateOnly + " " + etdate;
                                string delampmforbase = "Update  {0}.timeschedule set T1_StTm=@T1_StTm, T1_EndTm=@T1_EndTm where id=@id AND Days=@Days and  inventoryid=@inventoryid ;";
                                string insbase = string.Format(delampmforbase, BranchAlias);
                                MySqlParameter[] InsbaseParams = { new MySqlParameter("@T1_StTm", starttime),
                            new MySqlParameter("@T1_EndTm", endtime),
                              new MySqlParameter("@id",lblid.Text),
                              new MySqlParameter("@Days",lblDays.Text),
                              new MySqlParameter("@inventoryid", lblinventoryid.Text)};
                                K = ObjMain.ExecuteQuery(insbase, InsbaseParams);
                            }
                        }
                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' This Item Changed to Available '); ", true);
                        LoadTimingByInventoryId(BranchAlias, hidvalue.Value);
                    }
                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Select Any Inventory Item ! '); ", true);
                }
            }
        }

        /// <summary>
        /// Writes the checkbox into inventory.outofstock for the item in hidvalue: 1 when checked,
        /// 0 when cleared. LoadPOSKIOSKNotAvailable reads the same column back.
        /// </summary>
        protected void chkOutofStock_CheckedChanged(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            int outofstock; 
            if (!chkOutofStock.Checked)
            {
                outofstock = 0;
            }
            else
            {
                outofstock = 1;
            }
            string DelQry = "update {0}.inventory set outofstock = @outofstock where inventoryid = @inventoryid";
            string query = string.Format(DelQry, BranchAlias);
            MySqlParameter[] p = { new MySqlParameter("@outofstock",outofstock),
            new MySqlParameter("@inventoryid",hidvalue.Value) };
            ObjMain.ExecuteQuery(query, p);
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' This Item Changed to Not Available(POS/KIOSK)'); ", true);
        }
        /// <summary>
        /// Makes sure the items in database sdb have timescheduleFlag rows, inserting new ones with
        /// IsCommonUpdate 0 so generation applies base times to them. An empty flag table gets one
        /// row per inventory item, with no per-item check. Otherwise only the counts are compared:
        /// with 10 items and 7 flag rows, each item is looked up and the missing ones inserted, but
        /// with at least as many flag rows as items nothing is checked.
        /// </summary>
        public void INS_ScheduleFlag(string sdb)
        {
            string InventoryIdval = string.Empty;
            string BarcodeVall = string.Empty;
            DataTable Dtw = new DataTable();
            string QCheck = "select * from {0}.timescheduleFlag;";
            string QCh = string.Format(QCheck, sdb);
            Dtw = ObjMain.GetData_DT(QCh);
            string inventeryq = "select * from {0}.Inventory; ";
            string QInventoryCnt = string.Format(inventeryq, sdb);
            // The whole Inventory table is loaded only so its rows can be counted against the flag
            // rows.
            DtinventoryCnt = ObjMain.GetData_DT(QInventoryCnt);
            if (Dtw.Rows.Count == 0)
            {
                string ReadBarcode = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string QRead = string.Format(ReadBarcode, sdb);
                DtRead = ObjMain.GetData_DT(QRead);
                for (int rw = 0; rw < DtRead.Rows.Count; rw++)
                {
                    DataRow dr = DtRead.Rows[rw];
                    InventoryIdval = dr["Inventoryid"].ToString();
                    BarcodeVall = dr["BarCode"].ToString();
                    // Each insert binds the id and barcode read from inventory, with
                    // IsCommonUpdate fixed at 0.
                    string Tbl_Timescheduleflg = " insert into {0}.timescheduleFlag (Inventoryid,Barcode,IsCommonUpdate) values  (@Inventoryid,@Barcode,@IsCommonUpdate);";
                    string Ins_Tbl_Timescheduleflg = string.Format(Tbl_Timescheduleflg, sdb);
                    MySqlParameter[] p = { new MySqlParameter("@Inventoryid",InventoryIdval),
                new MySqlParameter("@Barcode",BarcodeVall),
                new MySqlParameter("@IsCommonUpdate","0")
            };
                    Q = ObjMain.ExecuteQuery(Ins_Tbl_Timescheduleflg, p);
                }
            }
            else if (Dtw.Rows.Count < DtinventoryCnt.Rows.Count)
            {
                string inventeryitemid = string.Empty;

                string ReadBarcode = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string QRead = string.Format(ReadBarcode, sdb);
                DtRead = ObjMain.GetData_DT(QRead);
                for (int rw = 0; rw < DtRead.Rows.Count; rw++)
                {
                    DataRow dr = DtRead.Rows[rw];
                    InventoryIdval = dr["Inventoryid"].ToString();
                    BarcodeVall = dr["BarCode"].ToString();
                    string Tbl_Timescheduleflgcheck = "select Inventoryid from {0}.timescheduleFlag where  Inventoryid=@Inventoryid ; ";
                    string Ins_Tbl_Timescheduleflgchck = string.Format(Tbl_Timescheduleflgcheck, sdb);
                    MySqlParameter[] p = { new MySqlParameter("@Inventoryid",InventoryIdval)
            };
                    // A non-empty id means the item already has a flag row, so no insert is made
                    // for it.
                    inventeryitemid = ObjMain.NewExecuteScalar(Ins_Tbl_Timescheduleflgchck, p);
                    if (inventeryitemid != "")
                    {

                    }
                    else
                    {
                        string Tbl_Timescheduleflg = " insert into {0}.timescheduleFlag (Inventoryid,Barcode,IsCommonUpdate) values  (@Inventoryid,@Barcode,@IsCommonUpdate);";
                        string Ins_Tbl_Timescheduleflg = string.Format(Tbl_Timescheduleflg, sdb);
                        MySqlParameter[] pq = { new MySqlParameter("@Inventoryid",InventoryIdval),
                new MySqlParameter("@Barcode",BarcodeVall),
                new MySqlParameter("@IsCommonUpdate","0")
            };
                        Q = ObjMain.ExecuteQuery(Ins_Tbl_Timescheduleflg, pq);
                    }

                }
            }
        }
    }
}
