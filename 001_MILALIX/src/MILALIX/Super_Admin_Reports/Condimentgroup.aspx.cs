/*
 * Edits modifier control records in a per-branch database: each record ties one step-one item to
 * up to five condiment-group levels, and each level has a minimum and a maximum. Page_Load checks
 * the login and picks a branch along one of four session-driven paths. It stores page rights and
 * the license flag in Session and sends the user to DeniedPage.aspx when either is "N". The
 * branch's display name is turned into a database name that prefixes every table in the queries.
 * The step and level buttons fill GrdLinkView and set lblHeader, and a checked row is written into
 * the slot that lblHeader names. Save inserts or updates depending on lblModifierControlID, which
 * GetControlIDDetails fills when a record is loaded from grdModList.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CLS_BL;
using MySql.Data.MySqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using CLS_DL;

namespace MILALIX
{
    public partial class Condimentgroup : System.Web.UI.Page
    {
        DateTime MonthstartDt;
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        int K = 0; int L = 0; int S = 0;
        /// <summary>
        /// Both connection strings are read from configuration each time the page object is built;
        /// the grid and lookup queries open their own connections with ConStr_Rds.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Formatted once, when the page instance is created, so within one request both strings
        /// hold the same moment.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable(); DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();

        /// <summary>
        /// ASP.NET builds a new page instance for every request, so these fields start empty on
        /// each postback. Anything that must survive between requests is kept in Session or in
        /// control state, such as lblModifierControlID.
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
        string L_CondimentGroup = string.Empty;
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
        /// These hold whatever ObjCloudMain.ExecuteNonQuery returns for the last insert or update;
        /// the page shows its success alert regardless of the value.
        /// </summary>
        int iAddModifier = 0;
        int iUpdateModifier = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page identifier passed to both rights lookups, GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew, so the rights rows returned belong to this page.
            PID = "30";

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect(string) ends the response, so nothing below runs for a user with
            // no UserName in Session.
            if (Session["UserName"] == null)
            {

                Response.Redirect("Login.aspx");

            }

            // The four conditions are tested in order and only the first match runs. The order is:
            // super admin and multi-branch, super admin only, multi-branch only, then a non-empty
            // PortalTypeId or non-super-admin user who is not multi-branch. Convert.ToBoolean
            // turns a missing Session entry into false.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // The branch list and active branch are set up only on the first request; on
                // postbacks the dropdown keeps its items and selection through view state.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // Reads the user's stored active branch value. ActiveCall runs the same lookup
                    // again itself.
                    string Y = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Y);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {

                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    // This path has no ActiveCall, so no rights or license lookup is made here.
                    LoadBranchName4SuperAdmin();
                }
                // Runs on every request of this path. On the first load the inserted "Select
                // Branch" placeholder is the selected item, so that is the text taken.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    // LoadBranchName must come before ActiveCall, because ActiveCall selects the
                    // active branch by finding its full name among the dropdown's items.
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Single-branch path: the dropdown is hidden and the branch comes from
                // Session["Branch_HQ"].
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                //----HQ

                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                // The company id found from Cd_Id gives the HQ value, which is then used to look
                // up the full branch name shown in lblBranchAliasName.
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();
                // Unlike ActiveCall, this lookup takes no branch id, so the same rights row
                // applies whichever branch is shown.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);

                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();

                    // Copied into Session so the check below and later postbacks read the same
                    // values. When DT has no rows, Session keeps whatever an earlier request
                    // stored.
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }

                // On this path the license flag is not looked up; it is read from Session as an
                // earlier request left it. Either flag equal to "N" denies the page.
                if (Session["L_CondimentGroup"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // An "N" download right only writes an alert script into the response. Any
                        // other value makes btnGetReports visible.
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
            
                
            // Runs on the first request for every path. When the dropdown has no selected item,
            // the branch full name from the single-branch path is used instead.
            if (!IsPostBack)
            {
                BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;
                // The database name returned here is used as the schema prefix by ModifierList and
                // by every later query on the page.
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);


                GrdLinkView.DataSource = null;
                GrdLinkView.DataBind();

                lblHeader.Text = "";

                // Must follow the name lookup above, because the list query is built from
                // Cmb_BranchName.
                ModifierList(Cmb_BranchName);

                // Clearing lblModifierControlID here means the first save after loading the page
                // inserts a new record.
                ResetFields();
          
            }
        }

        /// <summary>
        /// Works out the user's active branch database, selects it in the dropdown, and loads page
        /// rights for that branch. It then finds the license flag through companydetails and
        /// invoicedetails and denies the page when either flag is "N". It reads
        /// cmbBranches.SelectedItem, so the dropdown must already be bound.
        /// </summary>
        public void ActiveCall()
        {
            string Y = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Y);

            // An empty stored value falls back to the first branch under Session["Branch_HQ"].
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            // The active value is used both as a schema name and as the branch name it looks for.
            // If that schema's branches table has a row with branchID 1 whose name equals the
            // value, the value is replaced by the first branch and written back to usermaster
            // through UPDATEBRANCH.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            // The stored alias is converted twice. First to the full name shown in the dropdown,
            // then from that full name back to the database name used in queries.
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // Curr_BranchFullName must exactly match the text of one dropdown item. FindByText
            // returns null otherwise, and setting Selected on it would throw.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            // When the branch id lookup returns an empty string, rights are read for
            // Session["Fistbranch"] instead.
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

            //----------------------------LICENSE
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue) + "';");

            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {
                L_CondimentGroup = DtLicense.Rows[0]["CONDIMENTGROUP"].ToString();

                Session["L_CondimentGroup"] = L_CondimentGroup;

            }
            // When the license lookup finds no rows, the flag checked here is whatever Session
            // already held.
            if (Session["L_CondimentGroup"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // This overwrites the alias set from ActiveCallvalue above with the selected
                // item's full-name text. The Sleep call then holds the request thread for two
                // seconds before returning.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Binds the branches allowed for this user, with full name as the text and Branchid as the
        /// value. It then inserts a "Select Branch" placeholder at index 0, whose value equals its
        /// text. When no rows come back, the dropdown is left unchanged.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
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
        /// Same binding and placeholder as LoadBranchName, but the rows come from the super-admin
        /// branch query.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());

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
        /// Stores the given branch as the user's ActiveValue in usermaster. The parameter hides the
        /// field of the same name, so the field is not changed here.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast yields null when UserId is stored as something other than a string, so
            // that case also redirects to the login page.
            if (!String.IsNullOrEmpty(Session["UserId"] as String))
            {
                Useridvalue = Session["UserId"].ToString();
                // A null branch value is written as an empty string through the ?? fallback.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' where Userid=" + Useridvalue;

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
        /// Index 0 is the placeholder inserted by the branch loaders, so choosing it does nothing.
        /// Any other choice reloads the modifier list for that branch and clears the form. The new
        /// branch is not saved to usermaster here.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex != 0)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);


                GrdLinkView.DataSource = null;
                GrdLinkView.DataBind();

                lblHeader.Text = "";

                ModifierList(Cmb_BranchName);

                ResetFields();
            }
        }

        /// <summary>
        /// Puts the editing form back to a blank state. The DropDownList.SelectedValue setter
        /// throws when no item has the value, so each step and level dropdown must contain an item
        /// with value "0". lblStep1Barcode and the lblLevelNID labels are not cleared here.
        /// </summary>
        private void ResetFields()
        {
            // An empty control id is what makes btnSaveModifier_click choose an insert instead of
            // an update.
            lblModifierControlID.Text = "";
            cmbStep1.SelectedValue = "0";
            cmbLevel1.SelectedValue = "0";
            cmbLevel2.SelectedValue = "0";
            cmbLevel3.SelectedValue = "0";
            cmbLevel4.SelectedValue = "0";
            cmbLevel5.SelectedValue = "0";
            lblStep1Desc.Text = "";
            lblLevel1Desc.Text = "";
            lblLevel2Desc.Text = "";
            lblLevel3Desc.Text = "";
            lblLevel4Desc.Text = "";
            lblLevel5Desc.Text = "";
            txtMin1.Text = "0";
            txtMin2.Text = "0";
            txtMin3.Text = "0";
            txtMin4.Text = "0";
            txtMin5.Text = "0";
            txtMax1.Text = "0";
            txtMax2.Text = "0";
            txtMax3.Text = "0";
            txtMax4.Text = "0";
            txtMax5.Text = "0";
        }

        /// <summary>
        /// Only the step value "1" loads the inventory list. The header becomes "Step1 " plus the
        /// item text, and chkSelect_CheckedChanged only acts on the exact text "Step1 Inventory",
        /// so that item's text must be "Inventory".
        /// </summary>
        protected void btnStep_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);


            if (cmbStep1.SelectedValue == "1")
            {
                Step1ViewList(Cmb_BranchName);

                lblHeader.Text = "Step1 " + cmbStep1.SelectedItem.Text;


            }
            else
            {
                // The alert is registered through ScriptManager, so it also shows after a partial
                // postback inside the UpdatePanel. The grid keeps its previous rows in this case.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
           "alert(' Invalid Salection for Type')", true);
            }
        }


        /// <summary>
        /// All five level buttons follow the same pattern, each with its own dropdown. The grid is
        /// cleared first, and only the value "8" loads the condiment group list. Example: a level-3
        /// item with text "Condiment Group" gives the header "Level 3 Condiment Group", which
        /// routes a checked row into lblLevel3ID and lblLevel3Desc.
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

                lblHeader.Text = "Level 1 " + cmbLevel1.SelectedItem.Text;

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
           "alert(' Invalid Salection for Type')", true);
            }
        }


        /// <summary>
        /// Level 2 copy of btnLevel1_click; the header must read "Level 2 Condiment Group" for a
        /// checked row to fill the level-2 labels.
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

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
           "alert(' Invalid Salection for Type')", true);
            }
        }


        /// <summary>
        /// Level 3 copy of btnLevel1_click, driven by cmbLevel3.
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

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
           "alert(' Invalid Salection for Type')", true);
            }
        }


        /// <summary>
        /// Level 4 copy of btnLevel1_click, driven by cmbLevel4.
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

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
           "alert(' Invalid Salection for Type')", true);
            }
        }


        /// <summary>
        /// Level 5 copy of btnLevel1_click, driven by cmbLevel5.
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

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
           "alert(' Invalid Salection for Type')", true);
            }
        }

        /// <summary>
        /// A step type must be chosen before saving. An empty lblModifierControlID means a new
        /// record; a filled one means the record loaded by GetControlIDDetails is updated.
        /// </summary>
        protected void btnSaveModifier_click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            if (cmbStep1.SelectedValue != "0")
            {
                if (lblModifierControlID.Text == "")
                {
                    SaveModifier(Cmb_BranchName);
                }
                else
                {
                    // int.Parse throws a FormatException if the label holds anything other than an
                    // integer. The label is filled only from the ControlID column.
                    UpdateModifier(Cmb_BranchName, int.Parse(lblModifierControlID.Text.Trim()));
                }

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
           "alert(' Invalid Salection for Type')", true);
            }

        }

        /// <summary>
        /// Loads a record into the form rather than writing one. Each checked row of grdModList
        /// passes its ControlID to GetControlIDDetails, which fills every form field. If several
        /// rows are checked, each is loaded in turn, so the last checked row in grid order is what
        /// stays in the form.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            DataTable dtSelectedRows = new DataTable();

            dtSelectedRows.Columns.AddRange(new DataColumn[2] {
                                                    new DataColumn("ControlID"),
                                                    new DataColumn("ControlType")});

            foreach (GridViewRow row in grdModList.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkCustomer = (row.Cells[0].FindControl("chkSelectMod") as CheckBox);
                    if (chkCustomer.Checked == true)
                    {

                        string sval = (row.Cells[1].FindControl("lblControlID") as Label).Text;


                        if (GetControlIDDetails(Cmb_BranchName, int.Parse(sval)) == "true")
                        {

                            // A successfully loaded row is unchecked, so pressing the button again
                            // does not reload it.
                            chkCustomer.Checked = false;

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Clearing the header means a checkbox event from the old list matches none of the slot
        /// texts in chkSelect_CheckedChanged and writes nothing. The level dropdown handlers below
        /// do the same for their levels.
        /// </summary>
        protected void cmbStep1_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            lblHeader.Text = "";
        }

        protected void cmbLevel1_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            lblHeader.Text = "";
        }

        protected void cmbLevel2_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            lblHeader.Text = "";
        }

        protected void cmbLevel3_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            lblHeader.Text = "";
        }

        protected void cmbLevel4_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            lblHeader.Text = "";
        }

        protected void cmbLevel5_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            lblHeader.Text = "";
        }

        /// <summary>
        /// Runs when any checkbox in GrdLinkView changes, but walks every row and acts on each
        /// checked one. When several rows are checked, later rows overwrite the same labels, so the
        /// last checked row in grid order wins.
        /// </summary>
        protected void chkSelect_CheckedChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            DataTable dtSelectedRows = new DataTable();

            dtSelectedRows.Columns.AddRange(new DataColumn[2] {
                                                    new DataColumn("row1"),
                                                    new DataColumn("row2")});

            foreach (GridViewRow row in GrdLinkView.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkCustomer = (row.Cells[0].FindControl("chkSelect") as CheckBox);
                    if (chkCustomer.Checked == true)
                    {
                        string s1 = (row.Cells[1].FindControl("lblID") as Label).Text;
                        string s2 = (row.Cells[2].FindControl("lblName") as Label).Text;

                        // A step-one item is accepted only if ValidateItem finds no modifier
                        // record already using its code. Otherwise an alert is shown and the box
                        // is unchecked.
                        if (lblHeader.Text == "Step1 Inventory")
                        {
                            if (ValidateItem(Cmb_BranchName, s1) == "false")
                            {
                                lblStep1Barcode.Text = s1;
                                lblStep1Desc.Text = s2;
                            }
                            else
                            {
                                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Error_Msg",
                                                       "alert('Item already linked ')", true);

                                chkCustomer.Checked = false;
                            }

                        }

                        // Level slots are chosen purely by the exact header text, and no check for
                        // reused condiment groups is made for them.
                        if (lblHeader.Text == "Level 1 Condiment Group")
                        {
                            lblLevel1ID.Text = s1;
                            lblLevel1Desc.Text = s2;
                        }

                        if (lblHeader.Text == "Level 2 Condiment Group")
                        {
                            lblLevel2ID.Text = s1;
                            lblLevel2Desc.Text = s2;
                        }

                        if (lblHeader.Text == "Level 3 Condiment Group")
                        {
                            lblLevel3ID.Text = s1;
                            lblLevel3Desc.Text = s2;
                        }

                        if (lblHeader.Text == "Level 4 Condiment Group")
                        {
                            lblLevel4ID.Text = s1;
                            lblLevel4Desc.Text = s2;
                        }

                        if (lblHeader.Text == "Level 5 Condiment Group")
                        {
                            lblLevel5ID.Text = s1;
                            lblLevel5Desc.Text = s2;
                        }

                    }
                }
            }
        }
       
        protected void chkSelectMod_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Reads one modifiercontrol row by its id, passed as a query parameter, into the form and
        /// returns "true" when it was found. Setting DropDownList.Text selects the item with that
        /// value and throws when none matches, so stored type values must exist in the dropdowns.
        /// The ProcessOption and ProcessUpgrade columns are read but not placed in any control.
        /// </summary>
        private string GetControlIDDetails(string sBD, int iControlCode)
        {
            string sResult = string.Empty;

            sResult = "false";

            MySqlConnection con = new MySqlConnection(ConStr_Rds);
            con.Open();
            MySqlCommand cmd = new MySqlCommand("Select " +

                                                "  ControlID, ControlType, ControlCode, ControlName, " +

                                                "  ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1, ProcessOption1, ProcessUpgrade1, " +

                                                "  ProcessType2, ProcessCode2, ProcessName2, ProcessMin2, ProcessMax2, ProcessOption2, ProcessUpgrade2," +

                                                "  ProcessType3, ProcessCode3, ProcessName3, ProcessMin3, ProcessMax3, ProcessOption3, ProcessUpgrade3, " +

                                                "  ProcessType4, ProcessCode4, ProcessName4, ProcessMin4, ProcessMax4, ProcessOption4, ProcessUpgrade4, " +

                                                "  ProcessType5, ProcessCode5, ProcessName5, ProcessMin5, ProcessMax5, ProcessOption5, ProcessUpgrade5" +

                                                " from " + sBD + ".modifiercontrol where ControlID = @ControlID; ", con);
            cmd.Parameters.AddWithValue("@ControlID", iControlCode);

            MySqlDataAdapter da = new MySqlDataAdapter(cmd);

            DataSet dsProcessData = new DataSet();
            DataTable dt = new DataTable();
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                // Filling lblModifierControlID here is what switches the next save to an update of
                // this record.
                lblModifierControlID.Text = dt.Rows[0]["ControlID"].ToString();
                cmbStep1.Text = dt.Rows[0]["ControlType"].ToString();
                lblStep1Barcode.Text = dt.Rows[0]["ControlCode"].ToString();
                lblStep1Desc.Text = dt.Rows[0]["ControlName"].ToString();

                cmbLevel1.Text = dt.Rows[0]["ProcessType1"].ToString();
                lblLevel1ID.Text = dt.Rows[0]["ProcessCode1"].ToString();
                lblLevel1Desc.Text = dt.Rows[0]["ProcessName1"].ToString();
                txtMin1.Text = dt.Rows[0]["ProcessMin1"].ToString();
                txtMax1.Text = dt.Rows[0]["ProcessMax1"].ToString();

                cmbLevel2.Text = dt.Rows[0]["ProcessType2"].ToString();
                lblLevel2ID.Text = dt.Rows[0]["ProcessCode2"].ToString();
                lblLevel2Desc.Text = dt.Rows[0]["ProcessName2"].ToString();
                txtMin2.Text = dt.Rows[0]["ProcessMin2"].ToString();
                txtMax2.Text = dt.Rows[0]["ProcessMax2"].ToString();

                cmbLevel3.Text = dt.Rows[0]["ProcessType3"].ToString();
                lblLevel3ID.Text = dt.Rows[0]["ProcessCode3"].ToString();
                lblLevel3Desc.Text = dt.Rows[0]["ProcessName3"].ToString();
                txtMin3.Text = dt.Rows[0]["ProcessMin3"].ToString();
                txtMax3.Text = dt.Rows[0]["ProcessMax3"].ToString();

                cmbLevel4.Text = dt.Rows[0]["ProcessType4"].ToString();
                lblLevel4ID.Text = dt.Rows[0]["ProcessCode4"].ToString();
                lblLevel4Desc.Text = dt.Rows[0]["ProcessName4"].ToString();
                txtMin4.Text = dt.Rows[0]["ProcessMin4"].ToString();
                txtMax4.Text = dt.Rows[0]["ProcessMax4"].ToString();

                cmbLevel5.Text = dt.Rows[0]["ProcessType5"].ToString();
                lblLevel5ID.Text = dt.Rows[0]["ProcessCode5"].ToString();
                lblLevel5Desc.Text = dt.Rows[0]["ProcessName5"].ToString();
                txtMin5.Text = dt.Rows[0]["ProcessMin5"].ToString();
                txtMax5.Text = dt.Rows[0]["ProcessMax5"].ToString();

                sResult = "true";
                con.Close();
            }
            else
            {
                sResult = "false";
                con.Close();
            }
            return sResult;
        }

        /// <summary>
        /// Lists inventory barcodes and names as row1 and row2, the same aliases LevelsViewList
        /// uses, so both lists bind to the same GrdLinkView columns. Rows whose barcode is 'Round'
        /// are excluded.
        /// </summary>
        private void Step1ViewList(string sDB)
        {

            MySqlConnection con = new MySqlConnection(ConStr_Rds);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            con.Open();
            MySqlCommand cmd = new MySqlCommand("Select Barcode as row1,Inventoryname as row2 from " + sDB + ".Inventory where barcode <> 'Round'", con);

            MySqlDataAdapter da = new MySqlDataAdapter(cmd);

            DataSet dsProcessData = new DataSet();
            DataTable dt = new DataTable();
            da.Fill(dt);
            con.Close();

            GrdLinkView.DataSource = dt;
            GrdLinkView.DataBind();

        }

        /// <summary>
        /// Lists every condiment group of the branch, id as row1 and name as row2, without any
        /// filter.
        /// </summary>
        private void LevelsViewList(string sDB)
        {

            MySqlConnection con = new MySqlConnection(ConStr_Rds);

            GrdLinkView.DataSource = null;
            GrdLinkView.DataBind();

            con.Open();
            MySqlCommand cmd = new MySqlCommand("Select CondimentGroupID as row1,CondimentGroupName as row2 from " + sDB + ".Condimentgroup", con);

            MySqlDataAdapter da = new MySqlDataAdapter(cmd);

            DataSet dsProcessData = new DataSet();
            DataTable dt = new DataTable();
            da.Fill(dt);
            con.Close();

            GrdLinkView.DataSource = dt;
            GrdLinkView.DataBind();

        }

        /// <summary>
        /// Binds every modifiercontrol record of the given branch schema to grdModList. This is the
        /// list from which btnUpdate_Click loads records.
        /// </summary>
        private void ModifierList(string sDB)
        {

            MySqlConnection con = new MySqlConnection(ConStr_Rds);

            grdModList.DataSource = null;
            grdModList.DataBind();

            con.Open();
            MySqlCommand cmd = new MySqlCommand("Select " +

                                                "  ControlID, ControlType, ControlCode, ControlName, " +

                                                "  ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1, ProcessOption1, ProcessUpgrade1, " +

                                                "  ProcessType2, ProcessCode2, ProcessName2, ProcessMin2, ProcessMax2, ProcessOption2, ProcessUpgrade2," +

                                                "  ProcessType3, ProcessCode3, ProcessName3, ProcessMin3, ProcessMax3, ProcessOption3, ProcessUpgrade3, " +

                                                "  ProcessType4, ProcessCode4, ProcessName4, ProcessMin4, ProcessMax4, ProcessOption4, ProcessUpgrade4, " +

                                                "  ProcessType5, ProcessCode5, ProcessName5, ProcessMin5, ProcessMax5, ProcessOption5, ProcessUpgrade5" +

                                                " from " + sDB + ".modifiercontrol; ", con);

            MySqlDataAdapter da = new MySqlDataAdapter(cmd);

            DataSet dsProcessData = new DataSet();
            DataTable dt = new DataTable();
            da.Fill(dt);
            con.Close();

            grdModList.DataSource = dt;
            grdModList.DataBind();

        }

        /// <summary>
        /// Returns "true" when a modifier record already uses the given control code.
        /// ObjMain.ExecuteScalar gives the first column of the first matching row, and an empty
        /// result is taken as no match. Example: if code "1001" is already linked, the result is
        /// "true" and chkSelect_CheckedChanged rejects it.
        /// </summary>
        private string ValidateItem(string sDB, string sControlCode)
        {
            string sResult = string.Empty;

            string sQuery = "Select *from " + sDB + ".modifiercontrol where ControlCode = '" + MySqlHelper.EscapeString(sControlCode ?? "") + "';";
            sResult = ObjMain.ExecuteScalar(sQuery);
            if (sResult == "")
            {
                sResult = "false";
            }
            else
            {
                sResult = "true";
            }

            return sResult;

        }

        /// <summary>
        /// Inserts a new record with an id from GenerateModifierID. int.Parse throws if that id is
        /// not numeric. Types come from the dropdowns' selected values, codes and names from the
        /// labels, and limits from the trimmed min and max boxes. Each ProcessOption and
        /// ProcessUpgrade column is written as '0'.
        /// </summary>
        private void SaveModifier(string sDB)
        {
            int id = int.Parse(ObjSel.GenerateModifierID(sDB));

            string sCmd = "Insert Into " + sDB + ".ModifierControl(ControlID, ControlType, ControlCode, ControlName, " +
                        " ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1, ProcessOption1, ProcessUpgrade1, " +
                        " ProcessType2, ProcessCode2, ProcessName2, ProcessMin2, ProcessMax2, ProcessOption2, ProcessUpgrade2, " +
                        " ProcessType3, ProcessCode3, ProcessName3, ProcessMin3, ProcessMax3, ProcessOption3, ProcessUpgrade3, " +
                        " ProcessType4, ProcessCode4, ProcessName4, ProcessMin4, ProcessMax4, ProcessOption4, ProcessUpgrade4, " +
                        " ProcessType5, ProcessCode5, ProcessName5, ProcessMin5, ProcessMax5, ProcessOption5, ProcessUpgrade5) " +

                        " values (" + id.ToString() + ",'" + MySqlHelper.EscapeString(cmbStep1.SelectedValue) + "','" + MySqlHelper.EscapeString(lblStep1Barcode.Text.Trim()) + "','" + MySqlHelper.EscapeString(lblStep1Desc.Text.Trim()) + "'," +
                        "'" + MySqlHelper.EscapeString(cmbLevel1.SelectedValue) + "','" + MySqlHelper.EscapeString(lblLevel1ID.Text.Trim()) + "','" + MySqlHelper.EscapeString(lblLevel1Desc.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMin1.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMax1.Text.Trim()) + "','0','0'," +
                        "'" + MySqlHelper.EscapeString(cmbLevel2.SelectedValue) + "','" + MySqlHelper.EscapeString(lblLevel2ID.Text.Trim()) + "','" + MySqlHelper.EscapeString(lblLevel2Desc.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMin2.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMax2.Text.Trim()) + "','0','0'," +
                        "'" + MySqlHelper.EscapeString(cmbLevel3.SelectedValue) + "','" + MySqlHelper.EscapeString(lblLevel3ID.Text.Trim()) + "','" + MySqlHelper.EscapeString(lblLevel3Desc.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMin3.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMax3.Text.Trim()) + "','0','0'," +
                        "'" + MySqlHelper.EscapeString(cmbLevel4.SelectedValue) + "','" + MySqlHelper.EscapeString(lblLevel4ID.Text.Trim()) + "','" + MySqlHelper.EscapeString(lblLevel4Desc.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMin4.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMax4.Text.Trim()) + "','0','0'," +
                        "'" + MySqlHelper.EscapeString(cmbLevel5.SelectedValue) + "','" + MySqlHelper.EscapeString(lblLevel5ID.Text.Trim()) + "','" + MySqlHelper.EscapeString(lblLevel5Desc.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMin5.Text.Trim()) + "','" + MySqlHelper.EscapeString(txtMax5.Text.Trim()) + "','0','0')";

            // Writes go through ObjCloudMain, while the lists and lookups on this page read
            // through ConStr_Rds or ObjMain.
            iAddModifier = ObjCloudMain.ExecuteNonQuery(sCmd);

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg",
           "alert(' Modifer Successfully Save ')", true);

            // grdModList is not rebound here, so it keeps showing the rows from before this insert
            // until ModifierList runs again.
            ResetFields();
        }

        /// <summary>
        /// The int parameter hides the label control of the same name inside this method. Every
        /// step and level column is rewritten from the form. The ProcessOption and ProcessUpgrade
        /// columns keep their stored values.
        /// </summary>
        private void UpdateModifier(string sDB, int lblModifierControlID)
        {

            string sCommand = "Update " + sDB + ".ModifierControl set ControlType = '" + MySqlHelper.EscapeString(cmbStep1.SelectedValue) + "'," +
                             "ControlCode = '" + MySqlHelper.EscapeString(lblStep1Barcode.Text.Trim()) + "',ControlName = '" + MySqlHelper.EscapeString(lblStep1Desc.Text.Trim()) + "' , " +
                             " ProcessType1 = '" + MySqlHelper.EscapeString(cmbLevel1.SelectedValue) + "',ProcessCode1 = '" + MySqlHelper.EscapeString(lblLevel1ID.Text.Trim()) + "'," +
                             "ProcessName1 = '" + MySqlHelper.EscapeString(lblLevel1Desc.Text.Trim()) + "',ProcessMin1 = '" + MySqlHelper.EscapeString(txtMin1.Text.Trim()) + "',ProcessMax1= '" + MySqlHelper.EscapeString(txtMax1.Text.Trim()) + "', " +
                             "ProcessType2 = '" + MySqlHelper.EscapeString(cmbLevel2.SelectedValue) + "',ProcessCode2 = '" + MySqlHelper.EscapeString(lblLevel2ID.Text.Trim()) + "'," +
                             "ProcessName2 = '" + MySqlHelper.EscapeString(lblLevel2Desc.Text.Trim()) + "',ProcessMin2 = '" + MySqlHelper.EscapeString(txtMin2.Text.Trim()) + "',ProcessMax2= '" + MySqlHelper.EscapeString(txtMax2.Text.Trim()) + "', " +
                             "ProcessType3 = '" + MySqlHelper.EscapeString(cmbLevel3.SelectedValue) + "',ProcessCode3 = '" + MySqlHelper.EscapeString(lblLevel3ID.Text.Trim()) + "'," +
                             "ProcessName3 = '" + MySqlHelper.EscapeString(lblLevel3Desc.Text.Trim()) + "',ProcessMin3 = '" + MySqlHelper.EscapeString(txtMin3.Text.Trim()) + "',ProcessMax3 = '" + MySqlHelper.EscapeString(txtMax3.Text.Trim()) + "', " +
                             "ProcessType4 = '" + MySqlHelper.EscapeString(cmbLevel4.SelectedValue) + "',ProcessCode4 = '" + MySqlHelper.EscapeString(lblLevel4ID.Text.Trim()) + "'," +
                             "ProcessName4 = '" + MySqlHelper.EscapeString(lblLevel4Desc.Text.Trim()) + "',ProcessMin4 = '" + MySqlHelper.EscapeString(txtMin4.Text.Trim()) + "',ProcessMax4 = '" + MySqlHelper.EscapeString(txtMax4.Text.Trim()) + "', " +
                             "ProcessType5 = '" + MySqlHelper.EscapeString(cmbLevel5.SelectedValue) + "',ProcessCode5 = '" + MySqlHelper.EscapeString(lblLevel5ID.Text.Trim()) + "'," +
                             "ProcessName5 = '" + MySqlHelper.EscapeString(lblLevel5Desc.Text.Trim()) + "',ProcessMin5 = '" + MySqlHelper.EscapeString(txtMin5.Text.Trim()) + "',ProcessMax5 = '" + MySqlHelper.EscapeString(txtMax5.Text.Trim()) + "' where " +
                             "ControlID = '" + lblModifierControlID.ToString() + "'";

            // The id is compared as a quoted string in the WHERE clause. As with inserts, the
            // write goes through ObjCloudMain and grdModList is not reloaded afterwards.
            iUpdateModifier = ObjCloudMain.ExecuteNonQuery(sCommand);


            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg",
           "alert(' Modifer Successfully Update ')", true);

            ResetFields();
        }


    }
}
