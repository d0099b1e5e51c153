/*
 * Manages the rows of five group tables (group1 to group5) inside a branch database chosen by the
 * user: it creates, searches, renames and deletes group names. Page_Load picks a path from the
 * session flags IsSuperAdmin, IsMultiBranch and PortalTypeId, fills the branch drop-down, and
 * copies page rights and license flags into session keys that later checks read. ActiveCall
 * restores the branch last saved in portaldb.usermaster.ActiveValue, and
 * cmbBranches_SelectedIndexChanged saves a new one through UPDATEBRANCH. Page fields start fresh
 * on every request, so each handler works out BranchAlias again before formatting it into SQL as
 * the schema. cmbGroupMain (through hidGroupName) picks the table for saving; cmbSearchGroup picks
 * it for search, edit and delete, and hidGroup1 carries the selected row id from the grid to the
 * update click.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Net.NetworkInformation;
using MySql.Data.MySqlClient;
using System.Text.RegularExpressions;
using System.Linq;
using log4net;

namespace MILALIX
{
    public partial class GroupMaster : System.Web.UI.Page
    {
        string PSett;
        string CatValue;
        string Grp1Value;
        string Grp2Value;
        string Grp3Value;
        string Grp4Value;
        string Grp5Value;

        /// <summary>
        /// Data-access helpers used by the handlers below; this page calls ObjSel, ObjUserBL,
        /// ObjMain and ObjCloudMain.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();

        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();

        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        /// <summary>
        /// K receives affected-row counts from ExecuteQuery and ExecuteNonQuery; S receives the
        /// count from the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        int K = 0;
        int L = 0;
        int U = 0;
        int S = 0;

        /// <summary>
        /// Both connection strings are read when the page object is built, which happens on each
        /// request. A missing "ConMysql" or "ConRDS" entry makes the indexer return null, so
        /// reading ConnectionString throws before any handler runs.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;

        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Fixed when the page object is built; Curr_DateOnly (for example "2024-03-05") becomes
        /// DateCreated for new groups in btnSave1_Click.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// Shared DataTables are reassigned by many methods (DT in particular holds branch lists,
        /// rights rows and grid data in turn), so a value is only valid until the next call that
        /// reuses the field.
        /// </summary>
        System.Data.DataSet ds = new DataSet();

        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();

        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        DataTable DTGroup1 = new DataTable();
        DataTable DTGroup2 = new DataTable();
        DataTable DTGroup3 = new DataTable();
        DataTable DTGroup4 = new DataTable();
        DataTable DTGroup5 = new DataTable();

        DataTable DTCommonGroup = new DataTable();

        DataTable DtCateoryList = new DataTable();
        DataTable DtCate_Printer = new DataTable();
        DataTable DTInvInfo = new DataTable();

        DataTable DTCheckBarcode = new DataTable();

        DataTable DTQry = new DataTable();


        /// <summary>
        /// Database (schema) name used as {0} in the formatted group queries. It is empty at the
        /// start of every request until a handler resolves it from the session or the drop-down.
        /// </summary>
        string BranchAlias = String.Empty;

        //Variables Declaration :Common Group1
        string Grp1_Maxid = String.Empty;
        string Grp2_Maxid = String.Empty;
        string Grp3_Maxid = String.Empty;
        string Grp4_Maxid = String.Empty;
        string Grp5_Maxid = String.Empty;

        string RCategoryNo = String.Empty;
        string RGroup1Name = String.Empty;
        string RGroup_Descp = String.Empty;
        string RActive_Stauts = String.Empty;
        string RUpdate_Status = String.Empty;
        string RBranch_Update = String.Empty;
        string RFlag1_Tax = String.Empty;
        string RFlag2_Printer = String.Empty;
        string RFireIndex = String.Empty;
        /// <summary>
        /// Id of the row picked in grdGroupnew; it is copied to hidGroup1 so it survives until
        /// btnUpdate1_Click on a later postback.
        /// </summary>
        string RGroup1ID = String.Empty;

        //End:Common Group1

        string GInventoryID = String.Empty;

        string GBarcode = String.Empty;
        string GInventoryName = String.Empty;
        string GDescription = String.Empty;
        string GCategoryID = String.Empty;
        string GClass = String.Empty;
        string GUnit = String.Empty;
        string GPrice = String.Empty;
        string GPrice2 = String.Empty;
        string GPrice3 = String.Empty;
        string GPrice4 = String.Empty;
        string GDateCreated = String.Empty;
        string GGroup1 = String.Empty;
        string GGroup2 = String.Empty;
        string GGroup3 = String.Empty;
        string GGroup4 = String.Empty;
        string GGroup5 = String.Empty;
        string GFlag1 = String.Empty;
        string GFlag2 = String.Empty;
        string GReorderLevel = String.Empty;
        string GMaximumLevel = String.Empty;
        string GSafetyLevel = String.Empty;

        string PortalTypeId = string.Empty;
        string ActiveCallvalue = String.Empty;

        string Datapath = string.Empty;

        string cd_BranchAlias = string.Empty;

        //User Rights Access
        string PID = String.Empty;
        string Page_Acess = String.Empty;
        string Read_Acess = String.Empty;
        string Write_Acess = String.Empty;
        string Isdowld_Acess = String.Empty;
        /// <summary>
        /// Company-detail id and portal type id looked up for the selected branch; together they
        /// find the license row.
        /// </summary>
        string Rcd_id = String.Empty;
        string RPortalid = String.Empty;
        string Useridvalue = String.Empty;
        string QueryCurr_Select = String.Empty;

        string L_MaxUserCnt = String.Empty;
        string L_RetailDashboard = String.Empty;
        string L_SummarySales = String.Empty;
        string L_ItemSales = String.Empty;
        string L_TaxAnalysis = String.Empty;
        string L_TopSale = String.Empty;
        string L_MothlySales = String.Empty;
        string L_HourlySales = String.Empty;
        string L_GroupSale = String.Empty;
        string L_Usercreation = String.Empty;
        string L_UserRights = String.Empty;
        string L_Stock = String.Empty;
        string L_Inventory = String.Empty;

        string Branchidval = String.Empty;
        string BranchFullName = String.Empty;
        string Curr_BranchFullName = string.Empty;

        string Cmb_BranchName = String.Empty;

        string AdjInvCost = String.Empty;

        string sChkBarcode = String.Empty;

        DataTable AdjDt = new DataTable();
        DataTable FAdjDt = new DataTable();

        string sSno = String.Empty;
        Int32 iSno = 0;

        string sCmd = String.Empty;

        string HQ = string.Empty;
        string Cm_id = string.Empty;

        string ISHQ = string.Empty;

        string RBranchid = string.Empty;

        string Branchid = String.Empty;

        string ReadHQ = string.Empty;


        /// <summary>
        /// Runs before any control event on every request. It chooses among four session-flag
        /// paths, loads the branch list only on the first GET, and for single-branch users enforces
        /// rights by redirecting.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            // Hidden at the start of every request; only grdGroupnew_SelectedIndexChanged shows it
            // again, during a request that selects a grid row.
            btnUpdate1.Visible = false;

            // Response.Redirect ends the request by default, so the session reads below never run
            // without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Page id sent to every rights lookup on this page.
            PID = "13";

            // The multi-branch super-admin test must come before the next one, because the next
            // condition is the same without the IsMultiBranch check and would otherwise catch
            // these users too.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && (Convert.ToBoolean(Session["IsMultiBranch"]) == true))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();

                    // Reads the branch alias this user last made active; ActiveCall reads the same
                    // column again.
                    string getStr = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] UserParam = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
                    ActiveCallvalue = Convert.ToString(ObjMain.NewExecuteScalar(getStr, UserParam));

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        this.ActiveCall(); // User Rights
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }

                // Runs on postbacks too, so BranchAlias reflects the drop-down's current text for
                // the event handler that follows.
                BranchFullName = cmbBranches.SelectedItem.Text;

                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                BranchAlias = Cmb_BranchName;

                if (!IsPostBack)
                {
                    this.ActiveCall(); // User Rights
                }
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    this.ActiveCall(); // User Rights
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Single-branch or portal users never see the drop-down. Because
                // cmbBranches.Visible is false, every handler below takes the schema from
                // Session["Branch_HQ"].
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Looks up the company id, then its HQ, then the full branch name shown beside the
                // title.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();


                //Normal User Rights Access

                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                // Only the first rights row is used. With no row the session keeps the flags from
                // an earlier page, and those are checked below.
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

                // A value of "N" for the L_ItemSales license flag or for page access sends the
                // user away. A read-only user (write access "N") is also sent away on this path.
                if (Session["L_ItemSales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Without download access, an alert script is written straight into the
                        // response and the group table is not preset.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");

                        }
                        else
                        {

                            if (!cmbBranches.Visible)
                            {

                                BranchAlias = Session["Branch_HQ"].ToString();

                                if(!IsPostBack)
                                {
                               

                                    string GP = string.Empty;

                                    // Maps cmbGroupMain positions 1 to 5 to the table names
                                    // "group1" to "group5"; index 0 leaves hidGroupName unchanged.
                                    if (cmbGroupMain.SelectedIndex == 1)
                                    {
                                        GP = "group1";

                                        hidGroupName.Value = GP;
                                    }
                                    else if (cmbGroupMain.SelectedIndex == 2)
                                    {
                                        GP = "group2";

                                        hidGroupName.Value = GP;
                                    }
                                    else if (cmbGroupMain.SelectedIndex == 3)
                                    {
                                        GP = "group3";

                                        hidGroupName.Value = GP;
                                    }
                                    else if (cmbGroupMain.SelectedIndex == 4)
                                    {
                                        GP = "group4";

                                        hidGroupName.Value = GP;
                                    }
                                    else if (cmbGroupMain.SelectedIndex == 5)
                                    {
                                        GP = "group5";

                                        hidGroupName.Value = GP;
                                    }

                                }

                            }

                        


                        }


                    }
                }
            }
            else
            {

            }
        }

        /// <summary>
        /// Shows the group-list modal, resolves the schema, then fills grdGroupnew with rows of the
        /// search-selected table that match the typed text.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        { //Search 

            // Registered before the grid is filled, but the script only runs in the browser after
            // the response arrives, so the modal shows the new rows.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalGroupList();", true);



            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;

                // The "HQ" entry maps directly to the session's HQ schema; any other full name is
                // converted to its schema by GetBranchRealValue.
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
            // Index n of cmbSearchGroup means table "groupn". Index 0 loads nothing, so the grid
            // keeps its previous rows.
            if (cmbSearchGroup.SelectedIndex == 1)
            {
                string GRPNAME = "group1";
                LoadCommonGroup(BranchAlias, GRPNAME, txtSearchGroupName.Text.ToString().Trim());
            }
            else if (cmbSearchGroup.SelectedIndex == 2)
            {
                string GRPNAME = "group2";
                LoadCommonGroup(BranchAlias, GRPNAME, txtSearchGroupName.Text.ToString().Trim());
            }
            else if (cmbSearchGroup.SelectedIndex == 3)
            {
                string GRPNAME = "group3";
                LoadCommonGroup(BranchAlias, GRPNAME, txtSearchGroupName.Text.ToString().Trim());
            }
            else if (cmbSearchGroup.SelectedIndex == 4)
            {
                string GRPNAME = "group4";
                LoadCommonGroup(BranchAlias, GRPNAME, txtSearchGroupName.Text.ToString().Trim());
            }
            else if (cmbSearchGroup.SelectedIndex == 5)
            {
                string GRPNAME = "group5";
                LoadCommonGroup(BranchAlias, GRPNAME, txtSearchGroupName.Text.ToString().Trim());
            }


       

        }

        /// <summary>
        /// Saves the edited name and description into the row whose id
        /// grdGroupnew_SelectedIndexChanged stored in hidGroup1. The table comes from
        /// cmbSearchGroup, not from cmbGroupMain.
        /// </summary>
        protected void btnUpdate1_Click(object sender, EventArgs e)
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

                    BranchAlias = Cmb_BranchName;
                }

            }

            string GrpName = string.Empty;

            // If no search group is selected, GrpName stays empty and the formatted statement
            // names no table.
            if (cmbSearchGroup.SelectedIndex == 1)
            {
                GrpName = "group1";
            }
            else if (cmbSearchGroup.SelectedIndex == 2)
            {
                GrpName = "group2";
            }
            else if (cmbSearchGroup.SelectedIndex == 3)
            {
                GrpName = "group3";
            }
            else if (cmbSearchGroup.SelectedIndex == 4)
            {
                GrpName = "group4";
            }
            else if (cmbSearchGroup.SelectedIndex == 5)
            {
                GrpName = "group5";
            }

            // Only the schema and table are formatted into the text; the name, description and id
            // are sent as MySqlParameter values. The name is trimmed, but the description is saved
            // as typed.
            string Qryg1 = "UPDATE  {0}.{1} SET GroupName=@GroupName,Description=@Description where GroupID=@GroupID";



            string Updategroup1 = String.Format(Qryg1, BranchAlias, GrpName);

            MySqlParameter[] LQryparameter = {

                                new MySqlParameter("@GroupName",txtGroupName.Text.ToString().Trim()),
                                new MySqlParameter("@Description",txtDescription.Text),
                                new MySqlParameter("@GroupID",hidGroup1.Value),

                                };

            // K is the affected-row count. Zero means no row had that GroupID (or the values were
            // unchanged), and the "NOT Updated" alert is shown.
            K = ObjMain.ExecuteQuery(Updategroup1, LQryparameter);




            if (K > 0)
            {
                // Navigating to GroupMaster.aspx after the alert reloads the page as a fresh GET,
                // which resets the form and restores the Save button.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Group  Name Updated ! ');location.href='GroupMaster.aspx'", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Group  Name NOT Updated ! ');location.href='GroupMaster.aspx'", true);
            }

        }
        /// <summary>
        /// Records the table chosen for new entries in hidGroupName, which btnSave1_Click needs on
        /// a later postback, and clears the inputs so the new entry starts empty.
        /// </summary>
        protected void cmbGroupMain_SelectedIndexChanged(object sender, EventArgs e)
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

                    BranchAlias = Cmb_BranchName;
                }

            }

            string GP = string.Empty;

            if (cmbGroupMain.SelectedIndex == 1)
            {
                GP = "group1";

                hidGroupName.Value = GP;
            }
            else if (cmbGroupMain.SelectedIndex == 2)
            {
                GP = "group2";

                hidGroupName.Value = GP;
            }
            else if (cmbGroupMain.SelectedIndex == 3)
            {
                GP = "group3";

                hidGroupName.Value = GP;
            }
            else if (cmbGroupMain.SelectedIndex == 4)
            {
                GP = "group4";

                hidGroupName.Value = GP;
            }
            else if (cmbGroupMain.SelectedIndex == 5)
            {
                GP = "group5";

                hidGroupName.Value = GP;
            }

            txtGroupName.Text = "";
            txtDescription.Text = "";

        }
  
        /// <summary>
        /// Switches the form into edit mode for the clicked row: it hides Save, shows Update, loads
        /// the row's current values and keeps its id for btnUpdate1_Click.
        /// </summary>
        protected void grdGroupnew_SelectedIndexChanged(object sender, EventArgs e)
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

                    BranchAlias = Cmb_BranchName;
                }

            }

        
            btnSave1.Visible = false;
            btnSave1.Enabled = false;
            btnSave1.CssClass = "btn btn-primary";


            btnUpdate1.Visible = true;
            btnUpdate1.Enabled = true;
            btnUpdate1.CssClass = "btn btn-primary";




            // The id comes from the lblGroupID label in the row template; FindControl plus an "as"
            // cast yields null if that control is not a Label.
            RGroup1ID = (grdGroupnew.SelectedRow.FindControl("lblGroupID") as Label).Text;


            string Updategroup1 = String.Empty;

            // Moves cmbGroupMain to the same index as cmbSearchGroup so both lists name the table
            // being edited.
            if (cmbSearchGroup.SelectedIndex == 1)
            {
                Updategroup1 = "group1";
                cmbGroupMain.SelectedIndex = 1;
            }
            else if (cmbSearchGroup.SelectedIndex == 2)
            {
                Updategroup1 = "group2";
                cmbGroupMain.SelectedIndex = 2;
            }
            else if (cmbSearchGroup.SelectedIndex == 3)
            {
                Updategroup1 = "group3";
                cmbGroupMain.SelectedIndex = 3;
            }
            else if (cmbSearchGroup.SelectedIndex == 4)
            {
                Updategroup1 = "group4";
                cmbGroupMain.SelectedIndex = 4;
            }
            else if (cmbSearchGroup.SelectedIndex == 5)
            {
                Updategroup1 = "group5";
                cmbGroupMain.SelectedIndex = 5;
            }

            // Expects at least one row for this id; the first row's name and description fill the
            // text boxes.
            DTCommonGroup = ObjSel.ReadGrouPCommonByID(BranchAlias, Updategroup1, RGroup1ID);

            RGroup1Name = DTCommonGroup.Rows[0]["GroupName"].ToString();
            RGroup_Descp = DTCommonGroup.Rows[0]["Description"].ToString();

            txtGroupName.Text = RGroup1Name;
            txtDescription.Text = RGroup_Descp;

            hidGroup1.Value = RGroup1ID;

            // The loaded name and description are also kept in the session under these keys.
            Session["RGroup1Name"] = RGroup1Name;
            Session["RGroup_Descp"] = RGroup_Descp;
        }
        /// <summary>
        /// Handles commands from grdGroupnew buttons. Only "DeleteGroup" does anything here, and
        /// only when a search group is selected; other commands fall through.
        /// </summary>
        protected void grdGroupnew_RowCommand(object sender, GridViewCommandEventArgs e)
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

                    BranchAlias = Cmb_BranchName;
                }
            }


            string DGroup = string.Empty;

            if (cmbSearchGroup.SelectedIndex == 1)
            {
                DGroup = "group1";
            }
            else if (cmbSearchGroup.SelectedIndex == 2)
            {
                DGroup = "group2";
            }
            else if (cmbSearchGroup.SelectedIndex == 3)
            {
                DGroup = "group3";
            }
            else if (cmbSearchGroup.SelectedIndex == 4)
            {
                DGroup = "group4";
            }
            else if (cmbSearchGroup.SelectedIndex == 5)
            {
                DGroup = "group5";
            }

            if (e.CommandName == "DeleteGroup") // not "Delete": Mono's GridView reads a Delete command's argument as a row index
            {

                if (DGroup != "")
                {


                    // CommandArgument carries the row's group id. Converting it to int means only
                    // digits reach the concatenated statement, and a non-numeric argument throws
                    // FormatException.
                    int i = Convert.ToInt32(e.CommandArgument);



                    // For schema "shop1", table "group2" and id 7 this becomes "Delete from
                    // shop1.group2  where  groupID=7 ; ".
                    string sDeleteValue = "Delete from  {0}.{1}  where  groupID=" + i.ToString() + " ; ";

                    string SDelete = String.Format(sDeleteValue, BranchAlias, DGroup);


                    // The delete runs through ObjCloudMain, while inserts and updates on this page
                    // run through ObjMain.
                    K = ObjCloudMain.ExecuteNonQuery(SDelete);

                    // Writes the target schema and then the full statement to the log.
                    Log.Info("GroupName DeletedDB:" + BranchAlias);
                    Log.Info(SDelete);

                    if (DGroup != "")
                    {
                        // Reloads every row of the table, not only those matching the earlier
                        // search text.
                        LoadCommonGroupAll(BranchAlias, DGroup);

                    }
                    // Distinct keys ("err_msg", "del_msg") are needed because
                    // RegisterStartupScript registers only one script per type and key; with the
                    // same key the alert would be dropped.
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "ShowModalGroupList()", true);
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "del_msg", "alert(' Group  Name Deleted  ! ');", true);
                }
            }

        }


        /// <summary>
        /// Restores the user's saved branch, selects it in cmbBranches, and loads rights and the
        /// inventory license for it. cmbBranches must already be filled by LoadBranchesOnID,
        /// because the items are found by their text.
        /// </summary>
        public void ActiveCall()
        {

            string getStr = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] UserParam = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
            ActiveCallvalue = Convert.ToString(ObjMain.NewExecuteScalar(getStr, UserParam));

            // No saved branch. A company whose IsHQ is "1" falls back to its HQ alias, one with
            // "0" falls back to the user's first branch, and any other value leaves the alias
            // empty.
            if (ActiveCallvalue == "")
            {
                string str = "select IsHQ from  portaldb.companymaster where cm_id=@cm_id ;";
                MySqlParameter[] CmParam = { new MySqlParameter("@cm_id", Session["CM_ID"]?.ToString()) };

                string CMID = Convert.ToString(ObjMain.NewExecuteScalar(str, CmParam));

                if (CMID == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (CMID == "0")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }

            }

            cd_BranchAlias = ActiveCallvalue;


            // Turns the alias back into a full name. "HQ" selects that item directly; otherwise
            // the full name is resolved for this user and looked up. FindByText returns null when
            // the text is not an item.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);

                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            }

            // Branchidval is only set on the non-HQ path. When it is empty, rights come from
            // Session["Fistbranch"].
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



            // Finds the company-detail row for the selected branch id and alias, then its portal
            // type, whose license row supplies the INVENTORY flag.
            MySqlParameter[] CdParam = { new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", ActiveCallvalue) };
            Rcd_id = Convert.ToString(ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", CdParam));

            MySqlParameter[] PortalParam = { new MySqlParameter("@cd_id", Rcd_id) };
            RPortalid = Convert.ToString(ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", PortalParam));

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);



            if (DtLicense.Rows.Count > 0)
            {
                L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                Session["L_Inventory"] = L_Inventory;
            }

            // A missing or "N" inventory license, or no page access, denies every branch except
            // the "HQ" item, which passes through without a redirect. Write access "N" always
            // redirects.
            if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {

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
                // On the HQ path Cmb_BranchName was never set, so BranchAlias becomes empty. It
                // only lasts for this request, because every handler resolves it again.
                BranchAlias = Cmb_BranchName;
            }


        }

        /// <summary>
        /// Builds an IN query over the user's branch ids and binds the result to cmbBranches, with
        /// the text set to branchfullname and the value set to Branchid.
        /// </summary>
        public void LoadBranchesOnID()
        {

            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            StringBuilder myBuilder = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow row = DT.Rows[i];


                RBranchid = row["Branchid"].ToString();

                // Every row after the first adds ",id" with padding. Ids 4 and 7 with HQ status
                // "1" give "... branchid in (1 , 4   ,7    )"; with status "0" the leading 1 is
                // left out.
                if (myBuilder.Length > 0)
                {
                    RBranchid = "," + RBranchid;
                    myBuilder.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // The HQ status is fetched while the builder is still empty. A status other
                    // than "0" or "1" appends nothing, so the next row lands here again.
                    string HQSTATUS = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());

                    if (HQSTATUS == "0")
                    {
                        Branchid = RBranchid;
                        // The schema comes from Session["Branch_HQ"] and the ids come from the
                        // rights table; both are concatenated into the SQL text.
                        myBuilder.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (HQSTATUS == "1")
                    {
                        Branchid = RBranchid;
                        myBuilder.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }

                }
            }
            // With no rows from GetBranchIDList, the builder holds only this closing parenthesis.
            myBuilder.Append(")");

            Dt2 = ObjCloudMain.GetData_DT(myBuilder.ToString());

            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder at index 0 is what cmbBranches_SelectedIndexChanged treats as
                // "reset the page"; index 1 is the first real branch.
                cmbBranches.Items.Insert(0, "Select Branch");
            }

        }

        /// <summary>
        /// Fills cmbBranches with the user's login branches, using the same binding and placeholder
        /// as LoadBranchesOnID.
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
        /// Same binding as LoadBranchName, but the list comes from the super-admin query, which
        /// takes no user id.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {

            DtNormalUser = ObjUserBL.GetBranchOnSuperAdminWithHQ8(Session["Branch_HQ"].ToString(), Session["CM_ID"].ToString());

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
        /// Inserts a new group row into the table chosen in cmbGroupMain, in the schema resolved
        /// from the drop-down or the session.
        /// </summary>
        protected void btnSave1_Click(object sender, EventArgs e)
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

                    BranchAlias = Cmb_BranchName;
                }

            }

            // Index 0 is the "no table chosen" state, so only an alert is sent back.
            if (cmbGroupMain.SelectedIndex == 0)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Select Group Name  ');", true);
            }
            else
            {

                // hidGroupName is set by cmbGroupMain_SelectedIndexChanged or by the first load;
                // if it is empty, nothing is saved and no message appears.
                if (hidGroupName.Value != "")
                {
                


                // Looks for an existing name containing the typed text, for example "Bev" matches
                // "Beverages". Grp1Value receives the first match, or empty if there is none.
                string Qry = "select GroupName from {0}.{1} where  GroupName  like  CONCAT('%', @GroupName, '%')  ";


                string Search_Date = String.Format(Qry, BranchAlias, hidGroupName.Value);

                MySqlParameter[] LParam = {

                                       new MySqlParameter("@GroupName",txtGroupName.Text)

                                       };

                Grp1Value = Convert.ToString(ObjMain.NewExecuteScalar(Search_Date, LParam));



                    // The new GroupID comes from GetMax_CommonGroupid for this schema and table.
                    Grp1_Maxid = ObjSel.GetMax_CommonGroupid(BranchAlias, hidGroupName.Value);

                    if (hidGroupName.Value != "")
                    {

                        // These names do not match their columns: LUpdate ("-1") fills Active,
                        // LBranchUpdated ("0") fills Updated, and LFlag1 ("0") fills
                        // BranchUpdated.
                        string LUpdate = "-1";
                        string LBranchUpdated = "0";
                        string LFlag1 = "0";



                        // The table name is concatenated from hidGroupName.Value, and {0} is
                        // replaced by the schema below; all values go in as parameters.
                        string InsertgroupID = ("Insert into {0}." + hidGroupName.Value + "(" +
                                                                                                    "GroupID" +
                                                                                                    ",GroupName" +
                                                                                                    ",Description" +
                                                                                                     ",DateCreated" +
                                                                                                     ",Active" +
                                                                                                     ",Updated" +
                                                                                                     ",BranchUpdated" +
                                                                                                     ") values(@GroupID" +
                                                                                                    ",@GroupName" +
                                                                                                    ",@Description" +
                                                                                                     ",@DateCreated" +
                                                                                                     ",@Active" +
                                                                                                     ",@Updated" +
                                                                                                     ",@BranchUpdated" +
                                                                                                     ")");


                        string Queryreward = String.Format(InsertgroupID, BranchAlias);

                        MySqlParameter[] parameterreward = {
                                new MySqlParameter("@GroupID",Grp1_Maxid),
                                new MySqlParameter("@GroupName",txtGroupName.Text.ToString().Trim()),
                                new MySqlParameter("@Description",txtDescription.Text),
                                 new MySqlParameter("@DateCreated",Curr_DateOnly),
                                new MySqlParameter("@Active",LUpdate),
                                new MySqlParameter("@Updated",LBranchUpdated),
                                new MySqlParameter("@BranchUpdated",LFlag1)
                                    };

                        K = ObjMain.ExecuteQuery(Queryreward, parameterreward);


                        // Clears the inputs after the insert, ready for the next entry.
                        txtGroupName.Text = "";
                        txtDescription.Text = "";

                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Group  Name Created ');", true);
                    }
                    else
                    {

                    }
                }

            }

        }
        /// <summary>
        /// Switching branches clears the grid and the search table so rows from the previous schema
        /// cannot be selected or deleted, then reloads rights and license flags for the new branch
        /// and saves it as the user's active branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

            grdGroupnew.DataSource = null;
            grdGroupnew.DataBind();

            cmbSearchGroup.SelectedIndex = 0;

            if (cmbBranches.SelectedIndex == 0)
            {

                // The "Select Branch" placeholder reloads the page from scratch.
                Response.Redirect("GroupMaster.aspx");

            }
            else
            {

                // Rights are read for the selected branch id, passed through the AntiXSS HTML
                // encoder.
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


                // Index 1, the first real entry, gets its schema from GetBranchDBNamebyFullName
                // and is saved as active at once. DtLicense is not loaded on this path, so it
                // stays the empty table created with the page, and the session license flags from
                // earlier requests decide below.
                if (cmbBranches.SelectedIndex == 1)
                {


                    BranchFullName = cmbBranches.SelectedItem.Text;

                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                    UPDATEBRANCH(Cmb_BranchName);


                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;

                    // Every other branch resolves its schema for this user, then follows the same
                    // cd_id, portal type and license chain as ActiveCall.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    MySqlParameter[] CdParam = { new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", Cmb_BranchName) };
                    Rcd_id = Convert.ToString(ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", CdParam));

                    MySqlParameter[] PortalParam = { new MySqlParameter("@cd_id", Rcd_id) };
                    RPortalid = Convert.ToString(ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", PortalParam));

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);



                }


                // Copies every license flag into the session so other pages and later requests
                // read the same values.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_RetailDashboard = DtLicense.Rows[0]["RETAILDASHBOARD"].ToString();
                    L_SummarySales = DtLicense.Rows[0]["SUMMARYSALES"].ToString();
                    L_ItemSales = DtLicense.Rows[0]["ITEMSALE"].ToString();
                    L_TaxAnalysis = DtLicense.Rows[0]["TAXANALYSIS"].ToString();
                    L_TopSale = DtLicense.Rows[0]["TOPSALE"].ToString();
                    L_MothlySales = DtLicense.Rows[0]["MONTHLYSALE"].ToString();
                    L_HourlySales = DtLicense.Rows[0]["HOURLYSALE"].ToString();
                    L_GroupSale = DtLicense.Rows[0]["GROUPSALE"].ToString();
                    L_Usercreation = DtLicense.Rows[0]["USERCREATION"].ToString();
                    L_UserRights = DtLicense.Rows[0]["USERRIGHTS"].ToString();
                    L_Stock = DtLicense.Rows[0]["STOCK"].ToString();
                    L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();


                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_RetailDashboard"] = L_RetailDashboard;
                    Session["L_SummarySales"] = L_SummarySales;
                    Session["L_ItemSales"] = L_ItemSales;
                    Session["L_TaxAnalysis"] = L_TaxAnalysis;
                    Session["L_TopSale"] = L_TopSale;
                    Session["L_MothlySales"] = L_MothlySales;
                    Session["L_HourlySales"] = L_HourlySales;
                    Session["L_GroupSale"] = L_GroupSale;
                    Session["L_Usercreation"] = L_Usercreation;
                    Session["L_UserRights"] = L_UserRights;
                    Session["L_Stock"] = L_Stock;
                    Session["L_Inventory"] = L_Inventory;
                }

                // Same rule as ActiveCall: without the inventory license or page access, only the
                // "HQ" entry is allowed, and it is saved as active with its own schema.
                if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;

                        Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                        UPDATEBRANCH(Cmb_BranchName);
                        BranchAlias = Cmb_BranchName;
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }

                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    btnSave1.Enabled = false;
                    btnUpdate1.Enabled = false;
                }
                else
                {
                    btnSave1.Enabled = true;
                    btnUpdate1.Enabled = true;





                    BranchAlias = Cmb_BranchName;

                    string gp = String.Empty;

                }

            }

            // Saves whatever BranchAlias this request holds. An empty value stores an empty
            // ActiveValue, which ActiveCall later treats as "no saved branch".
            UPDATEBRANCH(BranchAlias);



        }

        /// <summary>
        /// Stores the given alias as the user's ActiveValue in portaldb.usermaster. The parameter
        /// hides the ActiveCallvalue field of the same name.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {


            // The "as string" check treats a missing or non-string UserId the same way: both lead
            // to the login page instead of an update.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {

                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] BranchParam = { new MySqlParameter("@ActiveValue", ActiveCallvalue), new MySqlParameter("@Userid", Useridvalue) };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, BranchParam);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }



        }

        /// <summary>
        /// Binds the rows returned for the typed search text to grdGroupnew. The parameter
        /// BranchAlias hides the field of the same name.
        /// </summary>
        public void LoadCommonGroup(string BranchAlias, string GRPNAME, string SearchTxt)
        {
            DT = ObjSel.GetCommonListNew(BranchAlias, GRPNAME, SearchTxt);

            grdGroupnew.DataSource = DT;
            grdGroupnew.DataBind();
        }

        /// <summary>
        /// Binds every row of the group table to grdGroupnew, which is how the grid is refreshed
        /// after a delete.
        /// </summary>
        public void LoadCommonGroupAll(string BranchAlias, string GRPNAME)
        {
            DT = ObjSel.GetCommonListAll(BranchAlias, GRPNAME);

            grdGroupnew.DataSource = DT;
            grdGroupnew.DataBind();
        }


        /// <summary>
        /// Redirects to the same URL as a fresh GET, so IsPostBack is false and all controls return
        /// to their initial state; passing true ends the request right away.
        /// </summary>
        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            txtDescription.Text = "";
            txtGroupName.Text = "";
            Response.Redirect(HttpContext.Current.Request.Url.ToString(), true);
        }
        /// <summary>
        /// An empty handler still counts as handled: GridView throws for a "Delete" command when
        /// RowDeleting has no handler and no data source control.
        /// </summary>
        protected void grdGroupnew_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }
    }
}
