/*
 * Serves a web page where a signed-in user creates new portal users. On each load it checks the
 * session and stores the caller's cm_id in a hidden field. Then, based on the session's
 * super-admin, multi-branch and portal-type flags, it fills the branch, company and branch-header
 * drop-downs, and copies page rights and license flags into session. Users without access are
 * redirected to DeniedPage.aspx. Saving runs in order: ReadBranchInfo resolves the chosen branch
 * header, SaveCreateUser inserts a usermaster row if the name is unused, and UserCreatedLogs
 * records a usercreatedlog entry.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using MySql.Data.MySqlClient;
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class UserCreation : System.Web.UI.Page
    {
        //################### Class Decleration ##########################
        BL_SELECT ObjSel = new BL_SELECT();
        /// <summary>
        /// These helper objects and all fields below are created anew with each page instance, so
        /// no value survives between requests except through session, view state or the database.
        /// </summary>
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        private int K = 0;
        /// <summary>
        /// Receives the int result of ObjMain.ExecuteQuery for the usermaster insert and again for
        /// the usercreatedlog insert.
        /// </summary>
        private int L = 0;
        private int S = 0;
        /// <summary>
        /// A missing "ConMysql" or "ConRDS" entry makes the indexer return null, and reading
        /// ConnectionString then throws while the page is being constructed.
        /// </summary>
        String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        String ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Fixed when the page instance is built, as a year-month-day hour:minute:second string.
        /// UserCreatedLogs parses it back with Convert.ToDateTime, so the log time has whole-second
        /// precision.
        /// </summary>
        String Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        String Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Set in Page_Load to day 1 of the current month at midnight.
        /// </summary>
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

        private String UserId = string.Empty;
        private String UserName = string.Empty;
        private String PortalTypeId = string.Empty;
        private String cd_Id = string.Empty;
        private String Datapath = string.Empty;
        private String cd_BranchAlias = string.Empty;
        private String IsMultiBranch = string.Empty;
        private String IsSuperAdmin = string.Empty;
        /// <summary>
        /// Holds the branch alias read from usermaster.ActiveValue. ActiveCall also uses it as a
        /// database schema name in its queries.
        /// </summary>
        private String ActiveCallvalue = string.Empty;
        private String PID = string.Empty;
        /// <summary>
        /// The four access fields hold the rights row's columns as text. The checks on this page
        /// compare Page_Acess and Isdowld_Acess against "N".
        /// </summary>
        private String Page_Acess = string.Empty;
        private String Read_Acess = string.Empty;
        private String Write_Acess = string.Empty;
        private String Isdowld_Acess = string.Empty;

        private String Rcd_id = string.Empty;
        private String RPortalid = string.Empty;
        private String Useridvalue = string.Empty;
        private String QueryCurr_Select = string.Empty;
        private String L_MaxUserCnt = string.Empty;
        private String L_RetailPayment = string.Empty;
        private String Branchidval = string.Empty;
        private String BranchFullName = string.Empty;
        private String Curr_BranchFullName = string.Empty;
        private String Cmb_BranchName = string.Empty;
        private String HQ = string.Empty;
        private String Cm_id = string.Empty;
        private String ISHQ = string.Empty;
     
        DataSet DS = new DataSet();
        /// <summary>
        /// The fields from here down serve the save path and are filled by ReadBranchInfo. They are
        /// separate from the similarly named cd_Id, Datapath and cd_BranchAlias above, which
        /// Page_Load and ActiveCall fill.
        /// </summary>
        private String cd_id = string.Empty;
        private String Cust_Id = string.Empty;
        private String DataPath = string.Empty;
        private String Cd_BranchAlias = string.Empty;
        private String cd_BranchId = string.Empty;
        private String IsmultiBranch = string.Empty;
        /// <summary>
        /// The cd_hq value of the selected branch header. Code passes it to Convert.ToInt32, where
        /// null yields 0 and non-numeric text throws FormatException; the value 1 selects the HQ
        /// handling.
        /// </summary>
        private String ChkHq = string.Empty;
        /// <summary>
        /// Written unchanged into the Status column of every user this page inserts.
        /// </summary>
        string Status = "A";
        string GCmid = string.Empty;



        protected void Page_Load(object sender, EventArgs e)
        {

            // Requests without a session user name go to the login page. The one-argument Redirect
            // ends the response, so nothing below runs for them.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            
           // A fixed page id passed to every page-rights lookup on this page.
           PID = "9";
            // The "as string" cast gives null for a missing or non-string value, which skips the
            // cm_id lookup.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                string query = "select cm_id from  {0}.usermaster where userid=@userid;";
                string Ds = string.Format(query, "portaldb");
                MySqlParameter[] mp = { new MySqlParameter("@userid", Session["UserId"].ToString()) };
                 // This runs on every request, including postbacks. LoadCompany and
                 // LoadBranchHeader filter by hidCmid.Value, so the hidden field must be set
                 // before they run.
                 GCmid = ObjMain.NewExecuteScalar(Ds, mp);
                hidCmid.Value = GCmid;
            }
            // For example, any day in a month gives day 1 of that month at 00:00.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            //################# User UI Conditional Logics ################3
            //############################# Super Adimn ##########3
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    // Super admin with multi-branch and no portal type. The branch list must be
                    // bound first because ActiveCall selects an entry of cmbBranches by its text.
                    LoadBranchName4SuperAdmin();
                    String ActiveValue = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] activeParams = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
                     ActiveCallvalue = ObjMain.NewExecuteScalar(ActiveValue, activeParams);
                    //Active Value Exists
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // Super admin without multi-branch gets the admin branch list plus company and
                    // branch-header lists, bound only on the first load.
                    LoadBranchName4SuperAdmin();
                    LoadCompany();
                    LoadBranchHeader();
                }
                // This runs on every request. On first load it reads the inserted "Select Branch"
                // entry, since a DropDownList selects index 0 by default; on postback it reads the
                // choice restored from view state.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // A multi-branch user who is not a super admin gets the branch list, then
                    // ActiveCall picks the active branch, rights and license.
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                ////################ Single User #############
                cmbBranches.Enabled = false;
                // A single-branch user does not see the branch selector. The label shows the full
                // branch name resolved from Cd_Id through the company id and its HQ.
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                    Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                //########################## Calling Common Value Page Rights C.S #####################   
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                // Rights are copied into session only when a row exists. Otherwise the session
                // keeps whatever values an earlier request stored.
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
                //########################## Checking User Rights ####################
                if (Session["L_RetailPayment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    // Access is denied when the license lacks retail payment or the page-access
                    // flag is "N". The redirect ends the response.
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        LoadCompany();
                        LoadBranchHeader();
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            // Response.Write emits the alert script ahead of the page markup, so
                            // it fires as the page starts to render.
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resolves the user's active branch and loads its rights and license. It reads
        /// usermaster.ActiveValue, falling back to the first branch of the session's Branch_HQ when
        /// empty. If that alias names the branch with id 1 in its own branches table, it switches
        /// to the first branch and saves that through UPDATEBRANCH. It then selects the matching
        /// cmbBranches entry, reads page rights for the branch, finds the company row and portal
        /// type, and reads the license. It redirects on denial, and otherwise binds the company and
        /// branch-header lists.
        /// </summary>
        public void ActiveCall()
        {
            String ActiveValue = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] activeParams = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
             ActiveCallvalue = ObjMain.NewExecuteScalar(ActiveValue, activeParams);
            // An empty result means no active branch has been stored yet for this user.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            MySqlParameter[] branchParams = { new MySqlParameter("@Branchname", ActiveCallvalue) };
            // The alias is inserted as the schema name, so it must match a database holding a
            // branches table. The parameters only bind the branch name.
            ISHQ= ObjMain.NewExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname=@Branchname and branchID=1;", branchParams);
            // A non-empty result means the active alias is the branch with id 1. It is replaced by
            // the first branch and written back, so later calls read the replacement.
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            //############# to find CURR_Branch Full Name  #######################
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            //############ to find cmb_Branch Real(HQ) Name ######################
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            //########################## Calling Common Value Page Rights C.S #####################
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            
            // The same alias is passed as both arguments. An empty result makes the rights lookup
            // below use the session's "Fistbranch" value.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            if (Branchidval != "")
            {
                
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }
           

            // When no rights row is found, the session access flags keep their earlier values, and
            // these feed the denial check further down.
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
            // The branch id comes from the cmbBranches entry selected by full name just above.
            // That selection must happen first, or the default first entry would be used.
            MySqlParameter[] companyParams = { new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                                       new MySqlParameter("@cd_branchalias", ActiveCallvalue) };
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", companyParams);
            //########################## To Know User License ####################
            MySqlParameter[] invoiceParams = { new MySqlParameter("@cd_id", Rcd_id) };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", invoiceParams);
            // The license row depends on the portal type of the company's invoice. RETAILPAYMENT
            // reaches session only when a row exists.
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_RetailPayment = DtLicense.Rows[0]["RETAILPAYMENT"].ToString();
                Session["L_RetailPayment"] = L_RetailPayment;
            }
            if (Session["L_RetailPayment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // The lists are bound only after the access check passes.
                LoadCompany();
                LoadBranchHeader();
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
            }
        }
        /// <summary>
        /// Binds the branches visible to a normal user, showing the full name with the branch id as
        /// the value. The "Select Branch" placeholder goes in at index 0 only when rows came back.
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
        /// Same binding as LoadBranchName, but the rows come from the super-admin lookup.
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
        /// Stores the given alias as the user's ActiveValue so the next ActiveCall reads it. The
        /// parameter hides the field of the same name inside this method.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] updateParams = { new MySqlParameter("@ActiveValue", ActiveCallvalue),
                                       new MySqlParameter("@Userid", Useridvalue) };
                // The int result is kept in S and not read on this page.
                S = ObjMain.ExecuteQuery(QueryCurr_Select, updateParams);
            }
            else
            {
                // Without a string UserId in session, the user is sent to log in again.
                Response.Redirect("Login.aspx");
            }
        }

        
        /// <summary>
        /// Lists companies for the cm_id held in hidCmid, showing cm_name with cm_id as the value.
        /// SaveCreateUser writes the selected value as the new user's cm_id.
        /// </summary>
        public void LoadCompany()
        {
            cmbCompanyName.DataSource = ObjBL.GetCompanyList(hidCmid.Value);
            cmbCompanyName.DataTextField = "cm_name";
            cmbCompanyName.DataValueField = "cm_id";
            cmbCompanyName.DataBind();
        }

        /// <summary>
        /// Lists branch headers for the same cm_id, showing the branch name with cd_id as the
        /// value. ReadBranchInfo reads that value on save.
        /// </summary>
        public void LoadBranchHeader()
        {
            cmbBranchHeader.DataSource = ObjBL.BranchHeader(hidCmid.Value);
            cmbBranchHeader.DataValueField = "cd_id";
            cmbBranchHeader.DataTextField = "cd_branchname";
            cmbBranchHeader.DataBind();
        }

      

        protected void btnGetReports_Click(object sender, EventArgs e)
        {
        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Save runs the whole creation path, including the log entry.
            SaveCreateUser();
        }

        /// <summary>
        /// Creates a user for the selected branch header. ReadBranchInfo fills the branch fields
        /// first. The user name is checked against usermaster, and a usermaster row is inserted
        /// with Active "0" and Status "A". A log entry follows. Every outcome shows an alert and
        /// reloads UserCreation.aspx.
        /// </summary>
        public void SaveCreateUser()
        {
            // Must run first. It sets cd_id, ChkHq, Cd_BranchAlias and DataPath, and for non-HQ
            // branches also PortalTypeId.
            ReadBranchInfo();
            ObjCustPL.UserName = txtUserName.Text.ToString().Trim();
            ObjCustPL.Password = txtPassword.Text.ToString().Trim();
            // For an HQ branch, ReadBranchInfo leaves PortalTypeId untouched, so this copies
            // whatever Page_Load put there; the HQ insert below then clears it.
            ObjCustPL.PortalTypeId = PortalTypeId;
            ObjCustPL.cd_id = cd_id;
            ObjCustPL.DataPath = DataPath;
            ObjCustPL.cd_BranchAlias = Cd_BranchAlias;
            // The two checkboxes become the text flags "1" or "0".
            if (chkIsMultiBranch.Checked==true)
            {
                string Ireg = "1";
                ObjCustPL.IsMultiBranch = Ireg;
            }
            else
            {
                string Ireg = "0";
                ObjCustPL.IsMultiBranch = Ireg;
            }
            if (chkIsSuperAdmin.Checked==true)
            {
                string Ireg = "1";
                ObjCustPL.IsSuperAdmin = Ireg;
            }
            else
            {
                string Ireg = "0";
                ObjCustPL.IsSuperAdmin = Ireg;
            }
            
            // A cd_hq other than 1 takes the path that stores PortalTypeId. An HQ branch (1) uses
            // the insert that leaves that column out.
            if (Convert.ToInt32(ChkHq) != 1)
            {
                string Q = "Select UserName from {0}.usermaster where Username=@Username;";
                string QuerySave = string.Format(Q, "portaldb");
                MySqlParameter[] paramArray = { new MySqlParameter("@Username", txtUserName.Text.ToString().Trim()) };
                string exec = ObjMain.NewExecuteScalar(QuerySave, paramArray);
                // Any non-empty result means the trimmed user name already exists, so nothing is
                // inserted.
                if (exec != "")
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User Name Exist ! Try Another UserName');location.href='UserCreation.aspx '", true);
                }
                else
                {
                    // New users start with Active "0".
                    string Active = "0";
                    string QuerySyntax = " Insert into  {0}.usermaster(UserName,Password,PortalTypeId,cm_id,cd_id,Datapath,cd_BranchAlias,IsMultiBranch,IssuperAdmin,Status,Active)" +
                                                "Values(@UserName, @Password,@PortalTypeId,@cm_id ,@cd_id,@Datapath,@cd_BranchAlias,@IsMultiBranch,@IssuperAdmin,@Status,@Active);";
                    string QueryInsert = string.Format(QuerySyntax, "portaldb");

                    MySqlParameter[] paramArray1 = {new MySqlParameter("@UserName", ObjCustPL.UserName),
                                       new MySqlParameter("@Password", ObjCustPL.Password),
                                       new MySqlParameter("@PortalTypeId", ObjCustPL.PortalTypeId),
                                       new MySqlParameter("@cm_id",cmbCompanyName.SelectedItem.Value),
                                       new MySqlParameter("@cd_id", ObjCustPL.cd_id),
                                       new MySqlParameter("@Datapath", ObjCustPL.DataPath),
                                       new MySqlParameter("@cd_BranchAlias", ObjCustPL.cd_BranchAlias),
                                       new MySqlParameter("@IsMultiBranch", ObjCustPL.IsMultiBranch),
                                       new MySqlParameter("@IssuperAdmin", ObjCustPL.IsSuperAdmin),
                                       new MySqlParameter("@Status", Status),
                                        new MySqlParameter("@Active", Active)};
            L = ObjMain.ExecuteQuery(QueryInsert, paramArray1);
                    // The log entry is written after the insert, whatever the insert returned.
                    UserCreatedLogs();
                    if (L > 0)
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User Has been Created');location.href='UserCreation.aspx '", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User  Creation Failed');location.href='UserCreation.aspx '", true);
                    }
                }
            }
            else
            {
                // HQ path: the same duplicate-name check, followed by an insert without the
                // PortalTypeId column.
                string Q1 = "Select UserName from {0}.usermaster where Username=@Username;";
                string QuerySave1 = string.Format(Q1, "portaldb");
                MySqlParameter[] paramArray = { new MySqlParameter("@Username", txtUserName.Text.ToString().Trim()) };
                string execok = ObjMain.NewExecuteScalar(QuerySave1, paramArray);
                if (execok != "")
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User Name Exist ! Try Another UserName');location.href='UserCreation.aspx '", true);
                }
                else
                {
                    string Active = "0";
                    string QuerySyntax = " Insert into  {0}.usermaster(UserName,Password,cm_id,cd_id,Datapath,cd_BranchAlias,IsMultiBranch,IssuperAdmin,Status,Active)" +
                                                "Values(@UserName, @Password,@cm_id ,@cd_id,@Datapath,@cd_BranchAlias,@IsMultiBranch,@IssuperAdmin,@Status,@Active);";
                    string QueryInsert = string.Format(QuerySyntax, "portaldb");
                    // Cleared so the HQ user carries no portal type in ObjCustPL.
                    ObjCustPL.PortalTypeId="";
                    MySqlParameter[] paramArray1 = {new MySqlParameter("@UserName", ObjCustPL.UserName),
                                       new MySqlParameter("@Password", ObjCustPL.Password),
                                        new MySqlParameter("@cm_id",cmbCompanyName.SelectedItem.Value),
                                       new MySqlParameter("@cd_id", ObjCustPL.cd_id),
                                       new MySqlParameter("@Datapath", ObjCustPL.DataPath),
                                       new MySqlParameter("@cd_BranchAlias", ObjCustPL.cd_BranchAlias),
                                       new MySqlParameter("@IsMultiBranch", ObjCustPL.IsMultiBranch),
                                       new MySqlParameter("@IssuperAdmin", ObjCustPL.IsSuperAdmin),
                                       new MySqlParameter("@Status", Status),
                                        new MySqlParameter("@Active", Active)};
                    L = ObjMain.ExecuteQuery(QueryInsert, paramArray1);
                    UserCreatedLogs();
                    if (L > 0)
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User Has been Created');location.href='UserCreation.aspx '", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User  Creation Failed');location.href='UserCreation.aspx '", true);
                    }
                }
            }
        }
        /// <summary>
        /// Resolves the selected branch header's id, HQ flag and branch row. It then reads DataPath
        /// from the branches table of the database named by the branch alias. When no branch row
        /// comes back, the alias, path and portal type keep their defaults for this request.
        /// </summary>
        public void ReadBranchInfo()
        {
            cd_id = cmbBranchHeader.SelectedItem.Value;
            string Q = "select cd_hq from {0}.companydetails where cd_id=@cd_id";
            string QuerySave = string.Format(Q, "portaldb");
            MySqlParameter[] hqParams = { new MySqlParameter("@cd_id", cd_id) };
            ChkHq = ObjMain.NewExecuteScalar(QuerySave, hqParams);
            // A non-HQ header uses GetBranchInfo and an HQ header uses GetBranchInfoOnHQ. The same
            // test below decides whether Portaltypeid is read.
            if (Convert.ToInt32(ChkHq) != 1)
            {
                DT = ObjUserBL.GetBranchInfo(cd_id);
            }
            else
            {
                DT = ObjUserBL.GetBranchInfoOnHQ(cd_id);
            }
            if (DT.Rows.Count > 0)
            {
                if (Convert.ToInt32(ChkHq) != 1)
                {
                    PortalTypeId = DT.Rows[0]["Portaltypeid"].ToString();

                    Cd_BranchAlias = DT.Rows[0]["cd_BranchAlias"].ToString();
                    cd_BranchId = DT.Rows[0]["cd_Branchid"].ToString();
                    MySqlParameter[] pathParams = { new MySqlParameter("@Branchid", cd_BranchId) };
                    // The alias becomes the schema name, so the path lookup works only when that
                    // database has a branches table with this Branchid.
                    DataPath = ObjMain.NewExecuteScalar("select  DataPath from  " + Cd_BranchAlias + ".branches  where Branchid=@Branchid", pathParams);
                }
                else
                {
                    Cd_BranchAlias = DT.Rows[0]["cd_BranchAlias"].ToString();
                    cd_BranchId = DT.Rows[0]["cd_Branchid"].ToString();
                    MySqlParameter[] pathParams = { new MySqlParameter("@Branchid", cd_BranchId) };
                    DataPath = ObjMain.NewExecuteScalar("select  DataPath from  " + Cd_BranchAlias + ".branches  where Branchid=@Branchid", pathParams);
                }
            }
        }
        /// <summary>
        /// Writes a usercreatedlog row for the user just inserted. It finds the new userid by
        /// matching name and password, and uses it as the Logid and in the Details text. The local
        /// S hides the int field S inside this method.
        /// </summary>
        public void UserCreatedLogs()
        {
            string S = string.Empty;
            string Q3 = "select userid from {0}.usermaster where UserName=@UserName and Password=@Password ";
            string QuerySave3 = string.Format(Q3, "portaldb");
            MySqlParameter[] paramArray = { new MySqlParameter("@UserName", ObjCustPL.UserName),
                                       new MySqlParameter("@Password", ObjCustPL.Password)};
            // When no row matches, the userid and Logid come out as whatever empty value
            // NewExecuteScalar returns.
            S = ObjMain.NewExecuteScalar(QuerySave3, paramArray);

            String Cid = Convert.ToString(S); 
            
            ObjCustPL.UserId = Convert.ToString(Cid);
            ObjCustPL.CreateDt = Convert.ToDateTime(Curr_Date);
            ObjCustPL.CreateBy = Session["UserName"].ToString(); 

            string Q = " Insert into {0}.usercreatedlog (Logid,Cm_id,Details,CreatedDt,CreatedBy)" +
                        "  values(@Logid,@Cm_id,@Details,@CreatedDt,@CreatedBy);";
            string QuerySave = string.Format(Q, "portaldb");

            // The company name in Details and the log's Cm_id come from session CM_ID, not from
            // the company chosen in cmbCompanyName.
            string Cmpnm = ObjSel.GetCmp_Namee(Session["CM_ID"].ToString());

            string Details = " CompanyName: " + Cmpnm + " Created Userid:" + Cid + " Created By: " + ObjCustPL.CreateBy +
                    "   CreatedDate: " + ObjCustPL.CreateDt.ToString() + "  ";
            MySqlParameter[] paramArray6 = {new MySqlParameter("@Logid", Cid), new MySqlParameter("@Cm_id", Session["CM_ID"].ToString()),
                                       new MySqlParameter("@Details", Details),new MySqlParameter("@CreatedDt", ObjCustPL.CreateDt),
                                        new MySqlParameter("@CreatedBy", ObjCustPL.CreateBy)};
            // This overwrites L with the result of the log insert.
            L = ObjMain.ExecuteQuery(QuerySave, paramArray6);
        }
    }
   



    
}
