/*
 * Lists a branch's stock transfers for a date range in a grid, after checking login, page rights
 * and the stock license held in Session. Page_Load picks one of four paths from the IsSuperAdmin,
 * IsMultiBranch and PortalTypeId session values. Multi-branch users get a branch combo filled by
 * LoadBranchesOnID, and ActiveCall preselects a branch and checks rights; single-branch users get
 * the combo hidden and rights checked inline. Every grid load goes through LoadData, which takes
 * its schema from the combo's selected text, so the selection must be set before it runs. Choosing
 * a branch saves it through UPDATEBRANCH as the user's ActiveValue, which ActiveCall reads back on
 * later first visits.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using System.Text;
using System.Configuration;
using System.Drawing;
using CsvHelper;
using MySql.Data.MySqlClient;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class Stocktransfer : System.Web.UI.Page
    {
        #region Variable_Part
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        MYSQLDB ObjMain = new MYSQLDB();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();



        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        int K = 0;
        int L = 0;
        /// <summary>
        /// Receives the affected-row count from UPDATEBRANCH.
        /// </summary>
        int S = 0;
        /// <summary>
        /// Connection string used only by UPDATEBRANCH, which opens its own connection; every read
        /// goes through ObjMain or ObjCloudMain instead.
        /// </summary>
        String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        String ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Formatted when the page object is created, once per request; Curr_DateOnly seeds both
        /// date boxes on first load, giving a one-day range.
        /// </summary>
        String Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        String Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        /// <summary>
        /// Shared scratch table that LoadBranchesOnID, Page_Load, ActiveCall and LoadData each
        /// overwrite, so it only reflects the latest call.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        MYSQLCLOUD ObjMainCloud = new MYSQLCLOUD();
        decimal totaltaxableamount = 0;
        decimal Gtotaltaxableamount = 0;
        decimal totaltaxamount = 0;
        decimal Gtotaltaxamount = 0;
        String UserId = String.Empty;
        String UserName = String.Empty;
        String cd_Id = String.Empty;
        String IsMultiBranch = String.Empty;
        String IsSuperAdmin = String.Empty;
        String Write_Acess = String.Empty;
        String Isdowld_Acess = String.Empty;
        String PortalTypeId = String.Empty;
        String ActiveCallvalue = String.Empty;
        String Datapath = String.Empty;
        String cd_BranchAlias = String.Empty;
        String PID = String.Empty;
        String Page_Acess = String.Empty;
        String Read_Acess = String.Empty;
        String Rcd_id = String.Empty;
        String RPortalid = String.Empty;
        String Useridvalue = String.Empty;
        String QueryCurr_Select = String.Empty;
        String L_MaxUserCnt = String.Empty;
        String L_RetailDashboard = String.Empty;
        String L_SummarySales = String.Empty;
        String L_ItemSales = String.Empty;
        String L_TaxAnalysis = String.Empty;
        String L_TopSale = String.Empty;
        String L_MothlySales = String.Empty;
        String L_HourlySales = String.Empty;
        String L_GroupSale = String.Empty;
        String L_Usercreation = String.Empty;
        String L_UserRights = String.Empty;
        String L_Stock = String.Empty;
        String L_Inventory = String.Empty;
        String Branchidval = String.Empty;
        String BranchFullName = String.Empty;
        String Curr_BranchFullName = String.Empty;
        String Cmb_BranchName = String.Empty;
        string HQ = string.Empty;
        String Cm_id = String.Empty;
        String BranchAlias = String.Empty;
        String RBranchid = String.Empty;
        String Branchid = String.Empty;
        /// <summary>
        /// Empty on each postback until a handler copies the text boxes into them; ActiveCall
        /// passes these fields straight to LoadData.
        /// </summary>
        String sFromDate = String.Empty;
        String sToDate = String.Empty;
        string ReadHQ = String.Empty;
        DateTime MonthstartDt;

        #endregion Variable_Part




        protected void Page_Load(object sender, EventArgs e)
        {

            // Page id passed to the rights lookups in Page_Load and ActiveCall.
            PID = "12";
            // Only the first request seeds the date boxes; on postbacks they keep what the user
            // entered.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
                sFromDate = txtStartDt.Text.Trim();
                sToDate = txtEndDt.Text.Trim();
            }
            // Redirect ends the request, so the session reads below do not run for a logged-out
            // user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }



            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }




            // A missing flag counts as false through Convert.ToBoolean. A multi-branch session
            // with a non-empty PortalTypeId matches none of the four paths and goes straight to
            // the final LoadData.
            if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && ((Session["PortalTypeId"].ToString() == "")) && (Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                if (!IsPostBack)
                {
                    // Super admin over several branches: fill the combo, then ActiveCall restores
                    // the saved branch and checks rights.
                    LoadBranchesOnID();
                    String QueryCurr_Select = "select ActiveValue from portaldb.usermaster  where Userid=@UserId ";
                    ActiveCallvalue = GetScalarValue(QueryCurr_Select, new MySqlParameter[] { new MySqlParameter("@UserId", Session["UserId"].ToString()) });
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }

                }
            }
            else if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && ((Session["PortalTypeId"].ToString() == "")))
            {
                // Super admin of one branch: the combo is filled only on the first request, and
                // every request maps the selected full name back to its stored alias.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                // When branches were found, the first-load selection is the inserted "Select
                // Branch" entry, so the lookup runs with that text.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if ((Convert.ToBoolean(Session["IsMultiBranch"])) && ((Session["PortalTypeId"].ToString() == "")))
            {
                // Multi-branch users who are not super admins: ActiveCall both preselects the
                // branch and enforces page and license rights.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    ActiveCall();                     //get permissions

                }
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (((Session["PortalTypeId"].ToString() != "") || (!Convert.ToBoolean(Session["IsSuperAdmin"]))) && (!Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                lblBranchAliasName.Text = "Welcome&nbsp;&nbsp;" + Session["Branch_HQ"].ToString() + "&nbsp; !";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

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
                // Denied when the stock license or page access is "N", or when write access is
                // "N"; any other values let the first request load the HQ branch's transfers.
                if ((Session["L_Stock"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (cmbBranches.Visible == false)
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                        if (!IsPostBack)
                        {
                            LoadData(ObjSel.GetBranchDBNamebyFullName(BranchAlias, Session["Branch_HQ"].ToString()), sFromDate, sToDate);
                        }
                    }
                }
            }
            // Runs after whichever path above, so on the first request the grid is bound again
            // from the combo's current selection, replacing what ActiveCall or the single-branch
            // path loaded.
            if (!IsPostBack)
            {
                LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), sFromDate, sToDate);
            }



        }

        /// <summary>
        /// Wraps a schema name in backticks and doubles any inner backtick, so it is spliced into
        /// SQL text as one identifier; for example, a`b becomes `a``b`.
        /// </summary>
        private static String QuoteIdentifier(String sName)
        {
            return "`" + (sName ?? String.Empty).Replace("`", "``") + "`";
        }

        /// <summary>
        /// Runs a parameterized query through ObjMain and returns the first column of the first row
        /// as text. A null table or no rows gives String.Empty, and Convert.ToString turns a NULL
        /// cell into String.Empty too, which ActiveCall's empty check relies on.
        /// </summary>
        private String GetScalarValue(String sQuery, MySqlParameter[] _arrPara)
        {
            DataTable DtScalar = ObjMain.NewGetData_DT(sQuery, _arrPara);
            if (DtScalar != null && DtScalar.Rows.Count > 0)
            {
                return Convert.ToString(DtScalar.Rows[0][0]);
            }
            return String.Empty;
        }

        /// <summary>
        /// Stores the given branch DB name as the user's ActiveValue in portaldb.usermaster, where
        /// Page_Load and ActiveCall read it on later first visits. The "as string" test also
        /// redirects to login when UserId is held in Session as a non-string type.
        /// </summary>
        public void UPDATEBRANCH(String ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@UserId";
                using (MySqlConnection con = new MySqlConnection(ConStr))
                using (MySqlCommand cmd = new MySqlCommand(QueryCurr_Select, con))
                {
                    cmd.Parameters.AddWithValue("@ActiveValue", ActiveCallvalue);
                    cmd.Parameters.AddWithValue("@UserId", Useridvalue);
                    con.Open();
                    S = cmd.ExecuteNonQuery();
                }
                
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Builds the branch combo from the user's permitted branch ids. The SELECT head is written
        /// when the first row arrives, and each later row appends ", id". For example, ids 3 and 5
        /// with HQ status "1" end as "in (1 , 3   ,5    )" once the closing parenthesis is added.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder sb2 = new StringBuilder();
            for (int i = 0; i <= DT.Rows.Count - 1; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();
                if (sb2.Length != 0)
                {
                    RBranchid = ',' + RBranchid;

                    sb2.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // Reached only while nothing has been appended yet: "0" lists just the user's
                    // ids, and "1" puts id 1 in front of them.
                    string abc = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (abc == "0")
                    {
                        Branchid = RBranchid;
                        sb2.Append("SELECT  Branchid ,BranchName,branchfullname,datapath,branchprefix FROM " + QuoteIdentifier(Session["Branch_HQ"].ToString()) + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (abc == "1")
                    {
                        Branchid = RBranchid;
                        sb2.Append("SELECT  Branchid ,BranchName,branchfullname,datapath,branchprefix FROM " + QuoteIdentifier(Session["Branch_HQ"].ToString()) + ".branches where branchid in (1 , " + Branchid + " ");
                    }

                }

            }
            sb2.Append(")");
            Dt2 = ObjCloudMain.GetData_DT(sb2.ToString());

            if (Dt2.Rows.Count > 0)

            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Inserted after DataBind, so it sits at index 0 and is the initial selection;
                // with no value of its own, its Value equals its text.
                cmbBranches.Items.Insert(0, "Select Branch");


                // Each row becomes a JSON array of its column values in SELECT order (Branchid,
                // BranchName, branchfullname, datapath, branchprefix), passed to the client-side
                // loadbranches function at page startup.
                string SWBranchList = Newtonsoft.Json.JsonConvert.SerializeObject(Dt2.AsEnumerable().Select(r => r.ItemArray));
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", " loadbranches(" + SWBranchList + "); ", true);

            }

        }

        /// <summary>
        /// Binds the combo to the company's branches by full name; when the lookup returns no rows,
        /// the combo keeps its existing items.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdminWithHQ8(Session["Branch_HQ"].ToString(), Session["CM_ID"].ToString());

            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "BranchFullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
            }
        }

        /// <summary>
        /// Same binding for the user's own branches, but the combo shows the short BranchName
        /// instead.
        /// </summary>
        public void LoadBranchName()
        {

            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "BranchName";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
            }
        }




        /// <summary>
        /// Reloads the grid for the chosen branch, then saves its DB name as ActiveValue so
        /// ActiveCall preselects it next time. The dates come from the text boxes because the
        /// fields are empty on postback.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            sFromDate = txtStartDt.Text.Trim();
            sToDate = txtEndDt.Text.Trim();


            string cbv = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text);
            LoadData(cbv, sFromDate, sToDate);
            UPDATEBRANCH(cbv);
        }
        /// <summary>
        /// Fills the grid with transfers whose date lies between sFromDate and sToDate inclusive.
        /// The schema comes from the combo's selected text, not from sBranch; sBranch only supplies
        /// the full name returned in every row as FBranchName.
        /// </summary>
        public void LoadData(String sBranch, String sFromDate, String sToDate)
        {
            string Branchnmae = ObjSel.GetBranchFullNameByDB(sBranch);
            String barnchname = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text);
            // SendFlag values 0, 1 and 3 map to labels that OnRowDataBound colors; any other
            // value, including NULL, gives an empty Status.
            string sQuery = "Select TransferNo,B.BranchFullName as BranchName,@FBranchName as FBranchName,TransferDate,case "
                       + " when SendFlag = 0 then 'Not Send' "
                       + " when SendFlag = 1 then 'Send' "
                       + " when SendFlag = 3 then 'Void' "
                       + " else '' "
                       + " end as Status from "
                       + " {1}.transferstock A "
                       + " Join {1}.branches B "
                       + " on A.ToBranchID=B.BranchID where BranchName <> @BranchDB and transferdate between @D1 and  @D2 ;";

            // Only placeholder {1} appears, so the quoted schema is the only text substituted; for
            // example, schema store1 yields FROM `store1`.transferstock A Join `store1`.branches
            // B. The dates and names travel as parameters.
            sQuery = String.Format(sQuery, Branchnmae, QuoteIdentifier(barnchname));

            MySqlParameter[] _arrPara = new MySqlParameter[4];
            _arrPara[0] = new MySqlParameter("@D1", sFromDate);
            _arrPara[1] = new MySqlParameter("@D2", sToDate);
            _arrPara[2] = new MySqlParameter("@FBranchName", Branchnmae);
            _arrPara[3] = new MySqlParameter("@BranchDB", barnchname);

            DT = ObjMain.NewGetData_DT(sQuery, _arrPara);

            grdTransfer.DataSource = DT;
            grdTransfer.DataBind();
        }

        protected void grdTransfer_RowCommand(object sender, GridViewCommandEventArgs e)
        {

        }

        /// <summary>
        /// Only data rows carry the template label. The fifth cell turns green for Send and red for
        /// Void, while Not Send or empty keep the default color.
        /// </summary>
        protected void OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblTranferStatus = (Label)e.Row.FindControl("lblTranferStatus");
                if (lblTranferStatus.Text == "Send")
                {
                    e.Row.Cells[4].ForeColor = Color.Green;
                }
                else if (lblTranferStatus.Text == "Void")
                {
                    e.Row.Cells[4].ForeColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// Reruns the query with the typed dates and the current combo branch, without changing the
        /// saved ActiveValue.
        /// </summary>
        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            sFromDate = txtStartDt.Text.Trim();
            sToDate = txtEndDt.Text.Trim();
            LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), sFromDate, sToDate);
        }

        /// <summary>
        /// Opens AddTransferStock.aspx with the selected branch's display text in the query string;
        /// passing true ends this request at once.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/AddTransferStock.aspx?Branchname=" + cmbBranches.SelectedItem.Text, true);
        }



        /// <summary>
        /// Restores the saved branch in the combo, loads this page's rights for it into Session,
        /// reads the stock license for the branch's portal type, then loads the grid or redirects
        /// to DeniedPage. It needs LoadBranchesOnID to have filled the combo first, because it
        /// selects items by text.
        /// </summary>
        public void ActiveCall()
        {
            String QueryCurr_Select = "select ActiveValue from portaldb.usermaster  where Userid=@UserId ";
            ActiveCallvalue = GetScalarValue(QueryCurr_Select, new MySqlParameter[] { new MySqlParameter("@UserId", Session["UserId"].ToString()) });

            // With no saved branch, the company's IsHQ flag decides the fallback: "1" takes the HQ
            // alias and "0" the user's branch alias; any other value leaves it empty.
            if (ActiveCallvalue == "")
            {
                string CheckHQ = "select IsHQ from  portaldb.companymaster where cm_id=@CmId ;";
                string HQ = Convert.ToString(GetScalarValue(CheckHQ, new MySqlParameter[] { new MySqlParameter("@CmId", Session["CM_ID"]?.ToString()) }));
                if (HQ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else
                {
                    if (HQ == "0")
                    {
                        ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                    }
                }
            }
            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // The HQ case leaves Branchidval empty, so rights below are read for
            // Session["Fistbranch"]; other branches resolve their id from the alias.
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

            // cd_id ties the selected branch id and alias to an invoice record, whose portaltypeid
            // picks the license row. When no license row is found, Session["L_Stock"] keeps its
            // earlier value.
            Rcd_id = GetScalarValue("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;",
                new MySqlParameter[] { new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value), new MySqlParameter("@BranchAlias", ActiveCallvalue) });
            RPortalid = GetScalarValue("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;",
                new MySqlParameter[] { new MySqlParameter("@CdId", Rcd_id) });
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_Stock = DtLicense.Rows[0]["STOCK"].ToString();
                Session["L_Stock"] = L_Stock;
            }

            // A missing or "N" stock license, or page access "N", still lets the HQ entry load
            // while any other branch is denied; otherwise write access "N" denies.
            if ((Session["L_Stock"] == null) || (Session["L_Stock"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                    LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), sFromDate, sToDate);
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
                LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), sFromDate, sToDate);
            }
        }

        /// <summary>
        /// The new index is set before rebinding, because a grid bound in code must be bound again
        /// to show another page; the dates are re-read from the boxes.
        /// </summary>
        protected void grdTransfer_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdTransfer.PageIndex = e.NewPageIndex;
            sFromDate = txtStartDt.Text.Trim();
            sToDate = txtEndDt.Text.Trim();
            LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), sFromDate, sToDate);
        }
    }
}
