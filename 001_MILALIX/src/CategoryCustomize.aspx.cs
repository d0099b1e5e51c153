/*
 * Lets a signed-in user view and edit, for one branch at a time, which web order menu categories
 * are visible, their sequence numbers and their optional active time windows. Page_Load first
 * checks the session. It then picks a path from the super admin, multi-branch and portal type
 * flags. Branch-capable users get a filled branch dropdown and ActiveCall, which resolves the
 * active branch alias, stores page rights and the license flag in session, binds the grid and
 * saves the alias back to the user record. Changing the dropdown saves the new alias first and
 * then reruns ActiveCall. Grid commands update that branch schema's menu table and reload the
 * page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Text;
using System.Configuration;
using System.Data.SqlClient;
using AjaxControlToolkit;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using System.Web.Security;
using System.Runtime.InteropServices.WindowsRuntime;
using MySql.Data.MySqlClient;

namespace MILALIX
{
    public partial class CategoryCustomize : System.Web.UI.Page
    {
        #region Declaration

        /// <summary>
        /// Business and data helpers from the CLS_* libraries. They are created once per request,
        /// as ASP.NET builds a new page instance for each request.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// K, S and UpdateTiming receive the affected-row counts returned by ObjMain.ExecuteQuery.
        /// A count of 0 means no row matched the update.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        int UpdateTiming = 0;
        /// <summary>
        /// Both connection strings are read from configuration when the page object is built. A
        /// missing entry fails with a null reference before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Timestamps are fixed when the page instance is created, so each request gets its own
        /// values. Curr_DateOnly seeds the date boxes on first load.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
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
        /// <summary>
        /// Holds the branch alias that ActiveCall resolves from the user's stored ActiveValue or
        /// from a company default.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;
        /// <summary>
        /// Page_Acess, Read_Acess, Write_Acess and Isdowld_Acess hold "Y"/"N"-style flags copied
        /// from the rights row. They are mirrored into session under the same names.
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string BranchAlias = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        /// <summary>
        /// License flag for this feature, read from the CATEGORYCUSTOMIZE column of the license row
        /// and written to session.
        /// </summary>
        string L_CategoryCustomize = string.Empty;
        string ReadHQ = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string Vw_Chk = string.Empty;
        string R_BrachAlias = string.Empty;
        /// <summary>
        /// Set on every request to the first day of the current month at midnight.
        /// </summary>
        DateTime MonthstartDt;

        #endregion

        #region PageLoad

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id used to fetch this page's rows from the user rights tables. The same value
            // is passed to every rights lookup below.
            PID = "32";
            // Default both date boxes to today only on the first request, so a postback keeps what
            // the user typed.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            // Example: on any day in March this yields 1 March of the current year, 00:00.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect(string) ends the response, so nothing below runs for a user
            // without a session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The branches are tested in order and the first match wins. The combined super admin
            // plus multi-branch case must come before the two single-flag cases, or it would be
            // caught by them.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    // The dropdown must be filled before ActiveCall, which selects an item in it
                    // by text and reads its value.
                    LoadBranchesOnID();
                    // Reads the alias the user last worked on. ActiveCall repeats this read itself
                    // and decides the default when it is empty.
                    string selectquery = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(selectquery);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Dropdown items are bound only on first load and then restored from view state on
                // postbacks. That is why SelectedItem can be read on every request.
                if (!IsPostBack)
                {
                    LoadBranchesOnID(); // Geting Branch Values
                }
                // The display text of the selected item, which is "Select Branch" until the user
                // picks a branch.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch users who are not super admins follow the same fill-then-ActiveCall
                // sequence on first load.
                if (!IsPostBack)
                {
                    LoadBranchesOnID(); // Geting Branch Values
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights for this user and page id. When no row comes back, the session flags
                // already present from earlier requests stay in effect.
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
                // Access is denied when either the license flag or the page-access flag held in
                // session is "N".
                if (Session["L_CateforyCustomize"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // The download check runs once per visit, not on postbacks. When download
                    // access is "N" a script alert is written and the report button keeps its
                    // markup default.
                    if (!IsPostBack)//--HOME PAGE RELOAD CHECK--//
                    {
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

        #endregion

        #region Procedures
        /// <summary>
        /// Resolves the active branch, applies that branch's rights and license, then binds the
        /// grid and persists the branch. It is run on first load for multi-branch users and again
        /// after every dropdown change, which has already saved the new alias.
        /// </summary>
        public void ActiveCall()/* Active call for page Launch common singl  function for single launch*/
        {
            // ActiveValue is the column UPDATEBRANCH writes, so this returns the last branch saved
            // for the user.
            string selectrole = "select ActiveValue from portaldb.usermaster  where Userid={0} ";
            string Rolequery = string.Format(selectrole, Session["UserId"].ToString());
            ActiveCallvalue = ObjMain.ExecuteScalar(Rolequery); /* Active call return string  value*/

            // When nothing is stored, the default comes from the company's IsHQ flag. "1" uses the
            // HQ lookup and "0" uses the user's branch lookup. Any other value leaves the alias
            // empty.
            if (ActiveCallvalue == "")
            {
                string DefaultSStatusvalue = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"] + " ;";
                string Defaultvalue = Convert.ToString(ObjMain.ExecuteScalar(DefaultSStatusvalue));
                if (Defaultvalue == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (Defaultvalue == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString()); // Passing login cmname and userid
                } /* Get Active branch  default first for active call */
            }
            cd_BranchAlias = ActiveCallvalue;
            // Maps the alias to the name shown in the dropdown. "HQ" selects the HQ item directly
            // and leaves Branchidval empty.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // For a non-HQ branch, the full display name is looked up so the matching item can
                // be selected. The branch id is also fetched for the rights lookup.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }
            /*====================== Active Call end  values Assign to Drop down 1st Level============================ */


            /************************************************ User 3 tier Rights Applied in 2nd level------********************************************************/
            if (Branchidval != "")
            {                                                                                                       //Get Page Access based on the Active Branch
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);          //For Login based Menu Active Rights
            }
            else
            {                                                                                                       //Get Page Access based on the Fist Branch
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }


            // Only the first rights row is used. Its flags are copied into fields and session,
            // where Page_Load and grdCategoryCustom_RowDataBound read them.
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
            /************************************************ User Rights Applied in 2nd level------********************************************************/


            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            // The portal type comes from the invoice of the company detail row found for the
            // selected branch, and that portal type selects the license row.
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // When no license row exists, the session keeps whatever license flag it already held.
            if (DtLicense.Rows.Count > 0) // Geting License
            {
                L_CategoryCustomize = DtLicense.Rows[0]["CATEGORYCUSTOMIZE"].ToString();
                Session["L_CategoryCustomize"] = L_CategoryCustomize;
            }
            // Both the license and the page access must be other than "N". The null check guards
            // the first visit, before any license flag has been stored.
            if (Session["L_CategoryCustomize"] != null && Session["L_CategoryCustomize"].ToString() != "N" && Session["Page_Acess"].ToString() != "N")                                   // based on the condition Branch view rights Permission
            {
                // The "HQ" item maps to the Branch_HQ session value, which is used as the HQ
                // schema name. Other items are turned from display name into schema alias by
                // GetBranchRealValue.
                BranchFullName = cmbBranches.SelectedItem.Text; // Action Operator Priority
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
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // The grid must be bound with the schema alias, not the display text, because the
                // alias is formatted into the table names.
                LoadCategoryGrid(BranchAlias);
                // Saves the resolved alias as ActiveValue, so the next visit reopens the same
                // branch.
                UPDATEBRANCH(BranchAlias);
            }
            else
            {
                // Without rights or license, only the HQ item still loads its grid. Any other
                // selected branch is sent to the denied page.
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text; // Action Operator Priority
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
                    LoadCategoryGrid(BranchAlias);
                    UPDATEBRANCH(BranchAlias);
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
        }


        /* ==============Super admin============ */
        public void LoadBranchesOnID()
        {
            // Rows of permitted branch ids for this user within the company.
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString()); // List Out The Branch IDvalue 
            StringBuilder s = new StringBuilder(); // Created New String Builder
            // The first row opens the query and the IN list, and each later row appends ", id".
            // Example: ids 3 and 5 with HQ status "1" give "... where branchid in (1 , 3 , 5 )".
            for (int i = 0; i < DT.Rows.Count; i++) // Concatinate Query String Builder
            {
                DataRow DtRow1 = DT.Rows[i];
                RBranchid = DtRow1["Branchid"].ToString();
                if (s.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    s.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // HQ status is checked only while the builder is still empty. Status "1" adds
                    // branch id 1 to the list ahead of the user's branches.
                    string HQStatus = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (HQStatus == "0")
                    {
                        Branchid = RBranchid;
                        s.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (HQStatus == "1")
                    {
                        Branchid = RBranchid;
                        s.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }
            }
            // Closes the IN list opened by the first row.
            s.Append(")");
            Dt2 = ObjMain.GetData_DT(s.ToString()); // Concatinated Branchid Need To Assign the Dropdown
            // The dropdown is rebound only when branches were found. Index 0 is always the "Select
            // Branch" placeholder, which the change handler and grid commands treat as no branch
            // chosen.
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }


        /* ==============Multi Branch-Normal user============ */
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname"; ;
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Same binding as LoadBranchName, but from the super admin branch list for the company.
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
        #endregion

        /// <summary>
        /// Stores the given alias as the user's ActiveValue in portaldb.usermaster. The parameter
        /// hides the field of the same name, so the argument is what gets written.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {

            // Only a non-empty string passes. A UserId kept in session as another type reads as
            // null through "as string" and redirects to login.
            if (!string.IsNullOrEmpty(Session["UserId"] as string)) /* session null condition call*/
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] paramBranch = { new MySqlParameter("@ActiveValue", ActiveCallvalue),
                                                 new MySqlParameter("@Userid", Useridvalue) };

                // Parameterised update. The affected-row count goes to S.
                S = ObjMain.ExecuteQuery(QueryCurr_Select, paramBranch);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        #region load CategoryGrid


        protected void btnGetReports_Click(object sender, EventArgs e)
        {



        }


        #endregion

        /// <summary>
        /// Persists the chosen branch before ActiveCall runs. ActiveCall reads ActiveValue from the
        /// database, so reversing the two calls would reload the previous branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the placeholder item, so choosing it changes nothing.
            if (cmbBranches.SelectedIndex == 0)
            {
                return;
            }
            // Looks up the branch alias for the selected branch id within the company from
            // session, in portaldb.companydetails.
            string Query = "select cd_branchalias from {0}.companydetails where cm_id={1} and cd_branchid =" + cmbBranches.SelectedValue + ";";
            string Rquery = string.Format(Query, "portaldb", Session["CM_ID"].ToString());
            R_BrachAlias = ObjMain.ExecuteScalar(Rquery);
            UPDATEBRANCH(R_BrachAlias);
            ActiveCall();
        }
        /// <summary>
        /// Binds the grid with the categories from one branch schema, which is passed in as the
        /// alias and substituted for {0}.
        /// </summary>
        public void LoadCategoryGrid(string Branch_AliasName)
        {
            // The inner join keeps only menu rows whose CategoryId exists in inventorycategories.
            // Visibility 'Y'/'N' is shown as Enable/Disable, and any other value gives NULL.
            // time() drops the date part. ActiveTiming '0'/'1' becomes the text 'false'/'true'.
            // Rows are sorted visibility descending, so 'Y' comes before 'N', then by sequence
            // number and description.
            string CategorySelectQ = " select "                                                                                                                           +

             "   M.MenuId,"                                                                                                                                               +
             "   M.ParentMenuId,"                                                                                                                                         +
             "   M.Title,"                                                                                                                                                +
             "   M.Description,"                                                                                                                                          +
             "   M.Url,"                                                                                                                                                  +
             "   M.CategoryId,"                                                                                                                                           +
             "   M.SeqNo,"                                                                                                                                                +
             "   M.Visibility ,"                                                                                                                                          +

             "   case "                                                                                                                                                   +
             "      M.visibility "                                                                                                                                        +
             "   when 'Y' then 'Enable' "                                                                                                                                 +
             "   when 'N' Then 'Disable' "                                                                                                                                +
             "   end as "                                                                                                                                                 +
             "   CurrentStatus,"                                                                                                                                          +

             "   time(FromTime) as FromTime,"                                                                                                                             +
             "   time(ToTime) as ToTime, "                                                                                                                                +

             "   Case " +
             "   ActiveTiming " +
             "   When '0' then 'false' " +
             "   When '1' then 'true' " +
             "   end as ActiveTiming " +
             "   from "                                                                                                                                                   +
             "   {0}.menu as M " +
             "   inner join "                                                                                                                                             +
                    "{0}.inventorycategories  AS I On M.Categoryid=I.Categoryid "                                                                                                                                    +
             "   order by visibility desc,"                                                                                                                               +
             "   seqno asc,"                                                                                                                                              +
             "   M.Description asc; ";

            // Both {0} placeholders, the menu and the categories table, get the same schema name.
            string CateogryQuery = string.Format(CategorySelectQ, Branch_AliasName);

            // Dt2 is reused here. It also held the branch list in LoadBranchesOnID, which is
            // harmless because the dropdown is bound before this runs.
            Dt2 = ObjMain.GetData_DT(CateogryQuery);
            grdCategoryCustom.DataSource = Dt2;
            grdCategoryCustom.DataBind();
        }

        /// <summary>
        /// Handles the row buttons. CommandArgument carries the row index, which picks the row
        /// whose category id, sequence box and status label are read. Nothing is written while the
        /// placeholder branch is selected. A successful update alerts and reloads the page so the
        /// grid is fetched again.
        /// </summary>
        protected void grdCategoryCustom_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Enable")
            {
                int actindex = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = grdCategoryCustom.Rows[actindex];
                string CateyID = (row.FindControl("lblCategoryNo1") as Label).Text;
                string CateyName = (row.FindControl("lblCategoryName") as Label).Text;
                string SeqnoValue = (row.FindControl("txtSeqno") as TextBox).Text;
                string CurrVisiablStatus = (row.FindControl("lblVisiblityStatus") as Label).Text;

                // The branch comes from the dropdown's display text, converted to its schema alias
                // before it is formatted into the table name.
                if (cmbBranches.SelectedIndex != 0)// Action Operator Priority
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    // A row shown as Disable is switched on and saves its typed sequence number. A
                    // row already shown as Enable only saves the sequence number.
                    if (CurrVisiablStatus.ToString().Trim() == "Disable")
                    {
                        string Query12 = "UPDATE {0}.menu  SET Visibility='Enable' , SeqNo=@SeqNo  where CategoryId=@CategoryId ";
                        string Rquery12 = string.Format(Query12, Cmb_BranchName);
                        MySqlParameter[] param12 = {new MySqlParameter("@Visibility",  "Enable"),  new MySqlParameter("@SeqNo",  SeqnoValue), new MySqlParameter("@CategoryId",  CateyID)};
                        K = ObjMain.ExecuteQuery(Rquery12, param12);
                        // When no row matched, K is 0 and the page stays as it is without a
                        // message.
                        if (K > 0)
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Weborder Category Updated ');location.href='CategoryCustomize.aspx'", true);

                        }
                    }
                    else if (CurrVisiablStatus.ToString().Trim() == "Enable")
                    {
                        string Query12 = "UPDATE {0}.menu  SET  SeqNo=@SeqNo  where CategoryId=@CategoryId ";
                        string Rquery12 = string.Format(Query12, Cmb_BranchName);
                        MySqlParameter[] param12 = {new MySqlParameter("@SeqNo",  SeqnoValue),
                                                    new MySqlParameter("@CategoryId",  CateyID)};
                        K = ObjMain.ExecuteQuery(Rquery12, param12);
                        if (K > 0)
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Weborder Category Updated ');location.href='CategoryCustomize.aspx'", true);
                        }
                    }
                }
            }
            // The mirror of Enable. A row shown as Enable is switched off with its sequence
            // number, and a row already shown as Disable only saves its sequence number.
            if (e.CommandName == "Disable")
            {
                int actindex = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = grdCategoryCustom.Rows[actindex];
                string CateyID = (row.FindControl("lblCategoryNo1") as Label).Text;
                string CateyName = (row.FindControl("lblCategoryName") as Label).Text;
                string SeqnoValue = (row.FindControl("txtSeqno") as TextBox).Text;
                string CurrVisiablStatus = (row.FindControl("lblVisiblityStatus") as Label).Text;

                if (cmbBranches.SelectedIndex != 0)// Action Operator Priority
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    if (CurrVisiablStatus.ToString().Trim() == "Enable")
                    {
                        string Query12 = "UPDATE {0}.menu  SET Visibility=@Visibility , SeqNo=@SeqNo  where CategoryId=@CategoryId ";
                        string Rquery12 = string.Format(Query12, Cmb_BranchName);
                        MySqlParameter[] param12 = {new MySqlParameter("@Visibility",  "Disable"),  new MySqlParameter("@SeqNo",  SeqnoValue), new MySqlParameter("@CategoryId",  CateyID)};
                        K = ObjMain.ExecuteQuery(Rquery12, param12);
                        if (K > 0)
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Weborder Category Updated ');location.href='CategoryCustomize.aspx'", true);
                        }
                    }
                    else if (CurrVisiablStatus.ToString().Trim() == "Disable")
                    {
                        string Query12 = "UPDATE {0}.menu  SET  SeqNo=@SeqNo  where CategoryId=@CategoryId ";
                        string Rquery12 = string.Format(Query12, Cmb_BranchName);
                        MySqlParameter[] param12 = {new MySqlParameter("@SeqNo",  SeqnoValue),
                                                    new MySqlParameter("@CategoryId",  CateyID)};
                        K = ObjMain.ExecuteQuery(Rquery12, param12);
                        if (K > 0)
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Weborder Category Updated ');location.href='CategoryCustomize.aspx'", true);
                        }
                    }
                }
            }
            // Saves the time window and the timing checkbox for one category. The checkbox is
            // stored as 1 when checked and 0 when not.
            if (e.CommandName == "Save")
            {
                int actindex = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = grdCategoryCustom.Rows[actindex];
                string CateyID = (row.FindControl("lblCategoryNo1") as Label).Text;
                string FromTime = (row.FindControl("txtFromtime") as TextBox).Text;
                string ToTime = (row.FindControl("txtTotime") as TextBox).Text;

                var chkTiming = (row.FindControl("chkActive") as CheckBox);
                int chkStatus;
                if (chkTiming.Checked == false)
                {
                    chkStatus = 0;
                }
                else
                {
                    chkStatus = 1;
                }

                if (cmbBranches.SelectedIndex != 0)// Action Operator Priority
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    // Extra arguments given to string.Format beyond {0} are ignored, so only the
                    // schema name is placed in the text.
                    string UpdateTiming12 = "Update {0}.Menu Set FromTime=@FromTime ,ToTime=@ToTime,ActiveTiming=@ActiveTiming where CategoryId= @CategoryId ";
                    string RquUpdateTiming12 = string.Format(UpdateTiming12, Cmb_BranchName,FromTime,ToTime);
                    // Blank time boxes store NULL. Other text goes through Convert.ToDateTime with
                    // the server culture, so "09:30" becomes today at 09:30, and unparseable text
                    // throws a FormatException.
                    MySqlParameter[] paramTiming12 = { new MySqlParameter("@FromTime",  FromTime == "" ? (object)DBNull.Value : Convert.ToDateTime(FromTime)),
                                                       new MySqlParameter("@ToTime",  ToTime == "" ? (object)DBNull.Value : Convert.ToDateTime(ToTime)),
                                                       new MySqlParameter("@ActiveTiming",  chkStatus),
                                                       new MySqlParameter("@CategoryId",  CateyID)};
                    UpdateTiming = ObjMain.ExecuteQuery(RquUpdateTiming12, paramTiming12);
                    // Unlike the visibility commands, a zero count here shows a failure alert, and
                    // both outcomes reload the page.
                    if (UpdateTiming > 0)
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Timing Successfully Updated. ');location.href='CategoryCustomize.aspx'", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Failed to Update Category Timing, Please Contact Fentevan Support. ');location.href='CategoryCustomize.aspx'", true);
                    }
                }
            }

        }

        /// <summary>
        /// Runs for each bound data row. Time boxes start disabled when the row's timing checkbox
        /// is unchecked. When write access in session is "N", all three action buttons are disabled
        /// and marked.
        /// </summary>
        protected void grdCategoryCustom_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                CheckBox chkRow = (e.Row.FindControl("chkActive") as CheckBox);
                TextBox txt1 = (TextBox)e.Row.FindControl("txtFromtime");
                TextBox txt2 = (TextBox)e.Row.FindControl("txtTotime");
                Button txtSave = (Button)e.Row.FindControl("btnSave");
                Button txtActive = (Button)e.Row.FindControl("btnEnable");
                Button txtInActive = (Button)e.Row.FindControl("btnDisable");

                if (chkRow.Checked == false)
                {
                    txt1.Enabled = false;
                    txt2.Enabled = false;
                }

                //Applying Write Access button validation  
                if (Session["Write_Acess"].ToString() == "N")
                {
                    txtSave.CssClass = ("alert-danger");
                    txtSave.Enabled = false;
                    txtSave.ToolTip = " Write Permission Not Allowed for this user ! ";
                    txtActive.CssClass = ("alert-danger");
                    txtActive.Enabled = false;
                    txtActive.ToolTip = " Write Permission Not Allowed for this user ! ";
                    txtInActive.CssClass = ("alert-danger");
                    txtInActive.Enabled = false;
                    txtInActive.ToolTip = " Write Permission Not Allowed for this user ! ";
                }
            }
        }

        /// <summary>
        /// Recomputes the state of every row, not only the one clicked. Each row's time boxes are
        /// enabled exactly when its checkbox is checked, matching the rule applied at bind time.
        /// </summary>
        protected void chkActive_Changed(object sender, EventArgs e)
        {
            foreach (GridViewRow row in grdCategoryCustom.Rows)
            {
                CheckBox chk = row.Cells[8].FindControl("chkActive") as CheckBox;
                TextBox txt1 = row.Cells[6].FindControl("txtFromtime") as TextBox;
                TextBox txt2 = row.Cells[6].FindControl("txtTotime") as TextBox;

                if (chk.Checked == true)
                {
                    txt1.Enabled = true;
                    txt2.Enabled = true;

                }
                else
                {
                    txt1.Enabled = false;
                    txt2.Enabled = false;
                }
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
           
        }
    }
}
