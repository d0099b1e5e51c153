using CLS_BL;
using CLS_DL;
using CLS_PL;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;

namespace MILALIX
{
    public partial class Modifier : System.Web.UI.Page
    {
        #region Variables

        /// <summary>
        /// These helpers are built again with every page instance. ObjSel and ObjUserBL run the
        /// branch, rights and license lookups, and ObjMain runs the SQL text built on this page.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        DateTime MonthstartDt;
        int K = 0, L = 0, S = 0;
        /// <summary>
        /// Both connection strings are read while the page object is constructed. If either named
        /// entry is absent from configuration, the ConnectionString access throws before Page_Load
        /// runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are fixed when the page object is created, so they reflect the start of
        /// the current request and not the moment of any later query.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        DataTable DTProductSale = new DataTable();

        /// <summary>
        /// These string fields are per-request scratch values. Several of them mirror session keys
        /// and are copied into Session so that the next request can read them.
        /// </summary>
        private string UserId = string.Empty;
        private string UserName = string.Empty;
        private string PortalTypeId = string.Empty;
        private string cd_Id = string.Empty;
        private string Datapath = string.Empty;
        private string cd_BranchAlias = string.Empty;
        private string IsMultiBranch = string.Empty;
        private string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Holds a branch alias. ActiveCall reads it from usermaster.ActiveValue, may replace it
        /// with a fallback alias, and then uses it to select the dropdown item and to look up
        /// license data.
        /// </summary>
        private string ActiveCallvalue = string.Empty;
        private string PID = string.Empty;
        /// <summary>
        /// Page rights flags are read from the first rights row for this page and are also written
        /// to Session. The code only ever compares them against "N", which means no access.
        /// </summary>
        private string Page_Acess = string.Empty;
        private string Read_Acess = string.Empty;
        private string Write_Acess = string.Empty;
        private string Isdowld_Acess = string.Empty;
        private string Rcd_id = string.Empty;
        private string RPortalid = string.Empty;
        private string Useridvalue = string.Empty;
        private string QueryCurr_Select = string.Empty;
        private string L_MaxUserCnt = string.Empty;
        /// <summary>
        /// License flag for this module, read from the license row's Modifier column. A value of
        /// "N" blocks the page unless the HQ entry is selected.
        /// </summary>
        private string L_Modifier = string.Empty;
        private string Branchidval = string.Empty;
        private string BranchFullName = string.Empty;
        private string Curr_BranchFullName = string.Empty;
        /// <summary>
        /// Database (schema) name of the branch being worked on. It replaces the {0} placeholder in
        /// every modifier, inventory and condiment query below.
        /// </summary>
        private string Cmb_BranchName = string.Empty;
        private string HQ = string.Empty;
        private string Cm_id = string.Empty;
        private string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        private string Vw_Chk = string.Empty;

        /// <summary>
        /// These counters hold the row counts returned by ExecuteQuery for insert, update and
        /// delete. Insert and update treat exactly 1 as success.
        /// </summary>
        int iAddModifier = 0;
        int iUpdateModifier = 0;
        int iDeleteModifier = 0;

        private string RBranchid = string.Empty;
        private string Branchid = string.Empty;
        private string BranchAlias = string.Empty;
        private string ReadHQ = string.Empty;

        #endregion
        /// <summary>
        /// Runs on every request. An unauthenticated user is sent to the login page. Otherwise one
        /// of four session-flag cases sets up the branch selector and access checks, and on first
        /// load the modifier grid is filled and the form is cleared.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id used in every page-rights lookup on this page, both GetPageRightsDetailsPid
            // and GetPageRightsDetailsPIDNew.
            PID = "31";

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with a single argument ends the current response, so nothing below
            // runs for a user without a session name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }


            // The cases are tested in a fixed order, and the order matters. A super admin who is
            // also multi-branch with an empty PortalTypeId would also satisfy the second test, so
            // the combined case has to come first; otherwise that user would skip ActiveCall.
            // Convert.ToBoolean returns false for a missing (null) session value.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" &&
                        Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                #region both superadmin and multibranch true
                // On first load only, the branch dropdown is filled and the saved active branch is
                // restored through ActiveCall. Postbacks keep the dropdown contents from control
                // state.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();

                    string targetSelect = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] userParams = {
                       new MySqlParameter("@Userid" , Session["UserId"].ToString())
                    };
                    ActiveCallvalue = ObjMain.NewExecuteScalar(targetSelect, userParams);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
                #endregion
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                #region SuperAdmin true

                // A super admin who is not multi-branch gets the dropdown filled once. ActiveCall
                // is not run in this case, so no saved branch is restored and no license check
                // happens here.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                // The shown branch text is read again on every request, postbacks included, so
                // cd_BranchAlias always follows the current dropdown selection.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

