/*
 * Runs a web page that creates, finds, edits and deletes customer (member) records in a per-branch
 * MySQL schema, and also edits a data-retention setting and exports the member list as a
 * spreadsheet. Page_Load checks the session and takes one of four paths based on the session's
 * super-admin, multi-branch and portal-type flags; ActiveCall and cmbBranches_SelectedIndexChanged
 * work out page rights and the license flag, keep them in Session, and record the chosen branch
 * through UPDATEBRANCH. Each button handler picks a schema name and a key from the branch
 * drop-down, then encrypts or decrypts customer name, mobile, user name and password with that
 * key. It then runs parameterised statements against icustomers, icustomerspin and icurrentpoints.
 * Write handlers call DenyWrite first, and it reads the Session write flag that the load path set,
 * so the load logic has to run before them in the same session.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using CLS_BL;
using CLS_DL;
using CLS_PL;
using MySql.Data.MySqlClient;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using Google.Authenticator;
using System.Web;
using System.Net.Mail;
using log4net;

namespace MILALIX
{
    public partial class CRMCustomerMaster : System.Web.UI.Page
    {
        #region Variables


        /// <summary>
        /// Helpers used throughout the page: ObjApi supplies Get_AESKey, ObjSel does branch
        /// lookups, member reads and string encryption, and ObjUserBL returns page rights, license
        /// rows and branch names.
        /// </summary>
        CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();


        /// <summary>
        /// K, L, S and U hold the affected-row counts returned by ObjMain.ExecuteQuery. btnSave
        /// tests K, btnUpdate tests U, and btnDelete tests L and S, so a handler that reuses one of
        /// these must set it before its own check.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        int U = 0;

        /// <summary>
        /// These are read when the page object is constructed. If the "ConMysql" or "ConRDS" entry
        /// is missing, a NullReferenceException is thrown before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Both values are captured once per request when the page instance is built, so every
        /// insert in one postback shares the same timestamp. The "yyyy-MM-dd" form is also what the
        /// date text boxes are preset to.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); // For Normal Date Time
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd"); // For Normal Date Time

        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs every raw SQL statement on this page. The DataTable fields below are
        /// replaced by each loader. Their initial empty tables only matter when a loader is
        /// skipped, as DtLicense is on one path in cmbBranches_SelectedIndexChanged.
        /// </summary>
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        DataTable DtMemberList = new DataTable();
        DataTable DTMemberDL = new DataTable();
        DataTable DTCustomerPINDL = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        private string UserId = string.Empty;
        private string UserName = string.Empty;
        private string PortalTypeId = string.Empty;
        private string cd_Id = string.Empty;
        private string Datapath = string.Empty;
        private string cd_BranchAlias = string.Empty;
        private string IsMultiBranch = string.Empty;
        private string IsSuperAdmin = string.Empty;
        private string ActiveCallvalue = string.Empty;

        //CallValues
        private string PID = string.Empty;
        /// <summary>
        /// Access flags copied from the first page-rights row and mirrored into Session. Only the
        /// exact value "N" is treated as a denial anywhere on this page.
        /// </summary>
        private string Page_Acess = string.Empty;
        private string Read_Acess = string.Empty;
        private string Write_Acess = string.Empty;
        private string Isdowld_Acess = string.Empty;
        /// <summary>
        /// Rcd_id and RPortalid form the chain from the selected branch to its license row: branch
        /// id and alias give cd_id in companydetails, and cd_id gives portaltypeid in
        /// invoicedetails.
        /// </summary>
        private string Rcd_id = string.Empty;
        private string RPortalid = string.Empty;
        private string Useridvalue = string.Empty;
        private string QueryCurr_Select = string.Empty;
        private string L_MaxUserCnt = string.Empty;
        private string L_CRMCustomerMaster = string.Empty;
        private string Branchidval = string.Empty;
        private string BranchFullName = string.Empty;
        private string Curr_BranchFullName = string.Empty;
        private string Cmb_BranchName = string.Empty;
        private string ARBranchid = string.Empty;
        private string Branchid = string.Empty;
        private string HQ = string.Empty;
        private string Cm_id = string.Empty;
        private string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        private string Vw_Chk = string.Empty;
        private string ReadHQ = string.Empty;
        private string BranchAlias = string.Empty;
        private string Ins_CustQuery = string.Empty;
        private string RCustomerID = string.Empty;
        private string RBranchid = string.Empty;
        DateTime MonthstartDt;
        /// <summary>
        /// In btnSave, holds the result of the duplicate user-name query. A non-empty value means a
        /// matching row exists.
        /// </summary>
        private string MobValue;
        /// <summary>
        /// Set by each handler from Get_AESKey before it encrypts or decrypts. The decryption loops
        /// reuse whatever key the handler last resolved in the same request.
        /// </summary>
        private string AES_Key = string.Empty;
        private string en_userName = string.Empty;
        private string en_CustomerName = string.Empty;
        private string en_Mobile = string.Empty;
        private string en_password = string.Empty;


        #endregion

        /// <summary>
        /// Runs on every request. It redirects to Login.aspx when there is no session user, sets
        /// form defaults on first load only, and then takes the first matching branch of four flag
        /// combinations. A multi-branch user whose PortalTypeId is not empty matches none of them,
        /// so no rights are loaded here for that user.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            customeridmsg.Visible = false;
            // Page key passed to every page-rights lookup on this page.
            PID = "47";
            // Form defaults are applied only on the first GET so that values posted back by the
            // user are not overwritten.
            if (!IsPostBack)
            {
                txtDateRegistered.Text = Curr_DateOnly;
                txtDOB.Text = Curr_DateOnly;
                chkPDPAStatus.Checked = true;
                chkActive.Checked = true;
                chkAllowAds.Checked = true;
                btnSave.Visible = true;
                btnSave.Enabled = true;
                btnUpdate.Visible = false;
                btnUpdate.Enabled = false;
                lblBranchAliasName.Visible = false;
                btnDelete.Visible = false;
            }
            // For a request made on any day, this gives the first day of the same month at
            // midnight; for example, the 17th gives the 1st.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect(string) ends the response, so none of the code below runs for a
            // user with no session.
            if ((Session["UserName"] == null))
            {
                Response.Redirect("Login.aspx");

            }
            // Convert.ToBoolean on a missing Session entry gives false, so absent flags count as
            // false. Session["PortalTypeId"].ToString() throws, however, if that entry is missing.
            if ((Convert.ToBoolean(Session["IsSuperAdmin"]) == true) && (Session["PortalTypeId"].ToString() == "") && (Convert.ToBoolean(Session["IsMultiBranch"]) == true))
            {

                if (!IsPostBack)
                {
                    // The branch list has to be bound before ActiveCall, because ActiveCall
                    // selects one of its items by text.
                    LoadBranchesOnID();
                    LoadMembershipList();
                    // Reads the retention period from the HQ schema, or seeds it there when it is
                    // empty.
                    LoadCDRValue(Session["Branch_HQ"].ToString());

                    // Reads the user's stored ActiveValue. ActiveCall queries the same value again
                    // itself.
                    string Query_Str = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] userParams = {
                        new MySqlParameter("@Userid", Session["UserId"].ToString())
                    };
                    ActiveCallvalue = Convert.ToString(ObjMain.NewExecuteScalar(Query_Str, userParams));
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }

                }

            }
            else if ((Convert.ToBoolean(Session["IsSuperAdmin"]) == true) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                // On postbacks this reads the current drop-down text, which is "Select Branch"
                // until the user picks one. It needs the list to hold at least one item, or
                // SelectedItem is null.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else if ((Convert.ToBoolean(Session["IsMultiBranch"]) == true) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    // The multi-branch path restores the active branch but does not load the
                    // membership list or the retention setting.
                    ActiveCall();
                }
            }
            else if (((Session["PortalTypeId"].ToString() != "")|| (Convert.ToBoolean(Session["IsSuperAdmin"]) != true)) && (Convert.ToBoolean(Session["IsMultiBranch"]) != true))
            {
                // Hiding the drop-down on every request in this path is what makes the later
                // handlers use Session["Branch_HQ"] as both schema and key source.
                cmbBranches.Enabled = false; cmbBranches.Visible = false;

                // Chain of lookups from Cd_Id to cm id to HQ, and then to the branch's full name
                // for the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString()); lblBranchAliasName.ForeColor = Color.DodgerBlue; lblBranchAliasName.Text = "Branch Name" + "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; "; cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights are read again on every request in this path, so the Session flags follow
                // the database. When no row comes back, the Session flags from earlier requests
                // are kept.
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

                // Session["L_CRMCustomerMaster"] must already be set, by ActiveCall or elsewhere
                // in the session. ToString on a missing entry throws.
                if (Session["L_CRMCustomerMaster"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Only warns on first load and blocks nothing; the export button does not
                        // check this flag.
                        if (Session["Isdowld_Acess"].ToString() == "N") { Response.Write("<script language='javascript'>alert('No Access To download.')</script>"); }
                    }
                }
            }
        }




        /// <summary>
        /// Restores the user's active branch and applies its rights and license. It uses the stored
        /// ActiveValue, or if that is empty falls back to the HQ branch (IsHQ "1") or the first
        /// branch (IsHQ "0"). It then selects the matching drop-down item, loads rights, follows
        /// branch to cd_id to portal type to license, and either keeps the user on the HQ item,
        /// redirects to DeniedPage.aspx, or loads the member list.
        /// </summary>
        public void ActiveCall()
        {
            string Query_Str = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] userParams = {
                new MySqlParameter("@Userid", Session["UserId"].ToString())
            };
            ActiveCallvalue = Convert.ToString(ObjMain.NewExecuteScalar(Query_Str, userParams));
            // Convert.ToString gives "" for both null and DBNull, so this covers both "no user
            // row" and "no stored value".
            if (ActiveCallvalue == "")
            {
                Query_Str = "select IsHQ from  portaldb.companymaster where cm_id=@cm_id ;";
                MySqlParameter[] companyParams = {
                    new MySqlParameter("@cm_id", Convert.ToString(Session["CM_ID"]))
                };
                // This local variable hides the field of the same name. Any IsHQ value other than
                // "1" or "0" leaves ActiveCallvalue empty.
                string ISHQ = Convert.ToString(ObjMain.NewExecuteScalar(Query_Str, companyParams));

                if (ISHQ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (ISHQ == "0")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                }
            }


            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // FindByText returns null when no item has that text, and setting Selected on it then
            // throws. This requires LoadBranchesOnID to have bound an item whose text is exactly
            // "HQ".
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // On the non-HQ path the full name is resolved and that item is selected.
                // Branchidval is only set here, so the HQ path falls through to
                // Session["Fistbranch"] below.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }
            // Write PageRights
            string filename = System.IO.Path.GetFileName(Request.Url.ToString());
            // An empty Branchidval, which is always the case on the HQ path, makes the rights
            // lookup use the session's first branch instead.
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

            // SelectedItem.Value is the Branchid bound by LoadBranchesOnID. Pairing it with the
            // alias selects one companydetails row.
            MySqlParameter[] cdParams = {
                new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                new MySqlParameter("@cd_branchalias", ActiveCallvalue)
            };
            Rcd_id = Convert.ToString(ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", cdParams));

            MySqlParameter[] portalParams = {
                new MySqlParameter("@cd_id", Rcd_id)
            };
            RPortalid = Convert.ToString(ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", portalParams));

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // If there is no license row, the Session flag keeps its earlier value, which the
            // check below then uses.
            if (DtLicense.Rows.Count > 0)
            {
                L_CRMCustomerMaster = DtLicense.Rows[0]["CRMCUSTOMERMASTER"].ToString();
                Session["L_CRMCustomerMaster"] = L_CRMCustomerMaster;
            }

            // Access is denied when the license flag is missing or "N", or when page access is
            // "N". The HQ item is still let through: it only records HQ as the active branch and
            // loads no member list. Any other branch is redirected.
            if (!(Session["L_CRMCustomerMaster"] != null && Session["L_CRMCustomerMaster"].ToString() != "N") || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {

                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);



                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }

            }
            else
            {
                // The file name comparison is exact and case-sensitive; if it does not match, only
                // the default membership is applied.
                if (filename.Equals("CRMCustomerMaster.aspx"))
                {
                    // The member list always comes from the Session["Branch_HQ"] schema, whatever
                    // branch is selected.
                    Cmb_BranchName = Session["Branch_HQ"].ToString();
                    LoadMemberDataList(Cmb_BranchName);
                }
                LoadDefaultiMembership();
            }
        }


        /// <summary>
        /// Works out the schema for the selected branch (HQ maps to Session["Branch_HQ"], any other
        /// to GetBranchRealValue), stores it as the user's ActiveValue, and preselects the
        /// membership type saved in the weborderinginisetting row with id 49 of that schema.
        /// </summary>
        public void LoadDefaultiMembership()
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

            // A schema name is an identifier and cannot be passed as a MySqlParameter, so it is
            // spliced into the SQL text.
            string Query_Str = "select inivalue from " + BranchAlias + ".weborderinginisetting where id = 49;";

            string selectedcurr = ObjMain.ExecuteScalar(Query_Str);

            // An empty result is treated as "no stored setting".
            if (selectedcurr != "")
            {

                // Clearing SelectedIndex first leaves only the stored value selected.
                cmbMembershipType.SelectedIndex = -1;
                cmbMembershipType.SelectedValue = selectedcurr;

                cmbMembershipType.DataBind();

            }
            else
            {
                // Index 0 is the "Select Membership" placeholder when LoadMembershipList has run
                // in this request or an earlier one.
                cmbMembershipType.SelectedIndex = 0;
                cmbMembershipType.DataBind();
            }
        }
        /// <summary>
        /// Binds the branch drop-down to the branches the user may see. It builds one IN list that
        /// always starts with branch 1. For example, rows with Branchid 4 and 7 produce "... where
        /// branchid in (1 , 4   ,7    )"; the extra spaces do no harm to the SQL.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            StringBuilder strQuery = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {

                DataRow dr = DT.Rows[i];
                // RBranchid is overwritten on each pass and gains a leading comma after the first
                // row. Branchid keeps only the first id.
                RBranchid = dr["Branchid"].ToString();
                if (strQuery.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    strQuery.Append("  " + RBranchid + "    ");
                }
                else
                {
                    Branchid = RBranchid; strQuery.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                }


            }
            strQuery.Append(")");
            Dt2 = ObjMain.GetData_DT(strQuery.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";

                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder is inserted after binding, so real branches start at index 1.
                // cmbBranches_SelectedIndexChanged relies on this, treating index 0 as "no branch"
                // and index 1 as the first row returned.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Same binding as LoadBranchesOnID, but the rows come from GetBranchOnLoginValues8, with
        /// "Select Branch" at index 0.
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
        /// Same binding again, with rows from GetBranchOnSuperAdmin8.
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
        /// Stores the given schema or branch value in usermaster.ActiveValue for the session user.
        /// ActiveCall reads it back on the next first load to restore the selection. The parameter
        /// hides the field with the same name.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The `as string` cast gives null for a UserId stored as any type other than string,
            // so such a session is sent to Login.aspx as well.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] updateParams = {
                    new MySqlParameter("@ActiveValue", ActiveCallvalue),
                    new MySqlParameter("@Userid", Useridvalue)
                };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, updateParams);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// The placeholder is added after binding at index 0. btnSave compares the selection
        /// against this exact text.
        /// </summary>
        public void LoadMembershipList()
        {
            cmbMembershipType.DataSource = ObjSel.iCRM_MembershipTypes(Session["Branch_HQ"].ToString());
            cmbMembershipType.DataTextField = "MembershipName";
            cmbMembershipType.DataValueField = "MembershipID";
            cmbMembershipType.DataBind();
            cmbMembershipType.Items.Insert(0, "Select Membership");

        }


        protected void btnGetReports_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles a branch change. ClearForm runs first. Index 0 reloads the page, and otherwise
        /// rights are loaded for the chosen branch id. Every path that does not redirect ends with
        /// UPDATEBRANCH(Cmb_BranchName). When the file name matches, Cmb_BranchName has been set to
        /// Session["Branch_HQ"] just before, so that value is stored last, after
        /// LoadDefaultiMembership has stored the selected branch's schema.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
           
            ClearForm();
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("CRMCustomerMaster.aspx");
            }
            else
            {
                // The branch id is HTML-encoded before the rights lookup. For the numeric Branchid
                // values bound by LoadBranchesOnID, this leaves them unchanged.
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

                // Index 1 is the first branch row bound, and it is handled by database name alone,
                // with no license lookup.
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
                    MySqlParameter[] cdParams = {
                        new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                        new MySqlParameter("@cd_branchalias", Cmb_BranchName)
                    };
                    Rcd_id = Convert.ToString(ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", cdParams));
                    MySqlParameter[] portalParams = {
                        new MySqlParameter("@cd_id", Rcd_id)
                    };
                    RPortalid = Convert.ToString(ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", portalParams));
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                // On the index 1 path, DtLicense is still the empty table created with the page,
                // so the Session license flag keeps its previous value.
                if (DtLicense.Rows.Count > 0)
                {
                    L_CRMCustomerMaster = DtLicense.Rows[0]["CRMCUSTOMERMASTER"].ToString();

                    Session["L_CRMCustomerMaster"] = L_CRMCustomerMaster;
                }

                // Needs Session["L_CRMCustomerMaster"] to exist; if it has never been set,
                // ToString throws here.
                if (Session["L_CRMCustomerMaster"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    // Even when access is denied, the HQ item still loads the member list, so only
                    // non-HQ branches are redirected.
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {
                        string filename = System.IO.Path.GetFileName(Request.Url.ToString());
                        if (filename.Equals("CRMCustomerMaster.aspx"))
                        {

                            Cmb_BranchName = Session["Branch_HQ"].ToString();
                            LoadMemberDataList(Cmb_BranchName);
                            UPDATEBRANCH(Cmb_BranchName);

                        }
                        LoadDefaultiMembership();
                    }

                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }

                }
                else
                {

                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {

                        string filename = System.IO.Path.GetFileName(Request.Url.ToString());
                        if (filename.Equals("CRMCustomerMaster.aspx"))
                        {
                            Cmb_BranchName = Session["Branch_HQ"].ToString();
                            LoadMemberDataList(Cmb_BranchName);
                            UPDATEBRANCH(Cmb_BranchName);
                        }
                        LoadDefaultiMembership();

                    }
                    else
                    {

                        // For an allowed non-HQ branch, the list is still read from the
                        // Session["Branch_HQ"] schema, the same as for HQ.
                        string filename = System.IO.Path.GetFileName(Request.Url.ToString());
                        if (filename.Equals("CRMCustomerMaster.aspx"))
                        {
                            Cmb_BranchName = Session["Branch_HQ"].ToString();
                            LoadMemberDataList(Cmb_BranchName);
                            UPDATEBRANCH(Cmb_BranchName);
                        }
                        LoadDefaultiMembership();

                    }
                }
            }
            UPDATEBRANCH(Cmb_BranchName);
        }


        protected void cmbMembershipType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns true and queues an alert only when the Session write flag is exactly "N". A
        /// missing flag becomes "" through Convert.ToString, so writing is allowed.
        /// </summary>
        private bool DenyWrite()
        {
            if (Convert.ToString(Session["Write_Acess"]) != "N") return false;
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('No Access To write.');", true);
            return true;
        }

        /// <summary>
        /// Registers a new customer. The user name is encrypted up front because the duplicate
        /// check compares stored ciphertext, which relies on EncryptString returning the same text
        /// for the same input and key. For a non-HQ branch, Cmb_BranchName takes the branch's real
        /// value and supplies the key, while BranchAlias stays Session["Branch_HQ"], so the rows go
        /// into the HQ schema.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (DenyWrite()) return;
            if (!cmbBranches.Visible)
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
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
            }
            if (BranchAlias != "")
            {
                // Cmb_BranchName is empty unless it was set earlier in this request, so the HQ
                // path takes its key from BranchAlias.
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName != "" ? Cmb_BranchName : BranchAlias);
                en_userName = ObjSel.EncryptString(txtUserName.Text, AES_Key);
            }

            // The duplicate check always reads the Session["Branch_HQ"] schema.
            string checkqry = "select UserName From {0}.icustomers where  UserName = @UserName;";
            checkqry = string.Format(checkqry, Session["Branch_HQ"].ToString());

            MySqlParameter[] cmdParams_chk = {
                 new MySqlParameter("@UserName", en_userName),
             };


            // Validation order is user name, then password, then membership. The first failure
            // shows an alert, and nothing is written.
            if (txtUserName.Text == "")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Please enter valid UserName ');", true);
                txtUserName.Text = string.Empty;
            }
            else if (txtPassword.Text == "")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Please enter valid Password ');", true);
                txtPassword.Text = string.Empty;
            }
            else if (cmbMembershipType.Text == "Select Membership")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Please enter valid Membership Type ');", true);
            }
            else
            {

                MobValue = Convert.ToString(ObjMain.NewExecuteScalar(checkqry, cmdParams_chk));
                // On a duplicate, the alert's script also reloads the page, so the entered values
                // are lost.
                if (MobValue != "")
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' UserName Already Exist ');location.href='CRMCustomerMaster.aspx'", true);
                }
                else
                {
                    // New records are always saved as active with PDPA "1", whatever the
                    // checkboxes show. AllowAdvertisement is not part of the insert.
                    string activevalue = "1";
                    string checkstat = "1";

                    // This GUID string becomes the CID that links the icustomers, icustomerspin
                    // and icurrentpoints rows for the customer.
                    Guid newGuid = Guid.NewGuid();
                    string guidString = newGuid.ToString();


                    if (BranchAlias != "")
                    {
                        AES_Key = ObjApi.Get_AESKey(Cmb_BranchName != "" ? Cmb_BranchName : BranchAlias);
                    }
                    // Each field uses its own routine: name uses Generic_AES_Encrypt, mobile and
                    // user name use EncryptString, and password uses ConvertToAES. Any change here
                    // has to be matched by the decrypt calls in grdMember_SelectedIndexChanged,
                    // Load_SearchData, LoadMemberDataList and btnExcel_Click.
                    en_CustomerName = ObjSel.Generic_AES_Encrypt(txtCustomerName.Text.ToString().Trim(), AES_Key);
                    en_Mobile = ObjSel.EncryptString(txtMobileNo.Text.ToString().Trim(), AES_Key);
                    en_userName = ObjSel.EncryptString(txtUserName.Text.ToString().Trim(), AES_Key);
                    // UrlDecode turns "+" into a space and "%xx" into characters, so a typed
                    // password "a+b" is encrypted as "a b". Trim is applied to the encrypted
                    // result, not to the input.
                    en_password = ObjSel.ConvertToAES(HttpUtility.UrlDecode(txtPassword.Text), AES_Key).ToString().Trim();

                    Ins_CustQuery = " INSERT INTO {0}.icustomers(CID, CustomerName,Mobile,Email, Address, PostalCode, DOB, RegistrationDate, PDPA, Active, MembershipType, Notes, UserName, Password) VALUES  (@CID,@CustomerName,@Mobile,@Email,@Address,@PostalCode,@DOB,@RegistrationDate,@PDPA,@Active,@MembershipType,@Notes, @UserName, @Password) ";
                    string insertQuery = string.Format(Ins_CustQuery, BranchAlias);

                    MySqlParameter[] cmdParams = {
                    new MySqlParameter("@CID", guidString),
                    new MySqlParameter("@CustomerName", en_CustomerName), 
                    new MySqlParameter("@Mobile", en_Mobile),
                    new MySqlParameter("@Email", txtEmail.Text), 
                    new MySqlParameter("@Address", txtAddress.Text),
                    new MySqlParameter("@PostalCode", txtPostalCode.Text),
                    new MySqlParameter("@DOB", Convert.ToDateTime(txtDOB.Text)),
                    new MySqlParameter("@RegistrationDate", Curr_Date),  
                    new MySqlParameter("@PDPA", checkstat),
                    new MySqlParameter("@Active", activevalue),                          
                    new MySqlParameter("@MembershipType", cmbMembershipType.SelectedValue),                          
                    new MySqlParameter("@Notes", txtNotes.Text),
                    new MySqlParameter("@UserName", en_userName),
                    new MySqlParameter("@Password", en_password)}; 

                    // The three inserts run one after another with no transaction. Only K decides
                    // the message, so a failed PIN or points insert is not reported.
                    K = ObjMain.ExecuteQuery(insertQuery, cmdParams);


                    //Insert PIN

                    string QryPIN = "INSERT INTO {0}.icustomerspin(cid,pin,generatedate)values(@cid,@pin,@generatedate)";
                    QryPIN = string.Format(QryPIN, BranchAlias);
                    MySqlParameter[] cmdParams_PIN = {
                    new MySqlParameter("@cid",guidString),
                    new MySqlParameter("@pin", txtPIN.Text.Trim()), 
                    new MySqlParameter("@generatedate", Curr_DateOnly)};
                    L = ObjMain.ExecuteQuery(QryPIN, cmdParams_PIN);


                    //Insert Currentpoint
                    string Build_Insert = "Insert into {0}.icurrentPoints(CID,CurrentPoint,UpdatedDate)values(@CID,@CurrentPoint,@UpdatedDate);";
                    Build_Insert = string.Format(Build_Insert, BranchAlias);
                    Decimal Currentpoints;
                    // Every new member starts with a point balance of 0.
                    Currentpoints = 0;
                    MySqlParameter[] cmdParams1 = {
                       new MySqlParameter("@CID", guidString),
                       new MySqlParameter("@CurrentPoint",Currentpoints),
                       new MySqlParameter("@UpdatedDate", Curr_Date)
                   };
                    U = ObjMain.ExecuteQuery(Build_Insert, cmdParams1);


                    if (K > 0)
                    {

                        // btnClear_Click runs on the server before the response is sent, and then
                        // the script reloads the page.
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Customer Registration completed ');location.href='CRMCustomerMaster.aspx'", true);
                        btnClear_Click(sender, e);
                    }

                    else
                    {

                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Somthing went wrong : Customer Registration Not completed ');location.href='CRMCustomerMaster.aspx'", true);

                    }
                }
            }
        }

        /// <summary>
        /// Updates the member loaded by grdMember_SelectedIndexChanged, matched by the CID in
        /// txtCID. The PIN check counts characters, not digits, so "12345" is rejected and "abcdef"
        /// passes. The schema and key are chosen the same way as in btnSave.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            if (DenyWrite()) return;
            if (txtPIN.Text.Length < 6)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Please Enter Minimum of 6 Digits')", true);
                txtPIN.Text = "";
                txtPIN.Focus();
            }
            else
            {
                if (!cmbBranches.Visible)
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
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }
                }

                if (txtUserName.Text == "")
                { ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Please enter valid UserName ');location.href='CRMCustomerMaster.aspx'", true); }
                else if (txtPassword.Text == "")
                { ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Please enter valid Password ');location.href='CRMCustomerMaster.aspx'", true); }
                else if (cmbMembershipType.SelectedValue == "Select Membership")
                { ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Please enter valid Mobile No ');location.href='CRMCustomerMaster.aspx'", true); }

                else
                {
                    string activevalue = "1";
                    // The Active and AllowAdvertisement checkboxes map to "1" or "0". The PDPA
                    // flag is not part of this update.
                    if (chkActive.Checked == true) { activevalue = "1"; } else { activevalue = "0"; }
                    string allowadvrstatus = "1";
                    if (chkAllowAds.Checked == true) { allowadvrstatus = "1"; } else { allowadvrstatus = "0"; }

                    string updateQuery = "UPDATE  {0}.icustomers SET  CustomerName=@CustomerName,Mobile=@Mobile,Email=@Email,Address=@Address,PostalCode=@PostalCode,DOB=@DOB,Active=@Active,MembershipType=@MembershipType,Notes=@Notes,UserName=@UserName,Password=@Password,AllowAdvertisement=@AllowAdvertisement  WHERE CID=@CID  ";
                    updateQuery = string.Format(updateQuery, BranchAlias);

                    if (BranchAlias != "")
                    {
                        AES_Key = ObjApi.Get_AESKey(Cmb_BranchName != "" ? Cmb_BranchName : BranchAlias);
                    }
                    en_CustomerName = ObjSel.Generic_AES_Encrypt(txtCustomerName.Text.ToString().Trim(), AES_Key);
                    en_Mobile = ObjSel.EncryptString(txtMobileNo.Text.ToString().Trim(), AES_Key);
                    en_userName = ObjSel.EncryptString(txtUserName.Text.ToString().Trim(), AES_Key);
                    // Here the password is the trimmed text passed to EncryptString, whereas
                    // btnSave uses ConvertToAES on URL-decoded text.
                    // grdMember_SelectedIndexChanged reads it back with DecryptString.
                    en_password = ObjSel.EncryptString(txtPassword.Text.ToString().Trim(), AES_Key);

                    MySqlParameter[] cmdParams = {
                    new MySqlParameter("@CID", txtCID.Text), 
                    new MySqlParameter("@CustomerName", en_CustomerName), 
                    new MySqlParameter("@Mobile", en_Mobile),
                    new MySqlParameter("@Email", txtEmail.Text), 
                    new MySqlParameter("@Address", txtAddress.Text),
                    new MySqlParameter("@PostalCode", txtPostalCode.Text),
                    new MySqlParameter("@DOB", Convert.ToDateTime(txtDOB.Text)),
                    new MySqlParameter("@Active", activevalue),
                    new MySqlParameter("@AllowAdvertisement", allowadvrstatus),

                    new MySqlParameter("@MembershipType", cmbMembershipType.SelectedValue),                          
                    new MySqlParameter("@Notes", txtNotes.Text),
                    new MySqlParameter("@UserName", en_userName),
                    new MySqlParameter("@Password", en_password),
                };

                    U = ObjMain.ExecuteQuery(updateQuery, cmdParams);


                    //query pin
                    string QryPIN = "UPDATE {0}.icustomerspin SET PIN = @pin where CID = @cid";
                    QryPIN = string.Format(QryPIN, BranchAlias);
                    MySqlParameter[] cmdParamsPIN = {
                    new MySqlParameter("@pin",txtPIN.Text.Trim()), 
                    new MySqlParameter("@cid", txtCID.Text.Trim()) };

                    // The PIN update's row count is ignored; only U decides the message.
                    ObjMain.ExecuteQuery(QryPIN, cmdParamsPIN);

                    if (U > 0)
                    {

                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Member details Updated Successfully ') ;location.href='CRMCustomerMaster.aspx'", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Member details Not Updated Successfully ') ", true);

                    }
                }
            }
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            ClearForm();
        }

        /// <summary>
        /// Puts the form back into "new customer" mode. Password and PIN are cleared through their
        /// value attribute, the same way grdMember_SelectedIndexChanged fills them. The final
        /// LoadDefaultiMembership call also writes ActiveValue for the selected branch.
        /// </summary>
        public void ClearForm()
        {

            chkPDPAStatus.Checked = true;
            chkActive.Checked = true;
            chkAllowAds.Checked = true;            
            txtMobileNo.Text = ""; txtCID.Text = ""; txtCustomerName.Text = ""; txtDateRegistered.Text = Curr_DateOnly; txtDOB.Text = Curr_DateOnly; txtEmail.Text = "";txtPostalCode.Text = ""; txtAddress.Text = ""; txtNotes.Text = "";
            txtUserName.Text = "";txtPassword.Attributes.Add("value", "");
            btnSave.Visible = true; btnSave.Enabled = true;
            btnUpdate.Visible = false;
            btnUpdate.Enabled = false;
            txtPIN.Attributes.Add("value", "");
            LoadDefaultiMembership();
        }



        /// <summary>
        /// Runs an exact user-name search and then opens the member list modal in the browser.
        /// </summary>
        protected void btnMemSearch_Click(object sender, EventArgs e)
        {
            btnDelete.Visible = true;
            BranchAlias = Session["Branch_HQ"].ToString();
            Load_SearchData(BranchAlias, txtUserNameSearch.Text.ToString().Trim());

            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalMemberInformationList();", true);
        }

        /// <summary>
        /// Searches by an exact match on the encrypted user name, so partial or differently cased
        /// text finds nothing. Rows are always read from the Session["Branch_HQ"] schema. The key
        /// comes from that schema when the drop-down is hidden or shows HQ, and otherwise from the
        /// selected branch's real value. UserName and CustomerName are decrypted in place before
        /// binding.
        /// </summary>
        public void Load_SearchData(string BranchNam, string SearchTxt)
        {
            btnDelete.Visible = true;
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
            // BranchAlias always comes from Session here, so this test passes whenever that
            // session value is not empty.
            if (BranchAlias != "" || Cmb_BranchName != "")
            {
                if (!cmbBranches.Visible || cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                    en_userName = ObjSel.EncryptString(SearchTxt, AES_Key);
                    UPDATEBRANCH(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                    en_userName = ObjSel.EncryptString(SearchTxt, AES_Key);
                    UPDATEBRANCH(Cmb_BranchName);
                }
            }
            string Query_Str = "Select CustomerID,UserName,CustomerName  From   {0}.icustomers" + "  " + "Where" + "  " + "UserName=@UserName;";
            Query_Str = string.Format(Query_Str, BranchAlias);

            MySqlParameter[] cmdParams = {                   
                                          new MySqlParameter("@UserName", en_userName),                            
               };
            DtMemberList = ObjMain.NewGetData_DT(Query_Str, cmdParams);
            DataTable dt = new DataTable();

            // Decryption changes the DataTable in place, so the grid shows plain text while the
            // stored rows stay encrypted.
            if (DtMemberList.Rows.Count > 0)
            {
                foreach (DataRow newrow in DtMemberList.Rows)
                {
                    string decruser = newrow.Field<String>("UserName");

                    newrow.SetField<String>("UserName", ObjSel.DecryptString(decruser, AES_Key));

                    string custname = newrow.Field<String>("CustomerName");

                    newrow.SetField<String>("CustomerName", ObjSel.DecryptString(custname, AES_Key));

                }

                grdMember.DataSource = DtMemberList;
                grdMember.DataBind();
            }
            else
            {
                // With no match, the "not found" message shows, the grid is rebound empty, and the
                // modal opens again.
                customeridmsg.Visible = true;
                grdMember.DataSource = null;
                grdMember.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalMemberInformationList();", true);
            }
        }

        /// <summary>
        /// Fills grdMember from the schema named by sDb. The key comes from Session["Branch_HQ"]
        /// when the drop-down is hidden or on HQ, and otherwise from the selected branch's real
        /// value. UserName and CustomerName are decrypted in place before binding.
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

            DtMemberList = ObjSel.GetMemberList(sDb);
            DataTable dt = new DataTable();

            if (Cmb_BranchName != "" || BranchAlias != "")
            {
                if (!cmbBranches.Visible || cmbBranches.SelectedItem.Text == "HQ")
                {
                    AES_Key = ObjApi.Get_AESKey(BranchAlias);
                }
                else
                {
                    AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
                }
            }


            if (DtMemberList.Rows.Count > 0)
            {
                foreach (DataRow newrow in DtMemberList.Rows)
                {
                    string decruser = newrow.Field<String>("UserName");

                    newrow.SetField<String>("UserName", ObjSel.DecryptString(decruser, AES_Key));

                    string custname = newrow.Field<String>("CustomerName");

                    newrow.SetField<String>("CustomerName", ObjSel.DecryptString(custname, AES_Key));

                }

                grdMember.DataSource = DtMemberList;
                grdMember.DataBind();
            }
        }
        /// <summary>
        /// Loads the chosen grid row into the form and switches it to update mode. On HQ,
        /// Cmb_BranchName becomes the HQ database name and that is also recorded as active. On
        /// another branch, BranchAlias becomes that branch's value, but the member, PIN and points
        /// reads below still use Session["Branch_HQ"].
        /// </summary>
        protected void grdMember_SelectedIndexChanged(object sender, EventArgs e)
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


            btnSave.Visible = false; btnSave.Enabled = false;
            btnUpdate.Visible = true;
            btnUpdate.Enabled = true;
            btnDelete.Visible = true;

            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ToshowDelButton();", true);
            if (BranchAlias != "")
            {
                AES_Key = ObjApi.Get_AESKey(Cmb_BranchName != "" ? Cmb_BranchName : BranchAlias);
            }
            

            // The CustomerID comes from the lblCustomerID label in the selected row's template,
            // not from a DataKey.
            RCustomerID = ((Label)(grdMember.SelectedRow.FindControl("lblCustomerID"))).Text;

            DTMemberDL = ObjSel.ReadMemberInformations(Session["Branch_HQ"].ToString(), RCustomerID);

            // Both reads assume at least one row exists. A member with no icustomerspin row throws
            // IndexOutOfRangeException when the PIN is read below.
            DTCustomerPINDL = ObjSel.ReadiCrmCustomerPIN(Session["Branch_HQ"].ToString(), DTMemberDL.Rows[0]["CID"].ToString().Trim());
            txtCID.Text = DTMemberDL.Rows[0]["CID"].ToString();
            string en_custName = DTMemberDL.Rows[0]["CustomerName"].ToString();
            txtCustomerName.Text = ObjSel.DecryptString(en_custName, AES_Key);
            txtMobileNo.Text = ObjSel.Generic_AES_Decrypt(DTMemberDL.Rows[0]["Mobile"].ToString(), AES_Key);
            // The direct cast needs a non-null DateTime; a DBNull value throws
            // InvalidCastException.
            txtDateRegistered.Text = ((DateTime)(DTMemberDL.Rows[0]["RegistrationDate"])).ToString("yyyy-MM-dd");
            txtDOB.Text = ((DateTime)(DTMemberDL.Rows[0]["DOB"])).ToString("yyyy-MM-dd");

            txtAddress.Text = DTMemberDL.Rows[0]["Address"].ToString();
            txtPostalCode.Text = DTMemberDL.Rows[0]["PostalCode"].ToString();
            txtEmail.Text = DTMemberDL.Rows[0]["Email"].ToString();           
            cmbMembershipType.SelectedValue = DTMemberDL.Rows[0]["MembershipType"].ToString();
            txtNotes.Text = DTMemberDL.Rows[0]["Notes"].ToString();

            string en_username = DTMemberDL.Rows[0]["UserName"].ToString();
            txtUserName.Text = ObjSel.DecryptString(en_username, AES_Key);


            string en_Password = DTMemberDL.Rows[0]["Password"].ToString();
            // Password and PIN go into the value attribute, so the browser shows them already
            // filled in.
            txtPIN.Attributes.Add("value", DTCustomerPINDL.Rows[0]["PIN"].ToString());

            txtPassword.Attributes.Add("value", ObjSel.DecryptString(en_Password, AES_Key));

            string PointKeyVAlue = string.Empty;
            // date() returns only the date. It is parsed and reformatted as "yyyy-MM-dd", and an
            // empty result (no points row or a NULL value) leaves the box blank.
            string Query = "  select  date(PointExpiryOn) from {0}.iCurrentPoints where cid=@cid;";
            string Query12 = string.Format(Query, Session["Branch_HQ"].ToString());
            MySqlParameter[] pointParams = {
                new MySqlParameter("@cid", txtCID.Text.ToString().Trim())
            };
            PointKeyVAlue = Convert.ToString(ObjMain.NewExecuteScalar(Query12, pointParams));


            string TimeConvert = string.Empty;
            if (PointKeyVAlue != "")
            {
                DateTime dt = DateTime.Parse(PointKeyVAlue);
                TimeConvert = dt.ToString("yyyy-MM-dd");
            }
            txtPointExpiryDate.Text = TimeConvert;
            txtPointExpiryDate.Enabled = false;

            // Each flag is checked only when the stored value is exactly "1"; any other value,
            // including NULL, unchecks it.
            if (DTMemberDL.Rows[0]["Active"].ToString() == "1")
            {
                chkActive.Checked = true;
            }
            else
            {
                chkActive.Checked = false;
            }
            if (DTMemberDL.Rows[0]["PDPA"].ToString() == "1")
            {
                chkPDPAStatus.Checked = true;
            }
            else
            {
                chkPDPAStatus.Checked = false;
            }
            if (DTMemberDL.Rows[0]["AllowAdvertisement"].ToString() == "1")
            {
                chkAllowAds.Checked = true;
            }
            else
            {
                chkAllowAds.Checked = false;
            }
        }

        /// <summary>
        /// Redirect(url, true) ends the response, so the form changes made by ClearForm are thrown
        /// away. The ActiveValue write that ClearForm triggers through LoadDefaultiMembership does
        /// persist.
        /// </summary>
        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            ClearForm();
            Response.Redirect(HttpContext.Current.Request.Url.ToString(), true);
        }

        /// <summary>
        /// Deletes the loaded member's rows from icustomers, icustomerspin and icurrentpoints by
        /// CID, always in the Session["Branch_HQ"] schema. A hidden drop-down counts as HQ. Success
        /// needs both the customer and the PIN delete to affect rows, so a member with no PIN row
        /// is reported as "Not Deleted" even though the customer row is gone. The points count U is
        /// not checked.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            if (DenyWrite()) return;
            BranchFullName = cmbBranches.Visible ? cmbBranches.SelectedItem.Text : "HQ";
            if (BranchFullName == "HQ")
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            string Delete_query = " Delete from {0}.icustomers where CID=@CID; ";
            Delete_query = string.Format(Delete_query, BranchAlias);
            MySqlParameter[] cmdParams = {                   
                                          new MySqlParameter("@CID", txtCID.Text),                             
               }; L = ObjMain.ExecuteQuery(Delete_query, cmdParams);


            //Delete iCustomersPIN table data

            Delete_query = " Delete from {0}.icustomerspin where CID=@CID; ";
            Delete_query = string.Format(Delete_query, BranchAlias);
            MySqlParameter[] cmdParams2 = {                   
                                          new MySqlParameter("@CID", txtCID.Text),                             
               }; S = ObjMain.ExecuteQuery(Delete_query, cmdParams2);


            //Delete ICurrentpoints table data
            Delete_query = "Delete from  {0}.icurrentpoints where CID=@CID; ";
            Delete_query = string.Format(Delete_query, BranchAlias);
            MySqlParameter[] cmdParams1 = {                   
                                          new MySqlParameter("@CID", txtCID.Text),                             
               }; U = ObjMain.ExecuteQuery(Delete_query, cmdParams1);

            if (L > 0 && S > 0)
            {

                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User ID Deleted Successfully');location.href='CRMCustomerMaster.aspx'", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User ID Not Deleted');", true);
            }
        }

        /// <summary>
        /// Shows the retention period from the given schema's icrmsetting. The query has no WHERE
        /// clause, so the scalar is the first row's value. When it is empty, the drop-down is set
        /// to its first item and a row with the value 3 is inserted.
        /// </summary>
        private void LoadCDRValue(string BranchName)
        {

            string Query = "SELECT customer_data_retention_period from " + BranchName + ".icrmsetting";
            string customer_data_retention_period = ObjMain.ExecuteScalar(Query);
            if (customer_data_retention_period != "")
            {
                // SelectedValue has to match one of the drop-down's item values.
                cmbYearSelected.SelectedValue = customer_data_retention_period;
            }
            else
            {
                cmbYearSelected.SelectedIndex = 0;
                string QryPIN = "INSERT INTO " + BranchName + ".`icrmsetting`(customer_data_retention_period)values(@customer_data_retention_period);";
                // The built text has no {0} placeholder, so string.Format returns it unchanged.
                QryPIN = string.Format(QryPIN, BranchAlias);

                MySqlParameter[] cmdParamsPIN = {
                 new MySqlParameter("@customer_data_retention_period",3)};
                ObjMain.ExecuteQuery(QryPIN, cmdParamsPIN);
            }
        }

        /// <summary>
        /// Saves the chosen retention period into every row of the Session["Branch_HQ"] schema's
        /// icrmsetting, since the UPDATE has no WHERE clause. A zero result, for example before
        /// LoadCDRValue has added a row, shows the failure alert.
        /// </summary>
        protected void btnUpdateCDR_Click(object sender, EventArgs e)
        {
            if (DenyWrite()) return;
            BranchAlias = Session["Branch_HQ"].ToString();

            int RtnVal;
            string UpQuery = "UPDATE {0}.icrmsetting set customer_data_retention_period = @cutomer_data_retention_period";
            UpQuery = string.Format(UpQuery, BranchAlias);
            MySqlParameter[] SqlParams = {
                                         new MySqlParameter("@cutomer_data_retention_period", cmbYearSelected.Text.Trim())
                                          };

            RtnVal = ObjMain.ExecuteQuery(UpQuery, SqlParams);
            if (RtnVal > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Customer Data Retention Period Updated.') ;location.href='CRMCustomerMaster.aspx'", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Customer Data Retention Period failed to update.')", true);
            }
        }

        /// <summary>
        /// Exports the member list as an Excel-readable HTML table. The key comes from the selected
        /// branch's real value, or from Session["Branch_HQ"] when the drop-down is hidden, but the
        /// data always comes from the Session["Branch_HQ"] schema. Only the "Mobile No." column is
        /// decrypted.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            Cmb_BranchName = cmbBranches.Visible ? ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cmbBranches.SelectedItem.Text) : Session["Branch_HQ"].ToString();
            AES_Key = ObjApi.Get_AESKey(Cmb_BranchName);
            DtMemberList = ObjSel.GetMemberInformation(Session["Branch_HQ"].ToString().Trim());

            foreach (DataRow custList in DtMemberList.Rows)
            {
                custList["Mobile No."] = ObjSel.DecryptString(custList["Mobile No."].ToString().Trim(), AES_Key);
            }




            GridView gridview = new GridView();
            gridview.AllowPaging = false;
            gridview.DataSource = DtMemberList;
            gridview.DataBind();
            Response.Clear();
            Response.Buffer = true;
            // The output is UTF-16 with a byte-order mark written first, which lets Excel detect
            // the encoding of the .xls file.
            Response.ContentEncoding = System.Text.Encoding.Unicode;
            Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());
            Response.Charset = "";
            Response.AddHeader("content-disposition", "attachment;filename=customerlist.xls");
            Response.ContentType = "application/vnd.ms-excel";

            StringWriter objStringWriter = new StringWriter();
            HtmlTextWriter objHtmlTextWriter = new HtmlTextWriter(objStringWriter);

            for (int i = 0; i < gridview.Rows.Count; i++)
            {
                gridview.Rows[i].Attributes.Add("class", "textmode");
            }
            gridview.RenderControl(objHtmlTextWriter);
            // mso-number-format:\@ makes Excel treat every cell as text, so a mobile such as 0123
            // keeps its leading zero instead of becoming 123.
            string style = @"<style> td { mso-number-format:\@; } </style>";
            Response.Write(style);
            Response.Output.Write(objStringWriter.ToString());
            Response.Flush();
            // Response.End stops the page so that no page markup is appended after the table.
            Response.End();
        }
    }
}
