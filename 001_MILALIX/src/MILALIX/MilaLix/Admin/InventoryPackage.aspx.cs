/*
 * Runs an ASP.NET page for building inventory packages: a master inventory item plus the component
 * items, quantities and prices stored for it in the selected branch's inventorypackage table, and
 * a package price kept on the master row. Page_Load and ActiveCall check the login, branch, page
 * rights and license flags, keep them in Session, and redirect when access is denied. Every data
 * handler first resolves BranchAlias from the branch dropdown, or from Session["Branch_HQ"] when
 * the dropdown is hidden, and formats it into the {0} schema slot of its SQL. Masters are found
 * through grdInventory and components through grdPIInventoryView. Components are then either saved
 * directly or staged in Session["QtyPckTable"] before InsertPackageItems writes them.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CLS_BL;
using CLS_DL;
using CLS_PL;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class InventoryPackage : System.Web.UI.Page
    {
        /// <summary>
        /// ObjSel provides the lookups this page calls for company and HQ ids, branch names,
        /// inventory details by barcode and the next package running number.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();

        /// <summary>
        /// ObjUserBL provides branch lists, translation between full branch names and schema names,
        /// page-rights rows and license rows. Most handlers call its GetBranchRealValue to turn the
        /// dropdown text into the schema name used in SQL.
        /// </summary>
        BL_USER ObjUserBL = new BL_USER();

        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        private int K = 0;
        private int L = 0;
        private int S = 0;

        /// <summary>
        /// Both connection strings are read when the page object is constructed, which happens on
        /// every request. A missing entry makes ConnectionStrings return null, so the page fails
        /// before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Timestamps are taken when the page object is created and formatted as date-time text and
        /// date-only text in year-month-day order.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");

        DateTime MonthstartDt;

        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs every query on this page. ExecuteScalar, GetData_DT and ExecuteNonQuery are
        /// called with finished SQL text only, while NewGetData_DT and ExecuteQuery are also given
        /// a parameter array bound to the @ names in the text.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();

        /// <summary>
        /// DtSuperAdmin and DtNormalUser hold the rows that LoadBranchName4SuperAdmin and
        /// LoadBranchName bind to the dropdown.
        /// </summary>
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        MySql.Data.MySqlClient.MySqlCommand Cmdv = new MySql.Data.MySqlClient.MySqlCommand();

        DataTable DTProductSale = new DataTable();

        /// <summary>
        /// Receives the rows GetInvInfo returns for a master barcode. The Inventoryid, Barcode,
        /// Description and InventoryName columns of its first row fill the master fields.
        /// </summary>
        DataTable DTInvInfo = new DataTable();

        /// <summary>
        /// AdjDt is the staging table for component items picked from grdPIInventoryView. A new
        /// page object is built for each request, so AdjDt starts empty every time. The handler
        /// that stages items therefore copies the earlier rows back in from Session["QtyPckTable"],
        /// read into FPckDt, before it adds one more row.
        /// </summary>
        DataTable AdjDt = new DataTable();
        DataTable fFAdjDt = new DataTable();
        DataTable FPckDt = new DataTable();


        String UserId = String.Empty;
        String UserName = String.Empty;
        String PortalTypeId = String.Empty;
        String cd_Id = String.Empty;
        String Datapath = String.Empty;

        String cd_BranchAlias = String.Empty;
        String IsMultiBranch = String.Empty;
        String IsSuperAdmin = String.Empty;

        String ActiveCallvalue = String.Empty;

        /// <summary>
        /// PID identifies this page to the page-rights lookups. The access strings hold the flags
        /// from the rights row. Wherever the code tests one of them, it compares it with "N", so
        /// any other value lets the user through.
        /// </summary>
        String PID = String.Empty;
        String Page_Acess = String.Empty;
        String Read_Acess = String.Empty;
        String Write_Acess = String.Empty;
        String Isdowld_Acess = String.Empty;
        String Rcd_id = String.Empty;
        String RPortalid = String.Empty;
        String Useridvalue = String.Empty;
        String QueryCurr_Select = String.Empty;
        String L_MaxUserCnt = String.Empty;
        String L_InventoryPackage = String.Empty;
        /// <summary>
        /// Branchidval is set only on ActiveCall's non-HQ path. When it stays empty, the rights
        /// lookup falls back to Session["Fistbranch"].
        /// </summary>
        String Branchidval = String.Empty;
        String BranchFullName = String.Empty;
        String Curr_BranchFullName = String.Empty;
        String Cmb_BranchName = String.Empty;
        String HQ = String.Empty;
        String Cm_id = String.Empty;
        String ISHQ = String.Empty;
        DataSet DS = new DataSet();
        /// <summary>
        /// BranchAlias is the schema name substituted into {0} of the inventory queries. It does
        /// not survive between requests, so each handler recomputes it from the dropdown before it
        /// runs SQL.
        /// </summary>
        string BranchAlias = String.Empty;
        string Vw_Chk = String.Empty;
        /// <summary>
        /// sSno and iSno number the staged rows. iSno ends at the SNo of the last row copied from
        /// Session, and the new row gets that value plus one.
        /// </summary>
        String sSno = string.Empty;
        int iSno = 0;
        String sCmd = String.Empty;
        int U = 0;
        String sActive = String.Empty;
        String RBranchid = String.Empty;
        String Branchid = String.Empty;
        /// <summary>
        /// These fields receive the return values of ObjMain's execute calls in InsertPackageItems
        /// and in the stored-item row delete.
        /// </summary>
        int InsertMultiBarcode = 0;
        int InsertInventoryPackage = 0;
        int DeleteExistingSlave = 0;
        int DeleteExistingPackageItem = 0;
        int DeletePackageItem = 0;
        int DeleteSlave = 0;

        //common code 
        protected void Page_Load(object sender, EventArgs e)
        {
            // This id is passed, together with the user id, to GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew to fetch the rights row for this page.
            PID = "50";

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with one argument ends the response by throwing
            // ThreadAbortException. Nothing below runs for a session that has no user name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The four session cases are tested in this order because the first is a narrower form
            // of the second. Convert.ToBoolean turns a missing session flag into false, but
            // Session["PortalTypeId"] must exist because ToString is called on it. For example, a
            // super admin with IsMultiBranch true and an empty PortalTypeId takes this first
            // branch, and the same user with IsMultiBranch false takes the next one.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // The branch list and the active branch are set up only on the first request. On
                // postbacks the dropdown keeps its items and its selection through view state.
                if (!IsPostBack)
                {
                    //for super user select the multibranch in the usermaster table option as checked show the active branch and set into the session..!

                    LoadBranchesOnID();

                    //to assign the opened branch to the user.. if its keep opened in previous session

                    string Query2 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    // Reads the branch the user last had open, which UPDATEBRANCH writes to
                    // usermaster.ActiveValue.
                    ActiveCallvalue = ObjMain.ExecuteScalar(Query2);


                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        // ActiveCall reads ActiveValue again itself, selects the matching dropdown
                        // item, and applies the rights and license checks for that branch.
                        ActiveCall();
                    }
                }

            }

            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                //for super user select the multibranch in the usermaster table option as notchecked show all the branchid from branches tables..!s

                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                // This runs on every request in this case, so cd_BranchAlias follows the
                // dropdown's current text, which is "Select Branch" until a branch is chosen.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                //for normal user and multibranch in the usermaster table option as checked show branchids from used id in the user branch table..
                if (!IsPostBack)
                {
                    LoadBranchesOnID();

                    // Normal multibranch users go straight to ActiveCall on first load. It
                    // restores their stored branch and may redirect to DeniedPage.aspx.
                    ActiveCall();
                }

            }

            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                //for normal user and multibranch in the usermaster table option as notchecked show branchid thru pid from invoicedetails table..

                cmbBranches.Enabled = false;
                // Users without multibranch work on one schema. The dropdown is hidden, and every
                // handler that finds Visible false uses Session["Branch_HQ"] as BranchAlias.
                cmbBranches.Visible = false;

                // The chain runs from the company id for the detail id, to the HQ value for that
                // company, to the display name of the current branch.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());

                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights are looked up here without a branch id, unlike in ActiveCall and the
                // branch-change handler.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);

                // When no rights row comes back, the session flags keep the values set earlier in
                // the session, and the test below reads those. If they were never set, ToString on
                // the null entry throws.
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

                // Either the package license flag or page access set to "N" sends the user to the
                // denied page. Session["L_InventoryPackage"] must already exist here because
                // ToString is called on it.
                if (Session["L_InventoryPackage"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }

                else
                {
                    if (!IsPostBack)
                    {
                        // A missing download right only shows a browser alert on first load; the
                        // page stays usable.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one IN query over the branches table of the HQ schema from the ids
        /// GetBranchIDList returns, then binds the result to the dropdown. Trace with ids 3, 5 and
        /// 7 and HQ status "1": the first row appends "SELECT ... where branchid in (1 , 3 ", the
        /// next two rows append "  ,5    " and "  ,7    ", and the closing ")" gives in (1 , 3   ,5
        /// ,7    ).
        /// </summary>
        public void LoadBranchesOnID()
        {
            // GetBranchIDList takes the HQ schema, the user id and the company id from Session.
            // All three must be present, because ToString is called on each.
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();
                if (builder.Length != 0)
                { //add comma apparently from 2nd string
                    RBranchid = "," + RBranchid;
                    builder.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // The HQ status is fetched only while the builder is still empty, which is
                    // normally the first row. Status "1" puts branch id 1 in front of the user's
                    // ids and status "0" does not. Any other status appends nothing, so the next
                    // row is again treated as a first row.
                    String HQStatus = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());

                    if (HQStatus == "0")
                    {
                        Branchid = RBranchid;
                        builder.Append("SELECT  Branchid " +
                                      ",BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (HQStatus == "1")
                    {
                        Branchid = RBranchid;
                        builder.Append("SELECT  Branchid " +
                                      ",BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }
            }

            // The closing parenthesis is added once, after the loop has appended every id.
            builder.Append(")");

            // Nothing is bound when the query returns no rows, so the dropdown keeps whatever
            // items it already had.
            Dt2 = ObjMain.GetData_DT(builder.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Index 0 holds the "Select Branch" placeholder, so the bound branches start at
                // index 1. cmbBranches_SelectedIndexChanged and LoadInventoryview give index 1 its
                // own lookup path.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Restores the branch stored in usermaster.ActiveValue, or picks a default when none is
        /// stored, and marks it in the dropdown. It then reloads the page rights and the package
        /// license for that branch. Finally it either redirects to DeniedPage.aspx or writes the
        /// branch back through UPDATEBRANCH. LoadBranchesOnID must fill the dropdown first, because
        /// items are selected by their text.
        /// </summary>
        public void ActiveCall()
        {

            String Cuur_BranchVal = String.Empty;


            //to chk branch is opened by user at pereviuos session , or open the 1sr branch in the combo box..!
            string Query2 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            // ActiveValue is queried again here rather than passed in, so callers do not need to
            // read it first.
            ActiveCallvalue = ObjMain.ExecuteScalar(Query2);


            // With no stored branch, companymaster.IsHQ decides the default. "1" takes the HQ
            // branch name from GetHQ, "0" takes GETBrachAlias8's result, and any other value
            // leaves ActiveCallvalue empty.
            if (ActiveCallvalue == "")
            {
                //we can have branches  and drop down  branches as per tree structure HQ or Branch start with HQ as main branch


                string Query3 = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"]?.ToString() + " ;";

                string IsHQVal = Convert.ToString(ObjMain.ExecuteScalar(Query3));

                if (IsHQVal == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());

                }
                else if (IsHQVal == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }

            }

            MySql.Data.MySqlClient.MySqlParameter[] hqParam = { new MySql.Data.MySqlClient.MySqlParameter("@BranchName", ActiveCallvalue) };
            // ISHQ is non-empty only when the chosen name belongs to the branch with id 1 in the
            // branches table. GetScalarValue returns "" when no row matches.
            ISHQ = GetScalarValue("select BranchName from branches where Branchname=@BranchName and branchID=1;", hqParam);


            // A stored or default value that names branch 1 is replaced with GETBrachAlias8's
            // result. That replacement is saved so later loads start from it.
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            // here we assign the activebranch to the main session for copying 
            cd_BranchAlias = ActiveCallvalue;
            // The full display name decides the path. "HQ" is selected by that text. Any other
            // branch is mapped through GetBranchCurr_BranchVal to the dropdown's text, and through
            // GetBranchIDbyName to an id for the rights lookup.
            Cuur_BranchVal = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

            //here we gave the browser the shortname of the perticular alias according to the cmailed that has to show in the browser..!
            if (Cuur_BranchVal == "HQ")
            {
                // FindByText must find an item with exactly this text. When it returns null,
                // setting Selected throws NullReferenceException.
                cmbBranches.Items.FindByText(Cuur_BranchVal).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }

            // Rights here are branch specific. The lookup uses the id from GetBranchIDbyName when
            // one was found, and otherwise Session["Fistbranch"], which must then exist.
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

            // The license lookup is a chain. The selected dropdown value and the alias give cd_id
            // in companydetails, cd_id gives portaltypeid in invoicedetails, and portaltypeid
            // gives the license row. An empty cd_id is still passed along, and when no license row
            // comes back the session flag keeps its previous value.
            Rcd_id = GetCompanyDetailId(cmbBranches.SelectedItem.Value, ActiveCallvalue);
            RPortalid = GetPortalTypeId(Rcd_id);
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_InventoryPackage = DtLicense.Rows[0]["INVENTORYPACKAGE"].ToString();
                Session["L_InventoryPackage"] = L_InventoryPackage;
            }

            // The outcomes are checked in order. If the license is missing or "N", or page access
            // is "N", only a selected "HQ" item gets through, with its branch written back, and
            // anything else is denied. Otherwise a write flag of "N" denies, and in every
            // remaining case the branch is written back. Inside the HQ arm the text is already
            // known to be "HQ", so BranchAlias becomes Session["Branch_HQ"].
            if ((Session["L_InventoryPackage"] == null || Session["L_InventoryPackage"].ToString() == "N") || Session["Page_Acess"].ToString() == "N")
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
            else if (Session["Write_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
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
                UPDATEBRANCH(Cmb_BranchName);
            }

        }


        /// <summary>
        /// Binds the dropdown from GetBranchOnLoginValues8 with the same text field, value field
        /// and placeholder as LoadBranchesOnID. Nothing is bound when no rows come back.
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
        /// Uses the same binding as LoadBranchName, but the rows come from GetBranchOnSuperAdmin8.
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
        /// Writes the given branch name into usermaster.ActiveValue for the session user, and
        /// ActiveCall reads it on the next first load. The parameter hides the ActiveCallvalue
        /// field, so the field itself is not changed here.
        /// </summary>
        public void UPDATEBRANCH(String ActiveCallvalue)
        {

            // The as-cast yields null when Session["UserId"] is missing or not stored as a string.
            // Both cases go to Login.aspx instead of running the update.
            if (!String.IsNullOrEmpty(Session["UserId"] as String))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySql.Data.MySqlClient.MySqlParameter[] param = {
                    new MySql.Data.MySqlClient.MySqlParameter("@ActiveValue", ActiveCallvalue),
                    new MySql.Data.MySqlClient.MySqlParameter("@Userid", Useridvalue) };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, param);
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
        /// Returns the first column of the first row, or "" when there are no rows. A database NULL
        /// also becomes "", because Convert.ToString maps DBNull to an empty string.
        /// </summary>
        private string GetScalarValue(string sQuery, MySql.Data.MySqlClient.MySqlParameter[] param)
        {
            DataTable dtScalar = ObjMain.NewGetData_DT(sQuery, param);
            return dtScalar.Rows.Count > 0 ? Convert.ToString(dtScalar.Rows[0][0]) : "";
        }

        /// <summary>
        /// Finds the companydetails row for a branch id and alias pair. Both values must match, so
        /// an alias that differs from the stored one yields "".
        /// </summary>
        private string GetCompanyDetailId(string sBranchId, string sBranchAlias)
        {
            MySql.Data.MySqlClient.MySqlParameter[] param = {
                new MySql.Data.MySqlClient.MySqlParameter("@BranchId", sBranchId),
                new MySql.Data.MySqlClient.MySqlParameter("@BranchAlias", sBranchAlias) };
            return GetScalarValue("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", param);
        }

        /// <summary>
        /// Looks up portaltypeid in invoicedetails for a cd_id. The result feeds GetLicenseDetails
        /// in ActiveCall, cmbBranches_SelectedIndexChanged and LoadInventoryview.
        /// </summary>
        private string GetPortalTypeId(string sCdId)
        {
            MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@CdId", sCdId) };
            return GetScalarValue("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", param);
        }

        //common code left
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Index 1 is resolved with GetBranchDBNamebyFullName and saved at once, and then the
            // client function GetActiveSession5 is queued. Every other index, including 0,
            // resolves the alias and fetches the license row. On the index 1 path DtLicense stays
            // the empty table created with the page, so the license check below uses the flag
            // already in Session.
            if (cmbBranches.SelectedIndex == 1)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);

                // The chosen full name is stored in Session on both paths.
                Session["BranchFullName"] = BranchFullName;
                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "MyFun1", "GetActiveSession5();", true);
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
                Rcd_id = GetCompanyDetailId(cmbBranches.SelectedItem.Value, BranchAlias);
                RPortalid = GetPortalTypeId(Rcd_id);
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["BranchFullName"] = BranchFullName;
            }


            // Picking the placeholder reloads the page from scratch, which reruns the first-load
            // branch setup in Page_Load.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("InventoryPackage.aspx");
            }
            else
            {
                // Page rights are reloaded for the newly selected branch id and copied into
                // Session before the gate below reads them.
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

                // The session flag is replaced only when a license row came back; otherwise the
                // gate reads the earlier value.
                if (DtLicense.Rows.Count > 0)
                {
                    L_InventoryPackage = DtLicense.Rows[0]["INVENTORYPACKAGE"].ToString();
                    Session["L_InventoryPackage"] = L_InventoryPackage;
                }

                // This is the same license and page-access gate as in ActiveCall, except that a
                // denied non-HQ branch redirects here. Every allowed path clears the master fields
                // before writing the branch back, so values loaded from the previous branch's
                // schema do not stay on screen.
                if ((Session["L_InventoryPackage"] == null || Session["L_InventoryPackage"].ToString() == "N") || Session["Page_Acess"].ToString() == "N")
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
                        ClearForms();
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
                    ClearForms();
                    UPDATEBRANCH(Cmb_BranchName);
                }
            }
        }

        protected void txtSearchVal_TextChanged(object sender, EventArgs e)
        {

        }

        protected void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the search field resets the textbox style and queues ShowPackageModelList,
            // so the client shows the package search again after the postback.
            txtSearchVal.CssClass = "form-control";
            ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowPackageModelList();", true);
        }

        /// <summary>
        /// Runs the component search as soon as the search text changes, with the same
        /// index-to-field mapping as btnPISearch_Click. Empty text is not skipped here: on the name
        /// search CONCAT('%','','%') becomes '%%', which matches every item that passes the active
        /// filter.
        /// </summary>
        protected void txtPISearchVal_TextChanged(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowModelPackageItemList();", true);

            if (cmbBranches.Visible == true)
            {
                // When the dropdown is visible, its text goes straight through GetBranchRealValue.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            else
            {
                // The dropdown is hidden in this arm, so the text is always "HQ" and BranchAlias
                // becomes Session["Branch_HQ"].
                BranchFullName = cmbBranches.Visible ? cmbBranches.SelectedItem.Text : "HQ";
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

            if (cmbPISearch.SelectedIndex == 0)//--None
            {
            }
            else if (cmbPISearch.SelectedIndex == 1)//--Alias
            {
                // The checkbox chooses between active and inactive items. Checked keeps rows with
                // active <> 0, unchecked keeps only rows with active = 0, and no setting shows
                // both.
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                // OnHandICA sums pquantity minus CutQuantity and RetailQty over the rows the joins
                // produce for the item. For rows (10, 2, 1) and (5, 0, 0) it gives 7 + 5 = 12.
                // UCost is UnitCost rounded to three places, and Qty is a constant 0 column.
                string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA,0 as Qty from {0}.inventory as I " +
                    " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                    " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                    " where I.Inventoryid=@Inventoryid  " + sActive + "  ";
                // Only the schema name is formatted into the text; the search value travels as the
                // @Inventoryid parameter.
                string sC = string.Format(sCmd, BranchAlias);

                // The bound value is the trimmed text after Encoder.HtmlEncode, so it is compared
                // in encoded form; for example, A&B is sent as A&amp;B.
                MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                DT = ObjMain.NewGetData_DT(sC, param);
                grdPIInventoryView.DataSource = DT;
                grdPIInventoryView.DataBind();
            }
            else if (cmbPISearch.SelectedIndex == 2)//barcode
            {
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA,0 as Qty from {0}.inventory as I " +
                    " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                    " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                    " where   I.barcode like  CONCAT('%',@barcode,'%' )    " + sActive + " Group by I.barcode ";
                string sC = string.Format(sCmd, BranchAlias);

                MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@barcode", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                DT = ObjMain.NewGetData_DT(sC, param);
                grdPIInventoryView.DataSource = DT;
                grdPIInventoryView.DataBind();
            }
            else if (cmbPISearch.SelectedIndex == 3)//--InventoryName
            {
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA,0 as Qty from {0}.inventory as I " +
                    "   join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                    "   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                    "   where  I.InventoryName like  CONCAT('%',@SearchVal,'%')   " + sActive + " group by I.inventoryid  ";
                string sC = string.Format(sCmd, BranchAlias);

                MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                DT = ObjMain.NewGetData_DT(sC, param);
                grdPIInventoryView.DataSource = DT;
                grdPIInventoryView.DataBind();
            }
            else if (cmbPISearch.SelectedIndex == 4)//--Category
            {
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                // The category search matches categoryname from inventorycategories rather than a
                // column of inventory.
                string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA,0 as Qty from {0}.inventory as I " +
                    " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                    " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                    " where  c.categoryname like CONCAT('%',@SearchVal,'%')   " + sActive + "   group by I.inventoryid";
                string sC = string.Format(sCmd, BranchAlias);

                MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                DT = ObjMain.NewGetData_DT(sC, param);
                grdPIInventoryView.DataSource = DT;
                grdPIInventoryView.DataBind();
            }

            // Indexes 5 to 9 search the columns group1 to group5 through LoadGroupDetail. This
            // chain is separate from the one above, so index 0 and any index above 10 bind
            // nothing.
            if (cmbPISearch.SelectedIndex == 5) // Group1  (like Group2)
            {
                string Groupname = "group1";
                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
            }
            else if (cmbPISearch.SelectedIndex == 6) // Group2
            {
                string Groupname = "group2";
                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
            }
            else if (cmbPISearch.SelectedIndex == 7) // Group3
            {
                string Groupname = "group3";
                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
            }
            else if (cmbPISearch.SelectedIndex == 8) // Group4
            {
                string Groupname = "group4";
                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
            }
            else if (cmbPISearch.SelectedIndex == 9) // Group5
            {
                string Groupname = "group5";
                LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
            }
            else if (cmbPISearch.SelectedIndex == 10)//--Descriptionname
            {
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA,0 as Qty from {0}.inventory as I " +
                    " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                    " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                    " where  I.Description like CONCAT('%',@SearchVal,'%') " + sActive + " group by I.inventoryid  ";
                string sC = string.Format(sCmd, BranchAlias);

                MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                DT = ObjMain.NewGetData_DT(sC, param);
                grdPIInventoryView.DataSource = DT;
                grdPIInventoryView.DataBind();
            }
        }

        /// <summary>
        /// Searches one of the group columns: groupname fills {1} as a column name, and the callers
        /// shown pass only the fixed strings group1 to group5. BranchAlias comes from the dropdown,
        /// or from Session["Branch_HQ"] when the dropdown is hidden. The results bind to
        /// grdPIInventoryView without the constant Qty column that the other component searches
        /// add.
        /// </summary>
        public void LoadGroupDetail(String groupname, string SearchText)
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
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }


            if (chkActiveonly.Checked == true)
            {
                sActive = " and I.active <> 0";
            }
            else
            {
                sActive = " and I.active = 0";
            }

            // The query produces the same OnHandICA and UCost columns as the inline component
            // searches, with {1} replaced by the group column; for example, index 7 searches
            // I.group3 like '%text%'.
            string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I " +
                          "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                          "   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                          "   where   I.{1} like CONCAT('%',@SearchText,'%')    " + sActive + "   group by I.inventoryid";


            string sC = string.Format(sCmd, BranchAlias, groupname);
            MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchText", SearchText.ToString().Trim()) };
            DT = ObjMain.NewGetData_DT(sC, param);
            grdPIInventoryView.DataSource = DT;
            grdPIInventoryView.DataBind();
        }

        /// <summary>
        /// Searches master package items into grdInventory. Every search adds I.Class=9 next to the
        /// active filter, and empty text leaves the grid as it was.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            String chkActive = String.Empty;

            txtSearchVal.CssClass = "form-control";
            ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowPackageModelList();", true);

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

            if (cmbSearch.SelectedIndex == 0)//--None
            {
            }
            else if (cmbSearch.SelectedIndex == 1)//--Alias
            {
                if (txtSearchVal.Text != "")
                {

                    if (chkActiveonly.Checked == true)
                    {
                        chkActive = " and I.active <> 0 and I.Class=9";
                    }
                    else
                    {
                        chkActive = " and I.active = 0 and I.Class=9";
                    }

                    // The alias search compares Inventoryid for equality. The barcode, name and
                    // description searches below use LIKE with wildcards on both sides, so "12"
                    // also matches "A1234".
                    string sCmd = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where I.Inventoryid=@SearchVal   " + chkActive;
                    string sC = string.Format(sCmd, BranchAlias);

                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim()) };
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdInventory.DataSource = DT;
                    grdInventory.DataBind();
                }
            }
            else if (cmbSearch.SelectedIndex == 2)//barcode
            {
                if (txtSearchVal.Text != "")
                {
                    if (chkActiveonly.Checked == true)
                    {
                        chkActive = " and I.active <> 0 and I.Class=9";
                    }
                    else
                    {
                        chkActive = " and I.active = 0 and I.Class=9";
                    }
                    string sCmd = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.barcode like CONCAT('%', @SearchVal, '%')  " + chkActive;
                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim()) };
                    string sC = string.Format(sCmd, BranchAlias);
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdInventory.DataSource = DT;
                    grdInventory.DataBind();
                }
            }
            else if (cmbSearch.SelectedIndex == 3)//--InventoryName
            {
                if (txtSearchVal.Text != "")
                {
                    if (chkActiveonly.Checked == true)
                    {
                        chkActive = " and I.active <> 0 and I.Class=9";
                    }
                    else
                    {
                        chkActive = " and I.active = 0 and I.Class=9";
                    }

                    string sCmd = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.InventoryName like CONCAT('%', @SearchVal, '%') " + chkActive;
                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim()) };
                    string sC = string.Format(sCmd, BranchAlias);
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdInventory.DataSource = DT;
                    grdInventory.DataBind();
                }
            }
            else if (cmbSearch.SelectedIndex == 4)//--Description
            {
                if (txtSearchVal.Text != "")
                {
                    if (chkActiveonly.Checked == true)
                    {
                        chkActive = " and I.active <> 0 and I.Class=9";
                    }
                    else
                    {
                        chkActive = " and I.active = 0 and I.Class=9";
                    }
                    string sCmd = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.Description like CONCAT('%', @SearchVal, '%') " + chkActive;
                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim()) };
                    string sC = string.Format(sCmd, BranchAlias);
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdInventory.DataSource = DT;
                    grdInventory.DataBind();
                }
            }
            else if (cmbSearch.SelectedIndex == 5)//--Category
            {
                String chkActive1 = string.Empty;
                if (txtSearchVal.Text != "")
                {
                    if (chkActiveonly.Checked == true)
                    {
                        chkActive1 = " and I.active <> 0 and I.Class=9";
                    }
                    else
                    {
                        chkActive1 = " and I.active = 0 and I.Class=9";
                    }

                    // The category search is the only master search that joins
                    // inventorycostaverage and groups by item, so only its rows carry OnHandICA.
                    string sCmd = "Select *,sum(pquantity-(CutQuantity+RetailQty))" +
                          "as OnHandICA from {0}.inventory as I " +
                          "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                          "   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                          "   where c.categoryname like CONCAT('%', @SearchVal, '%')   " + chkActive1 + "    group by I.inventoryid";

                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim()) };
                    string sC = string.Format(sCmd, BranchAlias);
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdInventory.DataSource = DT;
                    grdInventory.DataBind();
                }
            }
        }

        //common code
        public void LoadInventoryview()
        {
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
                Rcd_id = GetCompanyDetailId(cmbBranches.SelectedItem.Value, Cmb_BranchName);
                RPortalid = GetPortalTypeId(Rcd_id);
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["Active_Branch"] = Cmb_BranchName;
            }

            String sDB = Session["Active_Branch"].ToString();

            // The active and class filters are fixed in this query and do not follow
            // chkActiveonly.
            string sCmd = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I " +
                          "   join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                          "   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                          "   where i.active  <> 0  and i.class=9  group by i.inventoryid  ORDER BY I.inventoryID asc LIMIT 50000;";

            string sC = string.Format(sCmd, sDB);
            DT = ObjMain.GetData_DT(sC);
            grdInventory.DataSource = DT;
            grdInventory.DataBind();
        }

        /// <summary>
        /// Loads the master picked in grdInventory. Its barcode label is looked up with GetInvInfo
        /// in the current branch schema, the master fields are filled from the result, and the
        /// master's component list is shown. The barcode must be non-empty, since Substring with
        /// length minus one throws on an empty string.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // display pkg items selected
            Label lblBarCode = grdInventory.SelectedRow.FindControl("lblBarCode") as Label;
            string TempBarcode = lblBarCode.Text;
            string lastdigit = TempBarcode.Substring(TempBarcode.Length - 1);

            // A barcode ending in 0 gets a trailing space in the textbox. The lookup below trims
            // that space away again, and on success the textbox is overwritten with the stored
            // barcode.
            if (lastdigit.Equals("0"))
            {
                txtPBarcode.Text = lblBarCode.Text + " ";
            }
            else
            {
                txtPBarcode.Text = lblBarCode.Text.ToString().Trim();
            }

            if (cmbBranches.Visible == false)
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

            // GetInvInfo matches the trimmed barcode in the chosen schema, and only the first
            // returned row fills the fields.
            DTInvInfo = ObjSel.GetInvInfo(BranchAlias, txtPBarcode.Text.ToString().Trim());

            // When nothing matches, the master fields are left unchanged and only an alert is
            // shown.
            if (DTInvInfo.Rows.Count == 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Item not found, please enter valid Barcode ')", true);
            }
            else
            {
                txtPInvID.Text = DTInvInfo.Rows[0]["Inventoryid"].ToString();
                txtPBarcode.Text = DTInvInfo.Rows[0]["Barcode"].ToString();
                txtPDescription.Text = DTInvInfo.Rows[0]["Description"].ToString();
                txtPInventoryName.Text = DTInvInfo.Rows[0]["InventoryName"].ToString();
                // Kept in Session so btnAddPackageItem_Click can read the current master on a
                // later postback.
                Session["Current_PInventoryId"] = txtPInvID.Text;

                // Load the Package Items under the Selected Package Master..!

                ShowPackagedItemsListUnderMaster(BranchAlias, txtPInvID.Text);
            }

        }

        protected void cmbPISearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Queues ShowModelPackageItemList and resolves BranchAlias depending on cmbSearch's
            // index; no query runs in this handler.
            ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowModelPackageItemList();", true);

            if (cmbSearch.SelectedIndex == 5) // Group1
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
            }

            if (cmbSearch.SelectedIndex == 1 || cmbSearch.SelectedIndex == 2 || cmbSearch.SelectedIndex == 3 || cmbSearch.SelectedIndex == 1)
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

                ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowModelPackageItemList();", true);
            }
        }

        /// <summary>
        /// Saves the components typed into the quantity boxes of grdPIInventoryView under the
        /// master shown in the fields above. A row is saved when its text is neither empty nor "0";
        /// with quantities "2", "" and "0", only the first row is written. Each save goes through
        /// InsertPackageItems with Updated set to "0", and the list is reloaded once after the
        /// loop.
        /// </summary>
        public void btnSave_Click(object sender, EventArgs e)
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



            // All three master fields must be filled, which OnSelectedIndexChanged does after a
            // successful barcode lookup. Otherwise the quantities are cleared and the user is told
            // to pick a master.
            if (txtPInvID.Text != "" && txtPBarcode.Text != "" && txtPInventoryName.Text != "")
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "return CloseModal2();", true);

                bool bSaved = false;
                // Only rows on the grid's current page are read, because GridView.Rows holds just
                // the rendered rows.
                foreach (GridViewRow row in grdPIInventoryView.Rows)
                {
                    TextBox txtQty = (TextBox)row.FindControl("txtQty");

                    if (txtQty.Text != string.Empty && txtQty.Text != "0")
                    {
                        string PInventoryID = txtPInvID.Text.ToString();
                        Label lblPInventoryId = (Label)row.FindControl("lblInventoryID");
                        Label lblPrice = (Label)row.FindControl("lblPrice");

                        string PIUpdated = "0";
                        // The master id comes from txtPInvID, and the component id and price come
                        // from the row's labels. The quantity is the typed text, trimmed.
                        InsertPackageItems(BranchAlias, PInventoryID.Trim(), lblPInventoryId.Text.Trim(), txtQty.Text.Trim(), lblPrice.Text.Trim(), PIUpdated.Trim());
                        Session["PInventoryID"] = PInventoryID.ToString().Trim();
                        bSaved = true;
                    }
                }
                // The list is reloaded once after all inserts, so it shows every saved component
                // with its new PackageID.
                ShowPackagedItemsListUnderMaster(BranchAlias, txtPInvID.Text.ToString().Trim());


                //to empty all data in grid
                foreach (GridViewRow row in grdPIInventoryView.Rows)
                {
                    TextBox txtQty = (TextBox)row.FindControl("txtQty");

                    if (txtQty.Text != "")
                    {
                        txtQty.Text = string.Empty;
                    }
                }

                // The success alert appears only when at least one row was written.
                if (bSaved)
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Info_msg", "alert('Inventory Package Items added successfully.')", true);
            }
            else
            {

                //to empty all data in grid
                foreach (GridViewRow row in grdPIInventoryView.Rows)
                {
                    TextBox txtQty = (TextBox)row.FindControl("txtQty");

                    if (txtQty.Text != "")
                    {
                        txtQty.Text = string.Empty;
                    }
                }

                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Info_msg", "alert('Select the Master Package before Add Items..')", true);

            }

        }

        /// <summary>
        /// Blanks the master fields, both price displays and the component list. The search grids
        /// and the staged list are left as they are.
        /// </summary>
        public void ClearForms()
        {
            txtFinalPackagePrice.Text = "";


            txtPInvID.Text = "";
            txtPBarcode.Text = "";
            txtPInventoryName.Text = "";
            txtPDescription.Text = "";
            lblCurrentPackageAmount.Text = "";
            txtFinalPackagePrice.Text = "";
            GrdPackagedItems.DataSource = null;
            GrdPackagedItems.DataBind();
        }

        /// <summary>
        /// Shows the components of one master and its stored package price. The component query
        /// uses sDB, while the price query uses BranchAlias as recomputed at the top; the callers
        /// shown pass BranchAlias as sDB, so both queries hit the same schema. The left outer join
        /// keeps package rows whose component no longer exists in Inventory, with an empty barcode
        /// and name.
        /// </summary>
        private void ShowPackagedItemsListUnderMaster(String sDB, String sPInvID)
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

            string sCmd = "Select IP.PackageID as PackageID, IP.PackageInventoryID as PackageInventoryID, I.Barcode as Barcode, I.InventoryName As InventoryName, IP.Quantity as Quantity, IP.Price as Price " +
                " From {0}.InventoryPackage IP Left Outer Join {0}.Inventory I On IP.PackageInventoryID=I.InventoryID " +
                " where IP.InventoryID=@SearchText;";

            DataTable dt = new DataTable();
            String sC = string.Format(sCmd, sDB);
            MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchText", sPInvID) };

            GrdPackagedItems.DataSource = null;
            dt = ObjMain.NewGetData_DT(sC, param);
            GrdPackagedItems.DataSource = dt;
            GrdPackagedItems.DataBind();

            String sCmd1 = "Select PackageValue From {0}.Inventory Where InventoryID=@SearchText;";
            String sC1 = string.Format(sCmd1, BranchAlias);
            MySql.Data.MySqlClient.MySqlParameter[] param1 = { new MySql.Data.MySqlClient.MySqlParameter("@SearchText", sPInvID) };

            DataTable dtValue = ObjMain.NewGetData_DT(sC1, param1);
            // A missing row or a NULL PackageValue gives "" and blanks both price displays.
            // Otherwise the value is shown with two decimals, so 12.5 becomes 12.50.
            String sRetVal = dtValue.Rows.Count > 0 ? Convert.ToString(dtValue.Rows[0][0]) : "";

            txtFinalPackagePrice.Text = sRetVal == "" ? "" : string.Format("{0:0.00}", Convert.ToDecimal(sRetVal));
            lblCurrentPackageAmount.Text = sRetVal == "" ? "" : string.Format("{0:0.00}", Convert.ToDecimal(sRetVal));
        }

        /// <summary>
        /// Commits the staged components in GrdInvPIList. Each row's labels supply the master id,
        /// component id, quantity and price, and each row goes through InsertPackageItems, which
        /// also empties the staging table in Session. The component list is reloaded from the
        /// database afterwards.
        /// </summary>
        protected void btnAddPackageItem_Click(object sender, EventArgs e)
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

            // Labels are read from each rendered row. GrdInvPIList holds the rows that the staging
            // handler bound from Session["QtyPckTable"].
            foreach (GridViewRow row in GrdInvPIList.Rows)
            {
                string PInventoryID = ((Label)row.Cells[1].FindControl("lblPackageInvID")).Text;
                string PIInventoryID = ((Label)row.Cells[1].FindControl("lblItemInvID")).Text;
                string PIQty = ((Label)row.Cells[1].FindControl("lblQty")).Text;
                string PIPrice = ((Label)row.Cells[1].FindControl("lblPrice")).Text;
                string PIUpdated = "0";
                InsertPackageItems(BranchAlias, PInventoryID.Trim(), PIInventoryID.Trim(), PIQty.Trim(), PIPrice.Trim(), PIUpdated.Trim());
            }
            ShowPackagedItemsListUnderMaster(BranchAlias, txtPInvID.Text.Trim());
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Info_msg", "alert('Inventory Package Items added successfully.')", true);
            ShowPackagedItemsListUnderMaster(BranchAlias, txtPInvID.Text.Trim());


            // Throws NullReferenceException when this entry is missing. On this page the entry is
            // set by OnSelectedIndexChanged.
            string CurrentPInventoryID = Session["Current_PInventoryId"].ToString();
        }

        /// <summary>
        /// Replaces one component of a master. Any existing row for the same master and component
        /// is deleted first, a new row is inserted with a fresh PackageID, and the running number
        /// is moved to that id. So adding component 200 with quantity 5 to a master that already
        /// held it with quantity 3 leaves one row with quantity 5, not 8.
        /// </summary>
        private void InsertPackageItems(String sDB, String PInventoryID, String PIInventoryID, String PIQty, String PIPrice, String PIUpdated)
        {
            // The match is on both ids, so the same component under another master is not touched.
            string sCmdv1 = "Delete from {0}.inventorypackage where PackageInventoryID =@PIInventoryID and InventoryID=@PInventoryID ";
            string sCv1 = string.Format(sCmdv1, sDB);
            MySql.Data.MySqlClient.MySqlParameter[] delParam = { new MySql.Data.MySqlClient.MySqlParameter("@PIInventoryID", PIInventoryID),
                new MySql.Data.MySqlClient.MySqlParameter("@PInventoryID", PInventoryID) };
            DeleteExistingPackageItem = ObjMain.ExecuteQuery(sCv1, delParam);

            // The next PackageID is taken using the BranchAlias field rather than sDB; every shown
            // caller sets both to the same schema.
            String PackageID = ObjSel.GetMax_RunningNoInvPackage(BranchAlias);

            string sCommand = "Insert into {0}.inventorypackage" +
                              "(PackageID, InventoryID, PackageInventoryID, Quantity, Price, Updated)" +
                              "values(@PackageID,@PInventoryID,@PIInventoryID,@PIQty,@PIPrice,@PIUpdated)";
            String sC = string.Format(sCommand, sDB);
            MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@PackageID", PackageID),
                new MySql.Data.MySqlClient.MySqlParameter("@PInventoryID", PInventoryID),
                new MySql.Data.MySqlClient.MySqlParameter("@PIInventoryID", PIInventoryID),
                new MySql.Data.MySqlClient.MySqlParameter("@PIQty", PIQty),
                new MySql.Data.MySqlClient.MySqlParameter("@PIPrice", PIPrice),
                new MySql.Data.MySqlClient.MySqlParameter("@PIUpdated", PIUpdated)

            };
            InsertInventoryPackage = ObjMain.ExecuteQuery(sC, param);

            // The runningnumber row for module InventoryPackage is set to the id just used for the
            // insert.
            String sCmd1 = "Update {0}.runningnumber Set RunningNo=" + PackageID + " Where ModuleName='InventoryPackage';";
            String sC1 = string.Format(sCmd1, BranchAlias);
            U = ObjMain.ExecuteNonQuery(sC1);

            GrdInvPIList.DataSource = null;
            GrdInvPIList.DataBind();

            // After every insert the staged list is dropped from Session and its grid is emptied,
            // so a later commit starts from an empty staging list.
            AdjDt.Clear();
            Session["QtyPckTable"] = null;
        }

        /// <summary>
        /// Deletes one stored component by its PackageID, read from the grid's data key for the
        /// row, and reloads the list. Convert.ToInt32 throws on a non-numeric key, so only a plain
        /// integer reaches the statement text. The extra PackageID argument to string.Format fills
        /// no placeholder.
        /// </summary>
        protected void GrdPackagedItems_RowDeleting(object sender, GridViewDeleteEventArgs e)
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

            Int32 PackageID = Convert.ToInt32(GrdPackagedItems.DataKeys[e.RowIndex].Value);
            string sCmdPItem = "Delete from {0}.inventorypackage Where PackageID= " + PackageID.ToString() + ";  ";
            String sCPItem = string.Format(sCmdPItem, BranchAlias, PackageID);
            DeletePackageItem = ObjMain.ExecuteNonQuery(sCPItem);
            ShowPackagedItemsListUnderMaster(BranchAlias, txtPInvID.Text.Trim());
        }

        /// <summary>
        /// Removes a staged row from the Session table by the grid row index and rebinds. Staged
        /// rows were added and never accepted, so Delete removes them from the table at once and
        /// later indexes shift down. SNo values are not renumbered: deleting SNo 2 from 1, 2, 3
        /// leaves 1 and 3, and the next staged item gets 4. The session table must exist, because
        /// Rows is read before any null test.
        /// </summary>
        protected void GrdInvPIList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            DataTable dt = (DataTable)Session["QtyPckTable"];
            if (dt.Rows.Count > 0)
            {
                dt.Rows[e.RowIndex].Delete();
                GrdInvPIList.DataSource = dt;
                GrdInvPIList.DataBind();
            }
        }

        /// <summary>
        /// Stores the typed package price on the master row as PackageValue, with PackageType 2,
        /// and then redisplays the price with two decimals, so 12.5 is shown as 12.50. The text is
        /// sent as typed, and Convert.ToDecimal, which uses the server's current culture, runs only
        /// afterwards.
        /// </summary>
        protected void btnSetPackagePrice_Click(object sender, EventArgs e)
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

            string sCmd = "Update {0}.Inventory SET PackageType=@PackageType,PackageValue=@PackageValue,PackageDiscount=@PackageDiscount " +
                          "Where InventoryID=@InventoryID;";
            String sC = string.Format(sCmd, BranchAlias);
            // The master row is chosen by txtPInvID, so a price set while no master is loaded
            // matches no row.
            MySql.Data.MySqlClient.MySqlParameter[] param = {   new MySql.Data.MySqlClient.MySqlParameter("@PackageType",2), 
                                                                new MySql.Data.MySqlClient.MySqlParameter("@PackageValue", txtFinalPackagePrice.Text), 
                                                                new MySql.Data.MySqlClient.MySqlParameter("@PackageDiscount",MySql.Data.MySqlClient.MySqlDbType.Decimal),
                                                                new MySql.Data.MySqlClient.MySqlParameter("@InventoryID", txtPInvID.Text) };


            K = ObjMain.ExecuteQuery(sC, param);

            txtFinalPackagePrice.Text = string.Format("{0:0.00}", Convert.ToDecimal(txtFinalPackagePrice.Text));

            lblCurrentPackageAmount.Text = string.Format("{0:0.00}", Convert.ToDecimal(txtFinalPackagePrice.Text));
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Info_msg", "alert('Inventory Package Price saved successfully.')", true);
        }

        // Get the inventory index and load the details
        protected void GrdPackagedItems_OnSelectedIndexChanged(object sender, EventArgs e)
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
        }

        /// <summary>
        /// Stages the selected component for the current master, with quantity 1 and the row's
        /// price. The earlier staged rows are copied from Session into AdjDt, the new row is
        /// appended, and the table is stored again. Picking the same item twice stages two rows,
        /// and at commit InsertPackageItems keeps only the last one written for that pair.
        /// </summary>
        protected void grdPIInventoryView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // display pkg items selected
            Label lblInventoryID = grdPIInventoryView.SelectedRow.FindControl("lblInventoryID") as Label;

            FPckDt = (DataTable)Session["QtyPckTable"];

            // A freshly created AdjDt has no rows, so this test is true on every request, and the
            // six string columns are added before any row is copied in.
            if (AdjDt.Rows.Count == 0)
            {
                AdjDt.Columns.Add(new System.Data.DataColumn("SNo", typeof(string)));
                AdjDt.Columns.Add(new System.Data.DataColumn("PackageInvID", typeof(string)));
                AdjDt.Columns.Add(new System.Data.DataColumn("ItemInvID", typeof(string)));
                AdjDt.Columns.Add(new System.Data.DataColumn("Qty", typeof(string)));
                AdjDt.Columns.Add(new System.Data.DataColumn("Price", typeof(string)));
                AdjDt.Columns.Add(new System.Data.DataColumn("Action", typeof(string)));
            }

            if (FPckDt != null)
            {
                if (FPckDt.Rows.Count > 0)
                {
                    foreach (DataRow dr in FPckDt.Rows)
                    {

                        DataRow drnew = AdjDt.NewRow();
                        drnew[0] = dr["SNo"].ToString();
                        drnew[1] = dr["PackageInvID"].ToString();
                        drnew[2] = dr["ItemInvID"].ToString();
                        drnew[3] = dr["Qty"].ToString();
                        drnew[4] = dr["Price"].ToString();
                        drnew[5] = dr["Action"].ToString();

                        AdjDt.Rows.Add(drnew);

                        // After the loop, iSno holds the SNo of the last copied row. With rows 1
                        // and 2 staged the new row gets 3, and with none staged it gets 1.
                        iSno = Convert.ToInt32(drnew[0]);
                    }
                }
            }

            String sPackageInvId = String.Empty;
            String sItemId = String.Empty;

            // The master id is taken from txtPInvID as it stands; if no master is loaded, the
            // staged row carries an empty master id.
            sPackageInvId = txtPInvID.Text.ToString();

            sItemId = (grdPIInventoryView.SelectedRow.FindControl("lblInventoryID") as Label).Text;
            String sPrice = (grdPIInventoryView.SelectedRow.FindControl("lblPrice") as Label).Text;

            iSno = iSno + 1;
            sSno = Convert.ToString(iSno);

            DataRow dr2 = AdjDt.NewRow();
            dr2[0] = sSno;
            dr2[1] = sPackageInvId;
            dr2[2] = sItemId;
            // The quantity starts at 1 and is stored as text in the string Qty column. It is what
            // btnAddPackageItem_Click later reads through the lblQty label.
            dr2[3] = 1;
            dr2[4] = sPrice;
            dr2[5] = "";

            AdjDt.Rows.Add(dr2);
            // Stored back so that the next pick, a row delete or the commit sees the full staged
            // list.
            Session["QtyPckTable"] = AdjDt;

            DataTable dt = new DataTable();
            dt = (DataTable)Session["QtyPckTable"];
            GrdInvPIList.DataSource = dt;
            GrdInvPIList.DataBind();
        }


        /// <summary>
        /// Binds every item in the given schema that passes the active filter to
        /// grdPIInventoryView, ordered by inventory id. It is used for paging when no search field
        /// is chosen and for sorting.
        /// </summary>
        public void LoadPIInventoryview(String branch)
        {


            if (chkActiveonly.Checked == true)
            {
                sActive = "  I.active <> 0";
            }
            else
            {
                sActive = " I.active = 0";
            }

            string sCmd = "select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA,0 as Qty from {0}.inventory as I " +
                          "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                          "  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                          "  where  " + sActive + "  group by i.inventoryid  order by i.inventoryid;";


            String sC = string.Format(sCmd, branch);
            DT = ObjMain.GetData_DT(sC);
            grdPIInventoryView.DataSource = DT;
            grdPIInventoryView.DataBind();
        }

        /// <summary>
        /// Sets the new page index before rebinding, because DataBind shows the page that the
        /// grid's PageIndex names. Search fields 1 to 3 rerun btnPISearch_Click, which resolves the
        /// alias again. Fields 4 and 10 rebuild their queries here, and fields 5 to 9 go through
        /// LoadGroupDetail.
        /// </summary>
        protected void grdPIInventoryView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowModelPackageItemList();", true);

            if (cmbPISearch.SelectedIndex == 0)//--None----
            {
                if (cmbBranches.Visible == false)
                {
                    grdPIInventoryView.PageIndex = e.NewPageIndex;
                    LoadPIInventoryview(Session["Branch_HQ"].ToString());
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

                    grdPIInventoryView.PageIndex = e.NewPageIndex;
                    LoadPIInventoryview(BranchAlias);
                }
            }
            else if (cmbPISearch.SelectedIndex == 1)//--Alias
            {
                if (cmbBranches.Visible == false)
                {
                    grdPIInventoryView.PageIndex = e.NewPageIndex;
                    btnPISearch_Click(sender, e);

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
                    grdPIInventoryView.PageIndex = e.NewPageIndex;
                    btnPISearch_Click(sender, e);
                }
            }
            else if (cmbPISearch.SelectedIndex == 2)//--Barcode
            {
                if (cmbBranches.Visible == false)
                {
                    grdPIInventoryView.PageIndex = e.NewPageIndex;
                    btnPISearch_Click(sender, e);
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
                    grdPIInventoryView.PageIndex = e.NewPageIndex;
                    btnPISearch_Click(sender, e);
                }
            }
            else if (cmbPISearch.SelectedIndex == 3)//--InventoryName
            {
                if (cmbBranches.Visible == false)
                {
                    grdPIInventoryView.PageIndex = e.NewPageIndex;
                    btnPISearch_Click(sender, e);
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
                    grdPIInventoryView.PageIndex = e.NewPageIndex;
                    btnPISearch_Click(sender, e);
                }
            }
            else if (cmbPISearch.SelectedIndex == 4)//--Category
            {

                // A hidden dropdown counts as HQ, so BranchAlias falls back to
                // Session["Branch_HQ"].
                BranchFullName = cmbBranches.Visible ? cmbBranches.SelectedItem.Text : "HQ";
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



                string chkActive = string.Empty;
                if (chkActiveonly.Checked == true)
                {
                    chkActive = " and I.active <> 0 ";
                }
                else
                {
                    chkActive = " and I.active = 0 ";
                }


                string sCmd = "Select *,sum(pquantity-(CutQuantity+RetailQty))" +
                          "as OnHandICA from {0}.inventory as I " +
                          "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                          "   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                          "   where c.categoryname like CONCAT('%', @SearchVal, '%')   " + chkActive + "    group by I.inventoryid";

                MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtPISearchVal.Text.ToString().Trim()) };
                string sC = string.Format(sCmd, BranchAlias);


                grdPIInventoryView.PageIndex = e.NewPageIndex;
                DT = ObjMain.NewGetData_DT(sC, param);
                grdPIInventoryView.DataSource = DT;
                grdPIInventoryView.DataBind();
            }

            if (cmbPISearch.SelectedIndex == 5) // Group1
            {
                String Groupname = "group1";
                grdPIInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(Groupname, txtPISearchVal.Text.ToString().Trim());
            }
            else if (cmbPISearch.SelectedIndex == 6) // Group2
            {
                String Groupname = "group2";
                grdPIInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(Groupname, txtPISearchVal.Text.ToString().Trim());
            }

            else if (cmbPISearch.SelectedIndex == 7) // Group3
            {
                String Groupname = "group3";
                grdPIInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(Groupname, txtPISearchVal.Text.ToString().Trim());
            }
            else if (cmbPISearch.SelectedIndex == 8) // Group4
            {
                String Groupname = "group4";
                grdPIInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(Groupname, txtPISearchVal.Text.ToString().Trim());
            }
            else if (cmbPISearch.SelectedIndex == 9) // Group5
            {
                String Groupname = "group5";
                grdPIInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(Groupname, txtPISearchVal.Text.ToString().Trim());
            }

            if (cmbPISearch.SelectedIndex == 10)//--Descriptionname
            {
                BranchFullName = cmbBranches.Visible ? cmbBranches.SelectedItem.Text : "HQ";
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

                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I " +
                    " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                    " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                    " where  I.Description like CONCAT('%',@SearchVal,'%')    " + sActive + " group by I.inventoryid  ";
                string sC = string.Format(sCmd, BranchAlias);

                // Description paging binds the same encoded search text as btnPISearch_Click, so
                // page contents line up with the first search.
                MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                DT = ObjMain.NewGetData_DT(sC, param);
                grdPIInventoryView.PageIndex = e.NewPageIndex;
                grdPIInventoryView.DataSource = DT;
                grdPIInventoryView.DataBind();
            }

        }


        /// <summary>
        /// Runs the component search chosen in cmbPISearch into grdPIInventoryView. Index 0 empties
        /// the grid. The other indexes do nothing when the search text is empty, and otherwise
        /// match the same way txtPISearchVal_TextChanged does.
        /// </summary>
        protected void btnPISearch_Click(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowModelPackageItemList();", true);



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

            if (cmbPISearch.SelectedIndex == 0)//--None
            {
                // Index 0 clears the grid instead of listing everything; the unfiltered list
                // appears only through paging or sorting.
                grdPIInventoryView.DataSource = null;
                grdPIInventoryView.DataBind();
            }
            else if (cmbPISearch.SelectedIndex == 1)//--Alias
            {
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                if (txtPISearchVal.Text != "")
                {
                    string sCmd = " Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA,0 as Qty from {0}.inventory as I " +
                                  "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                                  "  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                                  "  where   I.Inventoryid=@Inventoryid   " + sActive + "  ";
                    string sC = string.Format(sCmd, BranchAlias);

                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdPIInventoryView.DataSource = DT;
                    grdPIInventoryView.DataBind();
                }
            }
            else if (cmbPISearch.SelectedIndex == 2)//--Barcode
            {
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";

                }
                else
                {
                    sActive = " and I.active = 0";
                }


                if (txtPISearchVal.Text != "")
                {
                    string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I " +
                          "   join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                          "   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                          "   where   I.barcode like CONCAT('%',@SearchVal,'%')   " + sActive + " Group by I.barcode ";
                    string sC = string.Format(sCmd, BranchAlias);

                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdPIInventoryView.DataSource = DT;
                    grdPIInventoryView.DataBind();
                }
            }
            else if (cmbPISearch.SelectedIndex == 3)//--InventoryName
            {
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                if (txtPISearchVal.Text != "")
                {
                    string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA,0 as Qty from {0}.inventory as I " +
                                  "   join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                                  "   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                                  "   where  I.InventoryName like  CONCAT('%',@SearchVal,'%') " + sActive + " group by I.inventoryid  ";
                    string sC = string.Format(sCmd, BranchAlias);

                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdPIInventoryView.DataSource = DT;
                    grdPIInventoryView.DataBind();
                }
            }
            else if (cmbPISearch.SelectedIndex == 4)//--Category
            {
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                if (txtPISearchVal.Text != "")
                {
                    string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))" +
                        "as OnHandICA,0 as Qty from {0}.inventory as I " +
                          "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                          "   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                          "   where  c.categoryname like  CONCAT('%', @SearchVal ,'%')   " + sActive + "   group by I.inventoryid";

                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                    string sC = string.Format(sCmd, BranchAlias);
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdPIInventoryView.DataSource = DT;
                    grdPIInventoryView.DataBind();


                }
            }

            // The group searches also need non-empty text here, and then they go through
            // LoadGroupDetail.
            if (cmbPISearch.SelectedIndex == 5) // Group1 (like Group2)
            {
                if (txtPISearchVal.Text != "")
                {
                    string Groupname = "group1";
                    LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
                }

            }
            else if (cmbPISearch.SelectedIndex == 6) // Group2
            {
                if (txtPISearchVal.Text != "")
                {
                    string Groupname = "group2";
                    LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
                }
            }

            else if (cmbPISearch.SelectedIndex == 7) // Group3
            {
                if (txtPISearchVal.Text != "")
                {
                    string Groupname = "group3";
                    LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
                }
            }
            else if (cmbPISearch.SelectedIndex == 8) // Group4
            {
                if (txtPISearchVal.Text != "")
                {
                    string Groupname = "group4";
                    LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
                }
            }
            else if (cmbPISearch.SelectedIndex == 9) // Group5
            {
                if (txtPISearchVal.Text != "")
                {
                    string Groupname = "group5";
                    LoadGroupDetail(Groupname, Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim()));
                }
            }

            else if (cmbPISearch.SelectedIndex == 10)//--Descriptionname
            {
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                if (txtPISearchVal.Text != "")
                {

                    string sCmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA,0 as Qty from {0}.inventory as I " +
                                  "   join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                                  "   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                                  "   where   I.Description like CONCAT('%',@SearchVal,'%')  " + sActive + " group by I.inventoryid  ";
                    string sC = string.Format(sCmd, BranchAlias);

                    MySql.Data.MySqlClient.MySqlParameter[] param = { new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtPISearchVal.Text.ToString().Trim())) };
                    DT = ObjMain.NewGetData_DT(sC, param);
                    grdPIInventoryView.DataSource = DT;
                    grdPIInventoryView.DataBind();
                }
            }
        }

        /// <summary>
        /// Sorting rebinds the unfiltered component list for the current branch through
        /// LoadPIInventoryview, so the order comes from that query's inventory id ordering.
        /// </summary>
        protected void OnSorting(object sender, GridViewSortEventArgs e)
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
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            LoadPIInventoryview(BranchAlias);
        }

        /// <summary>
        /// Resets the component search and empties its grid, re-queuing ShowModelPackageItemList so
        /// the client shows that search again.
        /// </summary>
        protected void btnSearchClear_Click(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowModelPackageItemList();", true);
            cmbPISearch.SelectedIndex = 0;
            txtPISearchVal.Text = "";
            grdPIInventoryView.DataSource = null;
            grdPIInventoryView.DataBind();

        }

        /// <summary>
        /// Resets both searches and every master field and list. The staged list in Session and
        /// GrdInvPIList are left alone.
        /// </summary>
        protected void btnPackageSearchClear_Click(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowPackageModelList();", true);
            grdInventory.DataSource = null;
            grdInventory.DataBind();

            txtSearchVal.Text = "";
            cmbSearch.SelectedIndex = 0;

            grdPIInventoryView.DataSource = null;
            grdPIInventoryView.DataBind();
            txtPInvID.Text = "";
            txtPBarcode.Text = "";
            txtPInventoryName.Text = "";
            txtPDescription.Text = "";
            lblCurrentPackageAmount.Text = "";
            txtFinalPackagePrice.Text = "";
            GrdPackagedItems.DataSource = null;
            GrdPackagedItems.DataBind();
        }



    }
}
