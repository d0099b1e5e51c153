/*
 * Lets a logged-in user create, edit and search menu groups in one branch's own database schema,
 * and link each enabled menu category to a group. Page_Load chooses a branch path from the session
 * flags IsSuperAdmin, IsMultiBranch and PortalTypeId. It then checks the page-rights and license
 * flags kept in Session and redirects to DeniedPage.aspx when either is "N". ActiveCall (first
 * load) and cmbBranches_SelectedIndexChanged (later) choose the branch, store its alias in
 * portaldb.usermaster through UPDATEBRANCH, and fill both grids through LoadMenuGroup and
 * LoadMenuGroupData. A new page object is built for every request, so each button and grid handler
 * works out the schema name again from the selected dropdown text. The schema name is put into the
 * query text with string.Format, while column values are passed as MySqlParameter objects.
 */
using System;
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using AjaxControlToolkit;
using Encoder = Microsoft.Security.Application.Encoder;
using System.Threading;

namespace MILALIX
{
    public partial class MenuGroupCreation : System.Web.UI.Page
    {
        #region Declaration
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// Row counts returned by ObjMain.ExecuteQuery; K decides whether the save, update and
        /// row-link handlers show their alerts.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built on each request. A
        /// missing config entry makes ConnectionStrings return null, so reading ConnectionString
        /// throws before Page_Load runs.
        /// </summary>
        String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        String ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured once per request when the page object is created; Curr_DateOnly fills the date
        /// boxes on first load.
        /// </summary>
        String Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        String Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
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
        /// Holds a branch alias, which is also used as a database schema name. It comes from
        /// usermaster.ActiveValue or from GetFirstBranch8.
        /// </summary>
        String ActiveCallvalue = String.Empty;
        String PID = String.Empty;
        /// <summary>
        /// Rights flags copied from the first row of a rights lookup; the value "N" in Page_Acess
        /// sends the user to DeniedPage.aspx.
        /// </summary>
        String Page_Acess = String.Empty;
        String Read_Acess = String.Empty;
        String Write_Acess = String.Empty;
        String Isdowld_Acess = String.Empty;


        string Rcd_id = String.Empty;
        string RPortalid = String.Empty;

        string Useridvalue = String.Empty;
        String QueryCurr_Select = String.Empty;
        string L_MaxUserCnt = string.Empty;
        /// <summary>
        /// License flag read from the MENUGROUPCREATION column of GetLicenseDetails; "N" denies the
        /// page the same way Page_Acess does.
        /// </summary>
        String L_MenuGroupCreation = string.Empty;
        string Branchidval = string.Empty;
        String BranchFullName = String.Empty;
        String Curr_BranchFullName = String.Empty;
        string Cmb_BranchName = String.Empty;
        string RBranchid = String.Empty;
        string Branchid = String.Empty;
        string HQ = String.Empty;
        string Cm_id = String.Empty;
        string ISHQ = String.Empty;
        DataSet DS = new DataSet();
        string BranchAlias = String.Empty;
        string Vw_Chk = String.Empty;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // PID identifies this page to every rights lookup in Page_Load, ActiveCall and
            // cmbBranches_SelectedIndexChanged.
            PID = "53";

            // Set only on the first GET, so dates the user types survive postbacks.
            if (!this.IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            // Get first day of month
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect(string) ends the response with a ThreadAbortException, so nothing
            // below runs for a user without a session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The branches are tested in order and the first match wins. A super admin who is also
            // multi-branch would also match the next test, so this combined case must come first.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // Reads the branch the user last worked in before ActiveCall resolves and
                    // validates it.
                    string SelQry1 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(SelQry1);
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
                    LoadBranchName4SuperAdmin();
                }
                // Runs on every request, so after the first load the text comes from the
                // dropdown's view state; on first load it is the item at index 0.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch, non-admin users get only their own branch list, and ActiveCall
                // must run after LoadBranchName because it selects an item by text.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && (!Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;

                // Label text is rendered as HTML, so the &nbsp; entities appear as spaces around
                // the dash.
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" +
                "" + Curr_BranchFullName + "&nbsp;" + " ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // This lookup uses only the user and page id, with no branch, unlike
                // GetPageRightsDetailsPIDNew used in the multi-branch paths.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    // Stored in Session because the check below reads Session, not the fields. If
                    // the lookup returns no rows, the check uses whatever an earlier page stored.
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;

                }

