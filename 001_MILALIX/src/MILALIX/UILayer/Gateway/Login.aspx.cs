/*
 * Handles portal sign-in. btnSingnin_Click checks the typed user name and password with a
 * parameterized query, reads the user's IsLightReport flag, and calls either ReadUsers or
 * ReadUsers_Light. Each of those looks the user up in three role lookups: multi-branch, super
 * admin, then end user. It copies identity, company and branch values into Session and, for end
 * users, also copies license flags. It then allows only one active session per user, using the
 * Active and UPTTIME columns of portaldb.usermaster, where a flag older than two minutes is
 * released. Finally it routes by the company and user 2FA flags to the dashboard, the light
 * summary report or the Google authentication page. The helper methods read Session["UserId"] and
 * Session["CM_ID"], so both must be set before any of them is called.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using MILALIX;

namespace MILALIX
{
    public partial class Login : System.Web.UI.Page
    {
        
        /// <summary>
        /// Receives every exception caught in ReadUsers and ReadUsers_Light, so failed logins leave
        /// a log entry rather than an error page.
        /// </summary>
        private CLS_BL.BL_ErrorLog ObjLog = new CLS_BL.BL_ErrorLog();
        
        /// <summary>
        /// Resolves the company id from a cd_id and looks up the user's first and accessible branch
        /// aliases.
        /// </summary>
        private CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        
        private CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        
        private CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        
        /// <summary>
        /// Runs the three role lookups with the typed credentials and loads the license row for a
        /// portal type.
        /// </summary>
        private CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        
        private CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        
        /// <summary>
        /// Receives the affected-row counts from ActiveUserUPT, ActiveReverseUPT and UPTSatus.
        /// </summary>
        private int K = 0;
        
        private int L = 0;
        
        /// <summary>
        /// Connection string named ConMysql from configuration, used only by the parameterized
        /// credential check in btnSingnin_Click.
        /// </summary>
        private string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        
        /// <summary>
        /// Taken once when the page object is built for the request, so every time stamp written
        /// during one login carries the same value. Its format matches the literal MySQL expects in
        /// the UPTTIME update and the TIMESTAMPDIFF query.
        /// </summary>
        private string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        
        /// <summary>
        /// Runs the raw SQL strings built throughout this class; ExecuteScalar results are assigned
        /// straight to string fields and compared as text.
        /// </summary>
        private CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        
        /// <summary>
        /// Rows from the multi-branch lookup; if it has a row, its first row takes precedence over
        /// Dt2.
        /// </summary>
        private System.Data.DataTable DT = new System.Data.DataTable();
        
        /// <summary>
        /// Rows from the super-admin lookup; used only when DT is empty.
        /// </summary>
        private System.Data.DataTable Dt2 = new System.Data.DataTable();
        
        /// <summary>
        /// Rows from the end-user lookup; consulted only when both DT and Dt2 are empty.
        /// </summary>
        private System.Data.DataTable DtEnduer = new System.Data.DataTable();
        
        /// <summary>
        /// License row for the user's portal type; only its first row is read, and only on the
        /// end-user path.
        /// </summary>
        private System.Data.DataTable DtLicense = new System.Data.DataTable();
        
        /// <summary>
        /// Identity values below are copied from the first matching row in DT or Dt2 and then
        /// mirrored into Session.
        /// </summary>
        private string UserId = string.Empty;
        
        private string UserName = string.Empty;
        
        private string PortalTypeId = string.Empty;
        
        private string cd_Id = string.Empty;
        
        private string Datapath = string.Empty;
        
        private string cd_BranchAlias = string.Empty;
        
        private string IsMultiBranch = string.Empty;
        
        private string IsSuperAdmin = string.Empty;
        
        /// <summary>
        /// Each L_ field holds the text of one license column and is stored in Session under the
        /// same name, so other pages can read the flags.
        /// </summary>
        private string L_MaxUserCnt = string.Empty;
        
        private string L_RetailDashboard = string.Empty;
        
        private string L_SummarySales = string.Empty;
        
        private string L_ItemSales = string.Empty;
        
        private string L_TaxAnalysis = string.Empty;
        
        private string L_TopSale = string.Empty;
        
        private string L_MothlySales = string.Empty;
        
        private string L_HourlySales = string.Empty;
        
        private string L_GroupSale = string.Empty;
        
        private string L_Usercreation = string.Empty;
        
        private string L_UserRights = string.Empty;
        
        private string L_Stock = string.Empty;
        
        private string L_Inventory = string.Empty;
        
        private string L_UpdateBranch = string.Empty;
        
        private string L_Condiment = string.Empty;
        
        private string L_StockMovement = string.Empty;
        
        private string L_JournalReport = string.Empty;
        
        private string L_RAPO = string.Empty;
        
        private string L_RetailPayment = string.Empty;
        
        private string L_DetailStockReprt = string.Empty;
        
        private string L_StockCollector = string.Empty;
        
        private string L_CustomerMaster = string.Empty;
        
        private string L_MeberHistory = string.Empty;
        
        private string L_PointsHistory = string.Empty;
        
        private string L_InventoryPromotions = string.Empty;
        
        private string L_OnlineKDS = string.Empty;
        
        private string L_CondimentAdd = string.Empty;
        
        private string L_CondimentGroup = string.Empty;
        
        private string L_Modifier = string.Empty;
        
        private string L_CategoryCustomize = string.Empty;
        
        private string L_LandingCustomize = string.Empty;
        
        private string L_OutletClosure = string.Empty;
        
        private string L_TakeAwaysetting = string.Empty;
        
        private string L_SpecialDiscount = string.Empty;
        
        private string L_PriceCaptionSetting = string.Empty;
        
        private string L_IorderlaSetting = string.Empty;
        
        private string L_LayoutSetting = string.Empty;
        
        private string L_UpsellingSetting = string.Empty;
        
        private string L_ConsumerBehaviourAnalysis = string.Empty;
        
        private string L_ReorderReport = string.Empty;
        
        private string L_TimeInOutReport = string.Empty;
        
        private string L_PromoCode = string.Empty;
        
        private string L_CRMCustomerMaster = string.Empty;
        
        private string L_CRMMembershipcampaign = string.Empty;
        
        private string L_OperatingHours = string.Empty;
        
        private string L_TimedurationReport = string.Empty;
        
        private string L_InventoryPackage = string.Empty;
        
        private string L_compaignAdjustment = string.Empty;
        
        private string L_MenuGroupCreation = string.Empty;
        
        private string L_ZeroIntegration = string.Empty;
        
        private string L_SupplierWisecostandCollection = string.Empty;
        
        private string L_InteractiveDashboard = string.Empty;
        
        private string L_Zoho = string.Empty;
        
        private string L_OneTimePromocode = string.Empty;
        
        private string L_InventoryBatchAdjust = string.Empty;
        
        private string L_PDPAContends = string.Empty;

        private string L_BannerSchedule = string.Empty;

        private string L_MobileInventoryBatchAdjust = string.Empty;
        
        private string L_PriceSwitch = string.Empty;
        
        private string L_Sales = string.Empty;
        
        private string L_StkMovement = string.Empty;
        
        private string L_SalesInvoice = string.Empty;
        
        private string L_SalesInvoiceList = string.Empty;
        
        private string L_KioskLandingpage = string.Empty;
        
        private string L_Kioskbanner = string.Empty;
        
        private string L_WebStockSetting = string.Empty;
        
        private string L_QuickBook = string.Empty;
        
        /// <summary>
        /// In ReadUsers these three fields come from the *_LIGHT license columns. In
        /// ReadUsers_Light they come from the full columns and are stored under the non-light
        /// Session keys.
        /// </summary>
        private string L_SummarySales_light = string.Empty;
        
        private string L_ItemSales_light = string.Empty;
        
        private string L_TaxAnalysis_light = string.Empty;
        
        /// <summary>
        /// First branch alias for the user. It is written to Session, put in browser localStorage
        /// as Initialbranch, and used by UPDATEBRANCH as the ActiveValue for own-outlet companies.
        /// </summary>
        private string Fistbranch = string.Empty;
        
        /// <summary>
        /// Text of usermaster.Active, parsed with Convert.ToBoolean, which accepts only "True" or
        /// "False" in any case. Any other text throws, and the exception lands in the method's
        /// catch.
        /// </summary>
        private string ActiveUserid = string.Empty;
        
        private string ChkExit = string.Empty;
        
        private string UPTTIME = string.Empty;
        
        /// <summary>
        /// Minutes between the stored UPTTIME and Curr_Date, as computed by MySQL TIMESTAMPDIFF.
        /// </summary>
        private string TimeDiff = string.Empty;
        
        private string OHrVaue = string.Empty;
        
        /// <summary>
        /// Today's date as yyyy-MM-dd, compared by ResetSatus with the MonthlyUPTDT the database
        /// returns.
        /// </summary>
        private string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        
        /// <summary>
        /// Holds today's date string when MonthlyUPTDT is already today, and otherwise whatever
        /// ExecuteScalar returns for no row.
        /// </summary>
        private string ChkUPTDT = string.Empty;
        
        /// <summary>
        /// Both UPDATEBRANCH methods build their update from this user id and keep the SQL text and
        /// row count in the next two fields.
        /// </summary>
        private string Useridvalue = string.Empty;
        
        private string QueryCurr_Select = string.Empty;

        private int S = 0;

        /// <summary>
        /// Company-level 2FA flag from companymaster.Is2FA. Only "0" and "1" are tested; any other
        /// value takes the final else path.
        /// </summary>
        private string _2fa = string.Empty;

        /// <summary>
        /// User-level flag from usermaster.Is2FA. A "1" together with a company flag of "1" sends
        /// the user to ShowgoogleAuth.aspx.
        /// </summary>
        private string _googleuser = string.Empty;

        /// <summary>
        /// Name and HTML-encoded value of the localStorage entry written by the startup script.
        /// </summary>
        private string key= string.Empty;
        private string value= string.Empty;

        /// <summary>
        /// Branch id from companymaster.DefaultBranch; it is spliced into the branch-alias query,
        /// and the value "1" forces use of the default branch alias.
        /// </summary>
        private string _default_branch = string.Empty;

        /// <summary>
        /// Alias of the company's default branch, looked up from companydetails by cm_id and the
        /// default branch id.
        /// </summary>
        private string _branchname = string.Empty;

        /// <summary>
        /// First branch alias the user can reach, from GETBrachAlias8; used when the default branch
        /// is not available to the user.
        /// </summary>
        private string _Fistbranch_multibranch = string.Empty;

        /// <summary>
        /// Branch names the user may access in multi-branch mode; searched for the default branch
        /// alias.
        /// </summary>
        private System.Data.DataTable DtChkvalues = new System.Data.DataTable();

        /// <summary>
        /// Company id from GETcmid, stored in Session and used by the 2FA, IsHQ and default-branch
        /// queries.
        /// </summary>
        private string CM_ID;

        private string CD_ID;

        private object window;

        /// <summary>
        /// Nothing runs on load; all sign-in work starts from btnSingnin_Click.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Full sign-in for users who are not light-report users. It resolves the user, stores
        /// session values, enforces the single active session, and then routes through the 2FA
        /// checks to a branch choice and Dashboard.aspx. When no role lookup matches, it shows an
        /// alert and sends the browser back to Login.aspx.
        /// </summary>
        public void ReadUsers()
        {
            // Script text for the localStorage entry, rebuilt before each registration.
            string values = string.Empty;
            try
            {
                // All three lookups receive trimmed input. Their results are checked in order: DT
                // first, then Dt2, then DtEnduer, so a user found as multi-branch is never treated
                // as an end user.
                DT = ObjUserBL.ReadUsersForIsMultiBranch(txtUserName.Text.ToString().Trim(), txtPassword.Text.ToString().Trim());
                Dt2 = ObjUserBL.ReadUsersForIsSuperAdmin(txtUserName.Text.ToString().Trim(), txtPassword.Text.ToString().Trim());
                DtEnduer = ObjUserBL.ReadUsers4Enduser(txtUserName.Text.ToString().Trim(), txtPassword.Text.ToString().Trim());
                // Multi-branch and super-admin users share this path; end users, who also get
                // license flags, are handled further down.
                if ((DT.Rows.Count > 0 || Dt2.Rows.Count > 0))
                {
                    // When both tables have rows, the multi-branch row wins.
                    if (DT.Rows.Count > 0)
                    {
                        UserId = DT.Rows[0]["Userid"].ToString();
                        UserName = DT.Rows[0]["UserName"].ToString();
                        PortalTypeId = DT.Rows[0]["PortalTypeId"].ToString();
                        cd_Id = DT.Rows[0]["cd_id"].ToString();
                        Datapath = DT.Rows[0]["Datapath"].ToString();
                        cd_BranchAlias = DT.Rows[0]["cd_BranchAlias"].ToString();
                        IsMultiBranch = DT.Rows[0]["IsMultiBranch"].ToString();
                        Session["IsMultiBranch"] = IsMultiBranch;
                        IsSuperAdmin = DT.Rows[0]["IssuperAdmin"].ToString();
                        Session["IsSuperAdmin"] = IsSuperAdmin;
                    }
                    else
                    {
                        UserId = Dt2.Rows[0]["Userid"].ToString();
                        UserName = Dt2.Rows[0]["UserName"].ToString();
                        PortalTypeId = Dt2.Rows[0]["PortalTypeId"].ToString();
                        cd_Id = Dt2.Rows[0]["cd_id"].ToString();
                        Datapath = Dt2.Rows[0]["Datapath"].ToString();
                        cd_BranchAlias = Dt2.Rows[0]["cd_BranchAlias"].ToString();
                        IsMultiBranch = Dt2.Rows[0]["IsMultiBranch"].ToString();
                        Session["IsMultiBranch"] = IsMultiBranch;
                        IsSuperAdmin = Dt2.Rows[0]["IssuperAdmin"].ToString();
                        Session["IsSuperAdmin"] = IsSuperAdmin;
                    }
                    // The company id is looked up from the branch id in the chosen row before any
                    // company-level query runs.
                    CM_ID = ObjSel.GETcmid(cd_Id);
                    Session["Branch_HQ"] = cd_BranchAlias;
                    Session["DataPath"] = Datapath;
                    Session["UserId"] = UserId;
                    Session["Cd_Id"] = cd_Id;
                    Session["PortalTypeId"] = PortalTypeId;
                    Session["CM_ID"] = CM_ID;
                    // GetFirstBranch8 reads the Session values set just above, so these
                    // assignments must stay before this call.
                    Fistbranch = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                    Session["Fistbranch"] = Fistbranch;
                    // Stores the text as typed, untrimmed, unlike the values sent to the lookups.
                    Session["UserName"] = txtUserName.Text;
                    Session["Password"] = txtPassword.Text;

                    // This value is fetched again inside the routing branches below before it is
                    // used there.
                    _default_branch = ObjMain.ExecuteScalar("select DefaultBranch from portaldb.companymaster where cm_id = " + Session["CM_ID"] + ";");

                    //getting current uptdatetime get from usermaster

                    UPTTIME = ObjMain.ExecuteScalar("select UPTTIME  from  portaldb.usermaster where  userid=" + UserId + " And Active=1 ");

                    //getting date time diff uptdatetime and current datetime
                    TimeDiff = ObjMain.ExecuteScalar("SELECT   TIMESTAMPDIFF(MINUTE,T.UPTTIME,'" + Convert.ToDateTime(Curr_Date).ToString("yyyy-MM-dd HH:mm:ss") + "') AS DIF from portaldb.usermaster  AS T  WHERE  T.userid=" + UserId + " ");

                    //getting is the login Username active from usermaster

                    ActiveUserid = ObjMain.ExecuteScalar("SELECT Active from portaldb.usermaster  where userid=" + UserId + " ");


                    //an active session older than two minutes is released

                    if (Convert.ToBoolean(ActiveUserid) && !(Convert.ToInt32(TimeDiff) < 2))
                    {
                        // An Active flag older than two minutes is released by setting Active to
                        // 0. For example, if UPTTIME was five minutes ago, TimeDiff is 5, which is
                        // not below 2, so the flag is cleared and the login may go on. At one
                        // minute the flag stays set.
                        ActiveReverseUPT(UserId);
                    }


                    // Active is re-read so the check below sees the result of the release above.
                    ActiveUserid = ObjMain.ExecuteScalar("SELECT Active from portaldb.usermaster  where userid=" + UserId + " ");

                    // The flag is still set only when it was refreshed less than two minutes ago,
                    // so this login is refused.
                    if (Convert.ToBoolean(ActiveUserid))
                    {

                        System.Web.UI.Page page = HttpContext.Current.Handler as System.Web.UI.Page;


                        // The alert runs in the browser and then reloads Login.aspx; no session
                        // flag is changed on this path.
                        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert('Either You are not Logout Properly or Session Exist ! Try After 2 Mins ');location.href='Login.aspx'", true);
                    }
                    else if (!Convert.ToBoolean(ActiveUserid))
                    {
                        // Company-wide 2FA setting; it is read from Session["CM_ID"], which was
                        // set above.
                        _2fa = Return2FA(Session["CM_ID"].ToString());

                        _googleuser = ReturnGoogleAuthUser(Session["UserId"].ToString());

                        // Without company 2FA, the user is marked active, the branch is set, and
                        // the user is routed straight to the dashboard.
                        if (_2fa.Equals("0"))
                        {
                            // Sets Active=1 with the request's time stamp, which starts the
                            // two-minute window for any other login, and then runs ResetSatus.
                            ActiveUserUPT(UserId);

                            // Writes a first ActiveValue from Session["Fistbranch"] or a blank for
                            // franchises. UPDATEBRANCH_BY_DEFAULT_BRANCH below overwrites it with
                            // the chosen branch.
                            UPDATEBRANCH();
                            key = "Initialbranch";
                            // The alias is HTML-encoded before it is placed inside the quoted
                            // JavaScript string.
                            value = Server.HtmlEncode(Fistbranch);
                            values = "localStorage.setItem('" + key + "', '" + value + "');";
                            // Registered as a startup script, so the browser stores the branch
                            // before it follows the redirect.
                            ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);
                           

                            _default_branch = ObjMain.ExecuteScalar("select DefaultBranch from portaldb.companymaster where cm_id = " + Session["CM_ID"] + ";");

                            // Looks up the alias of the company's default branch; the default id
                            // is inserted into the query as plain text.
                            _branchname = ObjMain.ExecuteScalar("select cd_branchAlias as branch from companydetails where cm_id =" + Session["CM_ID"].ToString() + "  and cd_branchid = " + _default_branch + ";");

                            // First branch alias the user can reach, compared against the default
                            // branch alias.
                            _Fistbranch_multibranch = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());


                            // When the default branch is also the user's first branch, it becomes
                            // the active branch at once.
                            if (_branchname == _Fistbranch_multibranch)
                            {
                                UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                // Passing false does not end the response, so the registered
                                // scripts are still rendered with the redirect.
                                Response.Redirect("Dashboard.aspx", false);

                            }
                            else
                            {

                                //multibranch company name retriving

                                DtChkvalues = ObjMain.GetData_DT("SELECT  BranchName FROM " + Session["Branch_HQ"].ToString() + ".branches  as b inner join     portaldb.Companydetails as C on C.cd_branchid=b.Branchid     inner join portaldb.subcompmaster as S   on b.Branchid=S.cd_Branchid     where S.userid=" + Session["UserId"].ToString() + " and Multi_Access<>'N' and c.cm_id=" + Session["CM_ID"].ToString() + " AND C.Status='A' order by b.Branchid   ; ");


                                // Checks whether the default branch alias is one of the user's
                                // accessible branch names. For example, if the default alias is
                                // "B2" and the rows are "B1" and "B2", the result is true and B2
                                // is chosen.
                                var chkvalue = DtChkvalues.AsEnumerable().Any(row => row["BranchName"].ToString() == _branchname);

                                // The default branch is accessible to this user, so it is used.
                                if (chkvalue)
                                {
                                    UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                    Response.Redirect("Dashboard.aspx", false);
                                }
                                else
                                {
                                    // A default branch id of "1" makes the default alias the
                                    // active branch even when it is not in the user's list.
                                    if (_default_branch == "1")
                                    {
                                        UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                        Response.Redirect("Dashboard.aspx", false);
                                    }
                                    else
                                    {
                                        // Otherwise the user's first accessible branch becomes the
                                        // active branch.
                                        UPDATEBRANCH_BY_DEFAULT_BRANCH(_Fistbranch_multibranch);
                                        Response.Redirect("Dashboard.aspx", false);
                                    }

                                }




                            }
                        }
                        //2fa google auth  goes in this block if he does not select otp(email/sms)


                        else if (_2fa.Equals("1") && _googleuser.Equals("1"))
                        {
                            // Google authentication path: the session flag and branch are set
                            // before the user is sent on to the code check page.
                            ActiveUserUPT(UserId);

                            UPDATEBRANCH();
                            // The dashboard branch choice is not made on this path; only
                            // UPDATEBRANCH has written ActiveValue.
                            Response.Redirect("ShowgoogleAuth.aspx", false);

                        }

                        else
                        {
                            // Company 2FA is on but the user flag is not "1". This path routes
                            // like the no-2FA case but does not call ActiveUserUPT or
                            // UPDATEBRANCH, so Active stays 0.
                            key = "Initialbranch";
                            value = Server.HtmlEncode(Fistbranch);
                            values = "localStorage.setItem('" + key + "', '" + value + "');";
                            ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);

                            // The routing steps below repeat the default-branch choice used in the
                            // no-2FA branch.
                            _default_branch = ObjMain.ExecuteScalar("select DefaultBranch from portaldb.companymaster where cm_id = " + Session["CM_ID"] + ";");

                            _branchname = ObjMain.ExecuteScalar("select cd_branchAlias as branch from companydetails where cm_id =" + Session["CM_ID"].ToString() + "  and cd_branchid = " + _default_branch + ";");

                            _Fistbranch_multibranch = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());

                            // The default alias matches the first accessible branch, so it is
                            // applied directly.
                            if (_branchname == _Fistbranch_multibranch)
                            {
                                UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                Response.Redirect("Dashboard.aspx", false);

                            }
                            else
                            {

                                //multibranch company name retriving

                                DtChkvalues = ObjMain.GetData_DT("SELECT  BranchName FROM " + Session["Branch_HQ"].ToString() + ".branches  as b inner join     portaldb.Companydetails as C on C.cd_branchid=b.Branchid     inner join portaldb.subcompmaster as S   on b.Branchid=S.cd_Branchid     where S.userid=" + Session["UserId"].ToString() + " and Multi_Access<>'N' and c.cm_id=" + Session["CM_ID"].ToString() + " AND C.Status='A' order by b.Branchid   ; ");


                                // True when the default alias is among the branch names the user
                                // may access.
                                var chkvalue = DtChkvalues.AsEnumerable().Any(row => row["BranchName"].ToString() == _branchname);

                                if (chkvalue)
                                {
                                    UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                    Response.Redirect("Dashboard.aspx", false);
                                }
                                else
                                {
                                    // A default branch id of "1" keeps the default alias even when
                                    // it is outside the user's list.
                                    if (_default_branch == "1")
                                    {
                                        UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                        Response.Redirect("Dashboard.aspx", false);
                                    }
                                    else
                                    {
                                        // Falls back to the first accessible branch alias.
                                        UPDATEBRANCH_BY_DEFAULT_BRANCH(_Fistbranch_multibranch);
                                        Response.Redirect("Dashboard.aspx", false);
                                    }

                                }


                            }
                        }




                    }
                    else
                    {

                    }



                }

                else if (DtEnduer.Rows.Count > 0)
                {
                    // End-user path: values are kept in locals and written to Session directly
                    // instead of going through the identity fields.
                    string userid = DtEnduer.Rows[0]["Userid"].ToString();
                    string username = DtEnduer.Rows[0]["UserName"].ToString();
                    string portaltypeid = DtEnduer.Rows[0]["PortalTypeId"].ToString();
                    string cdid = DtEnduer.Rows[0]["cd_id"].ToString();
                    string datapath = DtEnduer.Rows[0]["Datapath"].ToString();
                    string cdbranch_alias = DtEnduer.Rows[0]["cd_BranchAlias"].ToString();

                    // The company id must be known before GETBrachAlias8 runs, because it is one
                    // of that call's inputs.
                    CM_ID = ObjSel.GETcmid(cdid);
                    // The first branch here comes from GETBrachAlias8 with local values, because
                    // Session has not been filled yet at this point.
                    Fistbranch = ObjSel.GETBrachAlias8(CM_ID, cdbranch_alias, userid);
                    Session["Fistbranch"] = Fistbranch;
                    Session["Branch_HQ"] = cdbranch_alias;
                    Session["DataPath"] = datapath;
                    Session["UserId"] = userid;
                    Session["Cd_Id"] = cdid;
                    Session["PortalTypeId"] = portaltypeid;

                    // These locals shadow the fields of the same name; only Session receives their
                    // values.
                    string IsMultiBranch = DtEnduer.Rows[0]["IsMultiBranch"].ToString();
                    Session["IsMultiBranch"] = IsMultiBranch;
                    string IsSuperAdmin = DtEnduer.Rows[0]["IssuperAdmin"].ToString();
                    Session["IsSuperAdmin"] = IsSuperAdmin;

                    Session["UserName"] = txtUserName.Text;
                    Session["Password"] = txtPassword.Text;
                    // Session["CM_ID"] is set here, after the branch lookup, because that lookup
                    // used the local CM_ID.
                    Session["CM_ID"] = CM_ID;

                    // This script is registered before the active-session check, so it is also
                    // sent when the login is refused below.
                    key = "Initialbranch";
                    value = Server.HtmlEncode(Fistbranch);
                    values = "localStorage.setItem('" + key + "', '" + value + "');";
                    ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);
                    // Get License list_H
                    DtLicense = ObjUserBL.GetLicenseDetails(portaltypeid);

                  
                    // Only the first license row is read. If a column named below is missing, the
                    // DataRow indexer throws ArgumentException, the catch logs it, and no further
                    // Session values are set.
                    if (DtLicense.Rows.Count > 0)
                    {

                         // Maximum user count for the license, stored as text.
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
                        L_Condiment = DtLicense.Rows[0]["CONDIMENTREPORT"].ToString();

                        L_UpdateBranch = DtLicense.Rows[0]["UPDATEBRANCH"].ToString();

                        L_StockMovement = DtLicense.Rows[0]["STOCKMOVEMENT"].ToString();

                        L_JournalReport = DtLicense.Rows[0]["JOURNALREPORT"].ToString();
                        L_RAPO = DtLicense.Rows[0]["RAPOREPORT"].ToString();
                        L_RetailPayment = DtLicense.Rows[0]["RETAILPAYMENT"].ToString();
                        L_DetailStockReprt = DtLicense.Rows[0]["DETAILSTOCKREPORT"].ToString();
                        L_StockCollector = DtLicense.Rows[0]["STOCKCOLLECTOR"].ToString();
                        L_CustomerMaster = DtLicense.Rows[0]["CUSTOMERMASTER"].ToString();
                        L_MeberHistory = DtLicense.Rows[0]["MEMBERHISTORY"].ToString();
                        L_PointsHistory = DtLicense.Rows[0]["POINTSHISTORY"].ToString();
                        L_InventoryPromotions = DtLicense.Rows[0]["INVENTORYPROMOTIONS"].ToString();
                        L_OnlineKDS = DtLicense.Rows[0]["ONLINEKDS"].ToString();
                        L_CondimentAdd = DtLicense.Rows[0]["CONDIMENT"].ToString();
                        L_CondimentGroup = DtLicense.Rows[0]["CONDIMENTGROUP"].ToString();
                        L_Modifier = DtLicense.Rows[0]["MODIFIER"].ToString();
                        L_CategoryCustomize = DtLicense.Rows[0]["CATEGORYCUSTOMIZE"].ToString();
                        L_LandingCustomize = DtLicense.Rows[0]["LANDINGCUSTOMIZE"].ToString();
                        L_OutletClosure = DtLicense.Rows[0]["OUTLETCLOSURE"].ToString();
                        L_TakeAwaysetting = DtLicense.Rows[0]["TAKEAWAYSETTING"].ToString();
                        L_SpecialDiscount = DtLicense.Rows[0]["SPECIALDISCOUNT"].ToString();
                        L_PriceCaptionSetting = DtLicense.Rows[0]["PRICECAPTIONSETTING"].ToString();
                        L_IorderlaSetting = DtLicense.Rows[0]["IORDERLAPRODUCTTIMING"].ToString();
                        L_LayoutSetting = DtLicense.Rows[0]["LAYOUTSETTING"].ToString();
                        L_UpsellingSetting = DtLicense.Rows[0]["UPSELLINGSETTING"].ToString();
                        L_ConsumerBehaviourAnalysis = DtLicense.Rows[0]["CONSUMERBEHAVIOURANALYSIS"].ToString();
                        L_ReorderReport = DtLicense.Rows[0]["REORDERREPORT"].ToString();
                        L_TimeInOutReport = DtLicense.Rows[0]["TIMEINOUTREPORT"].ToString();
                        L_PromoCode = DtLicense.Rows[0]["PROMOCODE"].ToString();
                        L_CRMCustomerMaster = DtLicense.Rows[0]["CRMCUSTOMERMASTER"].ToString();
                        L_CRMMembershipcampaign = DtLicense.Rows[0]["CRMMEMBERSHIPCAMPAIGN"].ToString();
                        L_OperatingHours = DtLicense.Rows[0]["OPERATINGHOURS"].ToString();
                        L_TimedurationReport = DtLicense.Rows[0]["TIMEDURATIONREPORT"].ToString();
                        L_InventoryPackage = DtLicense.Rows[0]["INVENTORYPACKAGE"].ToString();
                        L_compaignAdjustment = DtLicense.Rows[0]["CAMPAIGNADJUSTMENT"].ToString();
                        L_MenuGroupCreation = DtLicense.Rows[0]["MENUGROUPCREATION"].ToString();
                        L_ZeroIntegration = DtLicense.Rows[0]["ZEROINTEGRATION"].ToString();
                        L_SupplierWisecostandCollection = DtLicense.Rows[0]["SUPPLIERWISECOSTANDCOLLECTIONREPORT"].ToString();

                        L_InteractiveDashboard = DtLicense.Rows[0]["INTERACTIVEDASHBOARD"].ToString();
                        L_Zoho = DtLicense.Rows[0]["ZOHO"].ToString();
                        L_OneTimePromocode = DtLicense.Rows[0]["ONETIMEPROMOCODE"].ToString();
                        L_InventoryBatchAdjust = DtLicense.Rows[0]["INVENTORYBATCHADJUST"].ToString();
                        L_PDPAContends = DtLicense.Rows[0]["PDPACONTEND"].ToString();
                        L_BannerSchedule = DtLicense.Rows[0]["BANNERTIMESCHEDULE"].ToString();
                        L_MobileInventoryBatchAdjust = DtLicense.Rows[0]["MOBILEINVENTORYBATCHADJUST"].ToString();
                        L_PriceSwitch = DtLicense.Rows[0]["PRICESWITCH"].ToString();
                        L_Sales = DtLicense.Rows[0]["SALES"].ToString();
                        L_StkMovement = DtLicense.Rows[0]["STKMOVEMENT"].ToString();
                        L_SalesInvoice = DtLicense.Rows[0]["SALESINVOICE"].ToString();
                        L_SalesInvoiceList = DtLicense.Rows[0]["SALESINVOICELIST"].ToString();
                        L_KioskLandingpage = DtLicense.Rows[0]["KIOSKLANDINGPAGE"].ToString();
                        L_Kioskbanner = DtLicense.Rows[0]["KIOSKBANNER"].ToString();
                        L_WebStockSetting = DtLicense.Rows[0]["WEBSTOCKPRESET"].ToString();
                        L_QuickBook = DtLicense.Rows[0]["QUICKBOOK"].ToString();


                        // The *_LIGHT columns fill the light fields on this path.
                        L_SummarySales_light = DtLicense.Rows[0]["SUMMARYREPORT_LIGHT"].ToString();
                        L_ItemSales_light = DtLicense.Rows[0]["PRODUCTSALE_LIGHT"].ToString();
                        L_TaxAnalysis_light = DtLicense.Rows[0]["TAXANALYSIS_LIGHT"].ToString();




                        // The Session keys copy the field names, so other pages read these exact
                        // spellings.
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
                      
                        Session["L_Condiment"] = L_Condiment;
                        Session["L_UpdateBranch"] = L_UpdateBranch;
                        Session["L_StockMovement"] = L_StockMovement;
                        Session["L_JournalReport"] = L_JournalReport;
                        Session["L_RAPO"] = L_RAPO;
                        Session["L_RetailPayment"] = L_RetailPayment;
                        Session["L_DetailStockReprt"] = L_DetailStockReprt;
                        Session["L_StockCollector"] = L_StockCollector;
                        Session["L_CustomerMaster"] = L_CustomerMaster;
                        Session["L_MeberHistory"] = L_MeberHistory;
                        Session["L_PointsHistory"] = L_PointsHistory;
                        Session["L_InventoryPromotions"] = L_InventoryPromotions;
                        Session["L_OnlineKDS"] = L_OnlineKDS;
                        Session["L_CondimentAdd"] = L_CondimentAdd;
                        Session["L_CondimentGroup"] = L_CondimentGroup;
                        Session["L_Modifier"] = L_Modifier;
                        Session["L_CategoryCustomize"] = L_CategoryCustomize;
                        Session["L_LandingCustomize"] = L_LandingCustomize;
                        Session["L_OutletClosure"] = L_OutletClosure;
                        Session["L_TakeAwaysetting"] = L_TakeAwaysetting;
                        Session["L_SpecialDiscount"] = L_SpecialDiscount;
                        Session["L_PriceCaptionSetting"] = L_PriceCaptionSetting;
                        Session["L_IorderlaSetting"] = L_IorderlaSetting;
                        Session["L_LayoutSetting"] = L_LayoutSetting;
                        Session["L_UpsellingSetting"] = L_UpsellingSetting;
                        Session["L_ConsumerBehaviourAnalysis"] = L_ConsumerBehaviourAnalysis;
                        Session["L_ReorderReport"] = L_ReorderReport;
                        Session["L_TimeInOutReport"] = L_TimeInOutReport;
                        Session["L_PromoCode"] = L_PromoCode;
                        Session["L_CRMCustomerMaster"] = L_CRMCustomerMaster;
                        Session["L_CRMMembershipcampaign"] = L_CRMMembershipcampaign;
                        Session["L_OperatingHours"] = L_OperatingHours;
                        Session["L_TimedurationReport"] = L_TimedurationReport;
                        Session["L_InventoryPackage"] = L_InventoryPackage;
                        Session["L_compaignAdjustment"] = L_compaignAdjustment;
                        Session["L_MenuGroupCreation"] = L_MenuGroupCreation;
                        Session["L_ZeroIntegration"] = L_ZeroIntegration;

                        Session["L_SupplierWisecostandCollection"] = L_SupplierWisecostandCollection;
                        Session["L_InteractiveDashboard"] = L_InteractiveDashboard;
                        Session["L_Zoho"] = L_Zoho;
                        Session["L_OneTimePromocode"] = L_OneTimePromocode;
                        Session["L_InventoryBatchAdjust"] = L_InventoryBatchAdjust;
                        Session["L_PDPAContends"] = L_PDPAContends;
                        Session["L_BannerSchedule"] = L_BannerSchedule;
                        Session["L_MobileInventoryBatchAdjust"] = L_MobileInventoryBatchAdjust;
                        Session["L_PriceSwitch"] = L_PriceSwitch;
                        Session["L_Sales"] = L_Sales;
                        Session["L_StkMovement"] = L_StkMovement;
                        Session["L_SalesInvoice"] = L_SalesInvoice;
                        Session["L_SalesInvoiceList"] = L_SalesInvoiceList;
                        Session["L_KioskLandingpage"] = L_KioskLandingpage;
                        Session["L_Kioskbanner"] = L_Kioskbanner;
                        Session["L_WebStockSetting"] = L_WebStockSetting;
                        Session["L_QuickBook"] = L_QuickBook;

                        // Light flags keep their own keys here, unlike ReadUsers_Light, which
                        // stores them under the full keys.
                        Session["L_SummarySales_light"] = L_SummarySales_light;
                        Session["L_ItemSales_light"] = L_ItemSales_light;
                        Session["L_TaxAnalysis_light"] = L_TaxAnalysis_light;


                       
                    }




                    // getting current uptdatetime get from usermaster

                    UPTTIME = ObjMain.ExecuteScalar("select UPTTIME  from  portaldb.usermaster where  userid=" + userid + " And Active=1 ");

                   
                    // Minutes since the user's last UPTTIME, measured against this request's time
                    // stamp.
                    TimeDiff = ObjMain.ExecuteScalar("SELECT   TIMESTAMPDIFF(MINUTE,T.UPTTIME,'" + Convert.ToDateTime(Curr_Date).ToString("yyyy-MM-dd HH:mm:ss") + "') AS DIF from portaldb.usermaster  AS T  WHERE  T.userid=" + userid + " ");
                   
                    ActiveUserid = ObjMain.ExecuteScalar("SELECT Active from portaldb.usermaster  where userid=" + userid + " ");

                    // A flag older than two minutes is cleared, the same rule as in the path
                    // above.
                    if (Convert.ToBoolean(ActiveUserid) && !(Convert.ToInt32(TimeDiff) < 2))
                    {
                        ActiveReverseUPT(userid);
                    }

                    // Re-read so the decision below reflects any release just made.
                    ActiveUserid = ObjMain.ExecuteScalar("SELECT Active from portaldb.usermaster  where userid=" + userid + " ");

                    // A flag refreshed within the last two minutes blocks this login.
                    if (Convert.ToBoolean(ActiveUserid))
                    {
                        System.Web.UI.Page page = HttpContext.Current.Handler as System.Web.UI.Page;


                        // The alert sends the browser back to Login.aspx.
                        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert('Either You are not Logout Properly ! Session Exist ! Try After 2 Mins');location.href='Login.aspx'", true);
                    }
                    else if (!Convert.ToBoolean(ActiveUserid))
                    {
                        // Reads the company 2FA flag with the CM_ID stored in Session above.
                        _2fa = Return2FA(Session["CM_ID"].ToString());

                        _googleuser = ReturnGoogleAuthUser(Session["UserId"].ToString());
                        // The end-user no-2FA path does not call ActiveUserUPT, so Active stays 0
                        // for this user.
                        if (_2fa.Equals("0"))
                        {
                            // Writes the first branch as ActiveValue for own-outlet companies, or
                            // a blank for franchises, before the default-branch choice overwrites
                            // it.
                            UPDATEBRANCH();


                            key = "Initialbranch";
                            value = Server.HtmlEncode(Fistbranch);
                            values = "localStorage.setItem('" + key + "', '" + value + "');";
                            ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);

                            // Default branch id of the company, inserted into the alias query on
                            // the next line.
                            _default_branch = ObjMain.ExecuteScalar("select DefaultBranch from portaldb.companymaster where cm_id = " + Session["CM_ID"] + ";");

                            _branchname = ObjMain.ExecuteScalar("select cd_branchAlias as branch from companydetails where cm_id =" + Session["CM_ID"].ToString() + "  and cd_branchid = " + _default_branch + ";");

                            // Alias of the first branch this end user can reach.
                            _Fistbranch_multibranch = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                            _Fistbranch_multibranch = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                            // When the default and first branch match, that alias is applied
                            // directly.
                            if (_branchname == _Fistbranch_multibranch)
                            {
                                UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                Response.Redirect("Dashboard.aspx", false);

                            }
                            else
                            {

                                //multibranch company name retriving

                                DtChkvalues = ObjMain.GetData_DT("SELECT  BranchName FROM " + Session["Branch_HQ"].ToString() + ".branches  as b inner join     portaldb.Companydetails as C on C.cd_branchid=b.Branchid     inner join portaldb.subcompmaster as S   on b.Branchid=S.cd_Branchid     where S.userid=" + Session["UserId"].ToString() + " and Multi_Access<>'N' and c.cm_id=" + Session["CM_ID"].ToString() + " AND C.Status='A' order by b.Branchid   ; ");


                                // True when the default alias appears among the branches the user
                                // may access in multi-branch mode.
                                var chkvalue = DtChkvalues.AsEnumerable().Any(row => row["BranchName"].ToString() == _branchname);

                                if (chkvalue)
                                {
                                    UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                    Response.Redirect("Dashboard.aspx", false);
                                }
                                else
                                {
                                    // A default branch id of "1" keeps the default alias
                                    // regardless of the list.
                                    if (_default_branch == "1")
                                    {
                                        UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                        Response.Redirect("Dashboard.aspx", false);
                                    }
                                    else
                                    {
                                        // Otherwise the first accessible branch is applied.
                                        UPDATEBRANCH_BY_DEFAULT_BRANCH(_Fistbranch_multibranch);
                                        Response.Redirect("Dashboard.aspx", false);
                                    }

                                }



                            }
                        }
                        //2fa google auth  goes in this block if he does not select otp(email/sms)

                        else if (_2fa.Equals("1") && _googleuser.Equals("1"))
                        {
                            // Google authentication path for end users; Active is not set here.
                            UPDATEBRANCH();

                            // Passing false does not end the response, so the page finishes
                            // rendering with the redirect.
                            Response.Redirect("ShowgoogleAuth.aspx", false);

                        }

                        else
                        {


                            // 2FA is on for the company but the user flag is not "1", so the user
                            // goes on to the dashboard like the no-2FA case.
                            key = "Initialbranch";
                            value = Server.HtmlEncode(Fistbranch);
                            values = "localStorage.setItem('" + key + "', '" + value + "');";
                            ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);


                            _default_branch = ObjMain.ExecuteScalar("select DefaultBranch from portaldb.companymaster where cm_id = " + Session["CM_ID"] + ";");

                            _branchname = ObjMain.ExecuteScalar("select cd_branchAlias as branch from companydetails where cm_id =" + Session["CM_ID"].ToString() + "  and cd_branchid = " + _default_branch + ";");

                            _Fistbranch_multibranch = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());

                            // Same default-branch rule: a matching first branch is applied
                            // directly.
                            if (_branchname == _Fistbranch_multibranch)
                            {
                                UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                Response.Redirect("Dashboard.aspx", false);

                            }
                            else
                            {

                                //multibranch company name retriving

                                DtChkvalues = ObjMain.GetData_DT("SELECT  BranchName FROM " + Session["Branch_HQ"].ToString() + ".branches  as b inner join     portaldb.Companydetails as C on C.cd_branchid=b.Branchid     inner join portaldb.subcompmaster as S   on b.Branchid=S.cd_Branchid     where S.userid=" + Session["UserId"].ToString() + " and Multi_Access<>'N' and c.cm_id=" + Session["CM_ID"].ToString() + " AND C.Status='A' order by b.Branchid   ; ");


                                // Checks whether the default alias is one of the user's accessible
                                // branch names.
                                var chkvalue = DtChkvalues.AsEnumerable().Any(row => row["BranchName"].ToString() == _branchname);

                                if (chkvalue)
                                {
                                    UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                    Response.Redirect("Dashboard.aspx", false);
                                }
                                else
                                {
                                    // A default branch id of "1" forces the default alias.
                                    if (_default_branch == "1")
                                    {
                                        UPDATEBRANCH_BY_DEFAULT_BRANCH(_branchname);
                                        Response.Redirect("Dashboard.aspx", false);
                                    }
                                    else
                                    {
                                        // Falls back to the first accessible branch alias.
                                        UPDATEBRANCH_BY_DEFAULT_BRANCH(_Fistbranch_multibranch);
                                        Response.Redirect("Dashboard.aspx", false);
                                    }

                                }

                            }

                        }
                    }

                }





                else
                {
                    // No role lookup returned a row for these credentials.
                    System.Web.UI.Page page = HttpContext.Current.Handler as System.Web.UI.Page;


                    // The alert is followed by a reload of Login.aspx.
                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' Either Credential Wrong or Invalid User !! ');location.href='Login.aspx'", true);
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, so the browser gets the page back
                // without a message and without a redirect.
                ObjLog.Write(ex);
            }
        }

        #region DASHBOARD
        /// <summary>
        /// Sign-in for users whose IsLightReport flag is "Y". It matches ReadUsers in user
        /// resolution and session checks, but sends users to SummaryReport_light.aspx instead of
        /// the dashboard, skips the default-branch choice, and stores only three license flags.
        /// </summary>
        public void ReadUsers_Light()
        {
            string values = string.Empty;
            try
            {
                // Trimmed credentials go to the three role lookups, with the same DT, Dt2,
                // DtEnduer precedence as ReadUsers.
                DT = ObjUserBL.ReadUsersForIsMultiBranch(txtUserName.Text.ToString().Trim(), txtPassword.Text.ToString().Trim());
                Dt2 = ObjUserBL.ReadUsersForIsSuperAdmin(txtUserName.Text.ToString().Trim(), txtPassword.Text.ToString().Trim());
                DtEnduer = ObjUserBL.ReadUsers4Enduser(txtUserName.Text.ToString().Trim(), txtPassword.Text.ToString().Trim());
                if ((DT.Rows.Count > 0 || Dt2.Rows.Count > 0))
                {
                    // A multi-branch row takes precedence over a super-admin row.
                    if (DT.Rows.Count > 0)
                    {
                        UserId = DT.Rows[0]["Userid"].ToString();
                        UserName = DT.Rows[0]["UserName"].ToString();
                        PortalTypeId = DT.Rows[0]["PortalTypeId"].ToString();
                        cd_Id = DT.Rows[0]["cd_id"].ToString();
                        Datapath = DT.Rows[0]["Datapath"].ToString();
                        cd_BranchAlias = DT.Rows[0]["cd_BranchAlias"].ToString();
                        IsMultiBranch = DT.Rows[0]["IsMultiBranch"].ToString();
                        Session["IsMultiBranch"] = IsMultiBranch;
                        IsSuperAdmin = DT.Rows[0]["IssuperAdmin"].ToString();
                        Session["IsSuperAdmin"] = IsSuperAdmin;
                    }
                    else
                    {
                        UserId = Dt2.Rows[0]["Userid"].ToString();
                        UserName = Dt2.Rows[0]["UserName"].ToString();
                        PortalTypeId = Dt2.Rows[0]["PortalTypeId"].ToString();
                        cd_Id = Dt2.Rows[0]["cd_id"].ToString();
                        Datapath = Dt2.Rows[0]["Datapath"].ToString();
                        cd_BranchAlias = Dt2.Rows[0]["cd_BranchAlias"].ToString();
                        IsMultiBranch = Dt2.Rows[0]["IsMultiBranch"].ToString();
                        Session["IsMultiBranch"] = IsMultiBranch;
                        IsSuperAdmin = Dt2.Rows[0]["IssuperAdmin"].ToString();
                        Session["IsSuperAdmin"] = IsSuperAdmin;
                    }
                    // The company id must be in Session before GetFirstBranch8 reads it a few
                    // lines down.
                    CM_ID = ObjSel.GETcmid(cd_Id);
                    Session["Branch_HQ"] = cd_BranchAlias;
                    Session["DataPath"] = Datapath;
                    Session["UserId"] = UserId;
                    Session["Cd_Id"] = cd_Id;
                    Session["PortalTypeId"] = PortalTypeId;
                    Session["CM_ID"] = CM_ID;
                    // Reads Branch_HQ, UserId and CM_ID from Session, so those assignments must
                    // come first.
                    Fistbranch = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                    Session["Fistbranch"] = Fistbranch;
                    Session["UserName"] = txtUserName.Text;
                    Session["Password"] = txtPassword.Text;

                    //getting current uptdatetime get from usermaster

                    UPTTIME = ObjMain.ExecuteScalar("select UPTTIME  from  portaldb.usermaster where  userid=" + UserId + " And Active=1 ");

                    //getting date time diff uptdatetime and current datetime
                    TimeDiff = ObjMain.ExecuteScalar("SELECT   TIMESTAMPDIFF(MINUTE,T.UPTTIME,'" + Convert.ToDateTime(Curr_Date).ToString("yyyy-MM-dd HH:mm:ss") + "') AS DIF from portaldb.usermaster  AS T  WHERE  T.userid=" + UserId + " ");

                    //getting is the login Username active from usermaster

                    ActiveUserid = ObjMain.ExecuteScalar("SELECT Active from portaldb.usermaster  where userid=" + UserId + " ");


                    //an active session older than two minutes is released

                    if (Convert.ToBoolean(ActiveUserid) && !(Convert.ToInt32(TimeDiff) < 2))
                    {
                        // Releases an Active flag that is two or more minutes old, so a session
                        // that was never closed does not block this login forever.
                        ActiveReverseUPT(UserId);
                    }


                    // Re-read after the possible release above.
                    ActiveUserid = ObjMain.ExecuteScalar("SELECT Active from portaldb.usermaster  where userid=" + UserId + " ");

                    // A flag refreshed within two minutes refuses the login.
                    if (Convert.ToBoolean(ActiveUserid))
                    {

                        System.Web.UI.Page page = HttpContext.Current.Handler as System.Web.UI.Page;


                        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert('Either You are not Logout Properly or Session Exist ! Try After 2 Mins ');location.href='Login.aspx'", true);
                    }
                    else if (!Convert.ToBoolean(ActiveUserid))
                    {
                        // Company 2FA flag; "0" skips any code check.
                        _2fa = Return2FA(Session["CM_ID"].ToString());

                        _googleuser = ReturnGoogleAuthUser(Session["UserId"].ToString());

                        // No company 2FA: the user is marked active, the branch is set, and the
                        // user goes to the light summary report.
                        if (_2fa.Equals("0"))
                        {
                            // Sets Active=1 with the request time stamp and runs ResetSatus.
                            ActiveUserUPT(UserId);

                            // Sets ActiveValue from Session["Fistbranch"] for own outlets, or a
                            // blank for franchises; no default-branch choice follows on this path.
                            UPDATEBRANCH();
                            key = "Initialbranch";
                            value = Server.HtmlEncode(Fistbranch);
                            values = "localStorage.setItem('" + key + "', '" + value + "');";
                            ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);
                            // Passing false does not end the response, so the localStorage script
                            // is still sent to the browser.
                            Response.Redirect("SummaryReport_light.aspx", false);

                        }
                        //2fa google auth  goes in this block if he does not select otp(email/sms)


                        else if (_2fa.Equals("1") && _googleuser.Equals("1"))
                        {
                            // Google authentication path: the session flag and branch are set
                            // before the redirect.
                            ActiveUserUPT(UserId);
                            UPDATEBRANCH();

                            Response.Redirect("ShowgoogleAuth.aspx", false);

                        }

                        else
                        {
                            // Company 2FA with a user flag other than "1": no Active update,
                            // straight to the light report.
                            key = "Initialbranch";
                            value = Server.HtmlEncode(Fistbranch);
                            values = "localStorage.setItem('" + key + "', '" + value + "');";
                            ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);
                            Response.Redirect("SummaryReport_light.aspx", false);

                        }




                    }
                    else
                    {

                    }



                }

                else if (DtEnduer.Rows.Count > 0)
                {
                    // End-user path, using locals as in ReadUsers.
                    string userid = DtEnduer.Rows[0]["Userid"].ToString();
                    string username = DtEnduer.Rows[0]["UserName"].ToString();
                    string portaltypeid = DtEnduer.Rows[0]["PortalTypeId"].ToString();
                    string cdid = DtEnduer.Rows[0]["cd_id"].ToString();
                    string datapath = DtEnduer.Rows[0]["Datapath"].ToString();
                    string cdbranch_alias = DtEnduer.Rows[0]["cd_BranchAlias"].ToString();

                    // Company id from the branch id in the end-user row.
                    CM_ID = ObjSel.GETcmid(cdid);
                    // First branch via GETBrachAlias8 with local values, since Session is filled
                    // only after this call.
                    Fistbranch = ObjSel.GETBrachAlias8(CM_ID, cdbranch_alias, userid);
                    Session["Fistbranch"] = Fistbranch;
                    Session["Branch_HQ"] = cdbranch_alias;
                    Session["DataPath"] = datapath;
                    Session["UserId"] = userid;
                    Session["Cd_Id"] = cdid;
                    Session["PortalTypeId"] = portaltypeid;

                    string IsMultiBranch = DtEnduer.Rows[0]["IsMultiBranch"].ToString();
                    Session["IsMultiBranch"] = IsMultiBranch;
                    string IsSuperAdmin = DtEnduer.Rows[0]["IssuperAdmin"].ToString();
                    Session["IsSuperAdmin"] = IsSuperAdmin;

                    Session["UserName"] = txtUserName.Text;
                    Session["Password"] = txtPassword.Text;
                    Session["CM_ID"] = CM_ID;

                    // Registered before the active-session check, so a refused login also carries
                    // this script.
                    key = "Initialbranch";
                    value = Server.HtmlEncode(Fistbranch);
                    values = "localStorage.setItem('" + key + "', '" + value + "');";
                    ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);
                    // Get License list_H
                    DtLicense = ObjUserBL.GetLicenseDetails(portaltypeid);

                    // On this path the full license columns are copied into the light fields, and
                    // any missing column throws into the catch.
                    if (DtLicense.Rows.Count > 0)
                    {

                        L_SummarySales_light = DtLicense.Rows[0]["SUMMARYSALES"].ToString();
                        L_ItemSales_light = DtLicense.Rows[0]["ITEMSALE"].ToString();
                        L_TaxAnalysis_light = DtLicense.Rows[0]["TAXANALYSIS"].ToString();




                        // Stored under the non-light keys, so pages reading L_SummarySales see the
                        // value taken from SUMMARYSALES.
                        Session["L_SummarySales"] = L_SummarySales_light;
                        Session["L_ItemSales"] = L_ItemSales_light;
                        Session["L_TaxAnalysis"] = L_TaxAnalysis_light;
                       
                    }




                    // getting current uptdatetime get from usermaster

                    UPTTIME = ObjMain.ExecuteScalar("select UPTTIME  from  portaldb.usermaster where  userid=" + userid + " And Active=1 ");


                    // Minutes since the stored UPTTIME, measured against this request's time
                    // stamp.
                    TimeDiff = ObjMain.ExecuteScalar("SELECT   TIMESTAMPDIFF(MINUTE,T.UPTTIME,'" + Convert.ToDateTime(Curr_Date).ToString("yyyy-MM-dd HH:mm:ss") + "') AS DIF from portaldb.usermaster  AS T  WHERE  T.userid=" + userid + " ");

                    ActiveUserid = ObjMain.ExecuteScalar("SELECT Active from portaldb.usermaster  where userid=" + userid + " ");

                    // A flag that is two or more minutes old is released.
                    if (Convert.ToBoolean(ActiveUserid) && !(Convert.ToInt32(TimeDiff) < 2))
                    {
                        ActiveReverseUPT(userid);
                    }

                    // Re-read so the check below sees any release.
                    ActiveUserid = ObjMain.ExecuteScalar("SELECT Active from portaldb.usermaster  where userid=" + userid + " ");

                    // A recent flag blocks this login.
                    if (Convert.ToBoolean(ActiveUserid))
                    {
                        System.Web.UI.Page page = HttpContext.Current.Handler as System.Web.UI.Page;


                        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert('Either You are not Logout Properly ! Session Exist ! Try After 2 Mins');location.href='Login.aspx'", true);
                    }
                    else if (!Convert.ToBoolean(ActiveUserid))
                    {
                        // Company 2FA flag read with the CM_ID set above.
                        _2fa = Return2FA(Session["CM_ID"].ToString());

                        _googleuser = ReturnGoogleAuthUser(Session["UserId"].ToString());
                        // The end-user no-2FA path does not call ActiveUserUPT.
                        if (_2fa.Equals("0"))
                        {
                            // Sets ActiveValue by the company's IsHQ value before the redirect.
                            UPDATEBRANCH();


                            key = "Initialbranch";
                            value = Server.HtmlEncode(Fistbranch);
                            values = "localStorage.setItem('" + key + "', '" + value + "');";
                            ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);
                            Response.Redirect("SummaryReport_light.aspx", false);
                        }
                        //2fa google auth  goes in this block if he does not select otp(email/sms)

                        else if (_2fa.Equals("1") && _googleuser.Equals("1"))
                        {
                            // Google authentication path for end users; Active is not set here
                            // either.
                            UPDATEBRANCH();

                            Response.Redirect("ShowgoogleAuth.aspx", false);

                        }

                        else
                        {


                            // Company 2FA on and user flag not "1": the user goes straight to the
                            // light report.
                            key = "Initialbranch";
                            value = Server.HtmlEncode(Fistbranch);
                            values = "localStorage.setItem('" + key + "', '" + value + "');";
                            ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", values, true);

                            Response.Redirect("SummaryReport_light.aspx", false);
                        }

                    }

                }

                else
                {
                    // No role lookup matched the credentials.
                    System.Web.UI.Page page = HttpContext.Current.Handler as System.Web.UI.Page;


                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' Either Credential Wrong or Invalid User !! ');location.href='Login.aspx';", true);
                }
            }
            catch (Exception ex)
            {
                // Logs the exception; the user gets the page back with no alert.
                ObjLog.Write(ex);
            }
        } 
        #endregion
        /// <summary>
        /// Marks the user as signed in by setting Active to 1 and stamping UPTTIME with the request
        /// time. That stamp is what other logins measure the two-minute window from. It then runs
        /// the monthly status reset.
        /// </summary>
        public void ActiveUserUPT(string Userid_Active)
        {
            string updtstatus = "1";
            K = ObjMain.ExecuteNonQuery("UPDATE   portaldb.UserMaster set  Active=" + updtstatus + ",UPTTIME='" + Curr_Date + "'  where userid=" + Userid_Active);
            // ResetSatus reads Session["UserId"], so this method must only run after Session is
            // filled.
            ResetSatus();

        }
        /// <summary>
        /// Clears the Active flag and restamps UPTTIME, so a following login finds Active false and
        /// is allowed through.
        /// </summary>
        public void ActiveReverseUPT(string Userid_Active)
        {
            string updtstatus = "0";
            K = ObjMain.ExecuteNonQuery("UPDATE   portaldb.UserMaster set  Active=" + updtstatus + " ,UPTTIME='" + Curr_Date + "'  where userid=" + Userid_Active);
        }
        /// <summary>
        /// Entry point for sign-in: it rejects empty fields, finds the user id with a parameterized
        /// query, and picks the full or light sign-in from the IsLightReport flag.
        /// </summary>
        protected void btnSingnin_Click(object sender, EventArgs e)
        {
        
		// The fields are checked as typed, so whitespace-only input passes this test and becomes
		// empty after trimming below.
		if (txtUserName.Text != "" && txtPassword.Text != "")
            {
			string chkuserID;
			// The using blocks close and dispose the connection and command even if the query
			// throws.
			using (MySql.Data.MySqlClient.MySqlConnection con = new MySql.Data.MySqlClient.MySqlConnection(ConStr))
			using (MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("select userid  from portaldb.usermaster where UserName=@UserName and Password=@Password ", con))
			{
				// Both values are trimmed and passed as parameters, not spliced into the SQL.
				cmd.Parameters.AddWithValue("@UserName", txtUserName.Text.Trim().ToString());
				cmd.Parameters.AddWithValue("@Password", txtPassword.Text.Trim().ToString());
				con.Open();
				// Convert.ToString turns a null or DBNull result into an empty string, so no match
				// yields "".
				chkuserID = Convert.ToString(cmd.ExecuteScalar());
			}
		


                // This query runs before the empty check below, so when no user matched it is
                // built with nothing after userid=.
                string chkExit = ObjMain.ExecuteScalar("select IsLightReport  from portaldb.usermaster where userid=" + chkuserID + " ");



                // An empty id means no user had this name and password.
                if (chkuserID != "")
{
                    // Only the exact text "Y" selects the light sign-in; any other value uses the
                    // full sign-in.
                    if (chkExit.Equals("Y"))
                    {


                        // The light flow redirects to SummaryReport_light.aspx instead of the
                        // dashboard.
                        ReadUsers_Light();



                    }
                    else
                    {
                        // The full flow chooses a default branch and redirects to Dashboard.aspx.
                        ReadUsers();
                    }

                }
                else
                {

                    // The current handler is the page, so the alert script is registered on it.
                    System.Web.UI.Page page2 = HttpContext.Current.Handler as System.Web.UI.Page;
                    // The backslashes are doubled so that the JavaScript string receives \n escape
                    // sequences.
                    ScriptManager.RegisterStartupScript(page2, page2.GetType(), "err_msg", "alert('User Name is Wrong \\nPassword is Wrong\\nInvalid User - Contact Fentevan'); window.location.href='Login.aspx';", true);
                }
            }
            else
            {
                System.Web.UI.Page page = HttpContext.Current.Handler as System.Web.UI.Page;

                // Empty user name or password: the alert is shown and Login.aspx is reloaded.
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' User Name is Wrong \n  Password is  Wrong\n Invalid User - Contact Fentevan ');location.href='Login.aspx';", true);
            }




        }
        
        /// <summary>
        /// Sets MonthlyUPT to 'N' unless MonthlyUPTDT already holds today's date for this user. For
        /// example, if MonthlyUPTDT equals Curr_DateOnly, the query returns that same string and no
        /// update runs. Any other date returns no row, so the update runs.
        /// </summary>
        public void ResetSatus()
        {
            // Checking whether today's update is already recorded; if yes don't update
            ChkUPTDT = ObjMain.ExecuteScalar("Select   DATE_FORMAT(MonthlyUPTDT,'%Y-%m-%d') as MonthlyUPTDT from Portaldb.UserMaster where MonthlyUPTDT='" + Curr_DateOnly + "' And Userid='" + Session["UserId"].ToString() + "' ");

            // The comparison is between text values, both in yyyy-MM-dd form.
            if (ChkUPTDT != Curr_DateOnly)
            {
                // Runs at most once per call, and only when today's date is not yet recorded.
                UPTSatus();
            }
        }
        /// <summary>
        /// Writes MonthlyUPT='N' for the user in Session; it does not change MonthlyUPTDT.
        /// </summary>
        public void UPTSatus()
        {
            string monthlyUPTstatus = "N";
            // The user id comes from Session, so Session["UserId"] must already be set.
            string upSql = "UPDATE Portaldb.Usermaster  set MonthlyUPT='" + monthlyUPTstatus + "'  WHERE Userid=" + Session["UserId"].ToString() + "  ";
            K = ObjMain.ExecuteNonQuery(upSql);
        }
        /// <summary>
        /// Returns the company's Is2FA value as text; callers test it for "0" and "1".
        /// </summary>
        public string Return2FA(string cm_id)
        {
            // The cm_id is inserted into the query as unquoted text, so it must be a plain numeric
            // id.
            string status = ObjMain.ExecuteScalar("SELECT Is2FA from  Portaldb.companymaster where cm_id=" + cm_id + ";");
            return status;
        }
        /// <summary>
        /// Returns the user's Is2FA value as text; only "1" leads to the Google authentication
        /// page.
        /// </summary>
        public string ReturnGoogleAuthUser(string userid)
        {
            string status = ObjMain.ExecuteScalar(" select Is2FA from Portaldb.Usermaster where userid=" + userid + ";");
            return status;
        }

        /// <summary>
        /// Sets the user's ActiveValue from the company's IsHQ flag. "0" writes
        /// Session["Fistbranch"], "1" writes a blank, and any other value writes nothing.
        /// </summary>
        public void UPDATEBRANCH()
        {
            // The as cast yields null when the Session entry is missing or not a string, which
            // sends the user back to Login.aspx.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                // IsHQ is read per call from companymaster, using Session["CM_ID"].
                string sqlcurr_date = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"] + " ;";
                string ishq = Convert.ToString(ObjMain.ExecuteScalar(sqlcurr_date));
                // Own outlet: the first branch stored in Session becomes the active branch.
                if (ishq == "0") // OWN OUTLET
                {
                    Useridvalue = Session["UserId"].ToString();
                    QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + Session["Fistbranch"].ToString() + "' where Userid=" + Useridvalue;

                    S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
                }
                else if (ishq =="1") // Franchise
                {
                    // Franchise: ActiveValue is cleared rather than set to a branch.
                    Useridvalue = Session["UserId"].ToString();
                    QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='' where Userid=" + Useridvalue;

                    S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
                }


            }
            else
            {
                // This overload ends the response after setting the redirect.
                Response.Redirect("Login.aspx");

            }


        }

        /// <summary>
        /// Sets ActiveValue to the given branch alias when IsHQ is "0" or "1"; any other value
        /// writes nothing. Callers pass either the default branch alias or the first accessible
        /// branch alias.
        /// </summary>
        public void UPDATEBRANCH_BY_DEFAULT_BRANCH(string branch)
        {
            // A missing or non-string UserId in Session sends the user back to Login.aspx.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                string sqlcurr_date = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"] + " ;";
                // Both known IsHQ values lead to the same update; the check only blocks other
                // values.
                string ishq = Convert.ToString(ObjMain.ExecuteScalar(sqlcurr_date));
                if (ishq == "0") // OWN OUTLET
                {
                    Useridvalue = Session["UserId"].ToString();
                    // The branch alias is placed inside single quotes in the SQL text.
                    QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + branch + "' where Userid=" + Useridvalue;

                    S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
                }
                else if (ishq == "1") // Franchise
                {
                    Useridvalue = Session["UserId"].ToString();
                    QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + branch + "' where Userid=" + Useridvalue;

                    S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
                }


            }
            else
            {
                // This overload ends the response after setting the redirect.
                Response.Redirect("Login.aspx");

            }


        }

    }
}