                #endregion
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                #region Multibranch true
                // A multi-branch user who is not a super admin gets the dropdown and the saved
                // branch restored on first load. Unlike the combined case, ActiveValue is not read
                // here first.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    ActiveCall();
                }
                #endregion
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                #region Normal User
                // The dropdown is hidden and disabled for this user, so later handlers find it
                // without a selection and fall back to Curr_BranchFullName.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                /* Get Branch Details */

                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());

                // The HQ value is resolved from the company id found through the session's Cd_Id.
                // It is then used to look up the display name of the session's Branch_HQ branch.
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                // The label uses HTML non-breaking spaces, so the branch name is rendered as
                // markup text with fixed spacing around the dash.
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                #region Page Rights
                // Rights are looked up for this user and page id 31. If no row comes back, the
                // session still holds the rights values from an earlier request and the check
                // below uses those.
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

                // Access is denied when either the license flag for this module or the page access
                // flag is "N". Both values are read from Session, so they must already have been
                // set by this request or an earlier one.
                if (Session["L_Modifier"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // On first load, a download flag of "N" writes a script alert straight
                        // into the response; any other value makes the report button visible.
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
                #endregion

                #endregion
            }

            // Shared first-load setup for every case. It resolves the branch database, clears the
            // pick grid and its header, lists existing modifiers and resets the form.
            if (!IsPostBack)
            {

                // When the dropdown has no selected item, as for a normal user whose dropdown is
                // never bound, the name shown in the branch label is used instead.
                BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                GrdLinkView.DataSource = null;
                GrdLinkView.DataBind();
                lblHeader.Text = "";

                // Fills grdModList with every modifier row of the resolved branch database.
                ModifierList(Cmb_BranchName);

                ResetFields();
            }
        }

        /// <summary>
        /// Fills cmbBranches with the branches this user may access. It builds one SQL statement
        /// with an IN list from the branch ids returned for the user, company and HQ database, runs
        /// that statement against the Branch_HQ database's branches table, and puts a "Select
        /// Branch" entry in front of the results.
        /// </summary>
        public void LoadBranchesOnID()
        {
            // DT is shared page state; ActiveCall and the access checks overwrite it later with
            // rights rows.
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(),
                Session["UserId"].ToString(), Session["CM_ID"].ToString());

            StringBuilder bindData = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();

                // Every row after the first only appends its id, with a leading comma, to the IN
                // list that the first row opened.
                if (bindData.Length > 0)
                {
                    RBranchid = "," + RBranchid;
                    bindData.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // The company's HQ status is asked only while the builder is still empty,
                    // which is normally on the first row. If the status is neither "0" nor "1",
                    // nothing is appended, so the next row asks again.
                    string L_IsHqStatus = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (L_IsHqStatus == "0")
                    {
                        Branchid = RBranchid;
                        bindData.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");

                    }

                    else if (L_IsHqStatus == "1")
                    {
                        Branchid = RBranchid;
                        // With HQ status "1", branch id 1 is always put into the list ahead of the
                        // user's own branches. Example: user branches 3 and 5 give "... branchid
                        // in (1 , 3   ,5    )" once the closing bracket is added.
                        bindData.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }

            }

            // The bracket opened by the first row is closed here, after the loop.
            bindData.Append(")");

            Dt2 = ObjMain.GetData_DT(bindData.ToString());

            if (Dt2.Rows.Count > 0)
            {
                // The full name is shown and the branch id is used as the value.
                // cmbBranches_SelectedIndexChanged and ActiveCall depend on this pairing when they
                // read SelectedItem.Text and SelectedItem.Value.
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder sits at index 0, so the real branches start at index 1, and
                // cmbBranches_SelectedIndexChanged treats index 0 as "no branch".
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Restores the user's active branch, selects it in the dropdown, loads page rights and the
        /// license flag for it, and stores the resulting alias back through UPDATEBRANCH, or
        /// redirects to the denied page. It must run after LoadBranchesOnID, because it selects
        /// dropdown items by their text.
        /// </summary>
        public void ActiveCall()
        {
            string targetSelect = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] userParams = {
                       new MySqlParameter("@Userid" , Session["UserId"].ToString())
                    };
            ActiveCallvalue = ObjMain.NewExecuteScalar(targetSelect, userParams);

            // When no active branch has been saved for the user, a default is chosen from the
            // company's IsHQ value: "1" takes the HQ alias and "0" takes an alias from
            // GETBrachAlias8. Any other value leaves the alias empty.
            if (ActiveCallvalue == "")
            {
                string iQry = "select IsHQ from  portaldb.companymaster where cm_id=@cm_id ;";
                MySqlParameter[] cmParams = {
                       new MySqlParameter("@cm_id" , Convert.ToString(Session["CM_ID"]))
                    };

                string L_val = Convert.ToString(ObjMain.NewExecuteScalar(iQry, cmParams));

                if (L_val == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (L_val == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }

            }

            MySqlParameter[] hqParams = {
                       new MySqlParameter("@Branchname" , ActiveCallvalue)
                    };
            // This lookup uses the unqualified branches table, so it runs against the default
            // database of ObjMain's connection. A non-empty result means the alias is the name of
            // branch id 1.
            ISHQ = ObjMain.NewExecuteScalar("select BranchName from branches where Branchname=@Branchname and branchID=1;", hqParams);

            if (ISHQ != "")
            {
                // An alias that names branch id 1 is replaced by the first branch of the HQ
                // database, and that replacement is saved at once as the user's active value.
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;


            // The alias is mapped to its full name. The literal "HQ" selects the HQ entry; every
            // other alias goes through the user-specific lookups below.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

            if (ReadHQ == "HQ")
            {
                // FindByText matches the visible full name exactly, so the HQ entry must have been
                // bound with the text "HQ".
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);

                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                // Branchidval is set only on this non-HQ path. For HQ it stays empty, and the
                // rights lookup below then uses the session's Fistbranch value.
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }


            #region Page Rights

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

            #endregion

            // The company-detail id is found from the selected branch id together with the alias.
            // Its portal type id then selects the license row that supplies the module flag.
            MySqlParameter[] cdParams = {
                       new MySqlParameter("@cd_branchid" , cmbBranches.SelectedItem.Value),
                       new MySqlParameter("@cd_branchalias" , ActiveCallvalue)
                    };
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", cdParams);
            MySqlParameter[] portalParams = {
                       new MySqlParameter("@cd_id" , Rcd_id)
                    };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", portalParams);
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {
                // If no license row is found, the session keeps the license flag from an earlier
                // request, or null if none was ever set.
                L_Modifier = DtLicense.Rows[0]["Modifier"].ToString();
                Session["L_Modifier"] = L_Modifier;
            }

            // A missing or "N" license flag, or a page access flag of "N", still allows the HQ
            // entry and saves the session HQ database name as the active value. Any other branch
            // is redirected to the denied page.
            if (Session["L_Modifier"] == null || Session["L_Modifier"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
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
            else
            {

                // With a valid license and page access, write access is also required.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }



                // The selected text becomes the alias. HQ maps to the session's Branch_HQ database
                // name, and other branches map through GetBranchRealValue before being saved as
                // the user's active value.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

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
        }

        /// <summary>
        /// Another way to fill the branch dropdown, from GetBranchOnLoginValues8. It uses the same
        /// text/value columns and the same "Select Branch" placeholder at index 0 as
        /// LoadBranchesOnID.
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
        /// Super-admin variant of the same dropdown fill, taking its rows from
        /// GetBranchOnSuperAdmin8. It binds the same way and adds the same placeholder.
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
        /// Saves the given alias as the user's ActiveValue in portaldb.usermaster. ActiveCall reads
        /// this value back on the next first load, which is how a branch choice survives a
        /// redirect.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The session UserId must be stored as a non-empty string. A value of any other type
            // becomes null under "as string" and sends the user to the login page.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid;";

                MySqlParameter[] vparamv = {
                       new MySqlParameter("@ActiveValue" , ActiveCallvalue),
                       new MySqlParameter("@Userid" , Useridvalue)
                    };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, vparamv);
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
        /// Runs when the user picks a branch. It derives the alias and license data, refreshes
        /// rights for the chosen branch id, applies the same license and access rules as
        /// ActiveCall, saves the alias, and reloads the page so that Page_Load restores the new
        /// branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Blocks the request thread for one second before any of the work below starts.
            System.Threading.Thread.Sleep(1000);

            // Index 1 is the first real branch after the placeholder. Its database name comes
            // straight from the full name, and no license lookup is made on this path.
            if (cmbBranches.SelectedIndex == 1)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                UPDATEBRANCH(Cmb_BranchName);
                Session["BranchFullName"] = BranchFullName;
            }
            else
            {
                // For any other index, HQ maps to the session's Branch_HQ name and other branches
                // go through GetBranchRealValue; the result is then used for the license lookup.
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

                // This is the same company-detail, portal type and license chain used in
                // ActiveCall, but keyed by the freshly selected branch.
                MySqlParameter[] cdParams = {
                       new MySqlParameter("@cd_branchid" , cmbBranches.SelectedItem.Value),
                       new MySqlParameter("@cd_branchalias" , BranchAlias)
                    };
                Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", cdParams);
                MySqlParameter[] portalParams = {
                       new MySqlParameter("@cd_id" , Rcd_id)
                    };
                RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", portalParams);
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                Session["BranchFullName"] = BranchFullName;
            }

            // Picking the "Select Branch" placeholder reloads the page, so the saved branch is
            // restored again on first load.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("Modifier.aspx");
            }
            else
            {
                // Rights are read for the selected branch id, taken from the dropdown value.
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

                // DtLicense is filled only on the non-index-1 path above. On the index-1 path the
                // session license flag stays as it was before this postback.
                if (DtLicense.Rows.Count > 0)
                {
                    L_Modifier = DtLicense.Rows[0]["MODIFIER"].ToString();
                    Session["L_Modifier"] = L_Modifier;
                }

                if (Session["L_Modifier"] == null || Session["L_Modifier"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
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

                        UPDATEBRANCH(Cmb_BranchName);
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }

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

                // The alias is saved, and the redirect to the same URL turns the next request into
                // a first load, so Page_Load and ActiveCall run again with the new active value.
                UPDATEBRANCH(BranchAlias);

                Response.Redirect(Request.RawUrl);
            }

        }

        /// <summary>
        /// Returns the form to an empty state: the edit id is cleared, every type dropdown goes to
        /// "0", the descriptions are cleared and min/max are set to "0". Each dropdown must contain
        /// an item with value "0". The ID labels, the Step1 barcode label and the upgrade check
        /// boxes are not touched here.
        /// </summary>
        private void ResetFields()
        {
            lblModifierControlID.Text = "";

            cmbStep1.SelectedValue = "0";
            cmbLevel1.SelectedValue = "0";
            cmbLevel2.SelectedValue = "0";
            cmbLevel3.SelectedValue = "0";
            cmbLevel4.SelectedValue = "0";
            cmbLevel5.SelectedValue = "0";
            cmbLevel6.SelectedValue = "0";
            cmbLevel7.SelectedValue = "0";
            cmbLevel8.SelectedValue = "0";
            cmbLevel9.SelectedValue = "0";
            cmbLevel10.SelectedValue = "0";

            lblStep1Desc.Text = "";
            lblLevel1Desc.Text = "";
            lblLevel2Desc.Text = "";
            lblLevel3Desc.Text = "";
            lblLevel4Desc.Text = "";
            lblLevel5Desc.Text = "";
            lblLevel6Desc.Text = "";
            lblLevel7Desc.Text = "";
            lblLevel8Desc.Text = "";
            lblLevel9Desc.Text = "";
            lblLevel10Desc.Text = "";

            txtMin1.Text = "0";
            txtMin2.Text = "0";
            txtMin3.Text = "0";
            txtMin4.Text = "0";
            txtMin5.Text = "0";
            txtMin6.Text = "0";
            txtMin7.Text = "0";
            txtMin8.Text = "0";
            txtMin9.Text = "0";
            txtMin10.Text = "0";

            txtMax1.Text = "0";
            txtMax2.Text = "0";
            txtMax3.Text = "0";
            txtMax4.Text = "0";
            txtMax5.Text = "0";
            txtMax6.Text = "0";
            txtMax7.Text = "0";
            txtMax8.Text = "0";
            txtMax9.Text = "0";
            txtMax10.Text = "0";
        }

        /// <summary>
        /// Opens the Step1 picker: it loads the source list for the chosen Step1 type into
        /// GrdLinkView and shows the modal. Type "0" means nothing is chosen and gets an alert
        /// instead.
        /// </summary>
        protected void btnStep_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            if (cmbStep1.SelectedValue != "0")
            {
                Step1ViewList(Cmb_BranchName, cmbStep1.SelectedValue);

                // The header text is read later by chkSelect_CheckedChanged. Only a header of
                // exactly "Step1 Inventory" is acted on there, so it relies on the dropdown item
                // text for type 1.
                lblHeader.Text = "Step1 " + cmbStep1.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModal();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Opens the condiment-group picker for level slot 1. The level type must be "8"; any other
        /// value gets an alert.
        /// </summary>
        protected void btnLevel1_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel1.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                // The header becomes "Level 1 " plus the item text. The checkbox handlers expect
                // "Level 1 Condiment Group", so the text of item 8 must be "Condiment Group" for a
                // pick to land in slot 1.
                lblHeader.Text = "Level 1 " + cmbLevel1.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Same flow as level 1, but it reads cmbLevel2 and writes a "Level 2" header, which routes
        /// the next pick into slot 2.
        /// </summary>
        protected void btnLevel2_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel2.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                lblHeader.Text = "Level 2 " + cmbLevel2.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Level 3 picker, using cmbLevel3 and a "Level 3" header.
        /// </summary>
        protected void btnLevel3_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel3.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                lblHeader.Text = "Level 3 " + cmbLevel3.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Level 4 picker, using cmbLevel4 and a "Level 4" header.
        /// </summary>
        protected void btnLevel4_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel4.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                lblHeader.Text = "Level 4 " + cmbLevel4.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Level 5 picker, using cmbLevel5 and a "Level 5" header.
        /// </summary>
        protected void btnLevel5_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel5.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                lblHeader.Text = "Level 5 " + cmbLevel5.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Level 6 picker, using cmbLevel6 and a "Level 6" header.
        /// </summary>
        protected void btnLevel6_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel6.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                lblHeader.Text = "Level 6 " + cmbLevel6.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Level 7 picker, using cmbLevel7 and a "Level 7" header.
        /// </summary>
        protected void btnLevel7_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel7.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                lblHeader.Text = "Level 7 " + cmbLevel7.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Level 8 picker, using cmbLevel8 and a "Level 8" header.
        /// </summary>
        protected void btnLevel8_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel8.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                lblHeader.Text = "Level 8 " + cmbLevel8.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Level 9 picker, using cmbLevel9 and a "Level 9" header.
        /// </summary>
        protected void btnLevel9_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel9.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                lblHeader.Text = "Level 9 " + cmbLevel9.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Level 10 picker, using cmbLevel10 and a "Level 10" header.
        /// </summary>
        protected void btnLevel10_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            if (cmbLevel10.SelectedValue == "8")
            {
                LevelsViewList(Cmb_BranchName);

                lblHeader.Text = "Level 10 " + cmbLevel10.SelectedItem.Text;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// Saves the form. A level whose description is filled must have a max other than "0". A
        /// Step1 type is required. An empty edit id inserts a new row, and a set edit id updates
        /// that row; the list is then refreshed and the form is cleared.
        /// </summary>
        protected void btnSaveModifier_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            // The checks run from level 1 up to level 10, and only the first failing level is
            // reported. Example: with level 3 described and txtMax3 "0", the level 3 alert is
            // shown, focus moves to txtMax3 and nothing is saved, even if level 5 also fails. The
            // comparison is a plain text match, so "00" passes.
            if (lblLevel1Desc.Text != "" && txtMax1.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 1 max cannot be 0(zero).')", true);
                txtMax1.Attributes.Add("onfocus", "this.select();");
                txtMax1.Focus();
                return;
            }
            else if (lblLevel2Desc.Text != "" && txtMax2.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 2 max cannot be 0(zero).')", true);
                txtMax2.Attributes.Add("onfocus", "this.select();");
                txtMax2.Focus();
                return;
            }
            else if (lblLevel3Desc.Text != "" && txtMax3.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 3 max cannot be 0(zero).')", true);
                txtMax3.Attributes.Add("onfocus", "this.select();");
                txtMax3.Focus();
                return;
            }
            else if (lblLevel4Desc.Text != "" && txtMax4.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 4 max cannot be 0(zero).')", true);
                txtMax4.Attributes.Add("onfocus", "this.select();");
                txtMax4.Focus();
                return;
            }
            else if (lblLevel5Desc.Text != "" && txtMax5.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 5 max cannot be 0(zero).')", true);
                txtMax5.Attributes.Add("onfocus", "this.select();");
                txtMax5.Focus();
                return;
            }
            else if (lblLevel6Desc.Text != "" && txtMax6.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 6 max cannot be 0(zero).')", true);
                txtMax6.Attributes.Add("onfocus", "this.select();");
                txtMax6.Focus();
                return;
            }
            else if (lblLevel7Desc.Text != "" && txtMax7.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 7 max cannot be 0(zero).')", true);
                txtMax7.Attributes.Add("onfocus", "this.select();");
                txtMax7.Focus();
                return;
            }
            else if (lblLevel8Desc.Text != "" && txtMax8.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 8 max cannot be 0(zero).')", true);
                txtMax8.Attributes.Add("onfocus", "this.select();");
                txtMax8.Focus();
                return;
            }
            else if (lblLevel9Desc.Text != "" && txtMax9.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 9 max cannot be 0(zero).')", true);
                txtMax9.Attributes.Add("onfocus", "this.select();");
                txtMax9.Focus();
                return;
            }
            else if (lblLevel10Desc.Text != "" && txtMax10.Text == "0")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                "alert('Level 10 max cannot be 0(zero).')", true);
                txtMax10.Attributes.Add("onfocus", "this.select();");
                txtMax10.Focus();
                return;
            }

            if (cmbStep1.SelectedValue != "0")
            {
                // lblModifierControlID is set only by GetControlIDDetails and cleared by
                // ResetFields, so its text decides between insert and update.
                if (lblModifierControlID.Text == "")
                {
                    SaveModifier(Cmb_BranchName);

                    ModifierList(Cmb_BranchName);
                }
                else
                {
                    // The label text must parse as an integer; any other text makes
                    // Convert.ToInt32 throw before the update runs.
                    UpdateModifier(Cmb_BranchName, Convert.ToInt32(Microsoft.Security.Application.Encoder.HtmlEncode(lblModifierControlID.Text.Trim())));

                    ModifierList(Cmb_BranchName);
                }

                // The form is cleared here as well, even though a successful save also registers a
                // script that reloads the page.
                ResetFields();
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' Invalid Salection for Type')", true);
            }
        }

        protected void btnClear_click(object sender, EventArgs e)
        {
            ResetFields();
        }

        /// <summary>
        /// Copies each checked row of GrdLinkView into the Step1 fields, so with several checked
        /// rows the last one wins. Example: type "3" and a row named "Drinks " set both the barcode
        /// and the description labels to "Drinks".
        /// </summary>
        protected void btnSelect_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            #region MyRegion

            foreach (GridViewRow row in GrdLinkView.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkRow = (row.Cells[0].FindControl("chkSelect") as CheckBox);
                    if (chkRow.Checked)
                    {
                        string iID = (row.Cells[1].FindControl("lblID") as Label).Text;
                        string iName = (row.Cells[1].FindControl("lblName") as Label).Text;
                        lblStep1Barcode.Text = iID;
                        lblStep1Desc.Text = iName;

                        // For types above 2, meaning the group tables, the name is stored as the
                        // code as well as the description; types 1 and 2 keep the row's id as the
                        // code.
                        if (Convert.ToInt32(cmbStep1.SelectedValue) > 2)
                        {
                            lblStep1Barcode.Text = iName.Trim();
                            lblStep1Desc.Text = iName.Trim();
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Loads a checked modifier from grdModList into the form for editing, through
        /// GetControlIDDetails, and unchecks that row once it has loaded. With several checked rows
        /// each one is loaded in turn, so the form ends up showing the last.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            DataTable RecordTable = new DataTable();
            RecordTable.Columns.AddRange(new DataColumn[2] {
            new DataColumn("ControlID"), new DataColumn("ControlType")});

            foreach (GridViewRow row in grdModList.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkRow = (row.Cells[0].FindControl("chkSelectMod") as CheckBox);
                    if (chkRow.Checked)
                    {
                        string iID = (row.Cells[1].FindControl("lblControlID") as Label).Text;

                        // The hidden label's text must be an integer id, or Convert.ToInt32
                        // throws.
                        string RT = GetControlIDDetails(Cmb_BranchName, Convert.ToInt32(iID));

                        if (RT == "true")
                        {
                            chkRow.Checked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the modifier currently loaded in the form, identified by the edit id label. With
        /// no modifier loaded, the user is asked to select one.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            if (lblModifierControlID.Text != "")
            {
                DeleteModifer(Cmb_BranchName, lblModifierControlID.Text.Trim());
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Error_Msg",
                "alert('Please select modifier to delete.')", true);
            }
        }

        /// <summary>
        /// Changing the Step1 type clears the pick grid, the header and the chosen Step1 item,
        /// because a code picked for one type does not belong to another.
        /// </summary>
        protected void cmbStep1_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblStep1Barcode.Text = "";
            lblStep1Desc.Text = "";
        }

        /// <summary>
        /// Changing a level's type clears that slot's chosen group and resets its min and max to
        /// "0".
        /// </summary>
        protected void cmbLevel1_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel1ID.Text = "";
            lblLevel1Desc.Text = "";
            txtMin1.Text = "0";
            txtMax1.Text = "0";
        }

        protected void cmbLevel2_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel2ID.Text = "";
            lblLevel2Desc.Text = "";
            txtMin2.Text = "0";
            txtMax2.Text = "0";
        }

        protected void cmbLevel3_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel3ID.Text = "";
            lblLevel3Desc.Text = "";
            txtMin3.Text = "0";
            txtMax3.Text = "0";
        }

        protected void cmbLevel4_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel4ID.Text = "";
            lblLevel4Desc.Text = "";
            txtMin4.Text = "0";
            txtMax4.Text = "0";
        }

        protected void cmbLevel5_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel5ID.Text = "";
            lblLevel5Desc.Text = "";
            txtMin5.Text = "0";
            txtMax5.Text = "0";
        }

        protected void cmbLevel6_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel6ID.Text = "";
            lblLevel6Desc.Text = "";
            txtMin6.Text = "0";
            txtMax6.Text = "0";
        }

        protected void cmbLevel7_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel7ID.Text = "";
            lblLevel7Desc.Text = "";
            txtMin7.Text = "0";
            txtMax7.Text = "0";
        }

        protected void cmbLevel8_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel8ID.Text = "";
            lblLevel8Desc.Text = "";
            txtMin8.Text = "0";
            txtMax8.Text = "0";
        }

        protected void cmbLevel9_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel9ID.Text = "";
            lblLevel9Desc.Text = "";
            txtMin9.Text = "0";
            txtMax9.Text = "0";
        }

        protected void cmbLevel10_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();
            lblHeader.Text = "";
            lblLevel10ID.Text = "";
            lblLevel10Desc.Text = "";
            txtMin10.Text = "0";
            txtMax10.Text = "0";
        }

        /// <summary>
        /// Runs when a row checkbox in GrdLinkView changes. The current lblHeader decides which
        /// slot the checked row fills. A Step1 inventory item is first checked with ValidateItem,
        /// and a level slot also takes its max from the group's detail count. The modal is shown
        /// again afterwards because the postback closed it.
        /// </summary>
        protected void chkSelect_CheckedChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            DataTable RecordTable = new DataTable();
            RecordTable.Columns.AddRange(new DataColumn[2] {
            new DataColumn("row1"), new DataColumn("row2")});

            #region MyRegion

            foreach (GridViewRow row in GrdLinkView.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkRow = (row.Cells[0].FindControl("chkSelect") as CheckBox);
                    if (chkRow.Checked)
                    {
                        string iID = (row.Cells[1].FindControl("lblID") as Label).Text;
                        string iName = (row.Cells[2].FindControl("lblName") as Label).Text;

                        // An inventory item already used as a Step1 code for this type is refused
                        // with an alert, and its box is unchecked. Headers for the other Step1
                        // types are not handled in this method.
                        if (lblHeader.Text == "Step1 Inventory")
                        {
                            string V = ValidateItem(Cmb_BranchName, cmbStep1.SelectedValue, iID);

                            if (V == "false")
                            {
                                lblStep1Barcode.Text = iID;
                                lblStep1Desc.Text = iName;
                            }
                            else
                            {
                                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Error_Msg",
                                "alert('Item already linked ')", true);
                                chkRow.Checked = false;
                            }
                        }

                        if (lblHeader.Text == "Level 1 Condiment Group")
                        {
                            lblLevel1ID.Text = iID;
                            lblLevel1Desc.Text = iName;
                            // The max is filled with the number of detail rows in the chosen
                            // group. Example: a group with 4 detail rows sets txtMax1 to "4", so
                            // the save check passes unless the group is empty.
                            txtMax1.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 2 Condiment Group")
                        {
                            lblLevel2ID.Text = iID;
                            lblLevel2Desc.Text = iName;
                            txtMax2.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 3 Condiment Group")
                        {
                            lblLevel3ID.Text = iID;
                            lblLevel3Desc.Text = iName;
                            txtMax3.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 4 Condiment Group")
                        {
                            lblLevel4ID.Text = iID;
                            lblLevel4Desc.Text = iName;
                            txtMax4.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 5 Condiment Group")
                        {
                            lblLevel5ID.Text = iID;
                            lblLevel5Desc.Text = iName;
                            txtMax5.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 6 Condiment Group")
                        {
                            lblLevel6ID.Text = iID;
                            lblLevel6Desc.Text = iName;
                            txtMax6.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 7 Condiment Group")
                        {
                            lblLevel7ID.Text = iID;
                            lblLevel7Desc.Text = iName;
                            txtMax7.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 8 Condiment Group")
                        {
                            lblLevel8ID.Text = iID;
                            lblLevel8Desc.Text = iName;
                            txtMax8.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 9 Condiment Group")
                        {
                            lblLevel9ID.Text = iID;
                            lblLevel9Desc.Text = iName;
                            txtMax9.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 10 Condiment Group")
                        {
                            lblLevel10ID.Text = iID;
                            lblLevel10Desc.Text = iName;
                            txtMax10.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }
                    }
                }
            }
            #endregion

            // The startup script reopens the Step1 modal on the page returned by this postback.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModal();", true);
        }

        /// <summary>
        /// The condiment-group counterpart of chkSelect_CheckedChanged. It reads GrdCondimentGroup,
        /// fills whichever level slot the header names together with its max, and reopens the
        /// condiment-group modal.
        /// </summary>
        protected void chkSelectCondimentGroup_CheckedChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            DataTable RecordTable = new DataTable();
            RecordTable.Columns.AddRange(new DataColumn[2] {
            new DataColumn("row1"), new DataColumn("row2")});

            #region MyRegion

            foreach (GridViewRow row in GrdCondimentGroup.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkRow = (row.Cells[0].FindControl("chkSelectCondimentGroup") as CheckBox);
                    if (chkRow.Checked)
                    {
                        string iID = (row.Cells[1].FindControl("lblID") as Label).Text;
                        string iName = (row.Cells[2].FindControl("lblName") as Label).Text;

                        if (lblHeader.Text == "Level 1 Condiment Group")
                        {
                            lblLevel1ID.Text = iID;
                            lblLevel1Desc.Text = iName;
                            txtMax1.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 2 Condiment Group")
                        {
                            lblLevel2ID.Text = iID;
                            lblLevel2Desc.Text = iName;
                            txtMax2.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 3 Condiment Group")
                        {
                            lblLevel3ID.Text = iID;
                            lblLevel3Desc.Text = iName;
                            txtMax3.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 4 Condiment Group")
                        {
                            lblLevel4ID.Text = iID;
                            lblLevel4Desc.Text = iName;
                            txtMax4.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 5 Condiment Group")
                        {
                            lblLevel5ID.Text = iID;
                            lblLevel5Desc.Text = iName;
                            txtMax5.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 6 Condiment Group")
                        {
                            lblLevel6ID.Text = iID;
                            lblLevel6Desc.Text = iName;
                            txtMax6.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 7 Condiment Group")
                        {
                            lblLevel7ID.Text = iID;
                            lblLevel7Desc.Text = iName;
                            txtMax7.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 8 Condiment Group")
                        {
                            lblLevel8ID.Text = iID;
                            lblLevel8Desc.Text = iName;
                            txtMax8.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 9 Condiment Group")
                        {
                            lblLevel9ID.Text = iID;
                            lblLevel9Desc.Text = iName;
                            txtMax9.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }

                        if (lblHeader.Text == "Level 10 Condiment Group")
                        {
                            lblLevel10ID.Text = iID;
                            lblLevel10Desc.Text = iName;
                            txtMax10.Text = GetCondimentGroupMax(Cmb_BranchName, iID);
                        }
                    }
                }
            }
            #endregion

            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
        }

        protected void chkSelectMod_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Loads one modifier row by ControlID into every form control and returns "true", or
        /// returns "false" when no row is found. Setting lblModifierControlID here is what puts the
        /// save button into update mode.
        /// </summary>
        private string GetControlIDDetails(string sBD, int iControlID)
        {
            string result = string.Empty;
            result = "false";
            string qry = string.Empty;

            DataTable dt = new DataTable();

            string qry1 = "Select   ControlID, ControlType, ControlCode, ControlName,   ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1, ProcessOption1,  ProcessUpgrade1, " +
                    " ProcessType2, ProcessCode2, ProcessName2, ProcessMin2, ProcessMax2, ProcessOption2,  ProcessUpgrade2, " +
                    " ProcessType3, ProcessCode3, ProcessName3, ProcessMin3, ProcessMax3, ProcessOption3,  ProcessUpgrade3, " +
                    " ProcessType4, ProcessCode4, ProcessName4, ProcessMin4, ProcessMax4, ProcessOption4,  ProcessUpgrade4, " +
                    " ProcessType5, ProcessCode5, ProcessName5, ProcessMin5, ProcessMax5, ProcessOption5,  ProcessUpgrade5, " +
                    " ProcessType6, ProcessCode6, ProcessName6, ProcessMin6, ProcessMax6, ProcessOption6,  ProcessUpgrade6, " +
                    " ProcessType7, ProcessCode7, ProcessName7, ProcessMin7, ProcessMax7, ProcessOption7,  ProcessUpgrade7, " +
                    " ProcessType8, ProcessCode8, ProcessName8, ProcessMin8, ProcessMax8, ProcessOption8,  ProcessUpgrade8, " +
                    " ProcessType9, ProcessCode9, ProcessName9, ProcessMin9, ProcessMax9, ProcessOption9,  ProcessUpgrade9, " +
                    " ProcessType10, ProcessCode10, ProcessName10, ProcessMin10, ProcessMax10, ProcessOption10,  ProcessUpgrade10 " +
                    " from {0}.modifiercontrol where ControlID = @ControlID;";

            // The branch database name is inserted with string.Format as the schema, while the id
            // stays a bound parameter.
            string qryPec = string.Format(qry1, sBD);

            MySqlParameter[] vparamv = {
                       new MySqlParameter("@ControlID" , iControlID)
                    };

            dt = ObjMain.NewGetData_DT(qryPec, vparamv);

            if (dt.Rows.Count > 0)
            {
                lblModifierControlID.Text = dt.Rows[0]["ControlID"].ToString();
                // Setting Text on a list control selects the item whose value matches, so the
                // stored type codes must exist as values in each dropdown.
                cmbStep1.Text = dt.Rows[0]["ControlType"].ToString();
                lblStep1Barcode.Text = dt.Rows[0]["ControlCode"].ToString();
                lblStep1Desc.Text = dt.Rows[0]["ControlName"].ToString();

                cmbLevel1.Text = dt.Rows[0]["ProcessType1"].ToString();
                lblLevel1ID.Text = dt.Rows[0]["ProcessCode1"].ToString();
                lblLevel1Desc.Text = dt.Rows[0]["ProcessName1"].ToString();
                txtMin1.Text = dt.Rows[0]["ProcessMin1"].ToString();
                txtMax1.Text = dt.Rows[0]["ProcessMax1"].ToString();

                // Each ProcessUpgrade column must hold an integer string; an empty value would
                // make Convert.ToInt32 throw and leave the rest of the form only partly filled.
                // Zero clears the box and any other number checks it.
                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade1"].ToString()) == 0)
                {
                    chkupgrade1.Checked = false;
                }
                else
                {
                    chkupgrade1.Checked = true;
                }


                cmbLevel2.Text = dt.Rows[0]["ProcessType2"].ToString();
                lblLevel2ID.Text = dt.Rows[0]["ProcessCode2"].ToString();
                lblLevel2Desc.Text = dt.Rows[0]["ProcessName2"].ToString();
                txtMin2.Text = dt.Rows[0]["ProcessMin2"].ToString();
                txtMax2.Text = dt.Rows[0]["ProcessMax2"].ToString();

                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade2"].ToString()) == 0)
                {
                    chkupgrade2.Checked = false;
                }
                else
                {
                    chkupgrade2.Checked = true;
                }

                cmbLevel3.Text = dt.Rows[0]["ProcessType3"].ToString();
                lblLevel3ID.Text = dt.Rows[0]["ProcessCode3"].ToString();
                lblLevel3Desc.Text = dt.Rows[0]["ProcessName3"].ToString();
                txtMin3.Text = dt.Rows[0]["ProcessMin3"].ToString();
                txtMax3.Text = dt.Rows[0]["ProcessMax3"].ToString();

                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade3"].ToString()) == 0)
                {
                    chkupgrade3.Checked = false;
                }
                else
                {
                    chkupgrade3.Checked = true;
                }

                cmbLevel4.Text = dt.Rows[0]["ProcessType4"].ToString();
                lblLevel4ID.Text = dt.Rows[0]["ProcessCode4"].ToString();
                lblLevel4Desc.Text = dt.Rows[0]["ProcessName4"].ToString();
                txtMin4.Text = dt.Rows[0]["ProcessMin4"].ToString();
                txtMax4.Text = dt.Rows[0]["ProcessMax4"].ToString();

                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade4"].ToString()) == 0)
                {
                    chkupgrade4.Checked = false;
                }
                else
                {
                    chkupgrade4.Checked = true;
                }

                cmbLevel5.Text = dt.Rows[0]["ProcessType5"].ToString();
                lblLevel5ID.Text = dt.Rows[0]["ProcessCode5"].ToString();
                lblLevel5Desc.Text = dt.Rows[0]["ProcessName5"].ToString();
                txtMin5.Text = dt.Rows[0]["ProcessMin5"].ToString();
                txtMax5.Text = dt.Rows[0]["ProcessMax5"].ToString();

                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade5"].ToString()) == 0)
                {
                    chkupgrade5.Checked = false;
                }
                else
                {
                    chkupgrade5.Checked = true;
                }

                cmbLevel6.Text = dt.Rows[0]["ProcessType6"].ToString();
                lblLevel6ID.Text = dt.Rows[0]["ProcessCode6"].ToString();
                lblLevel6Desc.Text = dt.Rows[0]["ProcessName6"].ToString();
                txtMin6.Text = dt.Rows[0]["ProcessMin6"].ToString();
                txtMax6.Text = dt.Rows[0]["ProcessMax6"].ToString();

                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade6"].ToString()) == 0)
                {
                    chkupgrade6.Checked = false;
                }
                else
                {
                    chkupgrade6.Checked = true;
                }

                cmbLevel7.Text = dt.Rows[0]["ProcessType7"].ToString();
                lblLevel7ID.Text = dt.Rows[0]["ProcessCode7"].ToString();
                lblLevel7Desc.Text = dt.Rows[0]["ProcessName7"].ToString();
                txtMin7.Text = dt.Rows[0]["ProcessMin7"].ToString();
                txtMax7.Text = dt.Rows[0]["ProcessMax7"].ToString();

                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade7"].ToString()) == 0)
                {
                    chkupgrade7.Checked = false;
                }
                else
                {
                    chkupgrade7.Checked = true;
                }

                cmbLevel8.Text = dt.Rows[0]["ProcessType8"].ToString();
                lblLevel8ID.Text = dt.Rows[0]["ProcessCode8"].ToString();
                lblLevel8Desc.Text = dt.Rows[0]["ProcessName8"].ToString();
                txtMin8.Text = dt.Rows[0]["ProcessMin8"].ToString();
                txtMax8.Text = dt.Rows[0]["ProcessMax8"].ToString();

                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade8"].ToString()) == 0)
                {
                    chkupgrade8.Checked = false;
                }
                else
                {
                    chkupgrade8.Checked = true;
                }

                cmbLevel9.Text = dt.Rows[0]["ProcessType9"].ToString();
                lblLevel9ID.Text = dt.Rows[0]["ProcessCode9"].ToString();
                lblLevel9Desc.Text = dt.Rows[0]["ProcessName9"].ToString();
                txtMin9.Text = dt.Rows[0]["ProcessMin9"].ToString();
                txtMax9.Text = dt.Rows[0]["ProcessMax9"].ToString();

                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade9"].ToString()) == 0)
                {
                    chkupgrade9.Checked = false;
                }
                else
                {
                    chkupgrade9.Checked = true;
                }

                cmbLevel10.Text = dt.Rows[0]["ProcessType10"].ToString();
                lblLevel10ID.Text = dt.Rows[0]["ProcessCode10"].ToString();
                lblLevel10Desc.Text = dt.Rows[0]["ProcessName10"].ToString();
                txtMin10.Text = dt.Rows[0]["ProcessMin10"].ToString();
                txtMax10.Text = dt.Rows[0]["ProcessMax10"].ToString();

                if (Convert.ToInt32(dt.Rows[0]["ProcessUpgrade10"].ToString()) == 0)
                {
                    chkupgrade10.Checked = false;
                }
                else
                {
                    chkupgrade10.Checked = true;
                }

                result = "true";
            }
            else
            {
                result = "false";
            }
            return result;
        }

        /// <summary>
        /// Fills GrdLinkView with the source rows for a Step1 type, then greys out rows that are
        /// already linked. Types "1" to "7" map to inventory, categories and Group1 to Group5.
        /// </summary>
        private void Step1ViewList(string sDB, string ControlType)
        {
            string iQry = string.Empty;
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            switch (ControlType)
            {
                case "1":
                    // Every query aliases its columns to row1, row2 and row3, so one grid layout
                    // can show any source. Inactive rows and the 'Round' barcode or category are
                    // left out.
                    iQry = "Select Barcode as row1,Inventoryname as row2,Description as row3 from {0}.Inventory where barcode <> 'Round' and Active <> 0";
                    break;

                case "2":
                    iQry = "Select Categorynumber as row1,CategoryName as row2,Description as row3 from {0}.inventorycategories where CategoryName <> 'Round' and Active <> 0";
                    break;
                case "3":
                    iQry = "Select GroupID as row1,GroupName as row2,Description as row3 from {0}.Group1 where Active <> 0";
                    break;
                case "4":
                    iQry = "Select GroupID as row1,GroupName as row2,Description as row3 from {0}.Group2 where Active <> 0";
                    break;
                case "5":
                    iQry = "Select GroupID as row1,GroupName as row2,Description as row3 from {0}.Group3 where Active <> 0";
                    break;
                case "6":
                    iQry = "Select GroupID as row1,GroupName as row2,Description as row3 from {0}.Group4 where Active <> 0";
                    break;
                case "7":
                    iQry = "Select GroupID as row1,GroupName as row2,Description as row3 from {0}.Group5 where Active <> 0";
                    break;
            }

            string qryfinal = string.Format(iQry, sDB);

            DataTable dt = new DataTable();
            dt = ObjMain.GetData_DT(qryfinal);

            GrdLinkView.DataSource = dt;
            GrdLinkView.DataBind();

            // Has to run after DataBind, because it walks the rows that were just bound.
            DisableRowItem();
        }

        /// <summary>
        /// Fills GrdCondimentGroup with every condiment group in the branch database, using the
        /// same row1..row3 aliases with an empty row3.
        /// </summary>
        private void LevelsViewList(string sDB)
        {
            MySqlConnection conn = new MySqlConnection(ConStr_Rds);

            GrdCondimentGroup.DataSource = null;
            GrdCondimentGroup.DataBind();

            string qrypre = "Select CondimentGroupID as row1,CondimentGroupName as row2,'' as row3 from {0}.Condimentgroup";

            string qryfinal = string.Format(qrypre, sDB);

            DataTable dt = new DataTable();
            dt = ObjMain.GetData_DT(qryfinal);

            GrdCondimentGroup.DataSource = dt;
            GrdCondimentGroup.DataBind();
        }

        /// <summary>
        /// Fills grdModList with every modifier row of the given branch database. It has no filter;
        /// ModifierListPopup is the filtered version.
        /// </summary>
        private void ModifierList(string sDB)
        {
            grdModList.DataSource = null;
            grdModList.DataBind();

            string qrypre = "Select ControlID, ControlType, ControlCode, ControlName, " +
                          "  ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1, ProcessOption1, " +
                          "  ProcessType2, ProcessCode2, ProcessName2, ProcessMin2, ProcessMax2, ProcessOption2, " +
                          "  ProcessType3, ProcessCode3, ProcessName3, ProcessMin3, ProcessMax3, ProcessOption3, " +
                          "  ProcessType4, ProcessCode4, ProcessName4, ProcessMin4, ProcessMax4, ProcessOption4, " +
                          "  ProcessType5, ProcessCode5, ProcessName5, ProcessMin5, ProcessMax5, ProcessOption5, " +
                          "  ProcessType6, ProcessCode6, ProcessName6, ProcessMin6, ProcessMax6, ProcessOption6, " +
                          "  ProcessType7, ProcessCode7, ProcessName7, ProcessMin7, ProcessMax7, ProcessOption7, " +
                          "  ProcessType8, ProcessCode8, ProcessName8, ProcessMin8, ProcessMax8, ProcessOption8, " +
                          "  ProcessType9, ProcessCode9, ProcessName9, ProcessMin9, ProcessMax9, ProcessOption9, " +
                          "  ProcessType10, ProcessCode10, ProcessName10, ProcessMin10, ProcessMax10, ProcessOption10 " +
                          "  from {0}.modifiercontrol;";

            DataTable dt = new DataTable();

            string qryfinal = string.Format(qrypre, sDB);

            dt = ObjMain.GetData_DT(qryfinal);

            grdModList.DataSource = dt;
            grdModList.DataBind();
        }

        /// <summary>
        /// Reports whether a modifier already uses the given type and code, by returning "true" or
        /// "false" as text. Step1 selection and DisableRowItem both rely on it.
        /// </summary>
        private string ValidateItem(string sDB, string sControlType, string sControlCode)
        {
            string iResult = string.Empty;

            string iQry = "Select *from {0}.modifiercontrol where ControlType=@ControlType and ControlCode=@ControlCode;";

            string qryfinal = string.Format(iQry, sDB);

            MySqlParameter[] vparamv = {
                   new MySqlParameter("ControlType",sControlType),
                       new MySqlParameter("@ControlCode" , sControlCode)};

            iResult = ObjMain.NewExecuteScalar(qryfinal, vparamv);

            // An empty scalar is treated as no matching row.
            if (iResult == "")
            {
                iResult = "false";
            }
            else
            {
                iResult = "true";
            }

            return iResult;
        }

        /// <summary>
        /// Inserts a new modifier row built from the current form. The row gets an id from
        /// GenerateModifierID, one upgrade flag of 0 or 1 per level and a '0' option for every
        /// level. The user is alerted and, on success, the page is reloaded.
        /// </summary>
        private void SaveModifier(string sDB)
        {
            // The new ControlID comes from GenerateModifierID and must convert to an integer.
            int iControlID = Convert.ToInt32(ObjSel.GenerateModifierID(sDB));

            string iQry = "Insert Into {0}.ModifierControl(" +
                      "ControlID, ControlType, ControlCode, ControlName, " +
                "ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1, ProcessOption1,ProcessUpgrade1, " +
                "ProcessType2, ProcessCode2, ProcessName2, ProcessMin2, ProcessMax2, ProcessOption2,ProcessUpgrade2, " +
                "ProcessType3, ProcessCode3, ProcessName3, ProcessMin3, ProcessMax3, ProcessOption3,ProcessUpgrade3, " +
                "ProcessType4, ProcessCode4, ProcessName4, ProcessMin4, ProcessMax4, ProcessOption4,ProcessUpgrade4, " +
                "ProcessType5, ProcessCode5, ProcessName5, ProcessMin5, ProcessMax5, ProcessOption5,ProcessUpgrade5, " +
                "ProcessType6, ProcessCode6, ProcessName6, ProcessMin6, ProcessMax6, ProcessOption6,ProcessUpgrade6, " +
                "ProcessType7, ProcessCode7, ProcessName7, ProcessMin7, ProcessMax7, ProcessOption7,ProcessUpgrade7, " +
                "ProcessType8, ProcessCode8, ProcessName8, ProcessMin8, ProcessMax8, ProcessOption8,ProcessUpgrade8, " +
                "ProcessType9, ProcessCode9, ProcessName9, ProcessMin9, ProcessMax9, ProcessOption9,ProcessUpgrade9, " +
                "ProcessType10, ProcessCode10, ProcessName10, ProcessMin10, ProcessMax10, ProcessOption10,ProcessUpgrade10)" +
                " values (@ControlID,@ControlType,@ControlCode,@ControlName, " +
                "@ProcessType1,@ProcessCode1,@ProcessName1,@ProcessMin1,@ProcessMax1,@ProcessOption1,@ProcessUpgrade1, " +
                "@ProcessType2,@ProcessCode2,@ProcessName2,@ProcessMin2,@ProcessMax2,@ProcessOption2,@ProcessUpgrade2, " +
                "@ProcessType3,@ProcessCode3,@ProcessName3,@ProcessMin3,@ProcessMax3,@ProcessOption3,@ProcessUpgrade3, " +
                "@ProcessType4,@ProcessCode4,@ProcessName4,@ProcessMin4,@ProcessMax4,@ProcessOption4,@ProcessUpgrade4, " +
                "@ProcessType5,@ProcessCode5,@ProcessName5,@ProcessMin5,@ProcessMax5,@ProcessOption5,@ProcessUpgrade5, " +
                "@ProcessType6,@ProcessCode6,@ProcessName6,@ProcessMin6,@ProcessMax6,@ProcessOption6,@ProcessUpgrade6, " +
                "@ProcessType7,@ProcessCode7,@ProcessName7,@ProcessMin7,@ProcessMax7,@ProcessOption7,@ProcessUpgrade7, " +
                "@ProcessType8,@ProcessCode8,@ProcessName8,@ProcessMin8,@ProcessMax8,@ProcessOption8,@ProcessUpgrade8, " +
                "@ProcessType9,@ProcessCode9,@ProcessName9,@ProcessMin9,@ProcessMax9,@ProcessOption9,@ProcessUpgrade9, " +
                "@ProcessType10,@ProcessCode10,@ProcessName10,@ProcessMin10,@ProcessMax10,@ProcessOption10,@ProcessUpgrade10 ) ";



            string qryfinal = string.Format(iQry, sDB);

            int iU1 = 0;
            int iU2 = 0;
            int iU3 = 0;
            int iU4 = 0;
            int iU5 = 0;
            int iU6 = 0;
            int iU7 = 0;
            int iU8 = 0;
            int iU9 = 0;
            int iU10 = 0;

            // Each upgrade checkbox becomes 1 when checked and 0 otherwise; GetControlIDDetails
            // reverses this when a row is loaded.
            if (chkupgrade1.Checked)
            {
                iU1 = 1;
            }
            if (chkupgrade2.Checked)
            {
                iU2 = 1;
            }
            if (chkupgrade3.Checked)
            {
                iU3 = 1;
            }
            if (chkupgrade4.Checked)
            {
                iU4 = 1;
            }
            if (chkupgrade5.Checked)
            {
                iU5 = 1;
            }
            if (chkupgrade6.Checked)
            {
                iU6 = 1;
            }
            if (chkupgrade7.Checked)
            {
                iU7 = 1;
            }
            if (chkupgrade8.Checked)
            {
                iU8 = 1;
            }
            if (chkupgrade9.Checked)
            {
                iU9 = 1;
            }
            if (chkupgrade10.Checked)
            {
                iU10 = 1;
            }

            // Text values are trimmed before binding. Min and max are sent as the text box
            // strings, and empty level slots are stored with type "0" and empty code and name.
            MySqlParameter[] vparamv = {
                   new MySqlParameter("@ControlID", iControlID),
                       new MySqlParameter("@ControlType" , cmbStep1.SelectedValue),
                       new MySqlParameter("@ControlCode" , lblStep1Barcode.Text.Trim()),
                new MySqlParameter("@ControlName" , lblStep1Desc.Text.Trim()),

                new MySqlParameter("@ProcessType1" , cmbLevel1.SelectedValue),
                new MySqlParameter("@ProcessCode1" , lblLevel1ID.Text.Trim()),
                new MySqlParameter("@ProcessName1" , lblLevel1Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin1" , txtMin1.Text.Trim()),
                       new MySqlParameter("@ProcessMax1" , txtMax1.Text.Trim()),
                       new MySqlParameter("@ProcessOption1" , '0'),
                       new MySqlParameter("@ProcessUpgrade1" , iU1),


                new MySqlParameter("@ProcessType2" , cmbLevel2.SelectedValue),
                new MySqlParameter("@ProcessCode2" , lblLevel2ID.Text.Trim()),
                new MySqlParameter("@ProcessName2" , lblLevel2Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin2" , txtMin2.Text.Trim()),
                       new MySqlParameter("@ProcessMax2" , txtMax2.Text.Trim()),
                       new MySqlParameter("@ProcessOption2" , '0'),
                        new MySqlParameter("@ProcessUpgrade2" , iU2),

                new MySqlParameter("@ProcessType3" , cmbLevel3.SelectedValue),
                new MySqlParameter("@ProcessCode3" , lblLevel3ID.Text.Trim()),
                new MySqlParameter("@ProcessName3" , lblLevel3Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin3" , txtMin3.Text.Trim()),
                       new MySqlParameter("@ProcessMax3" , txtMax3.Text.Trim()),
                       new MySqlParameter("@ProcessOption3" , '0'),
                        new MySqlParameter("@ProcessUpgrade3" , iU3),

                new MySqlParameter("@ProcessType4" , cmbLevel4.SelectedValue),
                new MySqlParameter("@ProcessCode4" , lblLevel4ID.Text.Trim()),
                new MySqlParameter("@ProcessName4" , lblLevel4Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin4" , txtMin4.Text.Trim()),
                       new MySqlParameter("@ProcessMax4" , txtMax4.Text.Trim()),
                       new MySqlParameter("@ProcessOption4" , '0'),
                             new MySqlParameter("@ProcessUpgrade4" , iU4),

                new MySqlParameter("@ProcessType5" , cmbLevel5.SelectedValue),
                new MySqlParameter("@ProcessCode5" , lblLevel5ID.Text.Trim()),
                new MySqlParameter("@ProcessName5" , lblLevel5Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin5" , txtMin5.Text.Trim()),
                       new MySqlParameter("@ProcessMax5" , txtMax5.Text.Trim()),
                       new MySqlParameter("@ProcessOption5" , '0'),
                        new MySqlParameter("@ProcessUpgrade5" , iU5),

                new MySqlParameter("@ProcessType6" , cmbLevel6.SelectedValue),
                new MySqlParameter("@ProcessCode6" , lblLevel6ID.Text.Trim()),
                new MySqlParameter("@ProcessName6" , lblLevel6Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin6" , txtMin6.Text.Trim()),
                       new MySqlParameter("@ProcessMax6" , txtMax6.Text.Trim()),
                       new MySqlParameter("@ProcessOption6" , '0'),
                        new MySqlParameter("@ProcessUpgrade6" , iU6),

                new MySqlParameter("@ProcessType7" , cmbLevel7.SelectedValue),
                new MySqlParameter("@ProcessCode7" , lblLevel7ID.Text.Trim()),
                new MySqlParameter("@ProcessName7" , lblLevel7Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin7" , txtMin7.Text.Trim()),
                       new MySqlParameter("@ProcessMax7" , txtMax7.Text.Trim()),
                       new MySqlParameter("@ProcessOption7" , '0'),
                         new MySqlParameter("@ProcessUpgrade7" , iU7),

                new MySqlParameter("@ProcessType8" , cmbLevel8.SelectedValue),
                new MySqlParameter("@ProcessCode8" , lblLevel8ID.Text.Trim()),
                new MySqlParameter("@ProcessName8" , lblLevel8Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin8" , txtMin8.Text.Trim()),
                       new MySqlParameter("@ProcessMax8" , txtMax8.Text.Trim()),
                       new MySqlParameter("@ProcessOption8" , '0'),
                       new MySqlParameter("@ProcessUpgrade8" , iU8),

                new MySqlParameter("@ProcessType9" , cmbLevel9.SelectedValue),
                new MySqlParameter("@ProcessCode9" , lblLevel9ID.Text.Trim()),
                new MySqlParameter("@ProcessName9" , lblLevel9Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin9" , txtMin9.Text.Trim()),
                       new MySqlParameter("@ProcessMax9" , txtMax9.Text.Trim()),
                       new MySqlParameter("@ProcessOption9" , '0'),
                       new MySqlParameter("@ProcessUpgrade9" , iU9),

                new MySqlParameter("@ProcessType10" , cmbLevel10.SelectedValue),
                new MySqlParameter("@ProcessCode10" , lblLevel10ID.Text.Trim()),
                new MySqlParameter("@ProcessName10" , lblLevel10Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin10" , txtMin10.Text.Trim()),
                       new MySqlParameter("@ProcessMax10" , txtMax10.Text.Trim()),
                       new MySqlParameter("@ProcessOption10" , '0'),
                       new MySqlParameter("@ProcessUpgrade10" , iU10)
                    };

            // Only a single affected row counts as success; any other count shows the error alert.
            iAddModifier = ObjMain.ExecuteQuery(qryfinal, vparamv);

            if (iAddModifier == 1)
            {
                // On success the script also reloads the browser page, which starts a new first
                // load.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg",
               "alert(' Modifier Successfully Saved ');window.location.href=window.location.href;", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg",
               "alert(' Error On Saving Modifier ')", true);
            }
        }

        /// <summary>
        /// Overwrites the modifier with the given id using the current form values, sharing the
        /// upgrade-flag mapping and the success handling of SaveModifier.
        /// </summary>
        private void UpdateModifier(string sDB, int lblModifierControlID)
        {
            // The ProcessOption columns are not in the SET list, so an update leaves them
            // unchanged.
            string iQry = "Update {0}.ModifierControl set ControlType = @ControlType," +
                "ControlCode = @ControlCode," +
                "ControlName = @ControlName ," +

                " ProcessType1 =@ProcessType1,ProcessCode1 = @ProcessCode1,ProcessName1 = @ProcessName1,ProcessMin1 = @ProcessMin1,ProcessMax1= @ProcessMax1,ProcessUpgrade1=@ProcessUpgrade1," +
                " ProcessType2 =@ProcessType2,ProcessCode2 = @ProcessCode2,ProcessName2 = @ProcessName2,ProcessMin2 = @ProcessMin2,ProcessMax2= @ProcessMax2,ProcessUpgrade2=@ProcessUpgrade2," +
                " ProcessType3 =@ProcessType3,ProcessCode3 = @ProcessCode3,ProcessName3 = @ProcessName3,ProcessMin3 = @ProcessMin3,ProcessMax3 =@ProcessMax3,ProcessUpgrade3=@ProcessUpgrade3," +
                " ProcessType4 =@ProcessType4,ProcessCode4 = @ProcessCode4,ProcessName4 = @ProcessName4,ProcessMin4 = @ProcessMin4,ProcessMax4 =@ProcessMax4,ProcessUpgrade4=@ProcessUpgrade4, " +
                " ProcessType5 =@ProcessType5,ProcessCode5 = @ProcessCode5,ProcessName5 = @ProcessName5,ProcessMin5 = @ProcessMin5,ProcessMax5 =@ProcessMax5,ProcessUpgrade5=@ProcessUpgrade5," +
                " ProcessType6 =@ProcessType6,ProcessCode6 = @ProcessCode6,ProcessName6 = @ProcessName6,ProcessMin6 = @ProcessMin6,ProcessMax6 =@ProcessMax6,ProcessUpgrade6=@ProcessUpgrade6, " +
                " ProcessType7 =@ProcessType7,ProcessCode7 = @ProcessCode7,ProcessName7 = @ProcessName7,ProcessMin7 = @ProcessMin7,ProcessMax7 =@ProcessMax7,ProcessUpgrade7=@ProcessUpgrade7,  " +
                " ProcessType8 =@ProcessType8,ProcessCode8 =@ProcessCode8,ProcessName8 = @ProcessName8,ProcessMin8 = @ProcessMin8,ProcessMax8 =@ProcessMax8,ProcessUpgrade8=@ProcessUpgrade8, " +
                " ProcessType9 =@ProcessType9,ProcessCode9 =@ProcessCode9,ProcessName9 = @ProcessName9,ProcessMin9 = @ProcessMin9,ProcessMax9 =@ProcessMax9,ProcessUpgrade9=@ProcessUpgrade9, " +
                " ProcessType10 =@ProcessType10,ProcessCode10 =@ProcessCode10,ProcessName10 =@ProcessName10,ProcessMin10 =@ProcessMin10,ProcessMax10 =@ProcessMax10,ProcessUpgrade10=@ProcessUpgrade10" +

                " where ControlID = @ControlID";

            string qryfinal = string.Format(iQry, sDB);

            int iU1 = 0;
            int iU2 = 0;
            int iU3 = 0;
            int iU4 = 0;
            int iU5 = 0;
            int iU6 = 0;
            int iU7 = 0;
            int iU8 = 0;
            int iU9 = 0;
            int iU10 = 0;

            if (chkupgrade1.Checked)
            {
                iU1 = 1;
            }
            if (chkupgrade2.Checked)
            {
                iU2 = 1;
            }
            if (chkupgrade3.Checked)
            {
                iU3 = 1;
            }
            if (chkupgrade4.Checked)
            {
                iU4 = 1;
            }
            if (chkupgrade5.Checked)
            {
                iU5 = 1;
            }
            if (chkupgrade6.Checked)
            {
                iU6 = 1;
            }
            if (chkupgrade7.Checked)
            {
                iU7 = 1;
            }
            if (chkupgrade8.Checked)
            {
                iU8 = 1;
            }
            if (chkupgrade9.Checked)
            {
                iU9 = 1;
            }
            if (chkupgrade10.Checked)
            {
                iU10 = 1;
            }

            MySqlParameter[] vparamv = {
                   new MySqlParameter("@ControlID", lblModifierControlID),
                       new MySqlParameter("@ControlType" , cmbStep1.SelectedValue),
                       new MySqlParameter("@ControlCode" , lblStep1Barcode.Text.Trim()),
                new MySqlParameter("@ControlName" , lblStep1Desc.Text.Trim()),

                new MySqlParameter("@ProcessType1" , cmbLevel1.SelectedValue),
                new MySqlParameter("@ProcessCode1" , lblLevel1ID.Text.Trim()),
                new MySqlParameter("@ProcessName1" , lblLevel1Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin1" , txtMin1.Text.Trim()),
                       new MySqlParameter("@ProcessMax1" , txtMax1.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade1" , iU1),


                new MySqlParameter("@ProcessType2" , cmbLevel2.SelectedValue),
                new MySqlParameter("@ProcessCode2" , lblLevel2ID.Text.Trim()),
                new MySqlParameter("@ProcessName2" , lblLevel2Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin2" , txtMin2.Text.Trim()),
                       new MySqlParameter("@ProcessMax2" , txtMax2.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade2" , iU2),

                new MySqlParameter("@ProcessType3" , cmbLevel3.SelectedValue),
                new MySqlParameter("@ProcessCode3" , lblLevel3ID.Text.Trim()),
                new MySqlParameter("@ProcessName3" , lblLevel3Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin3" , txtMin3.Text.Trim()),
                       new MySqlParameter("@ProcessMax3" , txtMax3.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade3" , iU3),

                new MySqlParameter("@ProcessType4" , cmbLevel4.SelectedValue),
                new MySqlParameter("@ProcessCode4" , lblLevel4ID.Text.Trim()),
                new MySqlParameter("@ProcessName4" , lblLevel4Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin4" , txtMin4.Text.Trim()),
                       new MySqlParameter("@ProcessMax4" , txtMax4.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade4" , iU4),

                new MySqlParameter("@ProcessType5" , cmbLevel5.SelectedValue),
                new MySqlParameter("@ProcessCode5" , lblLevel5ID.Text.Trim()),
                new MySqlParameter("@ProcessName5" , lblLevel5Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin5" , txtMin5.Text.Trim()),
                       new MySqlParameter("@ProcessMax5" , txtMax5.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade5" , iU5),

                new MySqlParameter("@ProcessType6" , cmbLevel6.SelectedValue),
                new MySqlParameter("@ProcessCode6" , lblLevel6ID.Text.Trim()),
                new MySqlParameter("@ProcessName6" , lblLevel6Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin6" , txtMin6.Text.Trim()),
                       new MySqlParameter("@ProcessMax6" , txtMax6.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade6" , iU6),

                new MySqlParameter("@ProcessType7" , cmbLevel7.SelectedValue),
                new MySqlParameter("@ProcessCode7" , lblLevel7ID.Text.Trim()),
                new MySqlParameter("@ProcessName7" , lblLevel7Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin7" , txtMin7.Text.Trim()),
                       new MySqlParameter("@ProcessMax7" , txtMax7.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade7" , iU7),

                new MySqlParameter("@ProcessType8" , cmbLevel8.SelectedValue),
                new MySqlParameter("@ProcessCode8" , lblLevel8ID.Text.Trim()),
                new MySqlParameter("@ProcessName8" , lblLevel8Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin8" , txtMin8.Text.Trim()),
                       new MySqlParameter("@ProcessMax8" , txtMax8.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade8" , iU8),

                new MySqlParameter("@ProcessType9" , cmbLevel9.SelectedValue),
                new MySqlParameter("@ProcessCode9" , lblLevel9ID.Text.Trim()),
                new MySqlParameter("@ProcessName9" , lblLevel9Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin9" , txtMin9.Text.Trim()),
                       new MySqlParameter("@ProcessMax9" , txtMax9.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade9" , iU9),

                new MySqlParameter("@ProcessType10" , cmbLevel10.SelectedValue),
                new MySqlParameter("@ProcessCode10" , lblLevel10ID.Text.Trim()),
                new MySqlParameter("@ProcessName10" , lblLevel10Desc.Text.Trim()),
                       new MySqlParameter("@ProcessMin10" , txtMin10.Text.Trim()),
                       new MySqlParameter("@ProcessMax10" , txtMax10.Text.Trim()),
                       new MySqlParameter("@ProcessUpgrade10" , iU10)
                    };
            // As with insert, success means exactly one changed row. MySQL's default behaviour
            // counts a row whose values did not change as zero affected rows, in which case the
            // error alert is shown.
            iUpdateModifier = ObjMain.ExecuteQuery(qryfinal, vparamv);

            if (iUpdateModifier == 1)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg",
               "alert(' Modifier Successfully Saved ');window.location.href=window.location.href;", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg",
               "alert(' Error On Saving Modifier ')", true);
            }
        }

        /// <summary>
        /// Deletes one modifier by id, refreshes the list, clears the form and shows the deletion
        /// alert, which also reloads the page.
        /// </summary>
        private void DeleteModifer(string sDB, string iControlID)
        {
            string iQry = "Delete from {0}.ModifierControl where ControlID = @ControlID";

            string qryfinal = string.Format(iQry, sDB);

            MySqlParameter[] vparamv = {
                       new MySqlParameter("@ControlID", iControlID)
                    };

            iDeleteModifier = ObjMain.ExecuteQuery(qryfinal, vparamv);

            ModifierList(Cmb_BranchName);
            ResetFields();
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg",
              "alert(' Modifier Successfully Deleted ');window.location.href=window.location.href;", true);
        }

        /// <summary>
        /// Returns the number of detail rows for a condiment group as text, for use as that level's
        /// default max. Example: 6 detail rows return "6".
        /// </summary>
        private string GetCondimentGroupMax(string sDB, string sCondimentGroupID)
        {
            #region MyRegion

            string result = string.Empty;

            string iQry = "Select count(*) from {0}.CondimentGroupDetails where condimentgroupid=@condimentgroupid ;";

            string qryfinal = string.Format(iQry, sDB);

            MySqlParameter[] vparamv = {
                       new MySqlParameter("@condimentgroupid" , sCondimentGroupID)
                    };

            result = ObjMain.NewExecuteScalar(qryfinal, vparamv);

            // An empty scalar is turned into "0", which the save check then rejects for any
            // described level.
            if (result == "")
            {
                result = "0";
            }
            #endregion
            return result;
        }

        /// <summary>
        /// Filters the modifier list with the search box and reopens the modifier modal.
        /// </summary>
        protected void btnApplySearchModifier_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            ModifierListPopup(Cmb_BranchName);

            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalModifier();", true);
        }

        /// <summary>
        /// Filters grdModList by name or code when search text is given. Example: index 1 with
        /// "Burg" matches ControlName like '%Burg%'. With empty text, or any other option index,
        /// every row is returned.
        /// </summary>
        private void ModifierListPopup(string sDB)
        {
            string iSearch = string.Empty;

            if (txtInputModifier.Text != "")
            {
                if (cmbSearchOption.SelectedIndex == 1)
                {
                    iSearch = " where ControlName like CONCAT('%',@ControlValue ,'%') ";
                }
                else if (cmbSearchOption.SelectedIndex == 2)
                {
                    iSearch = " where ControlCode like CONCAT('%',@ControlValue ,'%') ";
                }
            }

            grdModList.DataSource = null;
            grdModList.DataBind();

            string qrypre = " Select   ControlID, ControlType, ControlCode, ControlName,   ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1, ProcessOption1,  ProcessType2, ProcessCode2, ProcessName2, ProcessMin2, ProcessMax2, ProcessOption2,  ProcessType3, ProcessCode3, ProcessName3, ProcessMin3, ProcessMax3, ProcessOption3,  ProcessType4, ProcessCode4, ProcessName4, ProcessMin4, ProcessMax4, ProcessOption4,  ProcessType5, ProcessCode5, ProcessName5, ProcessMin5, ProcessMax5, ProcessOption5,  ProcessType6, ProcessCode6, ProcessName6, ProcessMin6, ProcessMax6, ProcessOption6,  ProcessType7, ProcessCode7, ProcessName7, ProcessMin7, ProcessMax7, ProcessOption7,  ProcessType8, ProcessCode8, ProcessName8, ProcessMin8, ProcessMax8, ProcessOption8,  ProcessType9, ProcessCode9, ProcessName9, ProcessMin9, ProcessMax9, ProcessOption9,  ProcessType10, ProcessCode10, ProcessName10, ProcessMin10, ProcessMax10, ProcessOption10  from {0}.modifiercontrol " + iSearch + ";";

            DataTable dt = new DataTable();

            string qryfinal = string.Format(qrypre, sDB);

            // The parameter is always supplied, even when the SQL has no filter and so does not
            // refer to it.
            MySqlParameter[] vparamv = {
                       new MySqlParameter("@ControlValue" , txtInputModifier.Text.Trim())
                    };

            dt = ObjMain.NewGetData_DT(qryfinal, vparamv);

            grdModList.DataSource = dt;
            grdModList.DataBind();
        }

        /// <summary>
        /// Searches the inventory pick list for the current branch.
        /// </summary>
        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            Step1ViewListPopup(Microsoft.Security.Application.Encoder.HtmlEncode(Cmb_BranchName));
        }

        /// <summary>
        /// Searches the condiment-group pick list for the current branch.
        /// </summary>
        protected void btnApplySearchCondimentGroup_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            LevelsViewListPopup(Microsoft.Security.Application.Encoder.HtmlEncode(Cmb_BranchName));
        }

        /// <summary>
        /// Searches inventory by name, description or barcode with a contains match, and reopens
        /// the Step1 modal. When the search box is empty nothing happens and the modal stays
        /// closed.
        /// </summary>
        private void Step1ViewListPopup(string sDB)
        {
            DataTable dt = new DataTable();
            string iSearch = string.Empty;

            if (txtInput.Text != "")
            {
                // The search option values "Name", "Desc" and "ID" select the column. Any other
                // value leaves the filter empty and lists all active inventory except 'Round'.
                if (cmbSearch.SelectedValue == "Name")
                {
                    iSearch = " And InventoryName like  CONCAT('%', @Input, '%') ";

                }
                else if (cmbSearch.SelectedValue == "Desc")
                {
                    iSearch = " And Description like CONCAT('%', @Input, '%') ";
                }
                else if (cmbSearch.SelectedValue == "ID")
                {
                    iSearch = " And Barcode like CONCAT('%', @Input, '%') ";
                }

                MySqlConnection conn = new MySqlConnection(ConStr_Rds);
                GrdLinkView.DataSource = null;
                GrdLinkView.DataBind();

                // This search always queries the Inventory table, whatever Step1 type is selected.
                string qrypre = "Select Barcode as row1,Inventoryname as row2,Description as row3 from {0}.Inventory where barcode <> 'Round' and Active <> 0 " + iSearch + " ";

                string qryfinal = string.Format(qrypre, sDB);

                MySqlParameter[] vparamv = {
                       new MySqlParameter("@Input" , Microsoft.Security.Application.Encoder.HtmlEncode(txtInput.Text.Trim()))
                    };
                dt = ObjMain.NewGetData_DT(qryfinal, vparamv);

                GrdLinkView.DataSource = dt;
                GrdLinkView.DataBind();

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModal();", true);
            }
        }

        /// <summary>
        /// Filters condiment groups by a contains match on the name when text is given, otherwise
        /// lists them all, and always reopens the condiment-group modal.
        /// </summary>
        private void LevelsViewListPopup(string sDB)
        {
            string iSearch = string.Empty;
            DataTable dt = new DataTable();

            if (txtCondimentGroupName.Text != "")
            {
                iSearch = " Where CondimentGroupName like  CONCAT('%',@CondimentGroupName,'%') ";
            }

            MySqlConnection conn = new MySqlConnection(ConStr_Rds);

            GrdCondimentGroup.DataSource = null;
            GrdCondimentGroup.DataBind();

            string qrypre = "Select CondimentGroupID as row1,CondimentGroupName as row2,'' as row3 from {0}.Condimentgroup " + iSearch + " ";

            string qryfinal = string.Format(qrypre, sDB);

            MySqlParameter[] vparamv = {
                       new MySqlParameter("@CondimentGroupName" , Microsoft.Security.Application.Encoder.HtmlEncode(txtCondimentGroupName.Text.Trim()))
                    };
            dt = ObjMain.NewGetData_DT(qryfinal, vparamv);

            GrdCondimentGroup.DataSource = dt;
            GrdCondimentGroup.DataBind();

            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroup();", true);
        }

        /// <summary>
        /// Disables and greys each GrdLinkView row whose id is already used as a Step1 code for the
        /// selected type, so that it cannot be picked again. It resolves the branch database again
        /// on its own.
        /// </summary>
        private void DisableRowItem()
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;

            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            for (int i = 0; i < GrdLinkView.Rows.Count; i++)
            {
                CheckBox chkRow = (CheckBox)GrdLinkView.Rows[i].FindControl("chkSelect");
                Label lblID = (Label)GrdLinkView.Rows[i].FindControl("lblID");

                // One ValidateItem query runs per grid row, so the cost grows with the size of the
                // list.
                string V = ValidateItem(Cmb_BranchName, cmbStep1.SelectedValue, Microsoft.Security.Application.Encoder.HtmlEncode(lblID.Text.Trim()));

                if (V == "true")
                {
                    // Disabling the row also disables its checkbox, and the light grey colour
                    // (211, 211, 211) marks it as already linked.
                    GrdLinkView.Rows[i].Enabled = false;
                    GrdLinkView.Rows[i].ForeColor = System.Drawing.Color.FromArgb(211, 211, 211);
                }
            }
        }
    }
}