                // L_MenuGroupCreation is read straight from Session on this path, so it must
                // already have been set earlier in the session.
                if (Session["L_MenuGroupCreation"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Only on first load: "N" writes an inline alert script into the response;
                        // any other value shows btnGetReports.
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
        /// Builds a SELECT on the HQ schema's branches table with an IN list of the user's branch
        /// ids. HQ status is checked only while the builder is empty, that is, for the first row.
        /// For rows 3, 5, 7 with status "1", the text ends in "in (1 , 3   ,5  ,7 )", which adds HQ
        /// branch 1; with status "0" it ends in "in ( 3   ,5  ,7 )".
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder SelQry1 = new StringBuilder();

            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow iRow = DT.Rows[i];
                RBranchid = iRow["Branchid"].ToString();

                // Later rows are appended with a leading comma so the list stays valid.
                if (SelQry1.Length != 0)
                {
                    RBranchid = ("," + RBranchid);
                    SelQry1.Append("  " + RBranchid);
                }
                else
                {
                    String HQ_status = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());

                    if (HQ_status == "0")
                    {
                        Branchid = RBranchid;
                        SelQry1.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else
                    {
                        if (HQ_status == "1")
                        {
                            Branchid = RBranchid;
                            SelQry1.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                        }
                    }
                }
            }

            // Closes the IN list opened by the first row.
            SelQry1.Append(")");
            Dt2 = ObjCloudMain.GetData_DT(SelQry1.ToString());

            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";

                cmbBranches.DataBind();
                // Index 0 is a placeholder; cmbBranches_SelectedIndexChanged treats index 0 as "no
                // branch chosen".
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Resolves the current branch for a multi-branch user, loads the rights and license for
        /// it, then fills both grids. A dropdown filler must have run first, because the branch is
        /// selected by its full name.
        /// </summary>
        public void ActiveCall()
        {
            string SelQry1 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(SelQry1);
            // An empty stored value means the user has not chosen a branch yet, so the first
            // branch from GetFirstBranch8 is used instead.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            }

            // The result is non-empty when the alias names a schema whose branches table has a row
            // with branchID 1 under that same name. In that case the code switches to the first
            // branch and saves it with UPDATEBRANCH.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");


            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);

            }

