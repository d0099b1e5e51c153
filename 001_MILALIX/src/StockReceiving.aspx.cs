/*
 * Lists the stock transfers a branch has received within a date range and shows them in a paged
 * grid. Page_Load sorts the signed-in user into one of four profiles by the IsSuperAdmin,
 * IsMultiBranch and PortalTypeId session values; each profile either fills the branch drop-down or
 * hides it, and sets cd_BranchAlias. For a super admin with several branches, ActiveCall restores
 * the branch saved in portaldb.usermaster.ActiveValue, refreshes the rights and licence flags in
 * session, and loads the grid; changing the branch writes the choice back through UPDATEBRANCH.
 * Every grid refresh goes through LoadData, and only Session and control state carry values from
 * one postback to the next.
 */
using System;
using System.Data;
using CLS_PL;
using System.Configuration;
using System.Data.SqlClient;
using CLS_BL;
using CLS_DL;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.Configuration;
using log4net;
using System.Data.SqlTypes;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class StockReceiving : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built, so a missing entry with
        /// either name throws before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();

        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();

        MYSQLCLOUD ObjMainCloud = new MYSQLCLOUD();

        Decimal totaltaxableamount = 0;
        Decimal Gtotaltaxableamount = 0;
        Decimal totaltaxamount = 0;
        Decimal Gtotaltaxamount = 0;
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string ActiveCallvalue = string.Empty;
        string cd_BranchAlias = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_Stock = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string BranchAlias = string.Empty;
        string ISHQ = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string sFromDate = string.Empty;
        string sToDate = string.Empty;
        string ReadHQ = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is the page key passed to both page-rights lookups below.
            PID = "12";
            // On the first request both boxes show today, so the first grid covers a one-day range
            // from today to today. The copies into sFromDate and sToDate are what the first-load
            // LoadData call further down reads.
            if (!this.IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
                sFromDate = txtStartDt.Text;
                sToDate = txtEndDt.Text;
            }
            // Response.Redirect with one argument ends the response, so no later code runs for a
            // user without a session name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // First profile: a super admin with several branches and no portal type. All of its
            // work happens on the first request; on postbacks the grid is refreshed only by the
            // event handlers.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!this.IsPostBack)
                {
                    LoadBranchesOnID();
                    // Reads the branch alias this user last chose.
                    string qr = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(qr);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                    // ActiveCall has now set cd_BranchAlias, possibly to a default when nothing
                    // was saved. Writing it back makes that default the remembered branch for the
                    // next visit.
                    Useridvalue = Session["UserId"].ToString();
                    QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='{0}' where Userid={1} ";
                    var SQuery = string.Format(QueryCurr_Select, MySqlHelper.EscapeString(cd_BranchAlias ?? string.Empty), Useridvalue);
                    S = ObjMain.ExecuteNonQuery(SQuery);
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!this.IsPostBack)
                {
                    LoadBranchesOnID();
                }
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName= ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!this.IsPostBack)
                {
                    LoadBranchesOnID();
                }
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
               
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                lblBranchAliasName.Text = "Welcome&nbsp;&nbsp;" + Session["Branch_HQ"].ToString() + "&nbsp; !";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
               
                PID = "12";
                // The first returned row supplies the four access flags, which are copied to
                // session so later checks on this page can read them.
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
                // Access is denied if the licence's stock flag or the page access is "N", and also
                // if write access is "N"; reading alone is not enough to open this page.
                if (Session["L_Stock"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                } else if (Session["Write_Acess"].ToString() == "N") {
                    Response.Redirect("DeniedPage.aspx");
                } else {
                    if(!this.IsPostBack)
                    {
                        if (cmbBranches.Visible == false)
                        {
                            LoadData(Session["Branch_HQ"].ToString(), sFromDate, sToDate);
                        } else {
                            LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), sFromDate, sToDate);
                        }

                    } else {
                        // On postbacks the range is taken from the text boxes, trimmed, so
                        // whatever the user typed is used as is.
                        LoadData(Session["Branch_HQ"].ToString(), txtStartDt.Text.Trim(), txtEndDt.Text.Trim());
                    }
                }
                
            }
            else
            {
            }

        }

        /// <summary>
        /// Stores the chosen branch alias as the user's ActiveValue, which ActiveCall reads on the
        /// next first load. The alias is escaped before it goes into the SQL text.
        /// </summary>
        public void UPDATEBRANCH(String ActiveCallvalue)
        {
            // The as-cast passes only when UserId is held in session as a non-empty string; any
            // other stored type sends the user to the login page.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='{0}' where Userid={1} ";
                var SQuery = string.Format(QueryCurr_Select, MySqlHelper.EscapeString(ActiveCallvalue ?? string.Empty), Useridvalue);
                S = ObjMain.ExecuteNonQuery(SQuery);
            } else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Builds one SELECT with an IN list of the user's branch IDs and binds the result to the
        /// drop-down. GetHQ_Status is asked only while handling the first row: "1" adds branch 1 to
        /// the front of the list, "0" does not. For example, IDs 3, 5, 7 with status "1" give "in
        /// (1 , 3   ,5     ,7    )".
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            var builder = new System.Text.StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();
                if (builder.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    builder.Append("  " + RBranchid + "    ");
                }
                else
                {
                    string hqStatus = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (hqStatus == "0")
                    {
                        Branchid = RBranchid;
                        builder.Append("SELECT  Branchid ,BranchName,branchfullname,datapath,branchprefix FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (hqStatus == "1")
                    {
                        Branchid = RBranchid;
                        builder.Append("SELECT  Branchid ,BranchName,branchfullname,datapath,branchprefix FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }

            }
            // Closes the IN list opened by the first row.
            builder.Append(")");
            Dt2 = ObjCloudMain.GetData_DT(builder.ToString());
            if (Dt2.Rows.Count > 0)
            {
                // The text shown is branchfullname and the value is Branchid; later code finds
                // items by this full-name text.
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Inserted after DataBind so the placeholder becomes the first, default item
                // rather than being replaced by the bound rows.
                cmbBranches.Items.Insert(0, "Select Branch");
                // Each row goes to the client as a plain array in column order (Branchid,
                // BranchName, branchfullname, datapath, branchprefix) and is handed to the page's
                // loadbranches script on startup.
                var JSONString = JsonConvert.SerializeObject(Dt2.AsEnumerable().Select(r => r.ItemArray));
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", " loadbranches(" + JSONString + "); ", true);
            }
        }

        /// <summary>
        /// Binds the branch list for a super admin by full name and ID, with no placeholder item.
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
        /// Same binding as above, but the list is filtered by user and company.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "BranchFullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
            }
        }
        /// <summary>
        /// sBranch is a database name placed into {0} three times: as the schema of receivestock
        /// and branches, and as the ToBranch text column. For example, "br2" reads br2.receivestock
        /// joined with br2.branches. The dates are bound parameters, and BETWEEN includes both
        /// ends.
        /// </summary>
        public void LoadData(string sBranch, string sFromDate, string sToDate)
        {
            // ConfirmFlag 0 becomes 'Not Confirm' and any other value becomes 'Confirmed', the
            // exact text OnRowDataBound tests.
            string Query = @"Select TransferNo,B.BranchFullname as BranchName,@BranchName as BranchFullName,'{0}' as ToBranch,TransferDate,if(ConfirmFlag=0,'Not Confirm','Confirmed') as Status from  {0}.receivestock A   Join {0}.branches B  on A.FromBranchID=B.BranchID where Transferdate between @D1 and @D2 ;";
            var SQuery = string.Format(Query, sBranch);
            // BranchFullName shows the selected drop-down text, or cd_BranchAlias when the list
            // has no selection, as on single-branch pages.
            MySqlParameter[] MyPara = {
                    new MySqlParameter("@D1", sFromDate),
                    new MySqlParameter("@D2", sToDate),
                    new MySqlParameter("@BranchName" , cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : cd_BranchAlias )};
            DT = ObjMainCloud.NewGetData_DT(SQuery, MyPara);
            grdStockReceiving.DataSource = DT;
            grdStockReceiving.DataBind();
        }

        /// <summary>
        /// Maps the selected full name to its database name and reloads the grid. HtmlEncode leaves
        /// yyyy-MM-dd text unchanged, so the bound dates stay comparable. The cd_BranchAlias set
        /// here reaches LoadData only when the drop-down has no selection.
        /// </summary>
        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            cd_BranchAlias= ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            sFromDate = txtStartDt.Text.Trim();
            sToDate = txtEndDt.Text.Trim();
            LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), Encoder.HtmlEncode(sFromDate), Encoder.HtmlEncode(sToDate));
        }
    
        protected void grdStockReceiving_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new page index must be set before rebinding; the query runs again with the
            // current box values, so a page change also applies any dates typed since the last
            // search.
            grdStockReceiving.PageIndex = e.NewPageIndex;
            LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), Encoder.HtmlEncode(txtStartDt.Text.Trim()), Encoder.HtmlEncode(txtEndDt.Text.Trim()));
        }
        /// <summary>
        /// Restores the remembered branch and checks rights for it. If ActiveValue is empty, the
        /// company's IsHQ flag picks a default: "1" uses the HQ alias, and "0" uses the alias
        /// returned for this company and user. The resolved full name must match an item bound by
        /// LoadBranchesOnID, because FindByText returns null otherwise.
        /// </summary>
        public void ActiveCall()
        {
            string qry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(qry);
            if (ActiveCallvalue == "")
            {
                string Qr = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"] + " ;";
                string GHQ = Convert.ToString(ObjMain.ExecuteScalar(Qr));
                if (GHQ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                } else if (GHQ == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }
            }
            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // The HQ path leaves Branchidval empty, so its rights are looked up with
            // Session["Fistbranch"] instead.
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
            // The selected branch ID and alias give cd_id, cd_id gives the portal type, and the
            // portal type gives the licence row whose STOCK flag is stored as L_Stock.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue ?? string.Empty) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_Stock = DtLicense.Rows[0]["STOCK"].ToString();
                Session["L_Stock"] = L_Stock;
            }
            // With the licence and page access allowed, write access decides between denial and
            // loading the grid. Otherwise the grid still loads when the selected branch is "HQ",
            // and any other branch is denied.
            if (Session["L_Stock"] != null && !(Session["L_Stock"].ToString() == "N") && Session["Page_Acess"].ToString() != "N")
            {
                if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), Encoder.HtmlEncode(sFromDate), Encoder.HtmlEncode(sToDate));
                }
            }
            else
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), Encoder.HtmlEncode(sFromDate), Encoder.HtmlEncode(sToDate));
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
        }

        /// <summary>
        /// Colours the status cell of confirmed rows green. Index 5 follows the grid's column order
        /// in the markup, and every data row's template must contain lblTranferStatus.
        /// </summary>
        protected void OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblstatus = (Label)e.Row.FindControl("lblTranferStatus");
                if (lblstatus.Text == "Confirmed")
                {
                    e.Row.Cells[5].ForeColor = System.Drawing.Color.Green;
                }
            }
        }

        /// <summary>
        /// Reloads the grid for the newly chosen branch, then saves that branch's database name as
        /// the user's ActiveValue, so the next first load of the page starts on this branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            sFromDate = txtStartDt.Text.Trim();
            sToDate = txtEndDt.Text.Trim();
            BranchFullName = cmbBranches.SelectedItem.Text;
            LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), sFromDate, sToDate);
            cd_BranchAlias= ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(),BranchFullName);
            UPDATEBRANCH(cd_BranchAlias);
        }

        protected void grdStockReceiving_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A static page method called from client script with session access. It returns an empty
        /// string to callers who are not signed in; otherwise it fetches a bearer token and asks
        /// the API for the receive list of database db. The reply is parsed as JSON and turned back
        /// into text, so a reply that is not valid JSON throws instead of being returned.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GET_ReceiveStockList(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            BL_API objbl = new BL_API();
            string token = string.Empty;
            token = objbl.GetBarerToken();
            string res = string.Empty;
            res = objbl.GET_ReceiveStockList(token,db);
            var obj = JsonConvert.DeserializeObject(res);
            return obj.ToString();
        }
    }
}
