/*
 * Serves the member-history screen: it lists a branch's members and shows their cashback or
 * loyalty-point transactions in one of two grids (divA or DivB). Page_Load checks the session and
 * picks one of four role paths from the IsSuperAdmin, IsMultiBranch and PortalTypeId session
 * values. Those paths fill the branch dropdown, load page rights and the license flag into the
 * session, and redirect to DeniedPage.aspx when access is "N". On first load or a branch change,
 * settings 46 and 47, fetched through BL_API, decide which grid is filled. Member search and
 * display encrypt or decrypt names with a per-branch AES key. Nearly all methods read and
 * overwrite the same instance fields (BranchAlias, Cmb_BranchName, AES_Key, DT) within one
 * request, so the order of calls decides which values they see.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using MilaLix.Model;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace MILALIX
{
    public partial class MemberHistory : System.Web.UI.Page
    {
        /// <summary>
        /// ObjApi is used only to fetch per-branch AES keys; objAPI, the second instance below,
        /// makes the bearer-token and balance calls when a member is selected.
        /// </summary>
        BL_API ObjApi = new BL_API();
        BL_API objAPI = new BL_API();
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// S receives the affected-row count from the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        int K = 0, L = 0, S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built on each request; a
        /// missing entry gives a null ConnectionStrings item, and reading its ConnectionString
        /// property throws.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured once per page instance, so every use within one request sees the same
        /// timestamp.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Date-only form, yyyy-MM-dd, used as the default start and end of the search range on
        /// first load.
        /// </summary>
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        /// <summary>
        /// Shared scratch table: page-rights rows, transaction results and export data are all
        /// written into it in turn. btnExcel_Click reads its row count, so what an earlier step
        /// left here changes which export query runs.
        /// </summary>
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
        /// <summary>
        /// Company-detail id and portal type id, resolved in sequence to look up the license row
        /// for the selected branch.
        /// </summary>
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        /// <summary>
        /// License flag copied into Session["L_MeberHistory"]; the value "N" sends the user to
        /// DeniedPage.aspx.
        /// </summary>
        string L_MeberHistory = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string RBranchName = string.Empty, RBranchFullName = string.Empty;
        decimal TotAmunt;
        /// <summary>
        /// BranchAlias is the schema or branch name passed to the settings lookup and the startup
        /// scripts; most handlers recompute it from cmbBranches before use.
        /// </summary>
        string MBranchName = string.Empty, SplBranChk = string.Empty;
        string RBranchhq = string.Empty, RBranchid = string.Empty;
        string Branchid = string.Empty, ReadHQ = string.Empty;
        string BranchAlias = string.Empty;
        /// <summary>
        /// DtMemberList holds member rows for grdMember1 after names are decrypted in place;
        /// DTMemberDL holds the single member read when a grid row is selected.
        /// </summary>
        DataTable DtMemberList = new DataTable();
        DataTable DTMemberDL = new DataTable();
        string Ins_CustQuery = string.Empty, RCustomerID = String.Empty;
        /// <summary>
        /// AES_Key is fetched per branch through ObjApi.Get_AESKey and reused by every later
        /// decrypt in the same request until a method fetches it again. The en_ fields hold
        /// encrypted search values.
        /// </summary>
        string AES_Key = string.Empty, en_userName = string.Empty, en_CustomerName = string.Empty, en_Mobile = string.Empty, en_password = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request; only Load_SearchData1 shows it, and only when
            // a search finds no member.
            customeridmsg.Visible = false;

            // Page id sent with the user id to every page-rights lookup on this page.
            PID = "25";
            // Defaults are set only on first load so dates the user typed survive postbacks
            // through ViewState.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            // First day of the current month, built from today's year and month.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect(string) ends the request, so none of the role checks below run for
            // a session without a user name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The branches are tested in order and the first match wins. Super admin plus
            // multi-branch is checked before super admin alone, and multi-branch alone comes next.
            // Convert.ToBoolean turns a missing session value into false, but
            // Session["PortalTypeId"].ToString() throws if that key is absent.
            if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && (Session["PortalTypeId"].ToString() == "") && (Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                if (!IsPostBack)
                {
                    // The dropdown is filled before ActiveCall runs, because ActiveCall selects an
                    // item in it by text.
                    LoadBranchName4SuperAdmin();
                    // Reads the branch this user last worked in, as stored by UPDATEBRANCH.
                    string Active_call = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Active_call);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // On postbacks the dropdown keeps its items and selection through ViewState, so
                // the selected text is still available.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if ((Convert.ToBoolean(Session["IsMultiBranch"])) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if (((Session["PortalTypeId"].ToString() != "") || (!Convert.ToBoolean(Session["IsSuperAdmin"]))) && (!Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                // Single-branch users get no dropdown. Other methods test cmbBranches.Visible and
                // fall back to Session["Branch_HQ"] when it is hidden.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Chain of lookups: company id from the session's Cd_Id, then the HQ value for
                // that company, then the full branch name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + ' ';

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights are looked up for this user and PID. They are copied into the session
                // because the checks below and in other handlers read the session keys, not these
                // fields.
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

                // Session["L_MeberHistory"] must already be set before this runs, since ToString()
                // on a missing key throws. Either flag being "N" denies the page.
                if (Session["L_MeberHistory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The download warning is shown only on first load, not on every postback.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the user's active branch and selects it in the dropdown. It stores rights,
        /// license flag and BranchDB in the session, redirects when access is "N", and on first
        /// load fills the campaign list, member grid and transaction grid. It is called only from
        /// Page_Load when the request is not a postback.
        /// </summary>
        public void ActiveCall()
        {
            string Active_call1 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Active_call1);
            // No branch saved yet: fall back to the first branch under Session["Branch_HQ"].
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            // A non-empty result means the saved value names the branch row with branchID 1 whose
            // name equals its own schema. In that case the first branch replaces it and is written
            // back through UPDATEBRANCH, so the next load starts there.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;


            // Turns the alias into the full name shown in the dropdown. FindByText returns null
            // when no item has that text, and setting Selected on it then throws.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;


            // When no branch id is found for the active value, rights are read for
            // Session["Fistbranch"] instead.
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

            // License chain: the company row matches the selected item's value (Branchid) and the
            // alias, that row gives the portal type id, and the portal type gives the license
            // table.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // Session["BranchDB"] records the branch that this request resolved as active.
            Session["BranchDB"] = ActiveCallvalue;

            if (DtLicense.Rows.Count > 0)
            {

                // The MEMBERHISTORY column of the first license row becomes the session flag
                // tested just below.
                L_MeberHistory = DtLicense.Rows[0]["MEMBERHISTORY"].ToString();
                Session["L_MeberHistory"] = L_MeberHistory;


            }

            if (Session["L_MeberHistory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // From here on cd_BranchAlias holds the dropdown's full-name text, not the alias
                // resolved above.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

                string Cashbackini = "";
                string PointRedeemptionini = "";
                if (!IsPostBack)
                {
                    // Cmb_BranchName is set to the HQ value here; LoadMemberDataList may replace
                    // it with the selected branch's real value before the key lookup.
                    Cmb_BranchName = Session["Branch_HQ"].ToString();

                    Load_CampaingnType();
                    LoadMemberDataList(Cmb_BranchName);

                    // Get_Generic_Webordingini works out the alias itself from the dropdown and
                    // stores it in BranchAlias, so BranchAlias is current for the calls after
                    // these two lines.
                    Cashbackini = Get_Generic_Webordingini(BranchAlias, "46");
                    PointRedeemptionini = Get_Generic_Webordingini(BranchAlias, "47");

                    // Setting 46 equal to "1" shows the cashback grid with every cashback row. If
                    // setting 47 is also "1", the block below runs afterwards and leaves only the
                    // points grid visible with its label.
                    if (Cashbackini == "1")
                    {
                        divA.Visible = true;
                        DivB.Visible = false;
                        GetCashTrans_ALL(Session["Branch_HQ"].ToString(), BranchAlias);
                        // Both blocks register the startup script under the key "text". With the
                        // same type and key, only the first registration is rendered.
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + BranchAlias + "');", true);
                        lblSelectionResult.Text = "Based on All Cashback ";
                    }

                    if (PointRedeemptionini == "1")
                    {
                        divA.Visible = false;
                        DivB.Visible = true;
                        GetPointRedeemption_ALL(Session["Branch_HQ"].ToString(), BranchAlias);
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + BranchAlias + "');", true);
                        lblSelectionResult.Text = "Based on All Points Redemption ";
                    }
                }
            }
        }

        /// <summary>
        /// Fills the dropdown for multi-branch users, with branchfullname as text and Branchid as
        /// value. The inserted "Select Branch" item sits at index 0, so real branches start at
        /// index 1, which cmbBranches_SelectedIndexChanged treats specially. With no rows the
        /// dropdown stays empty.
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
        /// Same binding as LoadBranchName, but for super admins, using the branch list returned for
        /// that role.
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
        /// Saves the given alias as the user's ActiveValue so ActiveCall can restore it on the next
        /// first load. Session["UserId"] is read with "as string", so a non-string value counts as
        /// missing and sends the user to Login.aspx.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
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
        /// Lists every member of Session["Branch_HQ"]: BranchAlias becomes the HQ value on both
        /// paths. When the dropdown is visible, Cmb_BranchName is resolved from the selected full
        /// name and used only to choose the AES key. If Cmb_BranchName is empty, AES_Key keeps
        /// whatever an earlier call set.
        /// </summary>
        public void LoadMemberDataList(string sDb)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            DtMemberList = ObjSel.GetMemberList(BranchAlias);
            if (Cmb_BranchName != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
            }

            // Names are decrypted in place row by row before binding. When no rows come back,
            // grdMember1 is not rebound and keeps its previous contents from ViewState.
            if (DtMemberList.Rows.Count > 0)
            {
                foreach (DataRow row in DtMemberList.Rows)
                {
                    string username = row.Field<string>("UserName");
                    row.SetField<string>("UserName", ObjSel.DecryptString(username, AES_Key));
                    string fname = row.Field<string>("CustomerName");
                    row.SetField<string>("CustomerName", ObjSel.DecryptString(fname, AES_Key));
                }

                grdMember1.DataSource = DtMemberList;
                grdMember1.DataBind();
            }
        }
        /// <summary>
        /// The resulting indices are 0 for the placeholder, 1 for Cash Back and 2 for Points; the
        /// search and export handlers branch on these numbers. Items.Add appends, so the method is
        /// called only when the request is not a postback, or the list would grow on top of the
        /// ViewState items.
        /// </summary>
        public void Load_CampaingnType()
        {
            cmbCampaignType.Items.Add("Cash Back");
            cmbCampaignType.Items.Add("Points");

            cmbCampaignType.Items.Insert(0, "Select CampaignType");
            cmbCampaignType.DataBind();
        }
        /// <summary>
        /// Resets the member-specific inputs and puts the campaign type back on its placeholder at
        /// index 0.
        /// </summary>
        public void ClearFormdata()
        {
            txtRMobileNo.Text = "";
            txtRCustomerName.Text = "";
            txtRcid.Text = "";
            cmbCampaignType.SelectedIndex = 0;
            txtCommonValue.Text = "";
            RtxtUserName.Text = "";

        }

        /// <summary>
        /// Reacts to a branch choice. Index 0 reloads the page, index 1 persists that branch as
        /// active, and any other index refreshes the license from the branch's company record.
        /// Rights and license flags decide between loading data and DeniedPage.aspx. The tail after
        /// the if/else runs on every path that does not redirect, and repeats the settings and grid
        /// logic for the final BranchAlias.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

            string Cashbackini = "";
            string PointRedeemptionini = "";
            ClearFormdata();
            if (cmbBranches.SelectedIndex == 0)
            {
                // Choosing the placeholder starts a fresh GET of the page, which runs the
                // first-load path of Page_Load again.
                Response.Redirect("MemberHistory.aspx");
            }
            else
            {
                // Rights are read for the selected branch id, taken from the item value, and
                // overwrite the session copies.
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
                // Index 1 is the first real branch after the placeholder. Its DB name comes from
                // its full name, and it is saved as active right away. DtLicense is not refreshed
                // on this path, so the license check below sees the session flag from earlier.
                if (cmbBranches.SelectedIndex == 1)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                    UPDATEBRANCH(Cmb_BranchName);
                    Session["BranchDB"] = Cmb_BranchName;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // Same company-detail to portal-type to license chain as in ActiveCall, keyed
                    // by the selected Branchid and the resolved real name.
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                    Session["BranchDB"] = Cmb_BranchName;
                }

                if (DtLicense.Rows.Count > 0)
                {
                    // The flag here comes from the CAMPAIGNADJUSTMENT column, while ActiveCall
                    // reads MEMBERHISTORY; both are written to the same session key.
                    L_MeberHistory = DtLicense.Rows[0]["CAMPAIGNADJUSTMENT"].ToString();
                    Session["L_MeberHistory"] = L_MeberHistory;
                }
                // A null session flag counts the same as "N". On this denied path, index 1 still
                // loads settings and member data, and every other index is redirected.
                if (Session["L_MeberHistory"] == null || Session["L_MeberHistory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    if (cmbBranches.SelectedIndex == 1)
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        // The literal text "HQ" maps to the session's HQ value; any other text is
                        // turned into the branch's real value.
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
                        Cashbackini = Get_Generic_Webordingini(BranchAlias, "46");
                        PointRedeemptionini = Get_Generic_Webordingini(BranchAlias, "47");


                        if (Cashbackini == "1")
                        {
                            divA.Visible = true;
                            DivB.Visible = false;
                            GetCashTrans_ALL(Session["Branch_HQ"].ToString(), BranchAlias);
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + BranchAlias + "');", true);
                            lblSelectionResult.Text = "Based on All Cashback ";
                        }

                        if (PointRedeemptionini == "1")
                        {
                            divA.Visible = false;
                            DivB.Visible = true;
                            GetPointRedeemption_ALL(Session["Branch_HQ"].ToString(), BranchAlias);
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + BranchAlias + "');", true);
                            lblSelectionResult.Text = "Based on All Points Redemption ";
                        }

                        // Path.GetFileName keeps any query string, so this matches only when the
                        // URL ends exactly in MemberHistory.aspx.
                        string str = Path.GetFileName(Request.Url.ToString());
                        if (str.Equals("MemberHistory.aspx"))
                        {
                            Cmb_BranchName = Session["Branch_HQ"].ToString();
                            // This handler only fires on a postback, so the campaign list is not
                            // refilled here and keeps its ViewState items.
                            if (!IsPostBack)
                            {
                                Load_CampaingnType();
                            }
                            LoadMemberDataList(Cmb_BranchName);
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
                    // Records the branch chosen by the user as this session's BranchDB before the
                    // member list is reloaded.
                    Session["BranchDB"] = BranchAlias;
                    string str = Path.GetFileName(Request.Url.ToString());
                    if (str.Equals("MemberHistory.aspx"))
                    {
                        if (!IsPostBack)
                        {
                            Load_CampaingnType();
                        }
                        Cmb_BranchName = Session["Branch_HQ"].ToString();
                        LoadMemberDataList(Cmb_BranchName);
                    }
                }
            }

            // Redirects above end the request, so this tail runs only on paths that stayed on the
            // page. It saves BranchAlias as the active branch and then applies settings 46 and 47
            // as ActiveCall does.
            UPDATEBRANCH(BranchAlias);
            Cashbackini = Get_Generic_Webordingini(BranchAlias, "46");
            PointRedeemptionini = Get_Generic_Webordingini(BranchAlias, "47");
           


            if (Cashbackini == "1")
            {
                divA.Visible = true;
                DivB.Visible = false;
                GetCashTrans_ALL(Session["Branch_HQ"].ToString(), BranchAlias);
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + BranchAlias + "');", true);
                lblSelectionResult.Text = "Based on All Cashback ";
            }

            if (PointRedeemptionini == "1")
            {
                divA.Visible = false;
                DivB.Visible = true;
                GetPointRedeemption_ALL(Session["Branch_HQ"].ToString(), BranchAlias);
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + BranchAlias + "');", true);
                lblSelectionResult.Text = "Based on All Points Redemption ";
            }
        }

        /// <summary>
        /// Runs the transaction search for the chosen campaign type. A customer id in txtRcid
        /// narrows it to that customer within the date range. Without an id, all rows of the HQ
        /// schema are loaded with no date filter. Cmb_BranchName, passed as the key source, is only
        /// set in this handler when the dropdown text is not "HQ"; otherwise it keeps its value
        /// from earlier in the request.
        /// </summary>
        protected void btnSearchMemberHistory_Click(object sender, EventArgs e)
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
            if (cmbCampaignType.SelectedIndex == 1)
            {
                if (txtRcid.Text != "")
                {
                    divA.Visible = true;
                    DivB.Visible = false;
                    // Transactions are read from the HQ schema in Session["Branch_HQ"], while
                    // Cmb_BranchName only selects the AES key for decrypting user names.
                    GetCashTrans(Session["Branch_HQ"].ToString(), txtRcid.Text, Cmb_BranchName);

                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + BranchAlias + "');", true);
                    // The label echoes the date range exactly as typed, in the yyyy-MM-dd form the
                    // defaults use.
                    lblSelectionResult.Text = " Based on between '" + txtStartDt.Text + "' and '" + txtEndDt.Text + "' And Specific Customer's  Cashback ";
                }
                else
                {
                    divA.Visible = true;
                    DivB.Visible = false;
                    lblSelectionResult.Text = "Based on All Cashback ";
                    GetCashTrans_ALL(Session["Branch_HQ"].ToString(), BranchAlias);
                }
            }
            else if (cmbCampaignType.SelectedIndex == 2)
            {
                if (txtRcid.Text != "")
                {
                    divA.Visible = false;
                    DivB.Visible = true;
                    GetPointRedeemption(Session["Branch_HQ"].ToString(), txtRcid.Text, Cmb_BranchName);
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + BranchAlias + "');", true);
                    lblSelectionResult.Text = " Based on between '" + txtStartDt.Text + "' and '" + txtEndDt.Text + "' And Specific Customer's  Point Redemption  ";
                }
                else
                {
                    divA.Visible = false;
                    DivB.Visible = true;
                    lblSelectionResult.Text = "Based on All Points Redemption ";
                    GetPointRedeemption_ALL(Session["Branch_HQ"].ToString(), BranchAlias);
                }
            }
            else if (cmbCampaignType.SelectedIndex == 0)
            {
                // Placeholder still selected: no query runs and the browser shows an alert.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Select Any Compaingn Type ');", true);
            }

        }

        protected void btnClear1_Click(object sender, EventArgs e)
        {
            ClearFormdata();
        }
        /// <summary>
        /// Cashback rows for one customer, joining transactions, branch names and customers inside
        /// the dbhq schema. The schema name is part of the SQL text, while CID and both dates are
        /// parameters. date(Businessdate) BETWEEN includes both ends, so equal start and end dates
        /// return that single day. Only UserName is decrypted before binding to
        /// grdCompaigncashback.
        /// </summary>
        public void GetCashTrans(string dbhq, string CID, string DB)
        {
            AES_Key = ObjApi.Get_AESKey(DB);
            MySqlParameter[] parameters = new MySqlParameter[] {
                new MySqlParameter("@CID", CID),
                new MySqlParameter("@StartDt", txtStartDt.Text),
                new MySqlParameter("@EndDt", txtEndDt.Text),
            };
            DT = ObjMain.NewGetData_DT("SELECT  C.CashbackID,C.CBID, C.Transid, C.Amount,C.CashbackRate,C.Businessdate as TransDate,B.BranchFullName as BranchName,IC.UserName  FROM " + dbhq + ".icashbacktrans as C  INNER JOIN  " + dbhq + ".Branches as B  on C.Branchid=B.Branchid  inner join " + dbhq + ".Icustomers AS  IC  ON C.Cid= IC.Cid    where C.CID=@CID and date(C.Businessdate) between @StartDt and  @EndDt ;", parameters);
            foreach (DataRow row in DT.Rows)
            {
                row.SetField<string>("UserName", ObjSel.DecryptString(row.Field<string>("UserName"), AES_Key));
            }
            grdCompaigncashback.DataSource = DT;
            grdCompaigncashback.DataBind();
        }


        /// <summary>
        /// Every cashback row in the schema, with no customer or date filter, bound to the same
        /// cashback grid after decrypting UserName.
        /// </summary>
        public void GetCashTrans_ALL(string dbhq, string DB)
        {
            AES_Key = ObjApi.Get_AESKey(DB);
            DT = ObjMain.GetData_DT("SELECT  C.CashbackID,C.CBID, C.Transid, C.Amount, C.CashbackRate, C.Businessdate as TransDate, B.BranchFullName as BranchName, IC.UserName as UserName   FROM " + dbhq + ".icashbacktrans as C  INNER JOIN  " + dbhq + ".Branches as B on  C.Branchid = B.Branchid  inner join " + dbhq + ".Icustomers AS  IC  ON C.Cid = IC.Cid ; ");
            foreach (DataRow row in DT.Rows)
            {
                row.SetField<string>("UserName", ObjSel.DecryptString(row.Field<string>("UserName"), AES_Key));
            }
            grdCompaigncashback.DataSource = DT;
            grdCompaigncashback.DataBind();
        }

        /// <summary>
        /// Loyalty-point rows from iloyaltypointsdetails for one customer between the two dates
        /// inclusive, with UserName decrypted, bound to grdPointredemption.
        /// </summary>
        public void GetPointRedeemption(string dbhq, string CID, string DB)
        {
            AES_Key = ObjApi.Get_AESKey(DB);
            MySqlParameter[] parameters = new MySqlParameter[] {
                new MySqlParameter("@StartDt", txtStartDt.Text),
                new MySqlParameter("@EndDt", txtEndDt.Text),
                new MySqlParameter("@CID", CID),
            };
            DT = ObjMain.NewGetData_DT(" SELECT L.ID, L.Transid, L.TransNo, L.BranchName, L.CID, L.Amount, L.Points, L.RDPoints, L.LPRate,L.Transdate,C.UserName FROM   " + dbhq + ".iloyaltypointsdetails as L  inner join  " + dbhq + ".Icustomers as C On L.CID = C.CID WHERE  date(Transdate) between @StartDt and  @EndDt AND C.CID = @CID ; ", parameters);
            foreach (DataRow row in DT.Rows)
            {
                row.SetField<string>("UserName", ObjSel.DecryptString(row.Field<string>("UserName"), AES_Key));
            }
            grdPointredemption.DataSource = DT;
            grdPointredemption.DataBind();
        }
        /// <summary>
        /// Every loyalty-point row in the schema, with no filter, decrypted and bound to
        /// grdPointredemption.
        /// </summary>
        public void GetPointRedeemption_ALL(string dbhq, string DB)
        {
            AES_Key = ObjApi.Get_AESKey(DB);
            DT = ObjMain.GetData_DT(" SELECT L.ID, L.Transid, L.TransNo, L.BranchName, L.CID, L.Amount, L.Points, L.RDPoints, L.LPRate,L.Transdate,C.UserName AS UserName FROM   " + dbhq + ".iloyaltypointsdetails as L  inner join  " + dbhq + ".Icustomers as C On L.CID = C.CID; ");
            foreach (DataRow row in DT.Rows)
            {
                row.SetField<string>("UserName", ObjSel.DecryptString(row.Field<string>("UserName"), AES_Key));
            }
            grdPointredemption.DataSource = DT;
            grdPointredemption.DataBind();
        }
        /// <summary>
        /// Searches members by the text in txtMobileNo1, always within the HQ schema, then opens
        /// the member list popup on the client.
        /// </summary>
        protected void btnSearch1_Click(object sender, EventArgs e)
        {
            BranchAlias = Session["Branch_HQ"].ToString();
            //# For Search Load 
            Load_SearchData1(BranchAlias, txtMobileNo1.Text.ToString().Trim());
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalMemberInformationList1();", true);

        }
        #region MemberInformation
        /// <summary>
        /// Fills the form for the member picked in grdMember1 and asks the API for that member's
        /// live balance. The cashback block puts the cashback balance into txtCommonValue and the
        /// points block puts current points there. If both settings are "1", the points block runs
        /// last and its value is the one shown. When the dropdown text is "HQ", that branch's DB
        /// name is also saved as the user's active branch.
        /// </summary>
        protected void grdMember1_SelectedIndexChanged(object sender, EventArgs e)
        {

            string Cashbackini = "";
            string PointRedeemptionini = "";
            if (!cmbBranches.Visible)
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

            Cashbackini = Get_Generic_Webordingini(BranchAlias, "46");
            PointRedeemptionini = Get_Generic_Webordingini(BranchAlias, "47");

            string CashbackAmt=string.Empty;
            string CustomerName=string.Empty;
            string UserName=string.Empty;
            

            if (Cashbackini == "1")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + BranchAlias + "');", true);
                if (Cmb_BranchName != "")
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
                // The customer id comes from the lblCustomerID1 label inside the selected row.
                // DTMemberDL.Rows[0] throws when the lookup returns no row.
                RCustomerID = (grdMember1.SelectedRow.FindControl("lblCustomerID1") as Label).Text;
                DTMemberDL = ObjSel.ReadMemberInformations(Session["Branch_HQ"].ToString(), RCustomerID);
                txtRcid.Text = DTMemberDL.Rows[0]["CID"].ToString();
                CustomerName = ObjSel.DecryptString(DTMemberDL.Rows[0]["CustomerName"].ToString(), AES_Key);
                txtRCustomerName.Text = CustomerName;
                UserName = ObjSel.DecryptString(DTMemberDL.Rows[0]["UserName"].ToString(), AES_Key);
                RtxtUserName.Text = UserName;
                // A fresh bearer token is requested for each balance call.
                string Token = objAPI.GetBarerToken();
                string Curr_Cashback = objAPI.iCRM_CashbackBalance_By_CID(Session["Branch_HQ"].ToString(), Token, txtRcid.Text.ToString().Trim());
                // The first DeserializeObject unwraps the response. If the body is a JSON string
                // literal that holds JSON, ToString gives that inner text, and if it is an object,
                // ToString writes it back out, so the second call always gets object text. For
                // example, a body of "{\"CID\":\"5\",\"CashBackBalance\":12.5}" ends as 12.5 in
                // txtCommonValue.
                string CashbackObj = JsonConvert.DeserializeObject(Curr_Cashback).ToString();
                CashBackBalanceModel bl = JsonConvert.DeserializeObject<CashBackBalanceModel>(CashbackObj);
                string Ccid = bl.CID;
                decimal CashbackBalance = bl.CashBackBalance;
                txtCommonValue.Text = Convert.ToString(CashbackBalance);

               
            }

            
            if (PointRedeemptionini == "1")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + BranchAlias + "');", true);
                if (Cmb_BranchName != "")
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
                RCustomerID = (grdMember1.SelectedRow.FindControl("lblCustomerID1") as Label).Text;
                DTMemberDL = ObjSel.ReadMemberInformations(Session["Branch_HQ"].ToString(), RCustomerID);
                txtRcid.Text = DTMemberDL.Rows[0]["CID"].ToString();
                CustomerName = ObjSel.DecryptString(DTMemberDL.Rows[0]["CustomerName"].ToString(), AES_Key);
                txtRCustomerName.Text = CustomerName;
                UserName = ObjSel.DecryptString(DTMemberDL.Rows[0]["UserName"].ToString(), AES_Key);
                RtxtUserName.Text = UserName;
                string Token = objAPI.GetBarerToken();
                // Note the argument order differs from the cashback call: the token comes first,
                // then the HQ value, then the trimmed customer id.
                string Curr_Point = objAPI.API_GET_ICurrentPoints(Token, Session["Branch_HQ"].ToString(), txtRcid.Text.ToString().Trim());
                string PointObj = JsonConvert.DeserializeObject(Curr_Point).ToString();
                CurrentPointModel pl = JsonConvert.DeserializeObject<CurrentPointModel>(PointObj);
                // CurrentPoint is a double and is shown through Convert.ToString, so 40.0 shows as
                // 40.
                double PointRedem = pl.CurrentPoint;
                string sPointRedem = Convert.ToString(PointRedem);
                txtCommonValue.Text = sPointRedem;
            }
        }
        #endregion
        #region Load_SearchData

        /// <summary>
        /// Finds members whose stored UserName equals the search text encrypted with the branch
        /// key. An exact match needs EncryptString to give the same output for the same text and
        /// key. The query always targets the HQ schema. If Cmb_BranchName is empty, en_userName
        /// keeps its earlier value and the search uses that instead.
        /// </summary>
        public void Load_SearchData1(string BranchNam, string SearchTxt)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                BranchAlias = Session["Branch_HQ"].ToString();
            }
            // With the dropdown hidden, the key source falls back to the HQ value, so
            // single-branch users still get a key.
            if (!cmbBranches.Visible)
            {
                Cmb_BranchName = Session["Branch_HQ"].ToString();
            }

            if (Cmb_BranchName != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                en_userName = ObjSel.EncryptString(SearchTxt, AES_Key);
            }

            // {0} is filled with BranchAlias by string.Format, while the user name goes in as a
            // parameter.
            string sqlMem = "Select CustomerID,UserName,CustomerName  " +
        "From   {0}.icustomers  Where  UserName=@UserName;";

            string query = string.Format(sqlMem, BranchAlias);
            MySqlParameter[] parameters = new MySqlParameter[] {
                new MySqlParameter("@UserName", en_userName),
            };
            DtMemberList = ObjMain.NewGetData_DT(query, parameters);
            foreach (DataRow row in DtMemberList.Rows)
            {
                string username = row.Field<string>("UserName");
                row.SetField<string>("UserName", ObjSel.DecryptString(username, AES_Key));
                string fname = row.Field<string>("CustomerName");
                row.SetField<string>("CustomerName", ObjSel.DecryptString(fname, AES_Key));
            }

            // No match shows the not-found message, empties the grid and opens the customers popup
            // instead of the member list.
            if (DtMemberList.Rows.Count > 0)
            {
                grdMember1.DataSource = DtMemberList;
                grdMember1.DataBind();
            }
            else
            {
                customeridmsg.Visible = true;
                grdMember1.DataSource = null;
                grdMember1.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalIcustomers();", true);

            }
        }
        #endregion
        /// <summary>
        /// Returns setting IniID for the current branch, or "" when the API returns no rows. The
        /// alias is worked out from the dropdown ("HQ" maps to the session HQ value) or from the
        /// session when the dropdown is hidden, and stored in BranchAlias. The local objAPI hides
        /// the field of the same name.
        /// </summary>
        private string Get_Generic_Webordingini(string DB, string IniID)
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

            BL_API objAPI = new BL_API();
            string ini_value = string.Empty;
            string Token = objAPI.GetBarerToken();
            string Curr_Ini = objAPI.API_GET_INIWebOrderingIniValue(Token, BranchAlias, IniID);
            // The response is unwrapped once, then placed inside [ ] so one object becomes a
            // one-row array that Json.NET can turn into a DataTable. For example,
            // {"ini_value":"1"} becomes [{"ini_value":"1"}], a table with one row, and the method
            // returns "1".
            string Curr_Ini1 = "[" + JsonConvert.DeserializeObject(Curr_Ini).ToString().Trim() + "]";
            DataTable inival = (DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(Curr_Ini1, (typeof(DataTable)));

            if (inival.Rows.Count == 0)
            {
                ini_value = "";
            }
            else
            {
                ini_value = inival.Rows[0]["ini_value"].ToString();
            }

            return ini_value;
        }

        /// <summary>
        /// Page method callable from client script with session access. It returns "" when the user
        /// is not signed in; otherwise it returns the unwrapped response for setting 46 of the
        /// given DB.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string IsCashbackEnable(string DB)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            try
            {
                BL_SELECT objSel = new BL_SELECT();
                DataTable dtini = new DataTable();


                BL_API objAPI = new BL_API();
                string IniID = "46";

                string Token = objAPI.GetBarerToken();
                string Curr_Ini = objAPI.API_GET_INIWebOrderingIniValue(Token, DB, IniID);
                var Curr_Ini1 = JsonConvert.DeserializeObject(Curr_Ini);
                return Curr_Ini1.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same as IsCashbackEnable, but for setting 47. The caller gets the raw JSON text and has
        /// to read ini_value itself.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string IsPointredemptionEnable(string DB)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            try
            {
                BL_SELECT objSel = new BL_SELECT();
                DataTable dtini = new DataTable();


                BL_API objAPI = new BL_API();
                string IniID = "47";

                string Token = objAPI.GetBarerToken();
                string Curr_Ini = objAPI.API_GET_INIWebOrderingIniValue(Token, DB, IniID);
                var Curr_Ini1 = JsonConvert.DeserializeObject(Curr_Ini);
                return Curr_Ini1.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Exports cashback rows (index 1) or point rows (index 2) from the HQ schema as an Excel
        /// download. With a customer id and both dates, rows are filtered by both. With only dates,
        /// the date filter is used only when DT already has rows from earlier in this request, and
        /// an empty DT gives the unfiltered query. With no dates, every row is exported.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            if (cmbCampaignType.SelectedIndex == 1)
            {
                if (txtRcid.Text != "" && txtStartDt.Text != "" && txtEndDt.Text != "")
                {
                    MySqlParameter[] parameters = new MySqlParameter[] {
                        new MySqlParameter("@CID", txtRcid.Text),
                        new MySqlParameter("@StartDt", txtStartDt.Text),
                        new MySqlParameter("@EndDt", txtEndDt.Text),
                    };
                    DT = ObjMain.NewGetData_DT("SELECT  C.CBID, C.Transid, C.Amount,C.CashbackRate,C.Businessdate as TransDate,B.BranchFullName as BranchName,IC.UserName  FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans as C  INNER JOIN  " + Session["Branch_HQ"].ToString() + ".Branches as B on C.Branchid=B.Branchid  inner join " + Session["Branch_HQ"].ToString() + ".Icustomers AS  IC  ON C.Cid= IC.Cid   where C.CID=@CID and date(C.Businessdate) between @StartDt and  @EndDt ;", parameters);
                }
                else if (txtStartDt.Text != "" && txtEndDt.Text != "")
                {
                    if (DT.Rows.Count > 0)
                    {
                        MySqlParameter[] parameters = new MySqlParameter[] {
                            new MySqlParameter("@StartDt", txtStartDt.Text),
                            new MySqlParameter("@EndDt", txtEndDt.Text),
                        };
                        DT = ObjMain.NewGetData_DT("SELECT  C.CBID, C.Transid, C.Amount,C.CashbackRate,C.Businessdate as TransDate,B.BranchFullName as BranchName ,IC.UserName  FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans as C  INNER JOIN  " + Session["Branch_HQ"].ToString() + ".Branches as B on C.Branchid=B.Branchid  inner join " + Session["Branch_HQ"].ToString() + ".Icustomers AS  IC  ON C.Cid= IC.Cid   where date(C.Businessdate) between @StartDt and  @EndDt ", parameters);
                    }
                    else
                    {
                        DT = ObjMain.GetData_DT("SELECT  C.CBID, C.Transid, C.Amount,C.CashbackRate,C.Businessdate as TransDate,B.BranchFullName as BranchName ,IC.UserName  FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans as C  INNER JOIN  " + Session["Branch_HQ"].ToString() + ".Branches as B on C.Branchid=B.Branchid  inner join " + Session["Branch_HQ"].ToString() + ".Icustomers AS  IC  ON C.Cid= IC.Cid ;");
                    }
                }
                else
                {
                    DT = ObjMain.GetData_DT("SELECT  C.CBID, C.Transid, C.Amount,C.CashbackRate,C.Businessdate as TransDate,B.BranchFullName as BranchName ,IC.UserName  FROM " + Session["Branch_HQ"].ToString() + ".icashbacktrans as C  INNER JOIN  " + Session["Branch_HQ"].ToString() + ".Branches as B on C.Branchid=B.Branchid  inner join " + Session["Branch_HQ"].ToString() + ".Icustomers AS  IC  ON C.Cid= IC.Cid ;");
                }

                // A GridView not placed on the page, built only to render the rows as an HTML
                // table. Paging is off so every row lands in the file.
                GridView GridView1 = new GridView();
                GridView1.ShowFooter = true;
                GridView1.AllowPaging = false;
                GridView1.DataSource = DT;
                GridView1.DataBind();

                // The buffered response is cleared so only the table goes out, with headers that
                // make the browser save it as an .xls file.
                Response.Clear();
                Response.Buffer = true;
                Response.AddHeader("content-disposition", "attachment;filename=MemberHistory_Cashback.xls");
                Response.Charset = "";
                Response.ContentType = "application/vnd.ms-excel";
                using (StringWriter sw = new StringWriter())
                {
                    HtmlTextWriter hw = new HtmlTextWriter(sw);

                    for (int i = 0; i < GridView1.Rows.Count; i++)
                    {
                        //Apply text style to each Row
                        GridView1.Rows[i].Attributes.Add("class", "textmode");
                    }
                    GridView1.RenderControl(hw);

                    //style to format numbers to string
                    string style = @"<style> TD { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(sw.ToString());
                    Response.Flush();
                    // Response.End stops the request after the file is sent, so no page markup
                    // follows the table.
                    Response.End();
                }
            }
            else if (cmbCampaignType.SelectedIndex == 2)
            {
                if (txtRcid.Text != "" && txtStartDt.Text != "" && txtEndDt.Text != "")
                {
                    MySqlParameter[] parameters = new MySqlParameter[] {
                        new MySqlParameter("@StartDt", txtStartDt.Text),
                        new MySqlParameter("@EndDt", txtEndDt.Text),
                        new MySqlParameter("@CID", txtRcid.Text),
                    };
                    DT = ObjMain.NewGetData_DT(" SELECT L.ID, L.Transid, L.TransNo, L.BranchName, L.CID, L.Amount, L.Points, L.RDPoints, L.LPRate,L.Transdate,C.UserName FROM   " + Session["Branch_HQ"].ToString() + ".iloyaltypointsdetails as L  inner join  " + Session["Branch_HQ"].ToString() + ".Icustomers as C On L.CID = C.CID WHERE  date(Transdate) between @StartDt and  @EndDt AND C.CID = @CID ; ", parameters);
                }
                else if (txtStartDt.Text != "" && txtEndDt.Text != "")
                {
                    if (DT.Rows.Count > 0)
                    {
                        MySqlParameter[] parameters = new MySqlParameter[] {
                            new MySqlParameter("@StartDt", txtStartDt.Text),
                            new MySqlParameter("@EndDt", txtEndDt.Text),
                        };
                        DT = ObjMain.NewGetData_DT(" SELECT L.ID, L.Transid, L.TransNo, L.BranchName, L.CID, L.Amount, L.Points, L.RDPoints, L.LPRate,L.Transdate,C.UserName FROM   " + Session["Branch_HQ"].ToString() + ".iloyaltypointsdetails as L  inner join  " + Session["Branch_HQ"].ToString() + ".Icustomers as C On L.CID = C.CID WHERE  date(Transdate) between @StartDt and  @EndDt ; ", parameters);
                    }
                    else
                    {
                        DT = ObjMain.GetData_DT(" SELECT L.ID, L.Transid, L.TransNo, L.BranchName, L.CID, L.Amount, L.Points, L.RDPoints, L.LPRate,L.Transdate,C.UserName FROM   " + Session["Branch_HQ"].ToString() + ".iloyaltypointsdetails as L  inner join  " + Session["Branch_HQ"].ToString() + ".Icustomers as C On L.CID = C.CID; ");
                    }
                }
                else
                {
                    DT = ObjMain.GetData_DT(" SELECT L.ID, L.Transid, L.TransNo, L.BranchName, L.CID, L.Amount, L.Points, L.RDPoints, L.LPRate,L.Transdate,C.UserName FROM   " + Session["Branch_HQ"].ToString() + ".iloyaltypointsdetails as L  inner join  " + Session["Branch_HQ"].ToString() + ".Icustomers as C On L.CID = C.CID; ");
                }

                GridView GridView1 = new GridView();
                GridView1.ShowFooter = true;
                GridView1.AllowPaging = false;
                GridView1.DataSource = DT;
                GridView1.DataBind();

                Response.Clear();
                Response.Buffer = true;
                // Same export steps as the cashback branch, using the points query and a separate
                // file name.
                Response.AddHeader("content-disposition", "attachment;filename=MemberHistory_Pointsredemption.xls");
                Response.Charset = "";
                Response.ContentType = "application/vnd.ms-excel";
                using (StringWriter sw = new StringWriter())
                {
                    HtmlTextWriter hw = new HtmlTextWriter(sw);

                    for (int i = 0; i < GridView1.Rows.Count; i++)
                    {
                        //Apply text style to each Row
                        GridView1.Rows[i].Attributes.Add("class", "textmode");
                    }
                    GridView1.RenderControl(hw);

                    //style to format numbers to string
                    string style = @"<style> TD { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(sw.ToString());
                    Response.Flush();
                    Response.End();
                }
            }
            else if (cmbCampaignType.SelectedIndex == 0)
            {
                // With the placeholder selected nothing is exported and the user only gets an
                // alert.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Select Any Compaingn Type to Generate Excel Report');", true);
                
            }
        }
    }
}
