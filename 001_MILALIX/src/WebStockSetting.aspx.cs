using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CLS_BL;
using System.Web.Script.Serialization;
using MySql.Data.MySqlClient;
using System.Configuration;
using CLS_PL;
using CLS_DL;
using System.Data;
using AjaxControlToolkit;
using System.Web.UI.HtmlControls;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class WebStockSetting : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer helpers used for branch names, page rights and license rows. ObjSel and
        /// ObjUserBL do most of the branch lookups. Like every field here they are created with the
        /// page object, so each request gets its own instances.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// Row counts returned by ExecuteQuery and ExecuteNonQuery calls. Only S is tested, in
        /// btnUpdate_Click, to decide whether the success alert is shown. All four start at zero on
        /// every request.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        int Q = 0;
        /// <summary>
        /// Both connection strings are read while the page object is built. A missing ConMysql or
        /// ConRDS entry makes the indexer return null, so the .ConnectionString access throws
        /// before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps use server local time captured at page construction, in MySQL-style
        /// text, so each request gets its own values.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        /// <summary>
        /// Data helper that runs every direct SQL statement on this page. Throughout the page, an
        /// empty string from its NewExecuteScalar is treated as "no row found".
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        /// <summary>
        /// Shared result table, reassigned by the rights lookups, the grid loaders and every
        /// search. Its contents belong to whichever method ran last in the request, so it must not
        /// be read back after another loader has run.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        DataTable DtinventoryCnt = new DataTable();
        DataTable DtRead = new DataTable();
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Holds a branch schema name taken from usermaster.ActiveValue. ActiveCall also uses it as
        /// a SQL schema prefix. Only the first-load paths assign it.
        /// </summary>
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
        string L_WebStockSetting = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        /// <summary>
        /// Schema name used by the search handlers, LoadWebStockList and btnUpdate_Click. Each of
        /// them resolves it again at the start of the call, because field values do not carry over
        /// between requests.
        /// </summary>
        string BranchAlias = string.Empty;
        string sActive = string.Empty;
        string Vw_Chk = string.Empty;
        /// <summary>
        /// Runs on every request and follows at most one of four paths chosen from the session
        /// flags. On first load it fills the branch list and, for multi-branch users, calls
        /// ActiveCall to apply rights and the license flag and to load the grids. Later postbacks
        /// only re-read cd_BranchAlias or rerun the single-branch rights check; grid refreshes are
        /// left to the event handlers.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id used in both rights lookups to pick this page's row in the rights data.
            PID = "71";
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // A missing UserName means no login. Response.Redirect(string) ends the response, so
            // nothing below it runs.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The order of the tests matters. Super admin plus multi-branch with an empty
            // PortalTypeId is tested before the narrower super-admin and multi-branch cases.
            // Convert.ToBoolean returns false for a missing session value, but
            // Session["PortalTypeId"].ToString() needs that key to exist.
            if(Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (IsPostBack == false)
                {
                    // Super admins get the full branch list, with a "Select Branch" placeholder
                    // inserted at index 0.
                    LoadBranchName4SuperAdmin();
                    string strCurrencyCheck = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] sparsUser = new MySqlParameter[]
                    {
                        new MySqlParameter("@Userid", Session["UserId"].ToString())
                    };
                    // Reads the user's stored active branch. ActiveCall reads the same column
                    // again itself, so this value is used only by the test below.
                    ActiveCallvalue = ObjMain.NewExecuteScalar(strCurrencyCheck, sparsUser);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }            
            else if(Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (IsPostBack == false)
                {
                    // The list is bound only on the first GET. Postbacks keep the items and the
                    // selection that view state restores.
                    LoadBranchName4SuperAdmin();
                }
                // On every request, postbacks included, the selected dropdown text is kept as the
                // branch alias. Right after binding, the placeholder at index 0 is the selected
                // item.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }           
            else if(Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (IsPostBack == false)
                {
                    // Normal multi-branch users see only their permitted branches and are moved
                    // straight to their active branch by ActiveCall.
                    LoadBranchName();
                    ActiveCall();
                }
            }             
            else if((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"])!=true) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Hiding the dropdown is the switch the other methods test: when
                // cmbBranches.Visible is false, they read the schema from Session["Branch_HQ"]
                // instead of the selection. This line runs on every request in this path, before
                // any event handler reads the flag.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;


                // Three lookups chain together: the company id from Cd_Id, the HQ from that
                // company, then the display name of the branch in Session["Branch_HQ"], which is
                // shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + (Curr_BranchFullName) + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights here are looked up by page id only. ActiveCall and the branch-change
                // handler use the per-branch variant, which also takes a branch id.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();

                    // The flags are copied into session so later postbacks and the checks below
                    // can test them without another lookup. When no rights row is found, the
                    // earlier session values stay in place.
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }
              
                // This path never sets L_WebStockSetting itself; it relies on a value already in
                // session, and a missing key makes ToString throw. A redirect here ends the
                // response.
                if (Session["L_WebStockSetting"].ToString() == "N" || Session["Page_Acess"].ToString()=="N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
               
                else
                {
                    
                    if (IsPostBack == false)
                    {
                        // The download warning is written only on the first GET, so it is not
                        // repeated on postbacks.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resolves the user's active branch schema, applies branch rights and the license flag,
        /// then seeds and binds both grids. It expects a branch list to be bound already, because
        /// it selects the active branch by its full name and then reads the selected item's value
        /// as the branch id.
        /// </summary>
        public void ActiveCall()
        {
            string strCurrencyCheck = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] sparsUser = new MySqlParameter[]
            {
                new MySqlParameter("@Userid", Session["UserId"].ToString())
            };
            ActiveCallvalue = ObjMain.NewExecuteScalar(strCurrencyCheck, sparsUser);
            // An empty stored value falls back to the first branch of the HQ.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            MySqlParameter[] sparsHQ = new MySqlParameter[]
            {
                new MySqlParameter("@Branchname", ActiveCallvalue)
            };
            // The stored value serves as both a schema prefix and a branch name. If that schema's
            // branches table lists it with branchID 1, the user is moved to GetFirstBranch8's
            // result, and that choice is written back to usermaster.
            ISHQ = ObjMain.NewExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname=@Branchname and branchID=1;", sparsHQ);
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            // The schema name is mapped to the dropdown's full name, and the full name is mapped
            // back to the real branch value.
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has that text, so the full name must match a
            // bound item or this line throws. Selecting it here is what makes SelectedItem.Value
            // the branch id read below.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // Branch-scoped rights replace the page-level ones. The session copies feed the deny
            // check below and later postbacks.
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
            MySqlParameter[] sparsCd = new MySqlParameter[]
            {
                new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value),
                new MySqlParameter("@BranchAlias", ActiveCallvalue)
            };
            // License chain: the branch id plus the schema name give the company detail id, that
            // id gives the portal type, and the portal type gives the license row.
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", sparsCd);
            MySqlParameter[] sparsPortal = new MySqlParameter[]
            {
                new MySqlParameter("@cd_id", Rcd_id)
            };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", sparsPortal);
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                // WEBSTOCKPRESET is the license switch for this page; a value of "N" sends the
                // user to the denied page below.
                L_WebStockSetting = DtLicense.Rows[0]["WEBSTOCKPRESET"].ToString();
                Session["L_WebStockSetting"] = L_WebStockSetting;
            }
            // If no license row was found, the value already in session decides. A missing key
            // makes ToString throw.
            if (Session["L_WebStockSetting"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // cd_BranchAlias now holds the display text, not the schema name; the data calls
                // below use ActiveCallvalue.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // The order matters: missing preset rows are created before the preset grid is
                // bound, so every inventory item appears in it. LoadInventoryview works out its
                // own schema from the dropdown and, when index 1 is selected, rewrites ActiveValue
                // again.
                INS_WebStock(ActiveCallvalue);
                LoadWebStockList(ActiveCallvalue);
                LoadInventoryview();
                // Blocks the request thread for 2000 ms before the page finishes.
                System.Threading.Thread.Sleep(2000);
             
            }
        }

        /// <summary>
        /// Binds the branches this user may open, with branchfullname as text and Branchid as
        /// value, then inserts "Select Branch" at index 0. Other handlers rely on this layout:
        /// index 0 means no branch, and index 1 gets its own schema lookup. With no rows, nothing
        /// is bound or inserted.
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
        /// Same binding as LoadBranchName but fed by the super-admin branch query, so the
        /// placeholder-at-index-0 rule holds for both lists.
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
        /// Stores the given schema name as the user's ActiveValue, which ActiveCall reads on the
        /// next first load. The parameter hides the field of the same name. The "as String" cast
        /// yields null for a missing or non-string UserId, and that sends the user to login instead
        /// of updating.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!String.IsNullOrEmpty(Session["UserId"] as String))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] sparsUpd = new MySqlParameter[]
                {
                    new MySqlParameter("@ActiveValue", ActiveCallvalue),
                    new MySqlParameter("@Userid", Useridvalue)
                };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, sparsUpd);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Switching branches rechecks rights and the license for the new branch, then reseeds and
        /// rebinds the presets and the inventory list. Choosing the placeholder at index 0 reloads
        /// the page with a fresh GET, which reruns the first-load path in Page_Load.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("WebStockSetting.aspx");
            }
            else
            {
                // The selected item's value is the Branchid bound by LoadBranchName or
                // LoadBranchName4SuperAdmin.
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
                // ActiveCallvalue is a page field, and field values do not carry over between
                // requests, so here it holds only what this request has assigned to it before this
                // line.
                MySqlParameter[] sparsHQ = new MySqlParameter[]
                {
                    new MySqlParameter("@Branchname", ActiveCallvalue)
                };
                // Unlike the query in ActiveCall, this table name has no schema prefix, so
                // branches resolves in the connection's default database.
                ISHQ = ObjMain.NewExecuteScalar("select BranchName from branches where Branchname=@Branchname and branchID=1;", sparsHQ);
                // When the HQ test matches, the user is moved to GetFirstBranch7's branch and the
                // license is not reloaded. DtLicense is then the empty table created with the
                // page, so the checks below use the session values.
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    MySqlParameter[] sparsCd = new MySqlParameter[]
                    {
                        new MySqlParameter("@BranchId", Encoder.HtmlEncode(cmbBranches.SelectedItem.Value)),
                        new MySqlParameter("@BranchAlias", Cmb_BranchName)
                    };
                    Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", sparsCd);
                    MySqlParameter[] sparsPortal = new MySqlParameter[]
                    {
                        new MySqlParameter("@cd_id", Rcd_id)
                    };
                    RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", sparsPortal);
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                          

                // UserCnt and WEBSTOCKPRESET come from the first license row; only the preset flag
                // is stored in session.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_WebStockSetting = DtLicense.Rows[0]["WEBSTOCKPRESET"].ToString();
                    Session["L_WebStockSetting"] = L_WebStockSetting;
                }
                // Denied when either the license flag or the page access flag is "N".
                // Response.Redirect ends the response, so the UPDATEBRANCH call at the end is
                // skipped as well.
                if (Session["L_WebStockSetting"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // Without write access, this handler neither seeds nor rebinds the presets for
                    // the new branch.
                    if (Session["Write_Acess"].ToString() == "N")
                    {

                    }
                    else
                    {

                        // Same seed-then-bind order as in ActiveCall, using the schema name
                        // resolved from the selected text.
                        INS_WebStock(Cmb_BranchName);
                        LoadWebStockList(Cmb_BranchName);
                        LoadInventoryview();
                    }

                }
            }
            // Runs on every path that did not redirect and stores Cmb_BranchName as the user's
            // ActiveValue. On the HQ path, it holds whatever the field was given earlier in this
            // request.
            UPDATEBRANCH(Cmb_BranchName);
        }
        /// <summary>
        /// Handles the grid's "Update" command by writing the edited preset value for that row's
        /// inventory id into the selected branch schema. GridView also raises RowUpdating for a
        /// command named Update, and grdWebStockSetting_RowUpdating runs the same UPDATE statement.
        /// </summary>
        protected void grdWebStockSetting_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Update")
            {
                // The command argument is parsed as the row index; Convert.ToInt32 throws on a
                // non-numeric argument.
                int RowIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = grdWebStockSetting.Rows[RowIndex];
                string lblInventoryid = (row.FindControl("lblInventoryid") as Label).Text;     
                string lblBarcode = (row.FindControl("lblBarcode") as Label).Text;
                string txtWebPresetValue = (row.FindControl("txtWebPresetValue") as TextBox).Text;
                // Index 0 is the placeholder, so nothing is saved until a real branch is selected.
                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // {0} becomes the schema name returned by GetBranchRealValue. The value and
                    // the id are bound as parameters; the text box string is passed as-is, and
                    // MySQL converts it.
                    string strQry8 = "UPDATE {0}.WebstockPreset  SET PreSetValue=@PreSetValue  where Inventoryid=@Inventoryid ";
                    string strQrys8 = string.Format(strQry8, Cmb_BranchName);
                    MySql.Data.MySqlClient.MySqlParameter[] spars8 = new MySql.Data.MySqlClient.MySqlParameter[]
                           {
                                                 new MySql.Data.MySqlClient.MySqlParameter("@PreSetValue",txtWebPresetValue),
                                                 new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid",lblInventoryid)
                           };
                    K = ObjMain.ExecuteQuery(strQrys8, spars8);
                    // Any changed row triggers an alert followed by a client-side reload of the
                    // page, which reruns the first-load path.
                    if (K > 0)
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                       "alert(' WebStock Preset value Updated.');location.href='WebStockSetting.aspx'", true);
                    }
                }

            }
        }

        /// <summary>
        /// Makes sure the WebstockPreset table in schema sdb has rows for the inventory items. An
        /// empty preset table is filled from every inventory row. A preset table with fewer rows
        /// than inventory gets each missing item added one at a time. Equal or larger counts skip
        /// all inserts, because the test compares counts only: four presets and four items, where
        /// one preset points at a removed item, add nothing.
        /// </summary>
        public void INS_WebStock(string sdb)
        {

            string Inventoryid = string.Empty;
            string Barcode = string.Empty;
            DataTable DtRead1 = new DataTable();
            string sqlook2 = " select * from {0}.`WebstockPreset`";
            string sqloks2 = string.Format(sqlook2, sdb);
            // Both full reads are used only for their row counts in the tests below.
            DtRead1 = ObjMain.GetData_DT(sqloks2);

            String sql2_i = "select * from {0}.Inventory; ";
            string sql2_s = string.Format(sql2_i, sdb);
            DtinventoryCnt = ObjMain.GetData_DT(sql2_s);

            // First fill: every item gets PreSetValue 1000, a PresetTime of midnight tomorrow and
            // a TriggerDate of midnight today. Example: three inventory rows and no presets give
            // three inserts, one statement per item.
            if (DtRead1.Rows.Count == 0)
            {

                // Items are read in Inventoryid order, and each insert is its own statement, so
                // the number of round trips equals the number of items.
                String sql_i = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string sql_s = string.Format(sql_i, sdb);
                DtRead = ObjMain.GetData_DT(sql_s);

                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow rrow = DtRead.Rows[i];

                    Inventoryid = rrow["Inventoryid"].ToString();
                    // DataRow column lookup by name ignores case, so "BarCode" finds the Barcode
                    // column selected above.
                    Barcode = rrow["BarCode"].ToString();

                    string strQry = " insert into {0}.WebstockPreset (Inventoryid,Barcode,PreSetValue,PresetTime,TriggerDate) values  (@Inventoryid,@Barcode,@PreSetValue,@PresetTime,@TriggerDate);";
                    string strQrys = string.Format(strQry, sdb);
                    MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                            new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid",Inventoryid),
                            new MySql.Data.MySqlClient.MySqlParameter("@Barcode",Barcode),
                            new MySql.Data.MySqlClient.MySqlParameter("@PreSetValue","1000"),
                            new MySql.Data.MySqlClient.MySqlParameter("@PresetTime",DateTime.Today.AddDays(1)),
                            new MySql.Data.MySqlClient.MySqlParameter("@TriggerDate",DateTime.Today)
                            };
                    Q = ObjMain.ExecuteQuery(strQrys, spars);
                   
                }
            }
            else if ((DtRead1.Rows.Count < DtinventoryCnt.Rows.Count))
            {
                string str = string.Empty;
                String sql_i = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string sql_s = string.Format(sql_i, sdb);
                DtRead = ObjMain.GetData_DT(sql_s);

                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow rrow = DtRead.Rows[i];

                    Inventoryid = rrow["Inventoryid"].ToString();
                    Barcode = rrow["BarCode"].ToString();

                    // Per-item existence check in the same schema, with the id bound as a
                    // parameter.
                    String sqlk = "select Inventoryid from {0}.WebstockPreset where  Inventoryid=@Inventoryid ; ";
                    string sqlks = string.Format(sqlk, sdb);
                    MySqlParameter[] sparsp = new MySqlParameter[]
                    {
                    new MySqlParameter("@Inventoryid", Inventoryid)
                    };
                    // An empty string from the scalar lookup means there is no preset row yet; any
                    // other result leaves the item untouched.
                    str = ObjMain.NewExecuteScalar(sqlks, sparsp);

                    if (str != "")
                    {
                        
                    }
                    else
                    {
                        string strQry = " insert into {0}.WebstockPreset (Inventoryid,Barcode,PreSetValue,PresetTime,TriggerDate) values  (@Inventoryid,@Barcode,@PreSetValue,@PresetTime,@TriggerDate);";
                        string strQrys = string.Format(strQry, sdb);
                        MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                                {
                            new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid",Inventoryid),
                            new MySql.Data.MySqlClient.MySqlParameter("@Barcode",Barcode),
                            new MySql.Data.MySqlClient.MySqlParameter("@PreSetValue",100),
                            new MySql.Data.MySqlClient.MySqlParameter("@PresetTime",DateTime.Today.AddDays(1)),
                            new MySql.Data.MySqlClient.MySqlParameter("@TriggerDate",DateTime.Today)
                                };
                        Q = ObjMain.ExecuteQuery(strQrys, spars);
                    }
                }

            }
        }

        /// <summary>
        /// Writes the edited preset value for the row being updated, then takes the grid out of
        /// edit mode and rebinds the preset grid for the selected schema.
        /// </summary>
        protected void grdWebStockSetting_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            int RowIndex = e.RowIndex;
            GridViewRow row = grdWebStockSetting.Rows[RowIndex];
            string txtWebPresetValue = ((TextBox)row.FindControl("txtWebPresetValue")).Text;
            string txtPresetTime = ((TextBox)row.FindControl("txtPresetTime")).Text;
            string lblInventoryid = ((Label)row.FindControl("lblInventoryid")).Text;

            // The placeholder at index 0 skips the save. The grid then also stays in edit mode,
            // because EditIndex is reset only inside this block.
            if (cmbBranches.SelectedIndex != 0)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                // Only PreSetValue changes, and only for the row whose Inventoryid matches the
                // label in the edited row.
                string strQry8 = "UPDATE {0}.WebstockPreset  SET PreSetValue=@PreSetValue  where Inventoryid=@Inventoryid ";
                string strQrys8 = string.Format(strQry8, Cmb_BranchName);
                MySql.Data.MySqlClient.MySqlParameter[] spars8 = new MySql.Data.MySqlClient.MySqlParameter[]
                       {
                                                 new MySql.Data.MySqlClient.MySqlParameter("@PreSetValue",txtWebPresetValue),
                                                 new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid",lblInventoryid)
                       };
                K = ObjMain.ExecuteQuery(strQrys8, spars8);
                if (K > 0)
                {
                    // The startup script shows an alert and then reloads the page on the client,
                    // so the rebind below is visible only until that reload happens.
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
                   "alert(' WebStock Preset value Updated.');location.href='WebStockSetting.aspx'", true);
                }
                // An EditIndex of -1 takes the grid out of edit mode before it is rebound.
                grdWebStockSetting.EditIndex = -1;
                LoadWebStockList(Cmb_BranchName);
            }
        }


        protected void grdWebStockSetting_RowDataBound(object sender, GridViewRowEventArgs e)
        {
           
        }

        /// <summary>
        /// Binds the preset grid for the current branch. The schema comes from Session["Branch_HQ"]
        /// when the dropdown is hidden, otherwise from the selected text through
        /// GetBranchRealValue. The default "All" lists every preset row; any other value lists only
        /// that inventory id, which is how OnSelectedIndexChanged uses it.
        /// </summary>
        public void LoadWebStockList(String db, string Inventoryid = "All")
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            if (Inventoryid == "All")
            {
                // time(PresetTime) keeps only the clock part, so a PresetTime of midnight tomorrow
                // written by INS_WebStock shows as 00:00:00.
                DT = ObjMain.GetData_DT("Select WebSTID, Inventoryid,Barcode,PreSetValue,time(PresetTime) as PresetTime,TriggerDate  from " + BranchAlias + ".`WebstockPreset`;  ");
            }
            else
            {
                MySqlParameter[] sparsInv = new MySqlParameter[]
                {
                    new MySqlParameter("@Inventoryid", Inventoryid)
                };
                // In the single-item case the id is bound as a parameter, and the schema is still
                // spliced in as text.
                DT = ObjMain.NewGetData_DT("Select WebSTID, Inventoryid,Barcode,PreSetValue,time(PresetTime) as PresetTime,TriggerDate  from " + BranchAlias + ".`WebstockPreset` where   Inventoryid=@Inventoryid;  ", sparsInv);
            }
            grdWebStockSetting.DataSource = DT;
            grdWebStockSetting.DataBind();
        }
        /// <summary>
        /// Applies one value, one time, or both to every preset row of the current branch. Then,
        /// when the branch's weborderinginisetting row with id 83 reads "1", it recreates two
        /// stored procedures and a daily event that copy the presets into inventory.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            string strQry = string.Empty;
            string strQrys = string.Empty;

            // The three branches cover value and time, value only, and time only. With both boxes
            // empty, no UPDATE runs and S stays 0, so no alert is shown. None of the UPDATEs has a
            // WHERE clause, so each one changes every row of that schema's WebstockPreset.
            if (txtWebpresetvalue.Text != "" && txtWebPresetTime.Text != "")
            {
              
                strQry = "UPDATE {0}.WebstockPreset  SET PreSetValue=@PreSetValue,PresetTime=@PresetTime;";
                strQrys = string.Format(strQry, BranchAlias);
                // Convert.ToDecimal and Convert.ToDateTime throw FormatException on text they
                // can't parse. A time-only entry such as 18:30 becomes today's date at 18:30.
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                        {
                                                 new MySql.Data.MySqlClient.MySqlParameter("@PreSetValue",Convert.ToDecimal(txtWebpresetvalue.Text)),
                                                 new MySql.Data.MySqlClient.MySqlParameter("@PresetTime",Convert.ToDateTime(txtWebPresetTime.Text))
                        };
                S = ObjMain.ExecuteQuery(strQrys, spars);
            
            }
            else if (txtWebpresetvalue.Text != "" && txtWebPresetTime.Text == "")
            {

                // Value only: for example, 50 sets PreSetValue to 50 on every row and leaves each
                // PresetTime as it was.
                strQry = "UPDATE {0}.WebstockPreset  SET PreSetValue=@PreSetValue;";
                strQrys = string.Format(strQry, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                        {
                                                 new MySql.Data.MySqlClient.MySqlParameter("@PreSetValue",Convert.ToDecimal(txtWebpresetvalue.Text))
                        };
                S = ObjMain.ExecuteQuery(strQrys, spars);
                
            }
            else if (txtWebpresetvalue.Text == "" && txtWebPresetTime.Text != "")
            {

                // Time only: every row gets the same PresetTime, which the scheduling code below
                // reads back.
                strQry = "UPDATE {0}.WebstockPreset  SET PresetTime=@PresetTime;";
                strQrys = string.Format(strQry, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                        {
                                                 new MySql.Data.MySqlClient.MySqlParameter("@PresetTime",Convert.ToDateTime(txtWebPresetTime.Text))
                        };
                S = ObjMain.ExecuteQuery(strQrys, spars);
               
            }
            // The scheduler is rebuilt only when this setting reads "1". The PresetTime of a
            // single preset row (LIMIT 1) stands for all rows; the UPDATEs above make them equal
            // whenever a time was entered.
            string iswebst = ObjMain.ExecuteScalar(" select inivalue from  " + BranchAlias + ".weborderinginisetting where id = 83;");
            string Weeksetting = ObjMain.ExecuteScalar(" SELECT PresetTime FROM " + BranchAlias + ".WebstockPreset Limit 1;");
            if (iswebst == "1" && Weeksetting!=" ")
            {

                string ck = string.Empty;
                int dts = 0;
                try
                {
            
                    // CREATE PROCEDURE fails when the procedure already exists, so it is dropped
                    // first. The rebuilt procedure sets each inventory item's webstockcount to its
                    // PreSetValue through a join on InventoryID, then stamps every preset row's
                    // TriggerDate with now() shifted from +00:00 to +08:00.
                    string Dstr = "DROP PROCEDURE IF EXISTS {0}.`UpdateWebStockFromPreset` ; ";
                    string Dstrs = string.Format(Dstr, BranchAlias);
                    K = ObjMain.ExecuteNonQuery(Dstrs);
                  
                    string strCreateProcedureUE = @"
                    CREATE DEFINER=`webadmin`@`%` PROCEDURE {0}.UpdateWebStockFromPreset()
                    BEGIN
                    UPDATE {0}.Inventory AS I
                    JOIN {0}.WebstockPreset AS P ON I.InventoryID = P.InventoryID
                    SET I.webstockcount = P.PreSetValue;
                    UPDATE {0}.WebstockPreset  set TriggerDate=CONVERT_TZ(now(), '+00:00', '+08:00');
                    END; ";
                    // {0} is replaced by the schema name in all four places. The SQL contains no
                    // other braces, so string.Format leaves the rest of the text unchanged.
                    string strCreateProcedure = string.Format(strCreateProcedureUE, BranchAlias);
                    dts = ObjMain.ExecuteNonQuery(strCreateProcedure);

                    

                }
                catch (Exception ex)
                {

                    throw ex;
                }
                finally
                {
                    ck = string.Empty;
                    dts = 0;
                }

                try
                {

                    // Rebuilds the helper procedure that turns the shared preset time into a start
                    // timestamp: today's date plus that time, read as +08:00 and converted to
                    // +00:00. Example: 18:30:00 becomes 10:30:00 on the same day, and 03:00:00
                    // becomes 19:00:00 on the previous day.
                    string Dstr = "DROP PROCEDURE IF EXISTS {0}.`GetNextWebStockEventTime` ; ";
                    string Dstrs = string.Format(Dstr, BranchAlias);
                    K = ObjMain.ExecuteNonQuery(Dstrs);

                    ck = @"
                    CREATE DEFINER=`webadmin`@`%` PROCEDURE {0}.GetNextWebStockEventTime()
                    BEGIN
                        DECLARE R_presetTime TIME;
                        DECLARE fullDateTimeSG DATETIME;
                        DECLARE fullDateTimeUTC DATETIME;

                        -- Get preset time (time only)
                        SELECT time(presetTime) INTO R_presetTime
                        FROM {0}.WebstockPreset
                        LIMIT 1;

                        -- Combine today's date with preset time to get full datetime in SG time
                        SET fullDateTimeSG = STR_TO_DATE(CONCAT(CURDATE(), ' ', R_presetTime), '%Y-%m-%d %H:%i:%s');

                        -- Convert from Singapore time (+08:00) to UTC (+00:00)
                        SET fullDateTimeUTC = CONVERT_TZ(fullDateTimeSG, '+08:00', '+00:00');

                        -- Return UTC datetime
                        SELECT fullDateTimeUTC AS NextRunTime;
                    END;
                    ";
                    // The schema name fills each {0}; the procedure text has no other braces for
                    // string.Format to consume.
                    string val1 = string.Format(ck, BranchAlias);
                    dts = ObjMain.ExecuteNonQuery(val1);
                   
                    // CALL returns one row with a NextRunTime column, and ExecuteScalar takes its
                    // first value.
                    string sqlab = "CALL  {0}.GetNextWebStockEventTime();";
                    string sqlae = string.Format(sqlab, BranchAlias);                   
                    // The result is parsed with Convert.ToDateTime. If parsing fails, the
                    // exception is thrown before the DROP EVENT below, so the existing event stays
                    // in place.
                    DateTime NextRunTime = Convert.ToDateTime(ObjMain.ExecuteScalar(sqlae));

                    // The event is dropped and recreated so that its start follows the new preset
                    // time; from that start it calls UpdateWebStockFromPreset once a day. The
                    // STARTS literal carries no zone, so MySQL reads it in the session time zone
                    // in effect when the event is created.
                    string Dsr = "DROP EVENT IF EXISTS {0}.RunWebStockUpdate";
                    string Dsrd = string.Format(Dsr, BranchAlias);
                    K = ObjMain.ExecuteNonQuery(Dsrd);


                    // {1:yyyy-MM-dd HH:mm:ss} writes NextRunTime as the quoted literal MySQL
                    // expects. Example: 10:30 on the run day becomes that date followed by
                    // 10:30:00.
                    string strCreateEventUE = string.Format(
                    @"
                    CREATE DEFINER=`webadmin`@`%` EVENT {0}.RunWebStockUpdate
                    ON SCHEDULE EVERY 1 DAY
                    STARTS '{1:yyyy-MM-dd HH:mm:ss}'
                    DO CALL {0}.UpdateWebStockFromPreset();", BranchAlias, NextRunTime);
                    L = ObjMain.ExecuteNonQuery(strCreateEventUE);

                }
                catch (Exception ex)
                {

                    throw ex;
                }
                finally
                {
                    ck = string.Empty;
                    dts = 0;
                }
            }
           
            // S counts only the rows changed by the preset UPDATEs above. The procedure and event
            // steps have no effect on whether the success alert and reload are shown.
            if (S > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' WebStock Preset value Updated.');location.href='WebStockSetting.aspx'", true);
            }
        }

        /// <summary>
        /// Opens the inventory modal on the client and refreshes the inventory grid for some search
        /// modes. Indexes 1, 3, 5 and 6 enable the search box. Indexes 1 through 5 reload the full
        /// active list, and 0 and everything above 6 reload it too; index 7 also clears the search
        /// text. Example: choosing index 8 reloads the full list and leaves the box as it was.
        /// </summary>
        protected void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
            // A selected text of exactly "HQ" maps to Session["Branch_HQ"]; other names go through
            // GetBranchRealValue. LoadInventoryview does its own schema resolution and does not
            // read BranchAlias.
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
            if (cmbSearch.SelectedIndex == 1)
            {
                LoadInventoryview();
                txtSearchVal.Enabled = true;
            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                LoadInventoryview();
            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                LoadInventoryview();
                txtSearchVal.Enabled = true;
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                LoadInventoryview();
            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                LoadInventoryview();
                txtSearchVal.Enabled = true;
            }

            // Index 6 only enables the box here and keeps the current grid. The negated list sends
            // every index outside 1 to 6 to a full reload.
            if ((cmbSearch.SelectedIndex == 6))
            {
                txtSearchVal.Enabled = true;
            }
            else if (!((cmbSearch.SelectedIndex == 1) || (cmbSearch.SelectedIndex == 2) || (cmbSearch.SelectedIndex == 3) || (cmbSearch.SelectedIndex == 4) || (cmbSearch.SelectedIndex == 5) || (cmbSearch.SelectedIndex == 6)))
            {
                LoadInventoryview();
            }
            if (cmbSearch.SelectedIndex == 7)
            {
                txtSearchVal.Text = "";
            }
        }
        /// <summary>
        /// Runs the search chosen in cmbSearch against the current branch schema whenever the
        /// search text changes. Every query joins inventory to its category and adds an active
        /// filter: checked keeps rows whose active is not 0, and unchecked keeps only rows whose
        /// active is 0, so with the box unchecked no active item is shown. Indexes 14 and 15 are
        /// handled only in btnSearch_Click.
        /// </summary>
        protected void txtSearchVal_TextChanged(object sender, EventArgs e)
        {
            string strQry = string.Empty;
            txtSearchVal.CssClass = "form-control";
            // Reopens the inventory modal on the client after this postback, so the rebound grid
            // is shown inside it.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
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
            // Index 0 lists all items in the chosen activity state. The filter is the entire WHERE
            // clause here, which is why it starts with "where" instead of "and".
            if (cmbSearch.SelectedIndex == 0)
            {
                if (chkActiveonly.Checked)
                {
                    strQry = " where I.active <> 0";
                }
                else
                {
                    strQry = " where I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                DT = ObjMain.GetData_DT(strQrysq2);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 1)
            {

                // Index 1 matches the inventory id exactly. The trimmed text is bound as a
                // parameter, so " 42 " searches for 42.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where I.Inventoryid=@SearchVal " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();


            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                // Index 2 is a substring match on barcode: CONCAT('%', @SearchVal, '%') lets "12"
                // match "A123", and an empty search text matches every non-null barcode.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.barcode like CONCAT('%', @SearchVal, '%') " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 3)
            {
               
                // Index 3 searches item names by substring, with the same parameter and
                // active-filter handling.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.InventoryName like CONCAT('%', @SearchVal, '%') " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
               
                // Index 4 searches descriptions by substring.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.Description like CONCAT('%', @SearchVal, '%') " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();


            }
            else if (cmbSearch.SelectedIndex == 5)//Sale Price
            {

                // Index 5 returns items where any one of Price, price2, price3 or price4 equals
                // the search text, with MySQL converting the string parameter for each comparison.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where (Price =@SearchVal  OR price2 =@SearchVal OR price3 =@SearchVal OR  price4 =@SearchVal) " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 6)
            {
               
                // Index 6 searches category names and adds OnHandICA per item: the sum, over its
                // inventorycostaverage rows, of pquantity minus CutQuantity and RetailQty.
                // Example: rows (10, 2, 1) and (5, 0, 3) give (10-3)+(5-3) = 9. The inner join
                // leaves out items that have no cost rows.
                string strQrys4 = string.Empty;
                if (chkActiveonly.Checked)
                {   
                    strQrys4 = " and I.active <> 0";
                }
                else
                {
                    
                    strQrys4 = " and I.active = 0";
                }
                string strQry2 = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid where c.categoryname like CONCAT('%', @SearchVal, '%')    " + strQrys4 + "    group by I.inventoryid";
                string strQrys3 = string.Format(strQry2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrys3, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 7)//BarCode2
            {
               
                // Index 7 is limited to categories whose Class is '10' and matches the barcode by
                // substring.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                String strQrys2 = "Select * from {0}.inventory as I join {0}.inventorycategories as B on I.CategoryID = B.CategoryID Where Class = '10' and BarCode like CONCAT('%', @SearchVal, '%') " + strQry;
                String strQrysq2 = String.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            // Indexes 8 to 12 search the group1 to group5 columns through LoadGroupDetail. This is
            // a separate if statement, so it runs after the chain above whatever that chain did.
            if (cmbSearch.SelectedIndex == 8)
            {
                string groupby = "group1";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string groupby = "group2";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string groupby = "group3";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 11)
            {
                string groupby = "group4";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 12)
            {
                string groupby = "group5";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
        }

        /// <summary>
        /// Runs a category-style search, with OnHandICA, against one of the item group columns. The
        /// column name is spliced in through {1}, so groupname must be one of the literal names the
        /// callers pass, group1 through group5; the search text stays a bound parameter. Example:
        /// ("group2", "red") finds active-filtered items whose group2 contains "red".
        /// </summary>
        public void LoadGroupDetail(string groupname, string SearchText)
        {
            if (cmbBranches.Visible == true)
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
            // sActive is a page field rebuilt from the checkbox on every call, with the same
            // checked and unchecked meaning as in the search handlers.
            if (chkActiveonly.Checked)
            {
                sActive = " and I.active <> 0";
            }
            else
            {
                sActive = " and I.active = 0";
            }
            string strQry2 = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid where   I.{1} like  CONCAT('%',@SearchText,'%')   " + sActive + "    group by I.inventoryid";
            // string.Format fills {0} with the schema and {1} with the group column before the
            // query is sent.
            string strQrys3 = string.Format(strQry2, BranchAlias, groupname);
            MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchText",SearchText.ToString().Trim())
                            };
            DT = ObjMain.NewGetData_DT(strQrys3, spars);
            grdInventoryView.DataSource = DT;
            grdInventoryView.DataBind();

        }
        /// <summary>
        /// Same search dispatch as txtSearchVal_TextChanged, run from the button, plus two extra
        /// modes. Index 14 matches takeaway charge captions through Webtakeawaychargeonly, and
        /// index 15 matches StockCode by substring. Index 13 has no case in either handler, so the
        /// grid is not rebound for it.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            string strQry = string.Empty;
            txtSearchVal.CssClass = "form-control";
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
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
            // Index 0 lists every item in the checkbox's activity state, with no search text
            // involved.
            if (cmbSearch.SelectedIndex == 0)
            {
                if (chkActiveonly.Checked)
                {
                    strQry = " where I.active <> 0";
                }
                else
                {
                    strQry = " where I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                DT = ObjMain.GetData_DT(strQrysq2);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 1)
            {
                // Index 1 is an exact inventory id match on the trimmed text.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where I.Inventoryid=@SearchVal   " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();


            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                // Here the parameter array is built before the format call. The order makes no
                // difference, because the parameter is bound by name when the query runs.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.barcode like CONCAT('%', @SearchVal, '%')  " + strQry;
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                // Index 3 searches names by substring, and index 4 below searches descriptions.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.InventoryName like CONCAT('%', @SearchVal, '%') " + strQry;
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.Description like CONCAT('%', @SearchVal, '%') " + strQry;
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]

                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())

                            };
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 5)//Sale Price
            {

                // Index 5 compares the text with all four price columns.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where (Price =@SearchVal  OR price2 =@SearchVal OR price3 =@SearchVal OR  price4 =@SearchVal) " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 6)
            {
                // Index 6 uses the same category search with OnHandICA as the text-changed
                // handler, including the inner join on cost rows.
                string strQrys4 = string.Empty;
                if (chkActiveonly.Checked)
                {                  
                    strQrys4 = " and I.active <> 0";
                }
                else
                {                   
                    strQrys4 = " and I.active = 0";
                }
                string strQry2 = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid where c.categoryname like CONCAT('%', @SearchVal, '%')   " + strQrys4 + "    group by I.inventoryid";
                string strQrys3 = string.Format(strQry2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                           {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                           };
                DT = ObjMain.NewGetData_DT(strQrys3, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 7)//BarCode2
            {
                // Index 7 adds the Class '10' restriction to a barcode substring match.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                String strQrys2 = "Select * from {0}.inventory as I join {0}.inventorycategories as B on I.CategoryID = B.CategoryID Where Class = '10' and BarCode like CONCAT('%', @SearchVal, '%') " + strQry;
                String strQrysq2 = String.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            // Group searches for indexes 8 to 12 go through LoadGroupDetail, which resolves the
            // schema again itself.
            if (cmbSearch.SelectedIndex == 8)
            {
                string groupby = "group1";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string groupby = "group2";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string groupby = "group3";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 11)
            {
                string groupby = "group4";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 12)
            {
                string groupby = "group5";
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 14)//Takeaway Charges
            {

                // Index 14 returns only items whose Taid links to a Webtakeawaychargeonly row,
                // because of the inner join, and matches on TA.Takeawaycaption.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I  join  {0}.Webtakeawaychargeonly as TA ON I.Taid=TA.id join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  where TA.Takeawaycaption  like CONCAT('%', @SearchVal, '%') " + strQry;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 15)
            {

                // Index 15 is a substring match on StockCode.
                if (chkActiveonly.Checked)
                {
                    strQry = " and I.active <> 0";
                }
                else
                {
                    strQry = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.StockCode like CONCAT('%', @SearchVal, '%') " + strQry;
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
        }
        /// <summary>
        /// Moves the inventory grid to another page by rerunning the current search and binding the
        /// result with the new PageIndex, since the grid gets a fresh table each time instead of
        /// reusing the last one. With the dropdown hidden, the full active list is loaded first,
        /// and the search dispatch below still runs for the selected index.
        /// </summary>
        protected void grdInventoryView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {

            if (cmbBranches.Visible == false)
            {
                grdInventoryView.PageIndex = e.NewPageIndex;
                 LoadInventoryview();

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
                grdInventoryView.PageIndex = e.NewPageIndex;
                // Reopens the modal that hosts the grid.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
            }
            // Index 0 pages through the checkbox-filtered list, not the active-only list that
            // LoadInventoryview loads.
            if (cmbSearch.SelectedIndex == 0)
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
                if (chkActiveonly.Checked)
                {
                    sActive = " where I.active <> 0";
                }
                else
                {
                    sActive = " where I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " + sActive;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                DT = ObjMain.GetData_DT(strQrysq2);
                // PageIndex is set before DataBind, so the bound table is shown at the requested
                // page.
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 1)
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
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                // Paging reruns the same exact-id query, so the requested page index applies to
                // its result.
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where I.Inventoryid=@SearchVal   " + sActive;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 2)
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
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                // Each paged search repeats its search handler's query text, so the page numbers
                // refer to the same result set.
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.barcode like CONCAT('%', @SearchVal, '%')  " + sActive;
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 3)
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
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                string strQrys3 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.InventoryName like CONCAT('%', @SearchVal, '%') " + sActive;
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                string strQrysq2 = string.Format(strQrys3, BranchAlias);
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 4)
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
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                string strQrys4 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.Description like CONCAT('%', @SearchVal, '%') " + sActive;
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                string strQrysq2 = string.Format(strQrys4, BranchAlias);
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 5)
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
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                string strQrys2 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where (Price =@SearchVal  OR price2 =@SearchVal OR price3 =@SearchVal OR  price4 =@SearchVal) " + sActive;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 6)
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
                string strQrys4 = string.Empty;
                if (chkActiveonly.Checked)
                {                   
                    strQrys4 = " and I.active <> 0";
                }
                else
                {                  
                    strQrys4 = " and I.active = 0";
                }
                // The category search with OnHandICA is rerun here for paging, using the same
                // grouping by inventory id.
                string strQry2 = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid where c.categoryname like CONCAT('%', @SearchVal, '%')   " + strQrys4 + "    group by I.inventoryid";
                string strQrys3 = string.Format(strQry2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrys3, spars);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 7)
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
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                string strQrys2 = "Select * from {0}.inventory as I join {0}.inventorycategories as B on I.CategoryID = B.CategoryID Where Class = '10' and BarCode like CONCAT('%', @SearchVal, '%') " + sActive;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            // Group searches set PageIndex before LoadGroupDetail binds, so the new page applies
            // to its result.
            if (cmbSearch.SelectedIndex == 8)
            {
                string groupby = "group1";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string groupby = "group2";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string groupby = "group3";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 11)
            {
                string groupby = "group4";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 12)
            {
                string groupby = "group5";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupby, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 14)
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
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                // Indexes 14 and 15 mirror btnSearch_Click so paging keeps the same result set as
                // the button search.
                string strQrys2 = "select * from {0}.inventory as I  join  {0}.Webtakeawaychargeonly as TA ON I.Taid=TA.id join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  where TA.Takeawaycaption  like CONCAT('%', @SearchVal, '%') " + sActive;
                string strQrysq2 = string.Format(strQrys2, BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            else if (cmbSearch.SelectedIndex == 15)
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
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                string strQrys3 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.StockCode like CONCAT('%', @SearchVal, '%') " + sActive;
                MySql.Data.MySqlClient.MySqlParameter[] spars = new MySql.Data.MySqlClient.MySqlParameter[]
                            {
                                    new MySql.Data.MySqlClient.MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim())
                            };
                string strQrysq2 = string.Format(strQrys3, BranchAlias);
                // Here PageIndex is set before the query runs; either order works as long as it
                // comes before DataBind.
                grdInventoryView.PageIndex = e.NewPageIndex;
                DT = ObjMain.NewGetData_DT(strQrysq2, spars);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
        }
        /// <summary>
        /// Handles the selection of a row in the inventory grid. It records the active branch for
        /// the session, then shows only the selected item's row in the preset grid.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Dropdown index 1 is resolved with GetBranchDBNamebyFullName and written to
            // usermaster.ActiveValue. Other entries go through GetBranchRealValue and the license
            // chain. Both paths store the schema name in Session["Active_Branch"].
            if (cmbBranches.SelectedIndex == 1)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                MySqlParameter[] sparsCd = new MySqlParameter[]
                {
                    new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value),
                    new MySqlParameter("@BranchAlias", Cmb_BranchName)
                };
                Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", sparsCd);
                MySqlParameter[] sparsPortal = new MySqlParameter[]
                {
                    new MySqlParameter("@cd_id", Rcd_id)
                };
                RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", sparsPortal);
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["Active_Branch"] = Cmb_BranchName;
            }                      
            // SelectedRow is the row the user picked. The label ids must match the grid template,
            // or FindControl returns null and the .Text access throws.
            string sbarcode_N2 = (grdInventoryView.SelectedRow.FindControl("lblBarCode") as Label).Text;
            string sInventoryid = (grdInventoryView.SelectedRow.FindControl("lblInventoryID") as Label).Text;
            string str_BarCode = sbarcode_N2.Substring(sbarcode_N2.Length - 1);
            string BarCode = string.Empty;
            if (str_BarCode.Equals("0"))
            {
                BarCode = sbarcode_N2 + " ";
            }
            else
            {
                BarCode = sbarcode_N2.ToString().Trim();
            }
            // sInventoryid narrows the preset grid to the selected item; LoadWebStockList picks
            // the schema itself from the dropdown or the session.
            LoadWebStockList(Cmb_BranchName, sInventoryid);
        }
        /// <summary>
        /// Sorting queries the full active list again and sorts it in memory; the direction toggle
        /// is in LoadInventoryview.
        /// </summary>
        protected void OnSorting(object sender, GridViewSortEventArgs e)
        {
            LoadInventoryview(e.SortExpression);
        }

        /// <summary>
        /// Loads up to 50000 active inventory rows of the current schema with OnHandICA and binds
        /// them, ordered by inventory id unless a sort expression is given. The active-only
        /// checkbox and the search text are not applied here.
        /// </summary>
        public void LoadInventoryview(string sortExpression = null)
        {
            if (cmbBranches.Visible == false)
            {
                Cmb_BranchName = Session["Branch_HQ"].ToString();
            }
            else if (cmbBranches.SelectedIndex == 1)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                MySqlParameter[] sparsCd = new MySqlParameter[]
                {
                    new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value),
                    new MySqlParameter("@BranchAlias", Cmb_BranchName)
                };
                Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", sparsCd);
                MySqlParameter[] sparsPortal = new MySqlParameter[]
                {
                    new MySqlParameter("@cd_id", Rcd_id)
                };
                RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", sparsPortal);
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            // Only items whose active is not 0 are listed, grouped per item so OnHandICA sums that
            // item's cost rows. Items without an inventorycostaverage row are left out because of
            // the inner join.
            string strQry = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I   join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid   where i.active  <> 0  group by i.inventoryid  ORDER BY I.inventoryID asc LIMIT 50000;";
            string strQrys2 = string.Format(strQry, Cmb_BranchName);
            DT = ObjMain.GetData_DT(strQrys2);
            if (sortExpression != null)
            {
                DataView dataView = DT.AsDataView();
                // The direction flips on every sort request, whichever column is clicked. The
                // first request finds nothing in ViewState, reads "ASC" and stores "DESC", so
                // sorting Barcode twice gives "Barcode DESC" and then "Barcode ASC". The sort
                // expression must name a column of DT, or the DataView rejects it.
                SortDirection = SortDirection == "ASC" ? "DESC" : "ASC";
                dataView.Sort = sortExpression + " " + SortDirection;
                grdInventoryView.DataSource = dataView;
            }
            else
            {
                grdInventoryView.DataSource = DT;
            }
            grdInventoryView.DataBind();
        }
        /// <summary>
        /// The sort direction is kept in ViewState so it survives postbacks of this page; it
        /// defaults to "ASC" when nothing is stored.
        /// </summary>
        private string SortDirection
        {
            get { return ViewState["SortDirection"] != null ? ViewState["SortDirection"].ToString() : "ASC"; }
            set { ViewState["SortDirection"] = value; }
        }
    }
}
