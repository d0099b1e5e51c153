/*
 * Builds an inventory report page that works out which branch schema to read from, checks the
 * user's page rights and inventory license, and binds a grid of inventory categories in which each
 * row fills a nested grid of items from that same schema. Page_Load picks one of four paths from
 * the session flags for super admin, multi-branch and portal type. The multi-branch paths go
 * through ActiveCall, which restores the branch stored in portaldb.usermaster.ActiveValue, and
 * changing the branch drop-down writes that value back through UPDATEBRANCH. Branch names go into
 * the query text as schema prefixes through string.Format, while dates and category ids are passed
 * as MySqlParameters. Fields such as BranchAlias, DT and the access flags carry values between
 * methods within one request, and Session carries the access and license flags across requests.
 * The Excel export renders a separate GridView to HTML and sends it as an .xls attachment.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using MySql.Data.MySqlClient;
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Threading;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.Services;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Web.Script.Services;
using System.Web.Script.Serialization;
using System.Web.Configuration;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class InventoryListReport : System.Web.UI.Page
    {
        //Create objects for all business Layers
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();

        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();


        int K = 0;
        int L = 0;
        /// <summary>
        /// S receives the affected-row count returned by ObjMain.ExecuteNonQuery in UPDATEBRANCH.
        /// </summary>
        Int32 S = 0;

        /// <summary>
        /// Both connection strings are read when the page object is constructed, which happens once
        /// per request; a missing entry makes the indexer return null, so reading ConnectionString
        /// throws before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// These are captured when the page object is built, so both hold the moment the request
        /// started; Curr_DateOnly, in yyyy-MM-dd form, seeds the two date boxes on first load.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;

        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs every raw query on this page: GetData_DT for plain text, NewGetData_DT with
        /// a parameter array, ExecuteScalar for single values and ExecuteNonQuery for the
        /// ActiveValue update.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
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
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;

        /// <summary>
        /// Access flags are copied from the first page-rights row, and a value of "N" denies; they
        /// are mirrored into Session so that later postbacks and other handlers test the same
        /// values.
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
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        /// <summary>
        /// L_Inventory holds the INVENTORY column of the license row; "N" means the branch's portal
        /// type has no inventory license.
        /// </summary>
        string L_Inventory = string.Empty;
        string ExcelQry = string.Empty;


        DataTable DTExcel = new DataTable();
        DataTable DTResult = new DataTable();
        /// <summary>
        /// DTA holds the category-level rows bound to gvInventoryList, and DTLoad holds the item
        /// rows returned for one nested grid.
        /// </summary>
        DataTable DTA = new DataTable();
        DataTable DTLoad = new DataTable();



        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataTable DtInventoryList = new DataTable();
        DataTable DtCategoryList = new DataTable();

        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        /// <summary>
        /// BranchAlias is the schema name the current request reads from; BindGridview sets it
        /// before DataBind because gvInventoryList_RowDataBound passes it to LoadChild for every
        /// nested grid.
        /// </summary>
        string BranchAlias = string.Empty;
        string RBranchid=string.Empty;
        string Branchid=string.Empty;
        string ReadHQ = string.Empty;
        

        /// <summary>
        /// OnhandTotal is summed across data rows in gvInventoryList_RowDataBound and written into
        /// the footer; nothing clears it before a DataBind, so every binding in the same request
        /// adds to the same running sum.
        /// </summary>
        decimal totqty = 0;
        decimal OnhandTotal = 0;
        decimal GTOTAMT;
        decimal GDISCAMT;

        protected void Page_Load(object sender, EventArgs e)
        {

            // PID "13" is the page identifier passed to both page-rights lookups.
            PID = "13";
            //To retain text box on page load
            if (!IsPostBack)
            {
                // Dates are seeded only on first load; on postback the text boxes keep the values
                // the user entered, which reach this code through view state.
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            //load MonthStart Date
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            //Session Checking
            if (Session["UserName"] == null)
            {
                // Response.Redirect with only a URL ends the response by throwing
                // ThreadAbortException, so nothing below runs for a request that has no session.
                Response.Redirect("Login.aspx");
            }

            // The branches go from most to least specific: super admin and multi-branch with no
            // portal type, then super admin alone, then multi-branch alone, then users who have a
            // portal type or are not super admins and are not multi-branch; Convert.ToBoolean
            // turns a null session value into false.
            if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && (Session["PortalTypeId"].ToString() == "") && (Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                if (!IsPostBack)
                {
                    // On first load a multi-branch super admin gets the branch list, a disabled
                    // category list, and through ActiveCall the branch they used last; on postback
                    // the handlers do the rebinding.
                    LoadBranchesOnID();
                    cmbCategory.Enabled = false;

                    // The stored ActiveValue is the branch alias last saved by UPDATEBRANCH;
                    // ActiveCall reads it again itself.
                    string query1 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(query1);
                    if ((ActiveCallvalue != " ") || (ActiveCallvalue != "Select Branch"))
                    {
                        ActiveCall();
                    }

                }
            }
            else if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }

                // A branch picked past the "Select Branch" placeholder at index 0 wins, otherwise
                // the session's HQ schema is used; this path rebinds on every request, postbacks
                // included.
                cd_BranchAlias = cmbBranches.SelectedIndex > 0 ? cmbBranches.SelectedItem.Text : Session["Branch_HQ"].ToString();
                // LoadInventoryListGrid binds gvInventoryList to the categories that had sales
                // between the two dates.
                LoadInventoryListGrid(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
            }
            else if ((Convert.ToBoolean(Session["IsMultiBranch"])) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                     // Multi-branch users without super admin rights get the branch list and their
                     // restored branch only on first load.
                     LoadBranchesOnID();
                     ActiveCall();
                }

            }
            else if (((Session["PortalTypeId"].ToString() != "") || (!Convert.ToBoolean(Session["IsSuperAdmin"]))) && (!Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                // Hiding cmbBranches matters later: btnGetReports_Click,
                // cmbCategory_SelectedIndexChanged and btnExcel_Click test its Visible flag to
                // choose between the drop-down and Session["Branch_HQ"].
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // The company id leads to the HQ value, which together with the session branch
                // gives the full name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";


                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // When no rights row comes back, the Session flags keep whatever an earlier
                // request stored, and the check below reads those.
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

                // Either an unlicensed inventory module or denied page access sends the user to
                // DeniedPage.aspx.
                if ((Session["L_Inventory"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // The dates are HTML-encoded because the label text is rendered as markup, as
                    // the &nbsp; entities in it show.
                    string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
                    string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
                    lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + D1 + "&nbsp;&nbsp; and &nbsp;" + D2 + "";
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                    if (!IsPostBack)
                    {
                        // Without download rights the grid is not bound on first load, and an
                        // alert script is written straight into the response instead.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;
                            // cmbBranches was hidden just above, so on this path the grid binds
                            // for the session's own branch.
                            if (!cmbBranches.Visible)
                            {
                                BindGridview(Session["Branch_HQ"].ToString(), D1, D2);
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
        /// Builds a SELECT against the HQ schema's branches table for branch 1 plus every Branchid
        /// that GetBranchIDList returns, then binds the result to cmbBranches. For ids 4 and 7 the
        /// first row opens the text with "in (1 , 4 ", the second adds "  ,7    ", and the final
        /// append closes it to "in (1 , 4   ,7    )".
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();

                if (sb.Length != 0)
                {
                    RBranchid = ',' + RBranchid;
                    sb.Append("  " + RBranchid + "    ");
                }
                else
                {
                    Branchid = RBranchid;
                    sb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");

                }
            }
            sb.Append(")");

            Dt2 = ObjMain.GetData_DT(sb.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Index 0 is the placeholder: the handlers treat SelectedIndex 0 as no branch
                // chosen and index 1 as the first real entry.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }


        /// <summary>
        /// Restores the user's last branch from usermaster.ActiveValue, falling back to
        /// GetFirstBranch when it is empty, and selects it in cmbBranches. It then loads page
        /// rights for that branch, reads the license through companydetails, invoicedetails and
        /// GetLicenseDetails, and either binds the grid or denies access. It needs LoadBranchesOnID
        /// to run first, because FindByText must find the item before Selected is set on it.
        /// </summary>
        public void ActiveCall()
        {
            string query = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(query);

            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }

            cd_BranchAlias = ActiveCallvalue;
            BranchAlias = cd_BranchAlias;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // When the alias maps to "HQ", that item is selected by its text and Branchidval stays
            // empty, so the rights lookup below uses Session["Fistbranch"].
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // For any other branch, the full name is looked up for selection and the branch id
                // is looked up for the rights query.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            }

            // An empty Branchidval, as on the HQ path, falls back to the session's first-branch
            // id.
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

            //Check License Begin
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                Session["L_Inventory"] = L_Inventory;
            }
            // When the license is missing or "N", or page access is "N", the HQ entry is still
            // bound and any other branch is redirected to DeniedPage.aspx.
            if ((Session["L_Inventory"] == null) || (Session["L_Inventory"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
                    string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
                    BranchAlias = cd_BranchAlias;
                    BindGridview(BranchAlias, D1, D2);
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
               
            }
            else
            {
                string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
                string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
                // BranchAlias already holds the restored ActiveValue alias set at the start of
                // this method.
                BindGridview(BranchAlias, D1, D2);
            }

            //Check License end
        }



        /// <summary>
        /// Rebinds the grid for the chosen branch. A hidden drop-down means the session's branch.
        /// Otherwise the text "HQ" maps to Session["Branch_HQ"], and any other full name maps to
        /// its schema name through GetBranchRealValue.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
            if (!cmbBranches.Visible)
            {

                btnGetReports.Visible = true;
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + D1 + "&nbsp;&nbsp; and &nbsp;" + D2 + "";
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                BindGridview(Session["Branch_HQ"].ToString(), D1, D2);
            }
            else if (cmbBranches.Visible)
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
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + D1 + "&nbsp;&nbsp; and &nbsp;" + D2 + "";
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                BindGridview(BranchAlias, D1, D2);
            }

        }

        /// <summary>
        /// Binds gvInventoryList from one of two queries. When both drop-downs sit at index 0, all
        /// categories are listed with on-hand quantity summed per category; otherwise the rows are
        /// restricted to cmbCategory's value. On-hand is PQuantity − (CutQuantity + RetailQty), for
        /// example 50 − (5 + 10) = 35.
        /// </summary>
        private void BindGridview(string BranchName, string D1, string D2)
        {
            // Blocks the request thread for one second before every binding.
            Thread.Sleep(1000);
            // Set before DataBind so that each nested grid loaded in RowDataBound reads from the
            // same schema.
            BranchAlias = BranchName;
            if (cmbCategory.SelectedIndex == 0 && cmbInventory.SelectedIndex == 0)
            {
                // The schema name goes in through string.Format because identifiers such as
                // database names cannot be passed as MySqlParameters.
                string qry = "select * , sum(IC.PQuantity - (IC.CutQuantity + IC.RetailQty)) as OnHandQty , IC.Retailqty from {0}.inventory AS I inner join {0}.inventorycategories  as c ON I.CategoryID=c.CategoryID INNER JOIN {0}.inventorycostaverage AS IC ON I.InventoryID=IC.InventoryID group by I.Categoryid order by I.inventoryid;";
                string DisplayQry = string.Format(qry, BranchName);
                DTA = ObjMain.GetData_DT(DisplayQry);
            }
            else
            {
                // With SUM and no GROUP BY, this query returns a single aggregated row for the
                // chosen category.
                string qry = "Select * , sum(IC.PQuantity - (IC.CutQuantity + IC.RetailQty)) as OnHandQty , IC.Retailqty from {0}.inventory AS I inner join {0}.inventorycategories as c ON I.CategoryID=c.CategoryID INNER JOIN {0}.inventorycostaverage AS IC ON I.InventoryID=IC.InventoryID where c.Categoryid=@CategoryID;";
                string DisplayQry = string.Format(qry, BranchName);
                MySqlParameter[] MyParam = {
                                               new MySqlParameter("@CategoryID", cmbCategory.SelectedValue),
                                              };
                DTA = ObjMain.NewGetData_DT(DisplayQry, MyParam);
            }

            // DataBind raises gvInventoryList_RowDataBound for each row, and that handler runs one
            // LoadChild query per category row.
            gvInventoryList.DataSource = DTA;
            gvInventoryList.DataBind();

        }

        /// <summary>
        /// Fills cmbBranches from GetBranchOnLoginValues8 and puts the "Select Branch" placeholder
        /// at index 0, as LoadBranchesOnID does.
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
        /// Same binding as LoadBranchName but from the super-admin lookup GetBranchOnSuperAdmin8.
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
        /// Unlike the other fillers, this one shows BranchName rather than branchfullname, and the
        /// handlers compare the selected text with "HQ" and pass it to GetBranchRealValue.
        /// </summary>
        public void LoadBranchNamewithPortalTypeid()
        {
            DtMultiBranch = ObjUserBL.GetBranchOnLoginPortalid(Session["Branch_HQ"].ToString());

            if (DtMultiBranch.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtMultiBranch;
                cmbBranches.DataTextField = "BranchName";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }

        }



        /// <summary>
        /// Lists the distinct categories with transaction lines whose businessdate date part falls
        /// between D1 and D2 inclusive, with transstatus 2, 3 or 4 and itemstatus 0, sorted by
        /// name. With D1 equal to D2 only that one day counts. It binds the same gvInventoryList,
        /// so RowDataBound runs for these rows too.
        /// </summary>
        public void LoadInventoryListGrid(string Branch_Nam, string D1, string D2)
        {

            string QueryLoadGridVal = " Select   distinct  b.categorynumber  as CategoryNo, (categoryname) as CategoryName,b.categorynumber as Categoryno" +
                " from {0}.inventorycategories a join {0}.transdetail b on a.categorynumber = b.categorynumber join {0}.trans c on c.transid=b.transid" +
                " where date(businessdate)    between  @D1   and  @D2   and transstatus In(2,3,4) and itemstatus=0 order by CategoryName;";

            string Display_QueryName = string.Format(QueryLoadGridVal, Branch_Nam);
            MySqlParameter[] MyParam = {
                                               new MySqlParameter("@D1",D1),
                                               new MySqlParameter("@D2",D2),
                                              };
            DTProductSale = ObjMain.NewGetData_DT(Display_QueryName,MyParam);

            gvInventoryList.DataSource = DTProductSale;
            gvInventoryList.DataBind();
        }

        /// <summary>
        /// LoadCategory runs first so the category list matches the new branch; the inventory
        /// selection is then reset and categories disabled. The placeholder reloads the page. Any
        /// other entry loads rights for the selected branch id, checks the license and binds the
        /// grid.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadCategory();
            cmbInventory.SelectedIndex = 0;
            cmbCategory.Enabled = false;
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("InventoryListReport.aspx");
            }
            else
            {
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
                // For the first real entry DtLicense is not reloaded, so the license check below
                // uses the L_Inventory value already in Session.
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



                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");


                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }

                //Check License Begin
                if (DtLicense.Rows.Count > 0)
                {
                    L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                    Session["L_Inventory"] = L_Inventory;
                }

                // As in ActiveCall, a missing or "N" license or denied page access still lets the
                // HQ entry bind and redirects every other branch.
                if ((Session["L_Inventory"] == null) || (Session["L_Inventory"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                        BindGridview(BranchAlias, txtStartDt.Text, txtEndDt.Text);
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }


                }


                else
                {
                    lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text) + "&nbsp;&nbsp; and &nbsp;" + Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text) + "";
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                    BranchAlias = Cmb_BranchName;
                    BindGridview(BranchAlias, txtStartDt.Text, txtEndDt.Text);
                }

                //Check License end



            }

            // Saves the bound schema as the user's ActiveValue, so that ActiveCall restores it on
            // the next first load.
            UPDATEBRANCH(BranchAlias);

        }
        /// <summary>
        /// The parameter shadows the ActiveCallvalue field. `as string` yields null when UserId is
        /// not stored as a string, and that case is sent to the login page just like a missing one.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!String.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }

            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Works out the schema name the same way the other handlers do, then fills cmbCategory
        /// from GetCategoryList with a "Select" placeholder at index 0.
        /// </summary>
        private void LoadCategory()
        {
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
                Cmb_BranchName = Session["Branch_HQ"].ToString();
            }

            try
            {
                DtCategoryList = ObjUserBL.GetCategoryList(BranchAlias);
                if (DtCategoryList.Rows.Count > 0)
                {
                    cmbCategory.DataSource = DtCategoryList;
                    cmbCategory.DataTextField = "CategoryName";
                    cmbCategory.DataValueField = "CategoryId";
                    cmbCategory.DataBind();
                    cmbCategory.Items.Insert(0, "Select");
                    // The list is left disabled here; cmbInventory_SelectedIndexChanged enables it
                    // once an inventory option is chosen.
                    cmbCategory.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Index 0 empties the category list down to its "Select" placeholder and disables it,
        /// which keeps BindGridview on its unfiltered query; any other choice reloads and enables
        /// the categories.
        /// </summary>
        protected void cmbInventory_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbInventory.SelectedIndex == 0)
            {
                cmbCategory.Items.Clear();
                cmbCategory.DataSourceID = "";
                cmbCategory.DataBind();
                cmbCategory.Items.Insert(0, "Select");
                cmbCategory.Enabled = false;

            }

            else
            {
                LoadCategory();
                cmbCategory.Enabled = true;
            }
        }

        /// <summary>
        /// Returns the items of one category with OnHandQty and TotalCost = OnHandQty × Unitcost,
        /// for example 35 × 2.50 = 87.50, read from the given schema.
        /// </summary>
        public DataTable LoadChild(string CategoryID, string Branhc_Nam)
        {
            string QueryLoadGridVal = "Select I.Inventoryid,I.BARCODE,I.STOCKCODE,I.DESCRIPTION,I.CLASS,I.UNIT,I.PRICE,I.PRICE2,I.PRICE3,I.PRICE4," +
                "(IC.PQuantity - (IC.CutQuantity + IC.RetailQty)) as OnHandQty ,ic.Unitcost as Unitcost , (IC.PQuantity - (IC.CutQuantity + IC.RetailQty))* Unitcost as  TotalCost from " +
                "{0}.inventory AS I inner join {0}.inventorycostaverage  AS IC ON I.InventoryID=IC.InventoryID  where I.Categoryid=@CategoryID;";

            string Display_QueryName = string.Format(QueryLoadGridVal, Branhc_Nam);
            MySqlParameter[] MyParam = {
                                               new MySqlParameter("@CategoryID", CategoryID),
                                              };
            DTLoad = ObjMain.NewGetData_DT(Display_QueryName, MyParam);



            return DTLoad;

        }

        /// <summary>
        /// For each data row, the category id from DataKeys fills the row's nested "gvchild" grid
        /// and the row's on-hand label text is added to OnhandTotal, which must parse as a decimal.
        /// The footer row comes after all data rows, so by then it shows the full sum.
        /// </summary>
        protected void gvInventoryList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string CatID = gvInventoryList.DataKeys[e.Row.RowIndex].Value.ToString();

                GridView gvchild = e.Row.FindControl("gvchild") as GridView;

                gvchild.DataSource = LoadChild(Convert.ToString(CatID), BranchAlias);

                gvchild.DataBind();

            }
            //Footer calucaltion of Onhand and Total qty

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView Orders = e.Row.FindControl("gvInventoryList") as GridView;
                Label lblOnHandTotal = e.Row.FindControl("lblOnhndqty") as Label;
                OnhandTotal = OnhandTotal + Convert.ToDecimal(lblOnHandTotal.Text);
            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                Label lblTotalPrice = e.Row.FindControl("lblOnHandTotal") as Label;
                lblTotalPrice.Text = OnhandTotal.ToString();
            }
        }

        /// <summary>
        /// Resolves the schema from the drop-down, or from the session when the drop-down is
        /// hidden, and rebinds using the category filter now selected.
        /// </summary>
        protected void cmbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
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

            BindGridview(BranchAlias, Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text), Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text));
        }



        /// <summary>
        /// Exports every item in every category of the resolved branch as an Excel attachment. With
        /// the drop-down visible and "HQ" selected, the download-rights check is skipped; otherwise
        /// a download flag of "N" shows an alert through ScriptManager and stops.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible && cmbBranches.SelectedItem.Text == "HQ")
            {
            }
            else
            {
                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    Page page = HttpContext.Current.Handler as Page;
                    string errorMessage = "No Access To download";
                    ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg", "alert('" + errorMessage + "');", true);
                    return;
                }
            }
            {
                // A hidden drop-down counts as "HQ", which maps to the session's own schema.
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

                // Prices are rounded to two decimals, and OnHandQty and TotalCost follow the same
                // formulas as LoadChild, sorted by category name.
                ExcelQry = " Select I.Inventoryid,I.Categoryid,T.CategoryName,I.BARCODE,I.STOCKCODE,I.DESCRIPTION,I.CLASS,I.UNIT,ROUND(I.PRICE,2) AS PRICE,ROUND(I.PRICE2,2) AS PRICE2,ROUND(I.PRICE3,2) AS PRICE3,ROUND(I.PRICE4,2) AS PRICE4,"+
                    "(IC.PQuantity - (IC.CutQuantity + IC.RetailQty)) as OnHandQty , ic.Unitcost as Unitcost , (IC.PQuantity - (IC.CutQuantity + IC.RetailQty))* Unitcost as "+
                    " TotalCost  from {0}.inventory AS I inner join {0}.inventorycostaverage  AS IC ON I.InventoryID=IC.InventoryID inner join {0}.inventorycategories AS T " +
                    " on T.Categoryid =I.CategoryID  order by T.CategoryName ;";
            

                string Excel_QueryName = string.Format(ExcelQry, BranchAlias);

                DTExcel = ObjMain.GetData_DT(Excel_QueryName);
                // The export grid is built in code and never added to the page, so only the query
                // result is rendered, with no templates or nested grids.
                GridView GVExcel = new GridView();

                GVExcel.ShowFooter = true;
                GVExcel.AllowPaging = false;
                GVExcel.DataSource = DTExcel;
                GVExcel.DataBind();
                // Clearing removes any markup already buffered, so the attachment holds only the
                // style block and the table.
                Response.Clear();

                Response.Buffer = true;

                Response.AddHeader("content-disposition", "attachment;filename=InventoryList.xls");

                Response.Charset = "";
                Response.ContentType = "application/vnd.ms-excel";

                StringWriter sw = new StringWriter();

                HtmlTextWriter htw = new HtmlTextWriter(sw);


                for (int i = 0; i < GVExcel.Rows.Count; i++)
                {

                    GVExcel.Rows[i].Attributes.Add("class", "textmode");
                }
                GVExcel.RenderControl(htw);



                // Excel reads the HTML table and treats the cells as text because of
                // mso-number-format:\@, which keeps values such as barcodes with leading zeros
                // unchanged.
                string style = @"<style> TD { mso-number-format:\@; } </style>";
                Response.Write(style);
                Response.Output.Write(sw.ToString());

                Response.Flush();

                // Response.End sends the buffered file and throws ThreadAbortException, so the
                // page's own markup is not appended to the download.
                Response.End();

            }

        }
    }
}
