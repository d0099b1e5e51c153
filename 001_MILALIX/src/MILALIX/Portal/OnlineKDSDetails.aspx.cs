/*
 * Shows one online order on a kitchen-display details page and lets a user with write rights mark
 * it Prepared or Cancel. Page_Load reads the session role flags to pick a branch-resolution path:
 * the single-branch path uses Session["Branch_HQ"] as the database, while the multi-branch paths
 * go through ActiveCall, which resolves the branch from the user's stored ActiveValue. Each path
 * that loads an order decrypts the Transid query value, checks the license flag and page rights,
 * binds the order lines, fills the header and customer labels, and clears pending notification
 * rows. The instance field BranchDB must be set before dtOLOrderView.DataBind, because the row
 * handler and the total helpers query that database. The two buttons resolve the database again on
 * postback and write OlStatus only while it is still empty.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Drawing;
using MySql.Data;
using MySql.Data.Types;
using MySql.Data.MySqlClient;
using System.Configuration;
using CLS_BL;
using System.Web.Security;
using CLS_PL;
using System.Net.Mail;
using System.Web.Configuration;

namespace MILALIX
{
    public partial class OnlineKDSDetails : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer helpers for branch lookups, page rights, license details and branch-name
        /// mapping; ObjMain below runs the raw SQL text built in this page.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// K and S receive affected-row counts from ExecuteNonQuery; only K is tested, in the
        /// button handlers.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;

        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");

        DateTime MonthstartDt;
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
        string L_RetailPayment = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;

        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();

        string L_OnlineKDS = string.Empty;
        string Vw_Chk = string.Empty;
        string STrandid = string.Empty;

        DataTable Dt = new DataTable();
        DataTable DtNew = new DataTable();
        DataTable DtResult = new DataTable();
        DataTable DtRead = new DataTable();

        string TransID = string.Empty;
        string RTransNO = string.Empty;
        string RUserName = string.Empty;
        string RPassword = string.Empty;
        string RMobileNo = string.Empty;
        string REmail = string.Empty;
        string Addr1 = string.Empty;
        string Addr2 = string.Empty;
        string Addr3 = string.Empty;
        string Addr4 = string.Empty;

        int J = 0;
        /// <summary>
        /// Used only by GETGST as the transstatus filter, so the tax label is filled only for
        /// transactions whose status equals 2.
        /// </summary>
        string TransStatus = "2";
        /// <summary>
        /// Default database prefix; both order-loading paths overwrite it with the resolved branch
        /// database before binding, and every order query puts it in front of the table names.
        /// </summary>
        string BranchDB = "da1";
        string RItemsId = string.Empty;
        string CheckStatus = string.Empty;
        string kdsCheck = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id whose row in the rights tables supplies the access flags for this page.
            PID = "28";
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect with one argument ends the request, so a visitor without a session
            // user name never reaches the branches below.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The role tests go from most to least specific: super admin with multi-branch first,
            // then super admin alone, then multi-branch alone, and finally users who are neither
            // or who have a portal type. Changing the order would send super admins with
            // multi-branch into a narrower branch. Convert.ToBoolean returns false for a missing
            // session value.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && (Session["PortalTypeId"].ToString() == "") && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    var QCurr_Select = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(QCurr_Select);

                    if ((ActiveCallvalue != " " || ActiveCallvalue != "Select Branch"))
                    {
                        ActiveCall();
                    }
                }
            }
            else if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // In this path only the branch list is loaded and the selected text is read; no
                // order, rights or license lookup runs here.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;



            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if (((Session["PortalTypeId"].ToString() != "") || (Convert.ToBoolean(Session["IsSuperAdmin"]) == false)) && (Convert.ToBoolean(Session["IsMultiBranch"]) == false))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights come from the user's row for PID and are copied into session, so
                // postbacks such as btnCofirm_Click can check Write_Acess. If no row is returned,
                // the session keeps whatever values were stored earlier.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess; ;
                    Session["Isdowld_Acess"] = Isdowld_Acess; ;
                }

                // A license flag or page-access flag of "N" sends the user to the denied page
                // before any order data is read.
                if (Session["L_OnlineKDS"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    if (!IsPostBack)
                    {
                        // Only a warning: a missing download right shows an alert on first load
                        // but does not block the page.
                        if( Session["Isdowld_Acess"].ToString() == "N") {

                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }

                    // the order of the link, on the user's own branch
                    if (Request.QueryString["Transid"] != null)
                    {
                        // Round-tripping through long.Parse trims and normalises the decrypted id,
                        // for example " 0042" becomes "42". Text that is not a number throws a
                        // FormatException.
                        TransID = long.Parse(Decrypt_QueryString(Request.QueryString["Transid"]).ToString().Trim()).ToString();
                        // The hidden field carries the id into the button handlers, which parse it
                        // with TryParse.
                        hidTransid.Value = TransID;
                        BranchDB = cd_BranchAlias;

                        if (!IsPostBack)
                        {
                            // The joins return one row per detail line for each payment row of the
                            // transaction, and each row raises dtOLOrderView_ItemDataBound.
                            Dt = ObjMain.GetData_DT("select T.Transid,T.Userid,T.TransNo,TD.ItemID, TD.Name,TD.InventoryDesc,T.TransStatus,T.TransDate,TP.Paydate,TD.Qty,TD.Price, TD.Amount,T.Subtotal ,TD.TaxableAmount,(T.TaxAmount1+T.Taxamount2+T.Taxamount3+T.TaxAmount4+T.TaxAmount5+T.TaxAmount6) AS Tax  ,TP.PaymentType,TP.PaymentAmount from  " + BranchDB + ".trans As T  join " + BranchDB + ".transdetail AS TD ON T.Transid=TD.Transid  join " + BranchDB + ".transpayment as TP  On T.Transid= TP.Transid  where T.Transid=" + TransID + "; ");
                            dtOLOrderView.DataSource = Dt;
                            dtOLOrderView.DataBind();

                            DtRead = ObjMain.GetData_DT("select T.Transid,T.TransNo,T.Userid, DATE_FORMAT(T.Transdate,'%d-%m-%Y') as Transdate,T.Subtotal,T.Taxamount1,T.Taxamount2 ,T.Taxamount3,T.Taxamount4,T.Taxamount5,T.Total,T.discAmount, DATE_FORMAT(TP.Paydate,'%d-%m-%Y') as Paydate,TP.PaymentType from  " + BranchDB + ".trans AS T Join " + BranchDB + ".transpayment as TP   ON T.Transid=TP.Transid where T.transid=" + TransID + ";");
                            // Rows[0] requires at least one trans row with a matching transpayment
                            // row; with none, this line throws.
                            lblHTransNO.Text = DtRead.Rows[0]["TransNo"].ToString();
                            lblOrderDate.Text = DtRead.Rows[0]["Transdate"].ToString();
                            lblPaymentType.Text = DtRead.Rows[0]["PaymentType"].ToString();
                            lblPaymentDate.Text = DtRead.Rows[0]["Paydate"].ToString();
                            // ReadUserData reads this hidden value, so it must be set before the
                            // call.
                            hidUserid.Value = DtRead.Rows[0]["Userid"].ToString();
                            ReadUserData();

                            // Runs only on first load: viewing the order removes its notification
                            // rows that still have Status 0.
                            S = ObjMain.ExecuteNonQuery("delete from " + BranchDB + ".olkdsnotification where Status=0 and TransID=" + TransID + " ;");
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Resolves the active branch for multi-branch and super-admin users, selects it in the
        /// combo, loads rights and the license flag for that branch, and then loads the order
        /// exactly as the single-branch path does, using the branch's real database name.
        /// </summary>
        public void ActiveCall()
        {
            var Csw_Select = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Csw_Select);
            // An empty stored ActiveValue falls back to the first branch under the user's HQ.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            // A non-empty result means the active value names a database whose branch row with
            // branchID 1 carries its own name. In that case the first branch is used instead, and
            // that choice is written back to usermaster.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;

            // The alias is mapped to its display name and then back to the database name. The
            // display name is needed to select the combo item, and the database name is used as
            // BranchDB.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when the name is not among the items bound by LoadBranchName
            // or LoadBranchName4SuperAdmin, so the list must be loaded before this call.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                // When no branch id is found for the alias, rights are looked up for the branch id
                // kept in Session["Fistbranch"].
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
                Session["Write_Acess"] = Write_Acess; ;
                Session["Isdowld_Acess"] = Isdowld_Acess; ;
            }
            // The license is found in three steps: the company id for the selected branch id and
            // alias, then that company's portal type from invoicedetails, then the ONLINEKDS flag
            // of that license.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_OnlineKDS = DtLicense.Rows[0]["ONLINEKDS"].ToString();

                Session["L_OnlineKDS"] = L_OnlineKDS;
            }
            if (Session["L_OnlineKDS"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // From here on cd_BranchAlias holds the display name, not the alias resolved
                // above.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                if (Request.QueryString["Transid"] != null)
                {
                    STrandid = Decrypt_QueryString(Request.QueryString["Transid"]).ToString().Trim();
                    TransID = STrandid;
                    hidTransid.Value = TransID;
                    BranchDB = Cmb_BranchName;

                }

                if (!IsPostBack)
                {
                    if (Request.QueryString["Transid"] != null)
                    {
                        STrandid = Decrypt_QueryString(Request.QueryString["Transid"]).ToString().Trim();
                        TransID = STrandid;
                        BranchDB = Cmb_BranchName;
                    }

                    // Same line query as the single-branch path, but here BranchDB is the database
                    // name mapped from the selected branch.
                    var CmdText = "select T.Transid,T.Userid,T.TransNo,TD.ItemID, TD.Name,TD.InventoryDesc,T.TransStatus,T.TransDate,TP.Paydate,TD.Qty,TD.Price, TD.Amount,T.Subtotal ,TD.TaxableAmount,(T.TaxAmount1+T.Taxamount2+T.Taxamount3+T.TaxAmount4+T.TaxAmount5+T.TaxAmount6) AS Tax  ,TP.PaymentType,TP.PaymentAmount from  " + BranchDB + ".trans As T  join " + BranchDB + ".transdetail AS TD ON T.Transid=TD.Transid  join " + BranchDB + ".transpayment as TP  On T.Transid= TP.Transid  where T.Transid=" + TransID + "; ";
                    Dt = ObjMain.GetData_DT(CmdText);
                    dtOLOrderView.DataSource = Dt;
                    dtOLOrderView.DataBind();

                    DtRead = ObjMain.GetData_DT("select T.Transid,T.TransNo,T.Userid, DATE_FORMAT(T.Transdate,'%d-%m-%Y') as Transdate,T.Subtotal,T.Taxamount1,T.Taxamount2 ,T.Taxamount3,T.Taxamount4,T.Taxamount5,T.Total,T.discAmount, DATE_FORMAT(TP.Paydate,'%d-%m-%Y') as Paydate,TP.PaymentType from  " + BranchDB + ".trans AS T Join " + BranchDB + ".transpayment as TP   ON T.Transid=TP.Transid where T.transid=" + TransID + ";");

                    lblHTransNO.Text = DtRead.Rows[0]["TransNo"].ToString();
                    
                    lblOrderDate.Text = DtRead.Rows[0]["Transdate"].ToString();
                    lblPaymentType.Text = DtRead.Rows[0]["PaymentType"].ToString();
                    lblPaymentDate.Text = DtRead.Rows[0]["Paydate"].ToString();
                    hidUserid.Value = DtRead.Rows[0]["Userid"].ToString();
                    ReadUserData();

                    // The delete runs only when the lookup returns a non-empty value for a pending
                    // notification of this order.
                    string kdsString = "select * from   " + BranchDB + ".olkdsnotification where Status=0 and  TransID=" + TransID + " ;";
                    kdsCheck = ObjMain.ExecuteScalar(kdsString);
                    if (kdsCheck != "")
                    {
                        string kdsStringD = "delete from " + BranchDB + ".olkdsnotification where Status=0 and TransID=" + TransID + " ;";
                        S = ObjMain.ExecuteNonQuery(kdsStringD);
                    }


                }

                // Blocks the request thread for one second after every ActiveCall, including after
                // the order is bound.
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Fills the combo with the branches available to a normal multi-branch user: display name
        /// as text, branch id as value.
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
                // The placeholder is inserted after DataBind because binding replaces the item
                // list. Its value is the same text, "Select Branch".
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Same binding as LoadBranchName, but with the branch list for a super admin.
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

        //Active  DatafolderUpdate
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast gives null when UserId is stored as anything other than a string, and
            // that case is sent to the login page.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // Stores the chosen branch alias as the user's ActiveValue, which ActiveCall reads
                // on later requests.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Runs for each bound order row. It reads the transaction and item ids from the row's
        /// template labels and binds that item's condiment names to the nested list.
        /// </summary>
        protected void dtOLOrderView_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                var slblTransid = (Label)e.Item.FindControl("lblTransid") as Label;
                var sTransID = slblTransid.Text;
                var slblItemID = (Label)e.Item.FindControl("lblItemID") as Label;
                var sRItemsId = slblItemID.Text;

                var dlCondiments = (DataList)e.Item.FindControl("dlCondiments") as DataList;

                // Condiments are matched on both transid and itemid, so each row shows only its
                // own item's condiments.
                var CmdText = " Select Condimentname from " + BranchDB + ".Transdetailcondiment where transid =" + sTransID + " and itemid =" + sRItemsId + " ";
                DtNew = ObjMain.GetData_DT(CmdText);
                dlCondiments.DataSource = DtNew;
                dlCondiments.DataBind();

                // The totals depend only on the transaction, so each row queries them again and
                // writes the same values. int.Parse throws if the label text is not an integer.
                lblTQTY.Text = GetTotalQTY(BranchDB, int.Parse(sTransID)) + "  Items";
                lblGST.Text = "S$ " + GETGST(BranchDB, int.Parse(sTransID));
                lblSubtotal.Text = "S$ " + GetSubTotal(BranchDB, int.Parse(sTransID));
                lblTOTAL.Text = "S$ " + GetGTotal(BranchDB, int.Parse(sTransID));

                lblSubTotalDL.Text = "S$ " + GetSubTotal(BranchDB, int.Parse(sTransID));
                lblQtyDL.Text = GetTotalQTY(BranchDB, int.Parse(sTransID));

            }
        }

        /// <summary>
        /// Sums the quantities of all detail lines of the transaction. An empty result, such as for
        /// a transaction with no detail lines where SUM gives NULL, is shown as "0".
        /// </summary>
        private string GetTotalQTY(string sDB, int iTransID)
        {
            string sRetStr = string.Empty;

            sRetStr = ObjMain.ExecuteScalar("Select sum(QTY) TQty from " + sDB + ".Transdetail where Transid = " + iTransID.ToString() + ";");

            if (sRetStr == "")
            {
                sRetStr = "0";
            }
            return sRetStr;
        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns TaxAmount2 rounded to two places. If no row matches TransStatus, or the value
        /// comes back as "0.00", the label shows "N/A" instead of an amount.
        /// </summary>
        private string GETGST(string sDB, int iTransID)
        {
            string sRetStr = string.Empty;

            sRetStr = ObjMain.ExecuteScalar("Select round(TaxAmount2,2) as TaxAmount2 from " + sDB + ".trans where transstatus =" + TransStatus + " and transid = " + iTransID.ToString() + ";");

            if (sRetStr == "")
            {
                sRetStr = "N/A";
            }
            else if (sRetStr == "0.00")
            {
                sRetStr = "N/A";
            }

            return sRetStr.ToString();
        }

        /// <summary>
        /// Returns the transaction subtotal rounded to two places, or "0" when the query returns
        /// nothing.
        /// </summary>
        private string GetSubTotal(string sDB, int iTransID)
        {
            string sRetStr = string.Empty;

            sRetStr = ObjMain.ExecuteScalar("Select Round(subtotal,2) as Subtotal  from " + sDB + ".Trans where Transid = " + iTransID.ToString() + ";");

            if (sRetStr == "")
            {
                sRetStr = "0";
            }
            return sRetStr;
        }

        /// <summary>
        /// Returns the transaction total rounded to two places, or "0" when the query returns
        /// nothing.
        /// </summary>
        private string GetGTotal(string sDB, int iTransID)
        {
            string sRetStr = string.Empty;

            sRetStr = ObjMain.ExecuteScalar("Select Round(Total,2) as GTotal  from " + sDB + ".Trans where Transid = " + iTransID.ToString() + ";");

            if (sRetStr == "")
            {
                sRetStr = "0";
            }
            return sRetStr;
        }

        /// <summary>
        /// Reverses the encryption applied to the Transid link value. It takes a Base64 string,
        /// decrypts it with DES using the first eight characters of the key and the fixed IV, and
        /// returns the result as UTF-8 text.
        /// </summary>
        public static string Decrypt_QueryString(string str)
        {
            // Query-string decoding turns '+' into a space, so spaces are turned back into '+'
            // before Base64 decoding.
            str = str.Replace(" ", "+");

            string key = "CRYPTO_KEY_PLACEHOLDER";
            byte[] DecryptArray;
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            byte[] inputByteArray = new byte[str.Length];
            // DES needs an 8-byte key, so only the first eight characters are used, which gives
            // eight bytes when they are single-byte in UTF-8.
            DecryptArray = System.Text.Encoding.UTF8.GetBytes(key.Substring(0, 8));
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            inputByteArray = Convert.FromBase64String(str);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(DecryptArray, IV), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock processes the last block and removes the padding. A wrong key or
            // damaged input throws a CryptographicException here.
            cs.FlushFinalBlock();
            Encoding encoding = Encoding.UTF8;
            return encoding.GetString(ms.ToArray());
        }


        // ---  Info.Read Value  

        public void ReadUserData()
        {
            // Reads the online customer row for the order's user id from the branch database; with
            // no row, the customer labels keep their existing text.
            DtRead = ObjMain.GetData_DT("Select *  from " + BranchDB + ".OLUserMaster where Userid=" + hidUserid.Value);

            if (DtRead.Rows.Count > 0)
            {
                RUserName = DtRead.Rows[0]["UserName"].ToString();
                RPassword = DtRead.Rows[0]["Password"].ToString();
                RMobileNo = DtRead.Rows[0]["MobileNo"].ToString();
                REmail = DtRead.Rows[0]["Email"].ToString();
                Addr1 = DtRead.Rows[0]["Address1"].ToString();
                Addr2 = DtRead.Rows[0]["Address2"].ToString();
                Addr3 = DtRead.Rows[0]["Address3"].ToString();
                Addr4 = DtRead.Rows[0]["Address4"].ToString();

                lblCustomerName.Text = RUserName;
                lblCustMobile.Text = RMobileNo;

                // Commas in Address1 become HTML line breaks, which the Label renders as markup.
                // For example, "12 Main St,Unit 3" shows on two lines.
                var Address = Addr1;
                Address = Address.Replace(",", "<br />");

                lblAddress1.Text = Address;
                lblAddress2.Text = Addr2;
            }
        }

        /// <summary>
        /// Marks the order as Prepared. A session Write_Acess of exactly "N" blocks it, while a
        /// missing value becomes "" and passes.
        /// </summary>
        protected void btnCofirm_Click(object sender, EventArgs e)
        {
            if (Convert.ToString(Session["Write_Acess"]) == "N")
            {
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' No Write Access !');", true);
                return;
            }
            BranchFullName = cmbBranches.SelectedItem?.Text;
            // A visible combo means a multi-branch path, so the selected display name is mapped to
            // its database. The single-branch path hides the combo, so Session["Branch_HQ"] is
            // used directly.
            Cmb_BranchName = cmbBranches.Visible ? ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName) : Session["Branch_HQ"].ToString();
            long TransIdValue;
            // When parsing fails, TransIdValue stays 0, so the queries below look up transaction
            // 0.
            long.TryParse(hidTransid.Value, out TransIdValue);
            var cCmdText = " Select  OlStatus from " + Cmb_BranchName + ".Trans  where Transid=" + TransIdValue.ToString() + "  ";
            CheckStatus = ObjMain.ExecuteScalar(cCmdText);
            // OlStatus is written only while it is empty or null. Whichever button is used first
            // fixes the status, and later clicks on either button only show the already-updated
            // alert.
            if (CheckStatus == "" || CheckStatus==null)
            {
                var OlStatus = "Prepared";
                var uCmdText = "Update  " + Cmb_BranchName + ".Trans  Set OlStatus='" + OlStatus + "'  where Transid=" + TransIdValue.ToString() + "   ";
                K = ObjMain.ExecuteNonQuery(uCmdText);
                // A positive affected-row count is treated as success, and the script then
                // navigates back to OnlineKDS.aspx.
                if (K > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' Transaction  Completed !');location.href='OnlineKDS.aspx'", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' Transaction  Failed !');", true);
                }
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' Transaction Status already Updated !');location.href='OnlineKDS.aspx'", true);
            }
          
        }

        /// <summary>
        /// Same flow as btnCofirm_Click, but it writes "Cancel" and shows the cancelled message.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            if (Convert.ToString(Session["Write_Acess"]) == "N")
            {
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' No Write Access !');", true);
                return;
            }
            BranchFullName = cmbBranches.SelectedItem?.Text;
            Cmb_BranchName = cmbBranches.Visible ? ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName) : Session["Branch_HQ"].ToString();
            long TransIdValue;
            long.TryParse(hidTransid.Value, out TransIdValue);
            var cCmdText = " Select  OlStatus from " + Cmb_BranchName + ".Trans  where Transid=" + TransIdValue.ToString() + "  ";
            CheckStatus = ObjMain.ExecuteScalar(cCmdText);
            // The same empty-status rule applies, so an order that is already Prepared cannot be
            // cancelled from here.
            if (CheckStatus == "" || CheckStatus == null)
            {
                var OlStatus = "Cancel";
                var uCmdText = "Update  " + Cmb_BranchName + ".Trans  Set OlStatus='" + OlStatus + "'  where Transid=" + TransIdValue.ToString() + "  ";
                K = ObjMain.ExecuteNonQuery(uCmdText);
                if (K > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' Transaction Cancelled !');location.href='OnlineKDS.aspx'", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' Transaction  Failed !');", true);
                }
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' Transaction Status already Updated !');location.href='OnlineKDS.aspx'", true);
            }
          
        }
    }
}