            cd_BranchAlias = ActiveCallvalue;
            // Alias to full name, then full name back to the real branch name that is used as the
            // schema for both grids.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when the full name is not in the list, so this line throws
            // unless the branch was bound earlier.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // An empty id falls back to Session["Fistbranch"] for the rights lookup.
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
            // The selected item's value is the Branchid bound in the fillers, and it is paired
            // with the alias to find the company row.
            MySqlParameter[] CdIdParams = new MySqlParameter[]
                        {
                                new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value),
                                new MySqlParameter("@BranchAlias", ActiveCallvalue)
                        };
            // GetScalar gives an empty string when no company row matches; that empty cd_id is
            // then placed as-is into the next query.
            Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", CdIdParams);

            // Chain: company cd_id → invoice portaltypeid → license row, whose MENUGROUPCREATION
            // flag is kept in Session.
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_MenuGroupCreation = DtLicense.Rows[0]["MENUGROUPCREATION"].ToString();

                Session["L_MenuGroupCreation"] = L_MenuGroupCreation;
            }
            // License and rights flags are checked together; either "N" sends the user to
            // DeniedPage.aspx.
            if (Session["L_MenuGroupCreation"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {

                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);  //2 Seconds delay
                // The update button stays hidden until a row in grdMenuGroupName is selected.
                btnUpdateMenugroup.Visible = false;
                // Both grids read from the real branch name resolved above, not from the alias in
                // ActiveCallvalue.
                LoadMenuGroup(Cmb_BranchName);
                LoadMenuGroupData(Cmb_BranchName);

            }
        }

        /// <summary>
        /// Binds the branches available to a normal multi-branch user, with full name as text and
        /// Branchid as value. The "Select Branch" placeholder goes at index 0 only when rows exist.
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
        /// Same binding as LoadBranchName, but the list comes from the super-admin query.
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
        /// Saves the chosen branch alias as the user's ActiveValue so the next visit's ActiveCall
        /// starts from it.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast gives null when UserId is stored as anything other than a string, and
            // that case is also sent to the login page.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] UpdateParams = new MySqlParameter[]
                        {
                                new MySqlParameter("@ActiveValue", ActiveCallvalue),
                                new MySqlParameter("@Userid", Useridvalue)
                        };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, UpdateParams);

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
        /// Reacts to a branch pick: it reloads rights for the chosen Branchid, resolves the real
        /// schema name and the license, checks access, then rebinds both grids.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Choosing the placeholder reloads the page with a GET; the redirect ends the
            // response, so the final UPDATEBRANCH is not reached.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("MenuGroupCreation.aspx");
            }
            else
            {
                // Rights here are keyed by the selected Branchid, so they can differ per branch.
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

                // Index 1 is the first real branch after the placeholder. Its schema name comes
                // from GetBranchDBNamebyFullName and no license is read, so DtLicense stays as
                // this request's empty table and Session keeps the earlier license flag.
                if (cmbBranches.SelectedIndex == 1)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                }
                else
                {
                    // Other branches resolve the real name, then follow the same cd_id →
                    // portaltypeid → license chain as ActiveCall.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    MySqlParameter[] CdIdParams = new MySqlParameter[]
                        {
                                new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value),
                                new MySqlParameter("@BranchAlias", Cmb_BranchName)
                        };
                    Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", CdIdParams);

                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);


                }
                if (DtLicense.Rows.Count > 0)
                {
                    L_MenuGroupCreation = DtLicense.Rows[0]["MENUGROUPCREATION"].ToString();

                    Session["L_MenuGroupCreation"] = L_MenuGroupCreation;
                }

                if (Session["L_MenuGroupCreation"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {

                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    LoadMenuGroup(Cmb_BranchName);
                    btnUpdateMenugroup.Visible = false;
                    LoadMenuGroupData(Cmb_BranchName);
                }
            }
            // Runs for every non-placeholder pick, so the chosen branch is remembered after the
            // grids are loaded.
            UPDATEBRANCH(Cmb_BranchName);
        }


        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            // Redirects to the same URL as a GET, so IsPostBack is false and the form starts empty
            // with the save button shown again.
            Response.Redirect(HttpContext.Current.Request.Url.ToString(), true);

        }

        /// <summary>
        /// Inserts a new menu group into the selected branch's schema. The schema name comes from
        /// the dropdown text through GetBranchDBNamebyFullName; the values are parameters.
        /// </summary>
        protected void btnSaveMenugroup_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            String InQry = "Insert into {0}.menugroup(MenuGroupName,IsActive,SeqNo) values(@MenuGroupName,@IsActive,@SeqNo);";
            string FinalQry = string.Format(InQry, Cmb_BranchName);

            string mstate = string.Empty;
            // Checked is a bool, so exactly one branch runs and mstate is always "1" or "0".
            if (chkIsActive.Checked == true)
            {
                mstate = "1";
            }
            else if (chkIsActive.Checked == false)
            {
                mstate = "0";
            }

            // SeqNo is taken as-is from GetMax_SeqNo_MenuGroup for this schema.
            string MaxSeqNO = ObjSel.GetMax_SeqNo_MenuGroup(Cmb_BranchName);
            MySqlParameter[] DbQryParams99 = new MySqlParameter[]
                        {
                                new MySqlParameter("@MenuGroupName", txtMenuGroupname.Text.Trim().ToString()),
                                new MySqlParameter("@IsActive", mstate),
                                new MySqlParameter("@SeqNo", MaxSeqNO)

                        };
            K = ObjMain.ExecuteQuery(FinalQry, DbQryParams99);


            if (K > 0)
            {
                // On success the script alerts and then sets location.href, which reloads the page
                // by GET and refreshes both grids.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('MenuGroup Name added  Successfully ');location.href='MenuGroupCreation.aspx' ", true);

            }
        }

        /// <summary>
        /// Updates the group whose id and sequence were placed in hidmid and hidSeqNo by
        /// grdMenuGroupName_SelectedIndexChanged. int.Parse throws FormatException if no row was
        /// selected, since those hidden fields are then empty.
        /// </summary>
        protected void btnUpdateMenugroup_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            String UpQry = " Update {0}.menugroup set MenuGroupName=@MenuGroupName,IsActive=@IsActive, SeqNo=@SeqNo where MenuGroupid=@MenuGroupid ;";
            string FinalQry = string.Format(UpQry, Cmb_BranchName);

            string mstate = string.Empty;
            if (chkIsActive.Checked == true)
            {
                mstate = "1";
            }
            else if (chkIsActive.Checked == false)
            {
                mstate = "0";
            }

            MySqlParameter[] DbQryParams99 = new MySqlParameter[]
                        {
                                new MySqlParameter("@MenuGroupName", txtMenuGroupname.Text.Trim().ToString()),
                                new MySqlParameter("@IsActive", mstate),
                                new MySqlParameter("@SeqNo", int.Parse(hidSeqNo.Value)),
                                new MySqlParameter("@MenuGroupid",int.Parse(hidmid.Value))
                        };
            K = ObjMain.ExecuteQuery(FinalQry, DbQryParams99);

            // Deactivating a group detaches its menus. Each enabled Menu row in the group gets
            // MenuGroupid 0, which the link grid shows as "Not Assign To Groups".
            if (mstate == "0")
            {
                #region--------ResetMenuGroupid

                string GvT1Qry = " select * from {0}.Menu  as m where  m.Visibility='Enable' and m.Menugroupid=" + int.Parse(hidmid.Value).ToString() + " ; ";

                string FinalQryM = string.Format(GvT1Qry, Cmb_BranchName);

                DT = ObjMain.GetData_DT(FinalQryM);
                if (DT.Rows.Count > 0)
                {
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        string v1 = DT.Rows[i]["Categoryid"].ToString();
                        // The reset matches on Categoryid, so every Menu row sharing that category
                        // id is reset, not only the enabled one that was found.
                        String UpQry8 = "Update {0}.Menu  set MenuGroupid=@MenuGroupid where Categoryid=@Categoryid; ";
                        string FinalQry8 = string.Format(UpQry8, Cmb_BranchName);
                        MySqlParameter[] DbQryParams8 = new MySqlParameter[]
                        {
                                new MySqlParameter("@MenuGroupid", MySqlDbType.Int32) { Value = 0 },
                                new MySqlParameter("@Categoryid",v1)

                        };
                        L = ObjMain.ExecuteQuery(FinalQry8, DbQryParams8);

                    }
                }
            #endregion
        }


            // The alert depends only on the group update's count, not on the menu resets.
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('MenuGroup Name Updated   Successfully ');location.href='MenuGroupCreation.aspx' ", true);
            }
        }

        /// <summary>
        /// Binds every row of the branch's menugroup table to grdMenuGroupName; db must be a schema
        /// name, since it is placed into the query text.
        /// </summary>
        public void LoadMenuGroup(string db)
        {
            string GvTQry = "SELECT * FROM {0}.menugroup;";
            string FinalQry = string.Format(GvTQry, db);
            DT = ObjMain.GetData_DT(FinalQry);

            grdMenuGroupName.DataSource = DT;
            grdMenuGroupName.DataBind();


        }

        /// <summary>
        /// Filters grdMenuGroupName by a substring of MenuGroupName in the current branch and keeps
        /// the modal open. CONCAT('%', value, '%') with an empty box matches every row with a
        /// non-null name.
        /// </summary>
        protected void btnmenugroupnameSearch_Click(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "Show_Model_menugroup();", true);

            BranchFullName = cmbBranches.SelectedItem.Text;
                        // This handler resolves the schema with GetBranchRealValue, while save and
                        // update use GetBranchDBNamebyFullName.
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

            string SelQry1 = "SELECT * FROM {0}.menugroup where MenuGroupName like CONCAT('%', @SearchVal, '%')  ";
            string FinalQry = string.Format(SelQry1, Cmb_BranchName);

            MySqlParameter[] DbQryParams1 = new MySqlParameter[]
                      {
                                    new MySqlParameter("@SearchVal",txtmenugroupsname.Text)
                      };

            DT = ObjMain.NewGetData_DT(FinalQry, DbQryParams1);
            grdMenuGroupName.DataSource = DT;
            grdMenuGroupName.DataBind();
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "Show_Model_menugroup();", true);
        }

        /// <summary>
        /// Loads the clicked group into the edit form and switches the form from save mode to
        /// update mode.
        /// </summary>
        protected void grdMenuGroupName_SelectedIndexChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

            GridView grd = grdMenuGroupName;
            // Id and sequence come from controls inside the selected row's template and are kept
            // in hidden fields, so btnUpdateMenugroup_Click can read them on the next postback.
            Label lblMenuGroupid = grd.SelectedRow.FindControl("lblMenuGroupid") as Label;
            var mid = lblMenuGroupid.Text;
            hidmid.Value = Convert.ToString(mid);


            TextBox txtSeqno = grd.SelectedRow.FindControl("txtSeqno") as TextBox;
            var SeqNo = txtSeqno.Text;
            hidSeqNo.Value = Convert.ToString(SeqNo);
            txtRSeqNo.Text = SeqNo;
            string selQry = "SELECT * FROM {0}.menugroup where MenuGroupid=@MenuGroupid;";
            string BindQry = string.Format(selQry, Cmb_BranchName);
            MySqlParameter[] DbQryParams2 = new MySqlParameter[]
                      {
                                    new MySqlParameter("@MenuGroupid",mid)

                      };
            // The group is read again by id; Rows[0] throws if it no longer exists in this schema.
            DT = ObjMain.NewGetData_DT(BindQry, DbQryParams2);


            txtMenuGroupname.Text = DT.Rows[0]["MenuGroupName"].ToString();
            string MGstatus = DT.Rows[0]["IsActive"].ToString();
            // Only "0" and "1" change the checkbox; any other stored value leaves it as it was.
            if (MGstatus == "0")
            {
                chkIsActive.Checked = false;
            }
            else if (MGstatus == "1")
            {
                chkIsActive.Checked = true;
            }


            btnUpdateMenugroup.Visible = true;
            btnSaveMenugroup.Visible = false;
            btnUpdateMenugroup.CssClass = "btn btn-primary";

        }

        /// <summary>
        /// Handles the per-row link button: it saves the selected group for that row's category and
        /// then rebinds the grid.
        /// </summary>
        protected void grdGroupMenuLink_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "MenuGroupLink")
            {


                // CommandArgument is parsed as an index into grdGroupMenuLink.Rows.
                int index = Convert.ToInt32(e.CommandArgument);
                GridViewRow gr = grdGroupMenuLink.Rows[index];
                var categoryid = (gr.FindControl("lblCategoryID") as Label).Text;

                var cmbgroupsMenus = (gr.FindControl("cmbgroupsMenu") as DropDownList);

                string Prevmenugroupid = (gr.FindControl("lblMenugroupid") as Label).Text;

                BranchFullName = cmbBranches.SelectedItem.Text;

                // A branch shown as "HQ" uses the HQ schema from Session; every other branch uses
                // its resolved real name.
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
                String UpQryN = "Update {0}.Menu set Menugroupid=@Menugroupid where categoryid =@categoryid ;";
                string FinalQry = string.Format(UpQryN, BranchAlias);
                MySqlParameter[] DbQryParams99 = new MySqlParameter[]
                          {
                                              new MySqlParameter("@Menugroupid", cmbgroupsMenus.SelectedValue),
                                              new MySqlParameter("@categoryid", categoryid)

                          };
                K = ObjMain.ExecuteQuery(FinalQry, DbQryParams99);


                if (K > 0)
                {
                    LoadMenuGroupData(BranchAlias);
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' MenuGroup assigned Successfully');", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                }

            }
        }

        /// <summary>
        /// Runs for each row while LoadMenuGroupData binds, filling that row's dropdown with active
        /// groups and preselecting the current one. The schema name is resolved again for every
        /// data row.
        /// </summary>
        protected void grdGroupMenuLink_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                Label lblCategoryID = e.Row.FindControl("lblCategoryID") as Label;
                Label lblMenugroupid = e.Row.FindControl("lblMenugroupid") as Label;
                DropDownList cmbgroupsMenu = e.Row.FindControl("cmbgroupsMenu") as DropDownList;


                // 0 means the category has no group, so only the list and the placeholder are
                // needed.
                if (Convert.ToInt32(lblMenugroupid.Text) == 0)
                {
                    string SelQry1 = "select * from {0}.Menugroup where Isactive=1;";
                    DataTable dt1 = new DataTable();
                    string mquery2 = string.Format(SelQry1, Cmb_BranchName);
                    dt1 = ObjMain.GetData_DT(mquery2);

                    cmbgroupsMenu.DataSource = dt1;
                    cmbgroupsMenu.DataTextField = "MenuGroupName";
                    cmbgroupsMenu.DataValueField = "MenuGroupid";
                    cmbgroupsMenu.DataBind();


                    cmbgroupsMenu.Items.Insert(0, new ListItem("Not Assign To Groups", "0"));
                }
                else
                {
                    string SelQry1 = "select * from {0}.Menugroup where Isactive=1;";
                    DataTable dt1 = new DataTable();
                    string mquery2 = string.Format(SelQry1, Cmb_BranchName);
                    dt1 = ObjMain.GetData_DT(mquery2);

                    cmbgroupsMenu.DataSource = dt1;
                    cmbgroupsMenu.DataTextField = "MenuGroupName";
                    cmbgroupsMenu.DataValueField = "MenuGroupid";
                    cmbgroupsMenu.DataBind();

                    // The group is selected by its name. If the group is inactive it is absent
                    // from the list, FindByText returns null, IndexOf gives -1, and the selection
                    // is cleared, so the placeholder shows.
                    var menuGrpName = ObjMain.ExecuteScalar("select MenugroupName from " + Cmb_BranchName + ".Menugroup where MenugroupID=" + lblMenugroupid.Text + " ;");

                    cmbgroupsMenu.SelectedIndex = cmbgroupsMenu.Items.IndexOf(cmbgroupsMenu.Items.FindByText(menuGrpName));
                    // The placeholder is inserted after the selection is made; the selected item
                    // keeps its Selected flag when it shifts down one index.
                    cmbgroupsMenu.Items.Insert(0, new ListItem("Not Assign To Groups", "0"));
                }
            }
        }

        /// <summary>
        /// Binds enabled Menu rows of clientdb to grdGroupMenuLink; each bound row then triggers
        /// grdGroupMenuLink_RowDataBound.
        /// </summary>
        public void LoadMenuGroupData(string clientdb)
        {
            string GvTQry = "select * from  {0}.Menu  as m where  m.Visibility='Enable';";
            string FinalQry = string.Format(GvTQry, clientdb);
            DT = ObjMain.GetData_DT(FinalQry);

            grdGroupMenuLink.DataSource = DT;
            grdGroupMenuLink.DataBind();

        }

        /// <summary>
        /// Saves every row's chosen group in one pass, then rebinds the grid.
        /// </summary>
        protected void btnLink_Click(object sender, EventArgs e)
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


            // Each row is written even if its dropdown was not changed; the written id is the
            // dropdown's SelectedValue.
            foreach (GridViewRow dr in grdGroupMenuLink.Rows)
            {

                var categoryid = (dr.FindControl("lblCategoryID") as Label).Text;

                var cmbgroupsMenus = (dr.FindControl("cmbgroupsMenu") as DropDownList);


                MySqlParameter[] NameParams = new MySqlParameter[]
                          {
                                              new MySqlParameter("@MenugroupName", cmbgroupsMenus.SelectedItem.Text.ToString().Trim())
                          };
                var Bname = GetScalar("select Menugroupid from " + BranchAlias + ".Menugroup where MenugroupName=@MenugroupName; ", NameParams);


                String UpQryN = "Update {0}.Menu set Menugroupid=@Menugroupid where categoryid =@categoryid ;";
                string FinalQry = string.Format(UpQryN, BranchAlias);

                MySqlParameter[] DbQryParams99 = new MySqlParameter[]
                          {
                                              new MySqlParameter("@Menugroupid", cmbgroupsMenus.SelectedValue),
                                              new MySqlParameter("@categoryid", categoryid)
                          };
                K = ObjMain.ExecuteQuery(FinalQry, DbQryParams99);
            }
            LoadMenuGroupData(BranchAlias);
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' MenuGroup assigned Successfully');", true);

        }

        /// <summary>
        /// Runs a parameterized query and returns the first column of the first row as text. It
        /// returns an empty string for a null table, no rows or DBNull, so callers cannot tell a
        /// missing row from a NULL value.
        /// </summary>
        private string GetScalar(string query, MySqlParameter[] queryParams)
        {
            DataTable dtScalar = ObjMain.NewGetData_DT(query, queryParams);
            if (dtScalar != null && dtScalar.Rows.Count > 0 && dtScalar.Rows[0][0] != DBNull.Value)
            {
                return dtScalar.Rows[0][0].ToString();
            }
            return string.Empty;
        }
    }
}
