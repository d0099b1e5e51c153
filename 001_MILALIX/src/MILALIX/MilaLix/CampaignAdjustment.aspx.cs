/*
 * Runs a web form where a signed-in user picks a branch, looks up an encrypted customer record,
 * and posts a cashback or points adjustment. Each adjustment goes both to a remote API through
 * BL_API and into the ICompaignAdjustment table. Page_Load chooses a branch mode from session
 * flags. ActiveCall or cmbBranches_SelectedIndexChanged then resolve the branch database, rights
 * and license into session. The member grids fill the edit boxes, btnSave_Click sends the
 * adjustment, and btnSearchCampaignAdjust_Click filters the history grid. Fields such as
 * BranchAlias, Cmb_BranchName and AES_Key are overwritten by many handlers, so each step works on
 * values the previous one left behind.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using MilaLix.Model;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class CampaignAdjustment : System.Web.UI.Page
    {
        /// <summary>
        /// These are two separate BL_API instances. In this page ObjApi is used only for
        /// Get_AESKey, while objAPI obtains bearer tokens and makes the remote membership, balance,
        /// points and transaction calls.
        /// </summary>
        BL_API ObjApi = new BL_API();
        BL_API objAPI = new BL_API();
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        JSONTODATATABLE DTJson = new JSONTODATATABLE();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// K receives the affected-row count from ExecuteQuery in btnSave_Click, and a value above
        /// zero selects the success alert.
        /// </summary>
        int K = 0;
        int L = 0;
        /// <summary>
        /// S receives the ExecuteNonQuery result of the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        int S = 0;

        /// <summary>
        /// Both values are read when the page object is constructed. If a connection-string entry
        /// is missing, the indexer returns null and ToString throws before Page_Load runs.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ToString();
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ToString();
        /// <summary>
        /// Captured once when the page instance is built for a request. btnSave_Click adds the
        /// expiry months to this stamp, not to the moment the save button logic runs.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Assigned in Page_Load on every request.
        /// </summary>
        DateTime MonthstartDt;

        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs every raw SQL string in this page: scalar reads, table reads, parameterised
        /// reads and the insert and update statements.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        /// <summary>
        /// DT is a scratch table reused for branch lists and page-rights rows, and each use
        /// replaces what the previous use loaded.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        string MobValue;
        /// <summary>
        /// DtMemberList is shared by the search and list loaders. Each loader replaces it and, for
        /// the list loaders, decrypts its name columns in place before binding.
        /// </summary>
        DataTable DtMemberList = new DataTable();
        DataTable DTMemberDL = new DataTable();
        //Genric Session Values
        string UserId = string.Empty; string UserName = string.Empty;
        string PortalTypeId = string.Empty; string cd_Id = string.Empty; string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty; string IsMultiBranch = string.Empty; string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;
        /// <summary>
        /// These rights flags are read from the first rights row and copied into the session under
        /// the same names. Later handlers compare the session copies with "N" to decide on
        /// DeniedPage.aspx.
        /// </summary>
        string Page_Acess = string.Empty, Read_Acess = string.Empty, Write_Acess = string.Empty, Isdowld_Acess = string.Empty;

        string Rcd_id = string.Empty; string RPortalid = string.Empty; string Useridvalue = string.Empty; string QueryCurr_Select = string.Empty;
        /// <summary>
        /// L_compaignAdjustment comes from the CAMPAIGNADJUSTMENT column of the license row and is
        /// mirrored into the session key of the same name.
        /// </summary>
        string L_MaxUserCnt = string.Empty, L_compaignAdjustment = string.Empty;
        string Branchidval = string.Empty, BranchFullName = string.Empty;
        /// <summary>
        /// Cmb_BranchName is the branch database name resolved from the dropdown text. Whenever it
        /// is non-empty it decides which AES key is fetched for encrypting and decrypting names.
        /// </summary>
        string Curr_BranchFullName = string.Empty; string Cmb_BranchName = string.Empty; string HQ = string.Empty;
        string Cm_id = string.Empty, ISHQ = string.Empty;

        DataSet DS = new DataSet();
        /// <summary>
        /// RBranchid holds each branch id while LoadBranchesOnID builds its IN list. Branchid holds
        /// the first id written into that list.
        /// </summary>
        string Vw_Chk = string.Empty, RBranchid = string.Empty, Branchid = string.Empty;
        /// <summary>
        /// BranchAlias is the schema or branch name passed to the ini lookups, UPDATEBRANCH and the
        /// name-search queries. Most handlers recompute it from cmbBranches before use.
        /// </summary>
        string ReadHQ = string.Empty, BranchAlias = string.Empty;
        string Ins_CustQuery = string.Empty;
        string RCustomerID = string.Empty;
        /// <summary>
        /// AES_Key holds whatever key the most recent Get_AESKey call returned. Every EncryptString
        /// and DecryptString call in the page uses this shared value.
        /// </summary>
        string AES_Key = string.Empty;
        string en_userName = string.Empty, en_CustomerName = string.Empty, en_Mobile = string.Empty, en_password = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is the page id passed to every rights lookup in this page:
            // GetPageRightsDetailsPid here, and GetPageRightsDetailsPIDNew in ActiveCall and
            // cmbBranches_SelectedIndexChanged.
            PID = "51";
            // Both no-match labels start hidden on each request. Load_SearchData and
            // Load_SearchData1 make them visible only when their query returns no rows.
            customeridmsg.Visible = false;
            customeridmsg1.Visible = false;

            // This is day 1 of the current month at midnight, so any day within a month yields the
            // first of that same month.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);


            // Response.Redirect with a single argument ends the response. Nothing below runs for a
            // request whose session has no UserName.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The four branches pick a mode from session flags: super admin with multi-branch,
            // super admin alone, multi-branch alone, and a single-branch user. The first three
            // require an empty PortalTypeId and the last requires IsMultiBranch false. A non-empty
            // PortalTypeId combined with IsMultiBranch true therefore enters none of them.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && (Session["PortalTypeId"].ToString() == "") && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    // The dropdown is bound before ActiveCall because ActiveCall selects an entry
                    // in it by text. The user's stored ActiveValue is read from usermaster first.
                    LoadBranchesOnID(); string sqlquery9 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(sqlquery9);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch") { ActiveCall(); }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && (Session["PortalTypeId"].ToString() == ""))
            {

                if (!IsPostBack)
                {

                    // The branch list is bound only on the first load, so the selection survives
                    // postbacks. cd_BranchAlias is then read from the selected text on every
                    // request.
                    LoadBranchName4SuperAdmin();
                }
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    // LoadBranchName fills cmbBranches before ActiveCall, because ActiveCall
                    // locates the user's stored branch among the bound items.
                    LoadBranchName(); ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !(Convert.ToBoolean(Session["IsSuperAdmin"]))) && !(Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                // Single-branch users get no dropdown. Later handlers test cmbBranches.Visible to
                // choose between the dropdown text and the Branch_HQ session value.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // The HQ name is found through the company id of the session's Cd_Id. It is then
                // used to look up the display name of the Branch_HQ branch for the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                // The label pieces are joined with HTML non-breaking-space entities, so the text
                // renders as "Branch Name - <full name>".
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                // BranchDB is the value later handed to the client-side campaign-type scripts as
                // their argument.
                Session["BranchDB"] = cd_BranchAlias;

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights are looked up for the user and page id without a branch id, because this
                // mode has only the Branch_HQ branch. If no row comes back, the session keeps
                // whatever rights it already held.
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


                // This check expects L_compaignAdjustment to already be in session, since its
                // ToString is called directly. An "N" in either flag sends the user to
                // DeniedPage.aspx.
                if (Session["L_compaignAdjustment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The download-access warning is written only on the first load. The page
                        // still renders when download access is "N".
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                           Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds one SELECT over the HQ branches table from the branch ids the user may see and
        /// binds it to cmbBranches. It then puts "Select Branch" at index 0, which
        /// cmbBranches_SelectedIndexChanged treats as no choice.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow myitem = DT.Rows[i];
                RBranchid = myitem["Branchid"].ToString();

                // Rows after the first only append a comma and their id. The SELECT prefix and
                // opening parenthesis are written once, on the first row.
                if (sb.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    sb.Append("  " + RBranchid);
                }
                else
                {
                    // The HQ status of the company decides the prefix: "0" lists only the user's
                    // ids, and "1" also adds branch id 1. For example, status "1" with rows 3 and
                    // 5 builds "... where branchid in (1 , 3   ,5" before the closing parenthesis
                    // is appended.
                    string ISHQ_Enable = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());

                    if (ISHQ_Enable == "0")
                    {
                        Branchid = RBranchid;
                        sb.Append("SELECT" + "  " + "Branchid" + " " + "," + "BranchName" + "," + "branchfullname" + "," + "datapath" + " " + "FROM" + " " + "" + Session["Branch_HQ"].ToString() + "" + "." + "branches" + " " + "where" + " " + "branchid" + " " + "in" + " " + "(" + " " + Branchid + " " + "");
                    }
                    else if (ISHQ_Enable == "1")
                    {
                        Branchid = RBranchid;
                        sb.Append("SELECT" + "  " + "Branchid" + " " + "," + "BranchName" + "," + "branchfullname" + "," + "datapath" + " " + "FROM" + " " + "" + Session["Branch_HQ"].ToString() + "" + "." + "branches" + " " + "where" + " " + "branchid" + " " + "in" + " " + "(" + 1 + " " + "," + " " + Branchid + " " + "");
                    }

                }
            }
            // Closes the IN list opened on the first row, and the finished statement is run
            // through GetData_DT.
            sb.Append(")");
            Dt2 = ObjMain.GetData_DT(sb.ToString());

            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder is inserted after DataBind so the binding does not remove it.
                // Index 1 is therefore the first row returned by the query.
                cmbBranches.Items.Insert(0, "Select Branch");

            }
        }

        /// <summary>
        /// The item texts CashBack and Points match the CompaignType values btnSave_Click writes,
        /// so the history filter passes the selected text straight into its query. The placeholder
        /// text is what btnSearchCampaignAdjust_Click compares against.
        /// </summary>
        public void Load_CampaingnType()
        {
            cmbCampaignType.Items.Add("CashBack");
            cmbCampaignType.Items.Add("Points");
            cmbCampaignType.Items.Insert(0, "Select CampaignType");
            cmbCampaignType.DataBind();
        }

        /// <summary>
        /// Restores the user's last active branch from usermaster.ActiveValue, selects it in
        /// cmbBranches and sets BranchDB in session. For a non-HQ branch it also reloads rights and
        /// license before loading the grids. cmbBranches must already be bound when this runs.
        /// </summary>
        public void ActiveCall()
        {

            string sqlquery8 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(sqlquery8);

            // An empty stored value falls back to the first branch of the HQ, as returned by
            // GetFirstBranch.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());

            }



            // Queries the branches table inside the schema named by ActiveCallvalue for a row with
            // that same name and id 1. A non-empty result writes the value back to usermaster
            // through UPDATEBRANCH.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                UPDATEBRANCH(ActiveCallvalue);
            }
            // A value containing "hq" takes the HQ path. A dropdown item with the text "HQ" must
            // exist here, because FindByText returns null otherwise and setting Selected would
            // throw.
            if (ActiveCallvalue.Contains("hq"))
            {
                cmbBranches.Items.FindByText("HQ").Selected = true;
                // Blocks the request thread for two seconds before the client scripts are
                // registered.
                System.Threading.Thread.Sleep(2000);
                Session["BranchDB"] = ActiveCallvalue;
                // Both startup scripts receive the BranchDB session value as their argument and
                // run in the browser once the page has loaded.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + Session["BranchDB"].ToString() + "');", true);
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + Session["BranchDB"].ToString() + "');", true);

                string pagename = Path.GetFileName(Request.Url.ToString());
                if (pagename.Equals("CampaignAdjustment.aspx"))
                {
                    Cmb_BranchName = (Session["Branch_HQ"].ToString());
                    // The history grid and the campaign-type list are filled only on the first
                    // load, while both member grids are reloaded on every call.
                    if (!IsPostBack)
                    {
                        Load_Campaingn();
                        Load_CampaingnType();
                    }
                    // Both member loaders read their rows from the Branch_HQ schema; the branch
                    // chosen in the dropdown only decides which AES key is used.
                    LoadMemberDataList(Cmb_BranchName);
                    LoadMemberDataList1(Cmb_BranchName);
                }
            }
            else
            {
                // The non-HQ path resolves the stored alias to a display name and then to the
                // branch database name. That database name becomes BranchDB.
                cd_BranchAlias = ActiveCallvalue;

                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);


                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                Session["BranchDB"] = Cmb_BranchName;

                // The dropdown is selected by display text, so the name returned by
                // GetBranchCurr_BranchVal must match an item's text exactly.
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                // The branch id is looked up by name. When none is found, the session's Fistbranch
                // value is used as the branch id for the rights lookup.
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
                // The license is found in three hops: the company row by selected branch id and
                // alias, its portal type from invoicedetails, and then the license row for that
                // portal type.
                Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
                RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);


                // With no license row, the session keeps its previous L_compaignAdjustment, and
                // the check below reads that older value.
                if (DtLicense.Rows.Count > 0)
                {
                    L_compaignAdjustment = DtLicense.Rows[0]["CAMPAIGNADJUSTMENT"].ToString();
                    Session["L_compaignAdjustment"] = L_compaignAdjustment;
                }
                if (Session["L_compaignAdjustment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // cd_BranchAlias takes the display text of the item just selected by
                    // ActiveCall.
                    cd_BranchAlias = cmbBranches.SelectedItem.Text;

                    // Blocks the request thread for two seconds, as on the HQ path, before the two
                    // campaign-type scripts are registered.
                    System.Threading.Thread.Sleep(2000);
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + Session["BranchDB"].ToString() + "');", true);
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + Session["BranchDB"].ToString() + "');", true);
                    string pagename = Path.GetFileName(Request.Url.ToString());
                    if (pagename.Equals("CampaignAdjustment.aspx"))
                    {
                        // As on the HQ path, the grids are loaded with Branch_HQ as their
                        // argument. The history grid and type list are filled only on the first
                        // load.
                        Cmb_BranchName = Session["Branch_HQ"].ToString();
                        if (!IsPostBack)
                        {
                            Load_Campaingn();
                            Load_CampaingnType();
                        }
                        LoadMemberDataList(Cmb_BranchName);
                        LoadMemberDataList1(Cmb_BranchName);
                    }
                }
            }
        }
        /// <summary>
        /// Binds the branches returned for a multi-branch user and places the "Select Branch"
        /// placeholder at index 0.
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
        /// Super-admin counterpart of LoadBranchName, using GetBranchOnSuperAdmin8 and the same
        /// binding fields and placeholder.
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
        /// Writes the given branch name into usermaster.ActiveValue for the session user, which
        /// ActiveCall reads back on a later load. The `as string` cast yields null when UserId is
        /// stored as another type, so such a session is sent to Login.aspx.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // The branch name and user id are concatenated into the UPDATE text, so a name
                // containing a quote changes the statement.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue + "";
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
        /// Re-reads rights for the selected branch and resolves its database name and license flag.
        /// It then either redirects or reloads the member grids, and finally persists the branch
        /// and fires the campaign-type scripts.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            String isCashback = "";
            String ispoints = "";
            // Choosing the placeholder at index 0 reloads the page with a fresh GET, which ends
            // this handler.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("CampaignAdjustment.aspx");

               
            }
            else
            {
                // Rights are keyed on the selected item's value, which is the Branchid bound as
                // DataValueField.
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

                // Index 1, the first row returned by the branch query, resolves its database name
                // by full name and becomes the stored active branch at once. Every other index
                // looks up its license data instead.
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
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                    Session["BranchDB"] = Cmb_BranchName;
                }
                // DtLicense is refilled only in the branch above. For index 1 it has no rows here,
                // so the session flag from an earlier request stays in effect.
                if (DtLicense.Rows.Count > 0)
                {
                    L_compaignAdjustment = DtLicense.Rows[0]["CAMPAIGNADJUSTMENT"].ToString();
                    Session["L_compaignAdjustment"] = L_compaignAdjustment;
                }
                // When any denial flag is set, only index 1 continues, loading member data for
                // that branch. Every other index is redirected to DeniedPage.aspx.
                if (Session["L_compaignAdjustment"] == null || Session["L_compaignAdjustment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    if (cmbBranches.SelectedIndex == 1)
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        // The text "HQ" maps to the Branch_HQ schema itself, and any other text is
                        // resolved to its database name through GetBranchRealValue.
                        if (BranchFullName == "HQ") { BranchAlias = Session["Branch_HQ"].ToString(); }
                        else
                        {
                            BranchFullName = cmbBranches.SelectedItem.Text;
                            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                            BranchAlias = Cmb_BranchName;
                        }
                        // The values for ini ids 46 and 47 are each compared with "1". Each match
                        // clears the form and registers its own startup script.
                        isCashback = Get_Generic_Webordingini(BranchAlias, "46");
                        ispoints = Get_Generic_Webordingini(BranchAlias, "47");
                        if (isCashback == "1")
                        {
                            ClearForms();

                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + Session["BranchDB"].ToString() + "');", true);
                        }
                        if (ispoints == "1")
                        {
                            ClearForms();
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + Session["BranchDB"].ToString() + "');", true);
                        }

                        string pagename = Path.GetFileName(Request.Url.ToString());
                        if (pagename.Equals("CampaignAdjustment.aspx"))
                        {
                            Cmb_BranchName = Session["Branch_HQ"].ToString();
                            if (!IsPostBack)
                            {
                                Load_Campaingn();
                                Load_CampaingnType();
                            }
                            LoadMemberDataList(Cmb_BranchName);
                            LoadMemberDataList1(Cmb_BranchName);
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
                    // Resolves the same alias as in the index-1 path, and the result is stored as
                    // BranchDB for the client scripts.
                    if (BranchFullName == "HQ") { BranchAlias = Session["Branch_HQ"].ToString(); }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                    }

                    Session["BranchDB"] = BranchAlias;

                    string pagename = Path.GetFileName(Request.Url.ToString());
                    if (pagename.Equals("CampaignAdjustment.aspx"))
                    {
                        Cmb_BranchName = Session["Branch_HQ"].ToString();
                        if (!IsPostBack)
                        {
                            Load_Campaingn();
                            Load_CampaingnType();
                        }
                        LoadMemberDataList(Cmb_BranchName);
                        LoadMemberDataList1(Cmb_BranchName);
                    }
                }
            }
            // Reached only when no redirect ran. The chosen alias becomes the stored active
            // branch, and the flags are read again to clear the form and trigger the client
            // scripts.
            UPDATEBRANCH(BranchAlias);
            isCashback = Get_Generic_Webordingini(BranchAlias, "46");
            ispoints = Get_Generic_Webordingini(BranchAlias, "47");
            if (isCashback == "1")
            {
                ClearForms();
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + Session["BranchDB"].ToString() + "');", true);
            }
            if (ispoints == "1")
            {
                ClearForms();
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + Session["BranchDB"].ToString() + "');", true);
            }

        }

        /// <summary>
        /// Searches by the trimmed mobile box text, then opens the member-list modal with a client
        /// script whatever the search returned.
        /// </summary>
        protected void btnMemSearch_Click(object sender, EventArgs e)
        {
            BranchAlias = Session["Branch_HQ"].ToString();
            Load_SearchData(BranchAlias, txtMobSearch.Text.ToString().Trim());
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalMemberInformationList();", true);
        }

        /// <summary>
        /// Finds customers whose stored UserName equals the encrypted search term. It decrypts the
        /// matches into a new three-column table for grdMember, or shows the no-match label and
        /// modal when nothing is found.
        /// </summary>
        public void Load_SearchData(string BranchNam, string SearchTxt)
        {



            // Both branches leave BranchAlias set to Branch_HQ. They differ only in
            // Cmb_BranchName, which comes from the dropdown text when visible and from Branch_HQ
            // when hidden, and that name picks the AES key.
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
            if (!cmbBranches.Visible)
            {
                Cmb_BranchName = Session["Branch_HQ"].ToString();
            }
            // When Cmb_BranchName is empty, the key and encrypted term are not refreshed. The
            // query then uses en_userName as it stands, which is empty on a fresh request.
            if (Cmb_BranchName != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);

                // The term is encrypted with the branch key so it can be compared with the stored
                // encrypted UserName column.
                en_userName = ObjSel.EncryptString(SearchTxt, AES_Key);


            }
            // The schema is spliced in with string.Format while the user name goes in as a
            // parameter. For example, BranchAlias "abc" gives "Select
            // CustomerID,UserName,CustomerName  From abc.icustomers Where UserName=@UserName;".
            string sqlquery = "Select CustomerID,UserName,CustomerName " +
                            " From" +
                    "" + " " + "{0}" + "." + "icustomers" + " " + "Where" + " " +
                            "UserName=@UserName;";

            string sqlselect = string.Format(sqlquery, BranchAlias);
            MySqlParameter[] MySqlPara = new MySqlParameter[] { new MySqlParameter("@UserName", en_userName) };

            DtMemberList = ObjMain.NewGetData_DT(sqlselect, MySqlPara);

            DataTable dt = new DataTable();

            if (DtMemberList.Rows.Count > 0)
            {
                for (int i = 0; i < DtMemberList.Rows.Count; i++)

                {
                    string er_customerid = DtMemberList.Rows[i]["CustomerID"].ToString();
                    string er_userName = DtMemberList.Rows[i]["UserName"].ToString();
                    string er_CustomerName = DtMemberList.Rows[i]["CustomerName"].ToString();

                    // The three columns are created when the first row is copied, so the column
                    // setup runs once and later rows only add data.
                    if (dt.Rows.Count > 0)
                    {

                        DataRow rowdt = dt.NewRow();
                        rowdt["CustomerID"] = er_customerid;
                        // Names are decrypted with the same AES_Key used to encrypt the search
                        // term.
                        rowdt["UserName"] = ObjSel.DecryptString(er_userName, AES_Key);
                        rowdt["CustomerName"] = ObjSel.DecryptString(er_CustomerName, AES_Key);
                        dt.Rows.Add(rowdt);
                    }
                    else
                    {

                        dt.Columns.Add("CustomerID", typeof(string));
                        dt.Columns.Add("UserName", typeof(string));
                        dt.Columns.Add("CustomerName", typeof(string));

                        DataRow rowdt = dt.NewRow();
                        rowdt["CustomerID"] = er_customerid;
                        rowdt["UserName"] = ObjSel.DecryptString(er_userName, AES_Key);
                        rowdt["CustomerName"] = ObjSel.DecryptString(er_CustomerName, AES_Key);
                        dt.Rows.Add(rowdt);

                    }
                }

                grdMember.DataSource = dt;
                grdMember.DataBind();
            }
            else
            {
                // With no match, the grid is bound to null to empty it, the message label is
                // shown, and the customers modal is opened.
                customeridmsg.Visible = true;
                grdMember.DataSource = null;
                grdMember.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalIcustomers();", true);
            }
        }

        /// <summary>
        /// Performs the same lookup as Load_SearchData but fills grdMember1, its own message label
        /// and its own modal. Here the key is fetched whenever BranchAlias is non-empty, so
        /// Get_AESKey runs even when Cmb_BranchName is empty.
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
            if (!cmbBranches.Visible)
            {
                Cmb_BranchName = Session["Branch_HQ"].ToString();
            }
            // BranchAlias is Branch_HQ in both branches above, so this test fails only if that
            // session value is empty.
            if (BranchAlias != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);

                en_userName = ObjSel.EncryptString(SearchTxt, AES_Key);


            }
            string sqlquery = "Select CustomerID,UserName,CustomerName " +
                            " From" +
                    "" + " " + "{0}" + "." + "icustomers" + " " + "Where" + " " +
                            "UserName=@UserName;";

            string sqlselect = string.Format(sqlquery, BranchAlias);
            MySqlParameter[] MySqlPara = new MySqlParameter[] { new MySqlParameter("@UserName", en_userName) };

            DtMemberList = ObjMain.NewGetData_DT(sqlselect, MySqlPara);

            DataTable dt = new DataTable();

            if (DtMemberList.Rows.Count > 0)
            {
                for (int i = 0; i < DtMemberList.Rows.Count; i++)

                {
                    string er_customerid = DtMemberList.Rows[i]["CustomerID"].ToString();
                    string er_userName = DtMemberList.Rows[i]["UserName"].ToString();
                    string er_CustomerName = DtMemberList.Rows[i]["CustomerName"].ToString();

                    if (dt.Rows.Count > 0)
                    {

                        DataRow rowdt = dt.NewRow();
                        rowdt["CustomerID"] = er_customerid;
                        rowdt["UserName"] = ObjSel.DecryptString(er_userName, AES_Key);
                        rowdt["CustomerName"] = ObjSel.DecryptString(er_CustomerName, AES_Key);
                        dt.Rows.Add(rowdt);
                    }
                    else
                    {

                        dt.Columns.Add("CustomerID", typeof(string));
                        dt.Columns.Add("UserName", typeof(string));
                        dt.Columns.Add("CustomerName", typeof(string));

                        DataRow rowdt = dt.NewRow();
                        rowdt["CustomerID"] = er_customerid;
                        rowdt["UserName"] = ObjSel.DecryptString(er_userName, AES_Key);
                        rowdt["CustomerName"] = ObjSel.DecryptString(er_CustomerName, AES_Key);
                        dt.Rows.Add(rowdt);

                    }
                }

                grdMember1.DataSource = dt;
                grdMember1.DataBind();
            }
            else
            {
                customeridmsg1.Visible = true;
                grdMember1.DataSource = null;
                grdMember1.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalIcustomers1();", true);
            }
        }

        /// <summary>
        /// Loads the member list from the Branch_HQ schema in both dropdown states and decrypts
        /// UserName and CustomerName in place before binding grdMember. Cmb_BranchName only chooses
        /// the key.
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

            DataTable dt = new DataTable();

            // The key is fetched only when Cmb_BranchName is non-empty. Otherwise AES_Key keeps
            // whatever an earlier step stored.
            if (Cmb_BranchName != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);

            }


            // An empty list skips binding, so grdMember keeps what it showed before.
            if (DtMemberList.Rows.Count > 0)
            {
                // SetField writes the decrypted text back into DtMemberList, so the bound table
                // shows plain names.
                foreach (DataRow row in DtMemberList.Rows)
                {
                    var valueUserName = row.Field<string>("UserName");
                    row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                    var valueCustomerName = row.Field<string>("CustomerName");
                    row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));

                }

                grdMember.DataSource = DtMemberList;
                grdMember.DataBind();
            }

        }

        /// <summary>
        /// Performs the same load and decryption as LoadMemberDataList, but binds grdMember1.
        /// </summary>
        public void LoadMemberDataList1(string sDb)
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

            DataTable dt = new DataTable();

            if (Cmb_BranchName != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);

            }
            if (DtMemberList.Rows.Count > 0)
            {
                foreach (DataRow row in DtMemberList.Rows)
                {
                    var valueUserName = row.Field<string>("UserName");
                    row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                    var valueCustomerName = row.Field<string>("CustomerName");
                    row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));
                }


                grdMember1.DataSource = DtMemberList;
                grdMember1.DataBind();
            }



        }

        /// <summary>
        /// Fills the adjustment boxes from the member picked in grdMember. It loads the membership
        /// rate and either the cashback balance or the current points from the remote API,
        /// depending on which campaign flag is "1".
        /// </summary>
        protected void grdMember_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
                Cmb_BranchName = BranchAlias;
            }
            else
            {
                // Selecting "HQ" also persists its database name as the active branch. Other
                // branches use their resolved name as BranchAlias.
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

            // The value for ini id 46 gates the cashback fill and 47 gates the points fill. When
            // both are "1", both blocks run and the second overwrites the shared boxes.
            String isCashback = Get_Generic_Webordingini(BranchAlias, "46");
            String ispoints = Get_Generic_Webordingini(BranchAlias, "47");
            String compaignAdjustmentEnable = Get_Generic_Webordingini(BranchAlias, "45");
            string lpidval = string.Empty;
            if (isCashback == "1")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + Session["BranchDB"].ToString() + "');", true);
                if (Cmb_BranchName != "")
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);

                }
                // The customer id comes from the lblCustomerID label of the selected row.
                // ReadMemberInformations must return at least one row, because Rows[0] is read
                // directly.
                RCustomerID = ((Label)grdMember.SelectedRow.FindControl("lblCustomerID")).Text;
                DTMemberDL = ObjSel.ReadMemberInformations(Session["Branch_HQ"].ToString(), RCustomerID);
                txtCID.Text = DTMemberDL.Rows[0]["CID"].ToString();
                string encrcustomername = DTMemberDL.Rows[0]["CustomerName"].ToString();
                string encrUsername = DTMemberDL.Rows[0]["UserName"].ToString();
                txtUserName.Text = ObjSel.DecryptString(encrUsername, AES_Key);
                txtCustomerName.Text = ObjSel.DecryptString(encrcustomername, AES_Key);
                // The membership type is kept in a hidden field so btnSave_Click can repeat the
                // membership lookup on its own postback.
                hidMembershipType.Value = DTMemberDL.Rows[0]["MembershipType"].ToString();

                txtActiveCompaignType.Text = "Cashback";
                string tokenvalue = objAPI.GetBarerToken();

                // Each response is parsed into a JSON token, turned back into text, and only then
                // mapped onto the model class.
                string ResponseData1 = objAPI.iCRM_GetMembershipByMembershipId(Session["Branch_HQ"].ToString(), tokenvalue, hidMembershipType.Value);
                string output1 = JsonConvert.DeserializeObject(ResponseData1).ToString();
                imembershipModel data1 = JsonConvert.DeserializeObject<imembershipModel>(output1);
                string _membershipid = Convert.ToString(data1.MembershipID);
                string MID = data1.MID;
                string MembershipName = data1.MembershipName;
                Double CashBackRate = data1.CashBackRate;
                lpidval = data1.LpID;
                string _registrationdate = Convert.ToString(data1.RegistrationDate);
                // For cashback, the rate shown is the membership's CashBackRate and the current
                // value is the remote cashback balance for the CID.
                txtRate.Text = Convert.ToString(CashBackRate);
                string ICRM_CashbackBalance_By_CIDResponse = objAPI.iCRM_CashbackBalance_By_CID(Session["Branch_HQ"].ToString(), tokenvalue, txtCID.Text.ToString().Trim());
                string ICRM_CashbackBalance_By_CIDoutput = JsonConvert.DeserializeObject(ICRM_CashbackBalance_By_CIDResponse).ToString();
                CashBackBalanceModel dataICRM_CashbackBalance_By_CID = JsonConvert.DeserializeObject<CashBackBalanceModel>(ICRM_CashbackBalance_By_CIDoutput);
                string CID = dataICRM_CashbackBalance_By_CID.CID;
                string Mobile = dataICRM_CashbackBalance_By_CID.Mobile;
                decimal CashBackBalance = dataICRM_CashbackBalance_By_CID.CashBackBalance;
                txtCurrentValue.Text = Convert.ToString(CashBackBalance);

            }
            if (ispoints == "1")
            {
                // The points path takes a fresh token and repeats the member read and membership
                // call, because it can run without the cashback block.
                string tokenvalue = objAPI.GetBarerToken();
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + Session["BranchDB"].ToString() + "');", true);
                if (Cmb_BranchName != "")
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);

                }
                RCustomerID = ((Label)grdMember.SelectedRow.FindControl("lblCustomerID")).Text;
                DTMemberDL = ObjSel.ReadMemberInformations(Session["Branch_HQ"].ToString(), RCustomerID);
                string encrUsername = DTMemberDL.Rows[0]["UserName"].ToString();
                txtUserName.Text = ObjSel.DecryptString(encrUsername, AES_Key);
                txtCID.Text = DTMemberDL.Rows[0]["CID"].ToString();
                string encrcustomername = DTMemberDL.Rows[0]["CustomerName"].ToString();
                txtCustomerName.Text = ObjSel.DecryptString(encrcustomername, AES_Key);
                hidMembershipType.Value = DTMemberDL.Rows[0]["MembershipType"].ToString();
                txtActiveCompaignType.Text = "Points";
                string ResponseData1 = objAPI.iCRM_GetMembershipByMembershipId(Session["Branch_HQ"].ToString(), tokenvalue, hidMembershipType.Value);
                string output1 = JsonConvert.DeserializeObject(ResponseData1).ToString();
                imembershipModel data1 = JsonConvert.DeserializeObject<imembershipModel>(output1);
                string _membershipid = Convert.ToString(data1.MembershipID);
                string MID = data1.MID;
                string MembershipName = data1.MembershipName;
                Double CashBackRate = data1.CashBackRate;
                lpidval = data1.LpID;
                string _registrationdate = Convert.ToString(data1.RegistrationDate);
               
                // The current points come from the remote API for the trimmed CID in txtCID.
                string ICRM_Get_CurrentPointResponse = objAPI.API_GET_ICurrentPoints(tokenvalue, Session["Branch_HQ"].ToString(), txtCID.Text.ToString().Trim());
                String ICRM_Get_CurrentPointoutput = JsonConvert.DeserializeObject(ICRM_Get_CurrentPointResponse).ToString();
               
                CurrentPointModel dataICRM_Get_CurrentPoint = JsonConvert.DeserializeObject<CurrentPointModel>(ICRM_Get_CurrentPointoutput);
               
                Double CurrentPoint = dataICRM_Get_CurrentPoint.CurrentPoint;
                txtCurrentValue.Text = Convert.ToString(CurrentPoint);

                // LPRate is read for the LpID returned by the membership call and shown as the
                // points rate. The LpID is concatenated into the SQL text.
                string sqlq = "SELECT  LPRate  FROM {0}.iloyaltypoints WHERE  LPid='" + lpidval + "' ;";

                string sqlselectq = string.Format(sqlq, Session["Branch_HQ"].ToString());


                string lpratepoint = ObjMain.ExecuteScalar(sqlselectq);
                txtRate.Text = lpratepoint;
                
            }

        }
        /// <summary>
        /// Saves the adjustment for the resolved branch. It runs only when the company row allows
        /// it and the adjustment ini is "1", then posts to the remote API and inserts one
        /// ICompaignAdjustment row per enabled campaign type.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ") { BranchAlias = Session["Branch_HQ"].ToString(); }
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
            // Iscrm for the branch alias must be "2". Any other value only shows an alert.
            string sqlquery1 = "select Iscrm from portaldb.companydetails  where cd_branchalias='" + BranchAlias + "';";


            String IsIcrm = ObjMain.ExecuteScalar(sqlquery1);
            if (IsIcrm == "2")
            {
                // The value for ini id 45 must be "1"; otherwise the handler ends without an
                // alert.
                String compaignAdjustmentEnable = Get_Generic_Webordingini(BranchAlias, "45");
                if (compaignAdjustmentEnable == "1")
                {
                    String isCashback = Get_Generic_Webordingini(BranchAlias, "46");
                    String ispoints = Get_Generic_Webordingini(BranchAlias, "47");
                    string tokenvalue = objAPI.GetBarerToken();

                    // The membership call supplies the cashback rate, the LpID for the points rate
                    // and the PeID for the expiry months used below.
                    string getmembershipResponse = objAPI.iCRM_GetMembershipByMembershipId(Session["Branch_HQ"].ToString(), tokenvalue, hidMembershipType.Value);
                    string getmembershipoutput = JsonConvert.DeserializeObject(getmembershipResponse).ToString();

                    imembershipModel getmembershipModeldata = JsonConvert.DeserializeObject<imembershipModel>(getmembershipoutput);

                    string _membershipid = Convert.ToString(getmembershipModeldata.MembershipID);
                    string MID = getmembershipModeldata.MID;
                    string MembershipName = getmembershipModeldata.MembershipName;
                    Double CashBackRate = getmembershipModeldata.CashBackRate;
                    string lpidval = getmembershipModeldata.LpID;
                    string _registrationdate = Convert.ToString(getmembershipModeldata.RegistrationDate);

                    //using peid find peperiodmonth count
                    int peid = getmembershipModeldata.PeID;
                    // Looks up the expiry period for the membership's PeID, and its PeMonths sets
                    // the new point expiry further down.
                    string getpemonthsperoidResponse = objAPI.API_GET_PEMonths_By_Peid(tokenvalue, Session["Branch_HQ"].ToString(), peid);
                    string getpemonthsperoidoutput = JsonConvert.DeserializeObject(getpemonthsperoidResponse).ToString();

                    iPointExpiryMonths getpemonthsperoidModeldata = JsonConvert.DeserializeObject<iPointExpiryMonths>(getpemonthsperoidoutput);

                    int pemonths = getpemonthsperoidModeldata.PeMonths;

                    // When both flags are "1", both blocks run, each with its own reference
                    // number, remote call and insert.
                    if (isCashback == "1")
                    {
                        //CASHBACK integration 

                        string acamtype = "ADJC";



                        // The reference number is the prefix plus the next number from
                        // GeneratePointsAdjustNo for the HQ, so a generated 15 gives ADJC15.
                        string virefno = acamtype + ObjSel.GeneratePointsAdjustNo(Session["Branch_HQ"].ToString());


                        // The balance is read before the adjustment so it can be stored as the
                        // previous value and added to the adjust amount.
                        string getCashbackbalancebycidResponse = objAPI.iCRM_CashbackBalance_By_CID(Session["Branch_HQ"].ToString(), tokenvalue, txtCID.Text.ToString().Trim());
                        string getCashbackbalancebycidoutput = JsonConvert.DeserializeObject(getCashbackbalancebycidResponse).ToString();

                        CashBackBalanceModel getCashbackbalancebycidModeldata = JsonConvert.DeserializeObject<CashBackBalanceModel>(getCashbackbalancebycidoutput);

                        string CID = string.Empty;
                        string Mobile = string.Empty;
                       
                        decimal CashBackBalance = getCashbackbalancebycidModeldata.CashBackBalance;

                        if (CID != "")
                        {
                            CID = getCashbackbalancebycidModeldata.CID;
                            Mobile = getCashbackbalancebycidModeldata.Mobile;
                        }
                        else
                        {
                            // The customer id and mobile sent with the transaction are taken from
                            // the CID and user-name boxes filled when the member was selected.
                            CID = txtCID.Text.ToString().Trim();
                            Mobile = txtUserName.Text.ToString().Trim();

                        }


                        // Each cashback transaction gets a new GUID as its id, and the reference
                        // number doubles as the transaction id.
                        string _cbid = Guid.NewGuid().ToString();
                        string _transid = virefno;
                        int _transType = 0;
                        int _transstatus = 0;
                        // Formatting DateTime.Now and parsing it back drops the fractional
                        // seconds, because the default string carries whole seconds only.
                        DateTime _businessdate = Convert.ToDateTime(DateTime.Now.ToString());
                        string _notes = txtNotes.Text;
                        // An empty or non-numeric adjust value makes Convert.ToDecimal throw
                        // FormatException here, before any remote call is made.
                        decimal _cashbackbalance = Convert.ToDecimal(txtAdjustValue.Text.ToString().Trim());

                        // The remote transaction is sent before the local insert. The branch id is
                        // the dropdown value when visible, and otherwise looked up by alias.
                        iCRM_SendCashBackTransaction(_cbid, CID, Mobile, _transid, _transType, _cashbackbalance, Convert.ToDecimal(CashBackRate), Convert.ToString(_businessdate), _transstatus, Convert.ToString(cmbBranches.Visible ? cmbBranches.SelectedValue : ObjUserBL.GetBranchIDbyName(BranchAlias, BranchAlias)), _notes);

                        // The new balance is the adjustment added to the remote balance: 50 with
                        // 20 stores 70, and 50 with -20 stores 30.
                        decimal _total = Convert.ToDecimal(txtAdjustValue.Text.ToString()) + CashBackBalance;

                        // A cashback row stores the point columns as 0 and the cashback columns as
                        // previous balance, adjust amount and new total.
                        string SqlVal = " Insert into {0}.ICompaignAdjustment(ReferenceNo,CID,Rate,PreviousCashbackValue,CashBackAdjAmount,CashBackBal, PreviousPoint,AdjustPoints,TotalPoints,CompaignType,Branch,Notes,CreatedBy,CreatedDate) values(@ReferenceNo,@CID,@Rate,@PreviousCashbackValue,@CashBackAdjAmount,@CashBackBal,@PreviousPoint, @AdjustPoints,@TotalPoints,@CompaignType,@Branch,@Notes,@CreatedBy,@CreatedDate); ";

                        MySqlParameter[] MySqlParama = new MySqlParameter[] { new MySqlParameter("@ReferenceNo", virefno) , new MySqlParameter("@CID", CID),
                        new MySqlParameter("@Rate", Convert.ToDecimal(CashBackRate)),new MySqlParameter("@PreviousCashbackValue", CashBackBalance),
                        new MySqlParameter("@CashBackAdjAmount", Convert.ToDecimal(txtAdjustValue.Text.ToString().Trim())),new MySqlParameter("@CashBackBal", _total),new MySqlParameter("@PreviousPoint", (object)0),new MySqlParameter("@AdjustPoints", (object)0),
                        new MySqlParameter("@TotalPoints", (object)0) ,new MySqlParameter("@CompaignType","CashBack"),new MySqlParameter("@Branch", cmbBranches.Visible ? cmbBranches.SelectedItem.Text : Curr_BranchFullName) , new MySqlParameter("@Notes", txtNotes.Text) ,
                        new MySqlParameter("@CreatedBy", txtCreatedBy.Text.ToString().Trim()),new MySqlParameter("@CreatedDate", _businessdate) };

                        String Sqlselect = String.Format(SqlVal, Session["Branch_HQ"].ToString());
                        // The HQ schema is spliced in by string.Format, and every value goes
                        // through MySqlParameter. K receives the row count.
                        K = ObjMain.ExecuteQuery(Sqlselect, MySqlParama);

                        if (K > 0)
                        {
                            // After the alert, the script reloads the page so the form and grids
                            // start fresh.
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' " + "Cashback Adjustment added Successfully" + "');location.href='CampaignAdjustment.aspx'", true);

                        }
                        else
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('" + "Something went wrong " + "');location.href='CampaignAdjustment.aspx'", true);
                        }

                    }
                    if (ispoints == "1")
                    {
                        string acamtype = "ADJP";
                        // The points reference number uses the same generator as cashback, with
                        // the ADJP prefix.
                        string virefno = acamtype + ObjSel.GeneratePointsAdjustNo(Session["Branch_HQ"].ToString());
                        DateTime _transdate = Convert.ToDateTime(DateTime.Now.ToString());
                        // The points transaction carries an expiry one year from now, while the
                        // current-points row gets the PeMonths-based date computed below.
                        DateTime _DateofExpiry = Convert.ToDateTime(DateTime.Now.AddYears(1));
                        string _cashierid = "1";
                        int _TransStatus = 0;

                        string sqlq7 = "SELECT  LPRate  FROM {0}.iloyaltypoints WHERE  LPid='" + lpidval + "' ;";

                        string sqlselectq7 = string.Format(sqlq7, Session["Branch_HQ"].ToString());


                        string lpratepoint = ObjMain.ExecuteScalar(sqlselectq7);


                        string getcurrentpoints = "SELECT PointExpiryOn  FROM {0}.iCurrentPoints WHERE CID=@CID ;";
                        string getcurrentpointsselect = string.Format(getcurrentpoints, Session["Branch_HQ"].ToString());
                        MySqlParameter[] MyParamcp = { new MySqlParameter("@CID", txtCID.Text.ToString().Trim()) };
                        DataTable getCurrentPointsVal = ObjMain.NewGetData_DT(getcurrentpointsselect, MyParamcp);

                        // Adds PeMonths to the request-start stamp Curr_Date, so PeMonths 4 gives
                        // a date four months after that stamp.
                        var after4Months = Convert.ToDateTime(Curr_Date).AddMonths(pemonths);

                        string getpointsResponse = objAPI.API_GET_ICurrentPoints(tokenvalue, Session["Branch_HQ"].ToString(), txtCID.Text.ToString().Trim());
                        string getpointsoutput = JsonConvert.DeserializeObject(getpointsResponse).ToString();

                        CurrentPointModel getpointsModeldata = JsonConvert.DeserializeObject<CurrentPointModel>(getpointsoutput);

                        double points = getpointsModeldata.CurrentPoint;

                        // The total is the remote current points plus the adjustment, for example
                        // 120 + 30 = 150, or 120 - 30 = 90.
                        double totalpoints = points + Convert.ToDouble(txtAdjustValue.Text.ToString().Trim());


                        //send api for pointadjustment add
                        ICRM_LoyaltyPointsRedemptionTransaction(lpidval, virefno, virefno, cmbBranches.Visible ? cmbBranches.SelectedItem.Text : Curr_BranchFullName, txtCID.Text.ToString().Trim(), 0, Convert.ToDouble(txtAdjustValue.Text.ToString().Trim()),
                             0, totalpoints, Convert.ToDecimal(lpratepoint), _transdate,
                             _DateofExpiry, _cashierid, _TransStatus);

                        // insert pointadjustment into mysql
                        string SqlVal = "Insert into {0}.ICompaignAdjustment(ReferenceNo,CID,Rate,PreviousCashbackValue,CashBackAdjAmount,CashBackBal, PreviousPoint,AdjustPoints,TotalPoints,CompaignType,Branch,Notes,CreatedBy,CreatedDate) values(@ReferenceNo,@CID,@Rate,@PreviousCashbackValue,@CashBackAdjAmount,@CashBackBal,@PreviousPoint, @AdjustPoints,@TotalPoints,@CompaignType,@Branch,@Notes,@CreatedBy,@CreatedDate); ";

                        // PreviousPoint comes from the txtCurrentValue box filled when the member
                        // was selected, while TotalPoints uses the fresh remote balance. The two
                        // can differ if the balance changed in between.
                        MySqlParameter[] MySqlParama = new MySqlParameter[] { new MySqlParameter("@ReferenceNo", virefno) , new MySqlParameter("@CID", txtCID.Text.ToString().Trim()),
                        new MySqlParameter("@Rate", Convert.ToDecimal(lpratepoint)),new MySqlParameter("@PreviousCashbackValue", (object)0),
                        new MySqlParameter("@CashBackAdjAmount", (object)0),new MySqlParameter("@CashBackBal", (object)0),new MySqlParameter("@PreviousPoint",  Convert.ToDouble(txtCurrentValue.Text.ToString().Trim())),new MySqlParameter("@AdjustPoints", Convert.ToDouble(txtAdjustValue.Text.ToString().Trim())),
                        new MySqlParameter("@TotalPoints", totalpoints) ,new MySqlParameter("@CompaignType","Points"),new MySqlParameter("@Branch", cmbBranches.Visible ? cmbBranches.SelectedItem.Text : Curr_BranchFullName) , new MySqlParameter("@Notes", txtNotes.Text) ,
                        new MySqlParameter("@CreatedBy", txtCreatedBy.Text.ToString().Trim()),new MySqlParameter("@CreatedDate", _transdate) };

                        String Sqlselect = String.Format(SqlVal, Session["Branch_HQ"].ToString());
                        // The insert runs after the remote points transaction. The current-points
                        // update below runs regardless of K.
                        K = ObjMain.ExecuteQuery(Sqlselect, MySqlParama);

                        //update current points with the point expiry date
                        UpdateCurrentPointWithPointExpiryByCID(txtCID.Text.ToString().Trim(), totalpoints, Session["Branch_HQ"].ToString(), after4Months);

                        // Only the local insert result decides which alert appears. Both alerts
                        // reload the page.
                        if (K > 0)
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' " + "Points Adjustment added Successfully" + "');location.href='CampaignAdjustment.aspx'", true);

                        }
                        else
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('" + "Something went wrong " + "');location.href='CampaignAdjustment.aspx'", true);
                        }
                    }

                }
            }
            else
            {
                // Shown when Iscrm for the branch is not "2". No remote call or insert is made.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('" + "Fentevan ICRM Not Enabled In PMS" + "');", true);
            }
        }
        /// <summary>
        /// Posts the new current-points value for a CID and database name as indented JSON, without
        /// an expiry date, using a freshly fetched token.
        /// </summary>
        public void UpdateCurrentPointValueByCID(string cid, double currentPoint, string hq)
        {
            ICurrentPoints objupdatecustomer = new ICurrentPoints()
            {
                cid = cid,
                currentPoints = currentPoint,
                dbName = hq
            };
            string request = JsonConvert.SerializeObject(objupdatecustomer, Newtonsoft.Json.Formatting.Indented);
            string tokenvalue = objAPI.GetBarerToken();

            string resultupdatecurrentpoints = objAPI.UpdateCurrentPointValue(tokenvalue, request);

        }

        /// <summary>
        /// Same as UpdateCurrentPointValueByCID but also sends PointExpiryOn. btnSave_Click calls
        /// it with the total points and the PeMonths-based date.
        /// </summary>
        public void UpdateCurrentPointWithPointExpiryByCID(string cid, double currentPoint, string hq, DateTime _pointexpiry)
        {
            ICurrentPoints objupdatecustomer = new ICurrentPoints()
            {
                cid = cid,
                currentPoints = currentPoint,
                PointExpiryOn = _pointexpiry,
                dbName = hq
            };
            string request = JsonConvert.SerializeObject(objupdatecustomer, Newtonsoft.Json.Formatting.Indented);
            string tokenvalue = objAPI.GetBarerToken();

            string resultupdatecurrentpoints = objAPI.UpdateCurrentPointValueWithPointExpiryMonths(tokenvalue, request);

        }

        /// <summary>
        /// Maps the arguments onto CashBackTransModel, converting the decimals to double, the date
        /// string back to DateTime and the branch id to int. It then posts the result for the
        /// Branch_HQ company database, and a non-numeric branch id throws in Convert.ToInt32.
        /// </summary>
        public void iCRM_SendCashBackTransaction(string _cbid, string _cid, string _mobileno, string _transid, int _transType, decimal _amount, decimal _cashbackrate, string _businessdate, int _transstatus, string _branchid, string _notes)
        {
            var channelData = new CashBackTransModel
            {
                CBID = _cbid,
                CID = _cid,
                Mobile = _mobileno,
                TransID = _transid,
                TransType = _transType,
                Amount = Convert.ToDouble(_amount),
                CashBackRate = Convert.ToDouble(_cashbackrate),
                BusinessDate = Convert.ToDateTime(_businessdate),
                TransStatus = _transstatus,
                BranchID = Convert.ToInt32(_branchid),
                Notes = _notes,
            };
            string tokenvalue = objAPI.GetBarerToken();
            // The model is serialised with indentation, and the post targets the company database
            // named by Branch_HQ rather than the selected branch.
            string postrequest = JsonConvert.SerializeObject(channelData, Newtonsoft.Json.Formatting.Indented);
            if (postrequest != "")
            {
                string companydb = Session["Branch_HQ"].ToString();
                objAPI.iCRM_CashbackTransactionCreate(companydb, tokenvalue, postrequest);
            }

        }
        /// <summary>
        /// Packs the adjustment into a LoyaltyPointsDetailsTransactionModel and posts it for the
        /// Branch_HQ company database. btnSave_Click passes Amount and RDPoints as 0, the
        /// adjustment as Points, and the new total as CurrentPoint.
        /// </summary>
        public void ICRM_LoyaltyPointsRedemptionTransaction(string _lpid, string _TransID, string _TransNo, string _BranchName, string _CID, decimal _Amount, double _Points, double _RDPoints, double _CurrentPoint, decimal _LPRate, DateTime _TransDate, DateTime _DateofExpiry, string _CashierID, int _TransStatus)
        {


            //loyalty points api integration here
            var loyaltypoints_channelData = new LoyaltyPointsDetailsTransactionModel
            {
                LpID = _lpid,
                TransID = _TransID,
                TransNo = _TransNo,
                BranchName = _BranchName,
                CID = _CID,
                Amount = _Amount,
                Points = _Points,
                RDPoints = _RDPoints,
                CurrentPoint = _CurrentPoint,
                LPRate = _LPRate,
                TransDate = _TransDate,
                DateofExpiry = _DateofExpiry,
                CashierID = _CashierID,
                TransStatus = _TransStatus,

            };
            string postrequest_loyaltypoints = JsonConvert.SerializeObject(loyaltypoints_channelData, Newtonsoft.Json.Formatting.Indented);

            string tokenvalue = objAPI.GetBarerToken();
            if (postrequest_loyaltypoints != "")
            {
                string companydb = Session["Branch_HQ"].ToString();
                objAPI.iCRM_ILoyaltyPointsDetail_Create(companydb, tokenvalue, postrequest_loyaltypoints);
            }


        }
        protected void btnClear_Click(object sender, EventArgs e)
        {
            ClearForms();
        }
        /// <summary>
        /// Empties the adjustment boxes and the history-search user name. The notes box and the
        /// history date and type filters are left as they are.
        /// </summary>
        public void ClearForms()
        {
            RtxtUserName.Text = "";
            txtUserName.Text = "";
            txtCustomerName.Text = "";
            txtCID.Text = "";
            txtActiveCompaignType.Text = "";
            txtRate.Text = "";
            txtCurrentValue.Text = "";
            txtAdjustValue.Text = "";
            txtCreatedBy.Text = "";
        }
        /// <summary>
        /// Returns the ini_value for an ini id in the DB passed in, or "" when the response has no
        /// rows. As a side effect it recomputes BranchAlias and Cmb_BranchName from the dropdown,
        /// which later code in the caller reads.
        /// </summary>
        private string Get_Generic_Webordingini(string DB, string IniID)
        {
            if (cmbBranches.Visible)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                // "HQ" maps to Branch_HQ and other texts are resolved by GetBranchRealValue,
                // matching the rule in btnSave_Click and the selection handler.
                if (BranchFullName == "HQ") { BranchAlias = Session["Branch_HQ"].ToString(); }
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

            BL_API Objb = new BL_API();
            string re = string.Empty;
            string responsetoken = Objb.GetBarerToken();

            // The request uses the DB argument, not the BranchAlias computed above, and a new
            // BL_API instance with its own token.
            string Response = Objb.API_GET_INIWebOrderingIniValue(responsetoken, DB, IniID);
            // The parsed response text is wrapped in brackets so it deserialises as an array into
            // a DataTable. An object carrying ini_value "1" yields one row with "1".
            string output = "[" + JsonConvert.DeserializeObject(Response).ToString().Trim() + "]";

            DataTable dt = (DataTable)JsonConvert.DeserializeObject(output, (typeof(DataTable)));
            if (dt.Rows.Count == 0)
            { re = ""; }
            else
            { re = dt.Rows[0]["ini_value"].ToString(); }

            return re;

        }

        /// <summary>
        /// This page method can be called from client script with session access. It returns empty
        /// text for a caller who is not signed in, and otherwise the parsed response for ini id 46
        /// as text, without the DataTable step used by Get_Generic_Webordingini.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string IsCashbackEnable(string DB)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            try
            {
                BL_SELECT OBJSELECT = new BL_SELECT();
                DataTable DT = new DataTable();
                BL_API ObjApi = new BL_API();

                string IniID = "46";

                string responsetoken = ObjApi.GetBarerToken();

                string Response = ObjApi.API_GET_INIWebOrderingIniValue(responsetoken, DB, IniID);
                var ID = JsonConvert.DeserializeObject(Response);
                return ID.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Page-method counterpart for ini id 47, with the same sign-in guard and response handling
        /// as IsCashbackEnable.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string IsPointredemptionEnable(string DB)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            try
            {
                BL_SELECT OBJSELECT = new BL_SELECT();
                DataTable DT = new DataTable();
                BL_API ObjApi = new BL_API();

                string IniID = "47";

                string responsetoken = ObjApi.GetBarerToken();

                string Response = ObjApi.API_GET_INIWebOrderingIniValue(responsetoken, DB, IniID);
                var ID = JsonConvert.DeserializeObject(Response);
                return ID.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        protected void grdCompaignAdjustList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// Returns every adjustment row joined to its customer on cid from the Branch_HQ schema,
        /// with UserName and CustomerName decrypted in place for display.
        /// </summary>
        public DataTable Get_CampaignGrid()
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

            DataTable DTs = new DataTable();
            // SELECT * over the join returns both tables' columns, including the encrypted
            // UserName and CustomerName that are decrypted below.
            string Sqlquery = "select * from {0}.ICompaignAdjustment as CA INNER JOIN" + " " +
                    "" + " " + "{0}" + "." + "ICustomers as C " + " " + "on" + " " +
                    "CA.cid=C.cid ;";

            string Sql_Selectt = string.Format(Sqlquery, Session["Branch_HQ"].ToString());
            DTs = ObjMain.GetData_DT(Sql_Selectt);

            // The key is fetched only when Cmb_BranchName is non-empty. Otherwise decryption uses
            // whatever AES_Key already holds.
            if (Cmb_BranchName != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);

            }
            if (DTs.Rows.Count > 0)
            {
                foreach (DataRow row in DTs.Rows)
                {
                    var valueUserName = row.Field<string>("UserName");
                    row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                    var valueCustomerName = row.Field<string>("CustomerName");
                    row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));
                }
            }
            return DTs;
        }

        /// <summary>
        /// The history grid is bound only from first-load paths, and btnSearchCampaignAdjust_Click
        /// rebinds it with filtered rows.
        /// </summary>
        public void Load_Campaingn()
        {
            grdCompaignAdjustList.DataSource = Get_CampaignGrid();
            grdCompaignAdjustList.DataBind();
        }
        /// <summary>
        /// Fills the history-search boxes from the member picked in grdMember1. The decrypted user
        /// name in RtxtUserName becomes the name filter for btnSearchCampaignAdjust_Click.
        /// </summary>
        protected void grdMember1_SelectedIndexChanged(object sender, EventArgs e)
        {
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

            // The key is fetched before Get_Generic_Webordingini runs, so it uses Cmb_BranchName
            // as resolved above.
            if (Cmb_BranchName != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);

            }
            String isCashback = Get_Generic_Webordingini(BranchAlias, "46");
            String ispoints = Get_Generic_Webordingini(BranchAlias, "47");
            if (isCashback == "1")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText('" + Session["BranchDB"].ToString() + "');", true);
            }
            if (ispoints == "1")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "LoadcompaignTypeText2('" + Session["BranchDB"].ToString() + "');", true);
            }
            // This grid uses the lblCustomerID1 label, and the member read expects at least one
            // row because Rows[0] is read directly.
            RCustomerID = ((Label)grdMember1.SelectedRow.FindControl("lblCustomerID1")).Text;
            DTMemberDL = ObjSel.ReadMemberInformations(Session["Branch_HQ"].ToString(), RCustomerID);
            txtRMobileNo.Text = DTMemberDL.Rows[0]["Mobile"].ToString();
            txtRcid.Text = DTMemberDL.Rows[0]["CID"].ToString();
            string rencrcustomername = DTMemberDL.Rows[0]["CustomerName"].ToString();
            txtRCustomerName.Text = ObjSel.DecryptString(rencrcustomername, AES_Key);
            string rencUsername = DTMemberDL.Rows[0]["UserName"].ToString();
            RtxtUserName.Text = ObjSel.DecryptString(rencUsername, AES_Key);
        }
        /// <summary>
        /// Searches by the trimmed text of txtUserName1, then opens the second member-list modal
        /// whatever the search returned.
        /// </summary>
        protected void btnSearch1_Click(object sender, EventArgs e)
        {
            BranchAlias = Session["Branch_HQ"].ToString();
            Load_SearchData1(BranchAlias, txtUserName1.Text.ToString().Trim());
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalMemberInformationList1();", true);
        }

        /// <summary>
        /// Filters the history grid by any mix of user name, date range and campaign type, with one
        /// query per combination. A mix matched by no branch, such as a user name with only a start
        /// date, leaves the grid as it was.
        /// </summary>
        protected void btnSearchCampaignAdjust_Click(object sender, EventArgs e)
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
            // The key is fetched before any branch runs, because every branch may encrypt the
            // user-name filter and decrypt the result names.
            if (Cmb_BranchName != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);

            }
            // User name only. The trimmed name is encrypted with the branch key and compared with
            // the stored customer UserName.
            if (RtxtUserName.Text != "" && txtStartDt.Text == "" && txtEndDt.Text == "" && cmbCampaignType.SelectedItem.Text == "Select CampaignType")
            {
                DataTable DTRE = new DataTable();
                string sqlqueryre = "select * from {0}.ICompaignAdjustment as  CA INNER JOIN {0}.ICustomers as C  on   CA.cid=C.cid   where C.UserName=@UserName ;";
                string sqlselectre = string.Format(sqlqueryre, Session["Branch_HQ"].ToString());
                MySqlParameter[] MyParamre = { new MySqlParameter("@UserName",  ObjSel.EncryptString(RtxtUserName.Text.ToString().Trim(), AES_Key)) };
                DTRE = ObjMain.NewGetData_DT(sqlselectre, MyParamre);

                if (DTRE.Rows.Count > 0)
                {
                    foreach (DataRow row in DTRE.Rows)
                    {
                        var valueUserName = row.Field<string>("UserName");
                        row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                        var valueCustomerName = row.Field<string>("CustomerName");
                        row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));
                    }
                }
                //If found then display in the grid
                grdCompaignAdjustList.DataSource = DTRE;
                grdCompaignAdjustList.DataBind();
            }
            else if (txtStartDt.Text != " " && txtEndDt.Text != " " && RtxtUserName.Text == "" && cmbCampaignType.SelectedItem.Text == "Select CampaignType")
            {
                // Date range only. date() strips the time from CreatedDate, so both the start and
                // end days are included.
                DataTable DTRE = new DataTable();
                string sqlqueryre = "select * from {0}.ICompaignAdjustment as  CA INNER JOIN {0}.ICustomers as C  on   CA.cid=C.cid   where date(CA.CreatedDate) between  @StartDt AND @EndDt;";
                string sqlselectre = string.Format(sqlqueryre, Session["Branch_HQ"].ToString());
                MySqlParameter[] MyParamre = { new MySqlParameter("@StartDt", txtStartDt.Text),
                                                            new MySqlParameter("@EndDt",txtEndDt.Text)};
                DTRE = ObjMain.NewGetData_DT(sqlselectre, MyParamre);

                if (DTRE.Rows.Count > 0)
                {
                    foreach (DataRow row in DTRE.Rows)
                    {
                        var valueUserName = row.Field<string>("UserName");
                        row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                        var valueCustomerName = row.Field<string>("CustomerName");
                        row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));
                    }
                }
                grdCompaignAdjustList.DataSource = DTRE;
                grdCompaignAdjustList.DataBind();
            }
            else if (RtxtUserName.Text != "" && txtStartDt.Text != "" && txtEndDt.Text != "" && cmbCampaignType.SelectedItem.Text == "Select CampaignType")
            {
                // User name and date range together. Unlike the first branch, the name is
                // encrypted without trimming.
                DataTable DTRE = new DataTable();
                string sqlqueryre = "select * from {0}.ICompaignAdjustment as  CA INNER JOIN {0}.ICustomers as C  on   CA.cid=C.cid   where C.UserName=@UserName AND   date(CA.CreatedDate) between  @StartDt AND @EndDt;";
                string sqlselectre = string.Format(sqlqueryre, Session["Branch_HQ"].ToString());
                MySqlParameter[] MyParamre = { new MySqlParameter("@UserName", ObjSel.EncryptString(RtxtUserName.Text, AES_Key)),new MySqlParameter("@StartDt", txtStartDt.Text),
                                                            new MySqlParameter("@EndDt",txtEndDt.Text)};
                DTRE = ObjMain.NewGetData_DT(sqlselectre, MyParamre);

                if (DTRE.Rows.Count > 0)
                {
                    foreach (DataRow row in DTRE.Rows)
                    {
                        var valueUserName = row.Field<string>("UserName");
                        row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                        var valueCustomerName = row.Field<string>("CustomerName");
                        row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));
                    }
                }
                grdCompaignAdjustList.DataSource = DTRE;
                grdCompaignAdjustList.DataBind();
            }
            else if (cmbCampaignType.SelectedIndex != 0 && txtStartDt.Text == "" && txtEndDt.Text == "" && RtxtUserName.Text == "")
            {
                // Campaign type only. The selected text, CashBack or Points, is compared with the
                // CompaignType value that btnSave_Click stores.
                DataTable DTRE = new DataTable();
                string sqlqueryre = "select * from {0}.ICompaignAdjustment as  CA INNER JOIN {0}.ICustomers as C  on   CA.cid=C.cid   where CA.CompaignType=@CompaignType;";
                string sqlselectre = string.Format(sqlqueryre, Session["Branch_HQ"].ToString());
                MySqlParameter[] MyParamre = { new MySqlParameter("@CompaignType", cmbCampaignType.SelectedItem.Text) };
                DTRE = ObjMain.NewGetData_DT(sqlselectre, MyParamre);

                if (DTRE.Rows.Count > 0)
                {
                    foreach (DataRow row in DTRE.Rows)
                    {
                        var valueUserName = row.Field<string>("UserName");
                        row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                        var valueCustomerName = row.Field<string>("CustomerName");
                        row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));
                    }
                }
                grdCompaignAdjustList.DataSource = DTRE;
                grdCompaignAdjustList.DataBind();
            }
            else if (cmbCampaignType.SelectedIndex != 0 && txtStartDt.Text != "" && txtEndDt.Text != "" && RtxtUserName.Text == "")
            {
                // Combines the date range with the campaign type, both passed as parameters.
                DataTable DTRE = new DataTable();
                string sqlqueryre = "select * from {0}.ICompaignAdjustment as  CA INNER JOIN {0}.ICustomers as C  on   CA.cid=C.cid   where  date(CA.CreatedDate) between  @StartDt AND @EndDt AND  CA.CompaignType=@CompaignType;";
                string sqlselectre = string.Format(sqlqueryre, Session["Branch_HQ"].ToString());
                MySqlParameter[] MyParamre = { new MySqlParameter("@StartDt", txtStartDt.Text),
                                                            new MySqlParameter("@EndDt",txtEndDt.Text),
                                                            new MySqlParameter("@CompaignType", cmbCampaignType.SelectedItem.Text)};
                DTRE = ObjMain.NewGetData_DT(sqlselectre, MyParamre);

                if (DTRE.Rows.Count > 0)
                {
                    foreach (DataRow row in DTRE.Rows)
                    {
                        var valueUserName = row.Field<string>("UserName");
                        row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                        var valueCustomerName = row.Field<string>("CustomerName");
                        row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));
                    }
                }
                grdCompaignAdjustList.DataSource = DTRE;
                grdCompaignAdjustList.DataBind();
            }
            else if (cmbCampaignType.SelectedIndex != 0 && txtStartDt.Text == "" && txtEndDt.Text == "" && RtxtUserName.Text != "")
            {
                // Combines the encrypted user name with the campaign type.
                DataTable DTRE = new DataTable();
                string sqlqueryre = "select * from {0}.ICompaignAdjustment as  CA INNER JOIN {0}.ICustomers as C  on   CA.cid=C.cid   where C.UserName=@UserName   AND  CA.CompaignType=@CompaignType;";
                string sqlselectre = string.Format(sqlqueryre, Session["Branch_HQ"].ToString());
                MySqlParameter[] MyParamre = { new MySqlParameter("@UserName", ObjSel.EncryptString(RtxtUserName.Text, AES_Key)), new MySqlParameter("@CompaignType", cmbCampaignType.SelectedItem.Text) };
                DTRE = ObjMain.NewGetData_DT(sqlselectre, MyParamre);

                if (DTRE.Rows.Count > 0)
                {
                    foreach (DataRow row in DTRE.Rows)
                    {
                        var valueUserName = row.Field<string>("UserName");
                        row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                        var valueCustomerName = row.Field<string>("CustomerName");
                        row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));
                    }
                }
                grdCompaignAdjustList.DataSource = DTRE;
                grdCompaignAdjustList.DataBind();
            }
            else if (cmbCampaignType.SelectedIndex != 0 && txtStartDt.Text != "" && txtEndDt.Text != "" && RtxtUserName.Text != "")
            {
                // Applies all three filters: user name, inclusive date range and campaign type.
                DataTable DTRE = new DataTable();
                string sqlqueryre = "select * from {0}.ICompaignAdjustment as  CA INNER JOIN {0}.ICustomers as C  on   CA.cid=C.cid   where C.UserName=@UserName  AND  date(CA.CreatedDate) between  @StartDt AND @EndDt AND  CA.CompaignType=@CompaignType;";
                string sqlselectre = string.Format(sqlqueryre, Session["Branch_HQ"].ToString());
                MySqlParameter[] MyParamre = { new MySqlParameter("@UserName", ObjSel.EncryptString(RtxtUserName.Text, AES_Key)),new MySqlParameter("@StartDt", txtStartDt.Text),
                                                            new MySqlParameter("@EndDt",txtEndDt.Text), new MySqlParameter("@CompaignType", cmbCampaignType.SelectedItem.Text)};
                DTRE = ObjMain.NewGetData_DT(sqlselectre, MyParamre);

                if (DTRE.Rows.Count > 0)
                {
                    foreach (DataRow row in DTRE.Rows)
                    {
                        var valueUserName = row.Field<string>("UserName");
                        row.SetField<string>("UserName", ObjSel.DecryptString(valueUserName, AES_Key));
                        var valueCustomerName = row.Field<string>("CustomerName");
                        row.SetField<string>("CustomerName", ObjSel.DecryptString(valueCustomerName, AES_Key));
                    }
                }
                grdCompaignAdjustList.DataSource = DTRE;
                grdCompaignAdjustList.DataBind();
            }
        }
        /// <summary>
        /// Resets the history-search boxes and moves the type list back to its placeholder at index
        /// 0, so the next search treats the type as unset.
        /// </summary>
        protected void btnClear1_Click(object sender, EventArgs e)
        {
            txtRcid.Text = "";
            txtRCustomerName.Text = "";
            txtRMobileNo.Text = "";
            txtStartDt.Text = "";
            txtEndDt.Text = "";
            cmbCampaignType.SelectedIndex = 0;
            RtxtUserName.Text = "";
        }
        /// <summary>
        /// Redirects to the current URL with endResponse true, so the next request is a fresh GET
        /// and all postback state is dropped.
        /// </summary>
        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            Response.Redirect(HttpContext.Current.Request.Url.ToString(), true);
        }
        protected void btnAddnew1_Click(object sender, EventArgs e)
        {
            Response.Redirect(HttpContext.Current.Request.Url.ToString(), true);
        }
    }
}
