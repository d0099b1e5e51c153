/*
 * The page checks that a user is logged in and works out which branch they are working on. It then
 * loads their page rights and the Sales license flag into Session, and sends them to
 * DeniedPage.aspx when either of those is "N". Page_Load picks one of four paths from the Session
 * flags IsSuperAdmin, IsMultiBranch and PortalTypeId. On the multi-branch paths, LoadBranchesOnID
 * fills cmbBranches and ActiveCall restores the branch stored in portaldb.usermaster.ActiveValue.
 * Changing the dropdown reloads rights and the license for the chosen branch, and UPDATEBRANCH
 * writes the chosen alias back to ActiveValue. SQL is built by concatenation, with values passed
 * through SqlText and schema names through SqlName.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization.Charting;
using System.Data;
using CLS_BL;
using CLS_PL;
using System.Data.SqlClient;
using System.Configuration;
using System.Drawing;


namespace MILALIX
{
    public partial class Sales : System.Web.UI.Page
    {
        /// <summary>
        /// ASP.NET creates a new Page instance for every request, so these objects and all fields
        /// below start fresh on each postback; only Session carries state between requests.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        #region DATA VARIABLES
        int K = 0;
        int L = 0;
        /// <summary>
        /// S receives the affected-row count returned by the update in UPDATEBRANCH.
        /// </summary>
        int S = 0;

        /// <summary>
        /// Read when the page is constructed; if either connection-string name is missing from
        /// configuration, the indexer returns null and the property access throws.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        
        /// <summary>
        /// Captured once per page instance; Curr_DateOnly uses the yyyy-MM-dd format that seeds the
        /// date boxes.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        System.DateTime MonthstartDt;
        DataSet ds = new DataSet();

        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();

        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();

        global::MySql.Data.MySqlClient.MySqlCommand Cmdv = new global::MySql.Data.MySqlClient.MySqlCommand();

        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;


        /// <summary>
        /// PID is set to "64" in Page_Load and is the page key passed to every rights lookup.
        /// </summary>
        String PID = string.Empty;
        String Page_Acess = String.Empty;
        String Read_Acess = String.Empty;
        String Write_Acess = String.Empty;
        String Isdowld_Acess = String.Empty;
        String Rcd_id = String.Empty;
        String RPortalid = String.Empty;
        String Useridvalue = string.Empty;
        String QueryCurr_Select = String.Empty;
        String L_MaxUserCnt = String.Empty;
        String L_Sales = string.Empty;

        string Branchidval = string.Empty;
        String BranchFullName = string.Empty;
        String Curr_BranchFullName = string.Empty;
        String Cmb_BranchName = string.Empty;
        String HQ = string.Empty;
        String Cm_id = string.Empty;
        String ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = String.Empty;

        String RBranchid = string.Empty;
        String Branchid = string.Empty;

       
        #endregion

        // Escapes a value for use inside a quoted SQL string literal.
        private static string SqlText(string value)
        {
            // MySqlHelper.EscapeString backslash-escapes quotes and backslashes, so a value such
            // as ab'c becomes ab\'c and can sit inside '...'; null is treated as an empty string.
            return global::MySql.Data.MySqlClient.MySqlHelper.EscapeString(value ?? string.Empty);
        }

        // Quotes a value for use as a SQL schema name.
        private static string SqlName(string value)
        {
            // Wraps the name in backticks and doubles any embedded backtick, so a`b becomes
            // `a``b`; null is treated as an empty string.
            return "`" + (value ?? string.Empty).Replace("`", "``") + "`";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            PID = "64";
            if (!IsPostBack)
            {
                // Defaults are set only on the first request so that dates the user typed survive
                // postbacks.
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            // MonthstartDt is the first day of the current month at midnight.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            if (Session["UserName"] == null)
            {
                // Response.Redirect(string) ends the response, so the Session reads below are not
                // reached for a user without a session.
                Response.Redirect("Login.aspx");

            }

            // The order of this chain matters: this first test needs both flags, so a super admin
            // who is also multi-branch is handled here and never by the next two branches.
            // Convert.ToBoolean treats a missing flag as false, but a missing PortalTypeId throws
            // on ToString.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack) //IsSuperAdmin true And IsMultiBranch As well
                {
                    // The dropdown must be bound before ActiveCall, which searches its items by
                    // text and reads SelectedItem.
                    LoadBranchesOnID();
                    string Sql = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Sql);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        // ActiveCall runs its own ActiveValue query rather than using the value
                        // read above.
                        ActiveCall();
                    }
                }

            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    // IsSuperAdmin true IsMultiBranch False
                    LoadBranchesOnID();
                }
                // This runs on postbacks too, so cd_BranchAlias follows the dropdown text; after
                // the first bind the selected item is the "Select Branch" placeholder.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    LoadBranchesOnID();//IsSuperAdmin false IsMultiBranch True
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                // Users with a single branch get no dropdown; their branch comes from
                // Session["Branch_HQ"], and the label shows its full name resolved through the
                // company id and HQ.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights here are looked up by user and page only, with no branch id. If no row
                // comes back, Session keeps whatever rights it already held.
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
                // On this path L_Sales is not read from the license table, so the check uses the
                // value already in Session; a missing key makes ToString throw.
                if (Session["L_Sales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    if (!IsPostBack)
                    {
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            // Response.Write emits the alert script ahead of the page markup; the
                            // download button then keeps the visibility set in markup.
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
        #region GetBranches
        /// <summary>
        /// Builds an IN list from the user's branch ids. For example, rows 3, 5 and 7 with status
        /// "0" give "... where branchid in ( 3   ,5    ,7    )". With status "1" the list starts
        /// with 1, so branch 1 is always included. The placeholder is then inserted above the bound
        /// rows.
        /// </summary>
        public void LoadBranchesOnID()
        {


            
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            System.Text.StringBuilder q = new System.Text.StringBuilder();

            for (int i = 0; i < DT.Rows.Count; i++)
            {
                var dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();


                // Once the SELECT prefix is in the builder, each later id is appended with a
                // leading comma.
                if (q.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    q.Append("  " + RBranchid + "    ");

                }
                else
                {
                    // The HQ status is fetched only while the builder is still empty, so only the
                    // first row that produces a prefix decides whether branch 1 is included.
                    string vw_status = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (vw_status == "0")
                    {
                        Branchid = RBranchid;
                        q.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + SqlName(Session["Branch_HQ"].ToString()) + ".branches where branchid in ( " + Branchid + " ");

                    }
                    else if (vw_status == "1")
                    {
                        Branchid = RBranchid;
                        q.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + SqlName(Session["Branch_HQ"].ToString()) + ".branches where branchid in (1 , " + Branchid + " ");

                    }

                }


            }
            q.Append(")");

            Dt2 = ObjMain.GetData_DT(q.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder at index 0 is the item that cmbBranches_SelectedIndexChanged
                // treats as a reset.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        #endregion GetBranches

        #region ActiveCall
        /// <summary>
        /// Restores the user's last branch, loads rights and the license for it, and selects it in
        /// the dropdown.
        /// </summary>
        public void ActiveCall()
        {
            string Sql = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Sql);
            // An empty stored value falls back to the user's first branch from GetFirstBranch8.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString()); //First Branch Name for Each User

            }
            // The stored alias is used both as the schema name and as the branch name. A match on
            // branchID 1 replaces it with the first branch and persists that choice through
            // UPDATEBRANCH.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + SqlName(ActiveCallvalue) + ".branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString()); //First Branch Name for Each User
                UPDATEBRANCH(ActiveCallvalue);
            }


            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);

            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // The dropdown is matched by full name, not by id; if no item matches, the current
            // selection stays.
            ListItem Curr_BranchItem = cmbBranches.Items.FindByText(Curr_BranchFullName);
            if (Curr_BranchItem != null)
            {
                Curr_BranchItem.Selected = true;
            }
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            // Unlike the single-branch path, rights here are looked up per branch id.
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

            //*******************************For License Details************************

            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlText(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            // License lookup chain: the company cd_id comes from the selected branch id and alias,
            // then the portal type from invoicedetails. That portal type selects the license row
            // whose SALES column gives the flag.
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlText(Rcd_id) + "';");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {
                L_Sales = DtLicense.Rows[0]["SALES"].ToString();
                Session["L_Sales"] = L_Sales;
            }

            //*******************************For License Details************************


            if (Session["L_Sales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                // Either flag equal to "N" denies the page.
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {

                // cd_BranchAlias is overwritten with the selected item's display text.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Blocks the request thread for 2000 ms before returning.
                System.Threading.Thread.Sleep(2000);

            }

        }
        #endregion ActiveCall
        #region LoadBranchName
        // Colleccting Branch Name based on Login Credentials
        public void LoadBranchName()
        {

            
            // Fills the same dropdown from GetBranchOnLoginValues8 with the same placeholder; with
            // no rows, the dropdown is left as it was.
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
        #endregion LoadBranchName
        #region LoadBranchName4SuperAdmin
        public void LoadBranchName4SuperAdmin()
        {

          
            
            // Same binding as LoadBranchName but sourced from GetBranchOnSuperAdmin8.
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

        #endregion LoadBranchName4SuperAdmin
        #region UPDATEBRANCH
        //UserMaster Table: store the ActiveValue used by ActiveCall when the branch changes
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The `as string` cast yields null when UserId is missing or not stored as a string,
            // which sends the user to the login page instead of updating.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // Both the new value and the user id are escaped before concatenation.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid='" + SqlText(Useridvalue) + "'";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);

            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        #endregion UPDATEBRANCH


        protected void btnGetReports_Click(object sender, EventArgs e)
        {

        }






        #region CmbBranchchanged
        /// <summary>
        /// Choosing the placeholder redirects to a fresh GET of Sales.aspx, so Page_Load reruns its
        /// first-load path and restores the stored branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("Sales.aspx");
            }
            else
            {
              
                #region Selected Index Changes
                // The selected branch id is HTML-encoded before being passed as the branch key for
                // rights.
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

                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
                // A match on branchID 1 resets the stored branch to the user's first branch from
                // GetFirstBranch7, and the license lookup is skipped.
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString()); //First Branch Name for Each User
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    // Otherwise the dropdown's full name is mapped back to the branch alias, which
                    // drives the same company, invoice and license chain used in ActiveCall.
                    BranchFullName = cmbBranches.SelectedItem.Text;

                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlText(Microsoft.Security.Application.Encoder.HtmlEncode(cmbBranches.SelectedItem.Value)) + "' and cd_branchalias='" + SqlText(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlText(Rcd_id) + "';");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                // When the license lookup was skipped, DtLicense is still the empty table created
                // for this page, so Session["L_Sales"] keeps its earlier value.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_Sales = DtLicense.Rows[0]["SALES"].ToString();
                    Session["L_Sales"] = L_Sales;
                }
                
                
                // Same denial rule as Page_Load and ActiveCall, applied with the rights just
                // loaded for the chosen branch.
                if (Session["L_Sales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    
                }
               
                #endregion

            }
            // Runs for both outcomes above, storing Cmb_BranchName as ActiveValue for the next
            // first load; after a Response.Redirect the request has ended and this line is not
            // reached.
            UPDATEBRANCH(Cmb_BranchName); 
        }
        #endregion
    }
}
