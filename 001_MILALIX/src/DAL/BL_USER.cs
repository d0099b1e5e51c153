/*
 * Reads portal users, companies, branches, page rights and license flags from MySQL and returns
 * them as DataTables or single strings, plus static session checks and identifier quoting for page
 * methods. Almost every query method follows one pattern: build the SQL, run it through MysqlObj
 * (one login query uses ObjCloud), and on an exception write it to ObjLog and usually to Log, then
 * return whatever the result variable holds. Most DataTable methods store their result in the
 * shared DT field, so the table returned by one call is replaced by the next call on the same
 * instance. Branch queries take a per-company database name and join its branches table with
 * portaldb tables.
 */
using System;
using System.Data;
using System.Linq;
using MILALIX;

namespace CLS_BL
{
    /// <summary>
    /// Holds one MySQL helper, one cloud helper and one error logger for each instance, so all
    /// methods called on an instance share them and the DT field.
    /// </summary>
    public class BL_USER
    {
        /// <summary>
        /// Shared result table for most query methods. On failure, most of them leave it untouched
        /// and return the table from the last successful call on this instance, or the empty table
        /// created here.
        /// </summary>
        System.Data.DataTable DT = new System.Data.DataTable();
        /// <summary>
        /// Data helper behind every query except ReadUsersForIsMultiBranch.
        /// </summary>
        CLS_DL.MYSQLDB MysqlObj = new CLS_DL.MYSQLDB();
        /// <summary>
        /// Used only by ReadUsersForIsMultiBranch, which runs the same multi-branch login query as
        /// ReadUsersForMultiBranch.
        /// </summary>
        CLS_DL.MYSQLCLOUD ObjCloud = new CLS_DL.MYSQLCLOUD();
        BL_ErrorLog ObjLog = new BL_ErrorLog();
        /// <summary>
        /// Result of GetMaxCustId. If a later call fails, it keeps the value from the earlier call.
        /// </summary>
        string MaxId = string.Empty;

        // A page method's caller is signed in when its session holds the user name.
        public static bool IsSignedIn()
        {
            // HttpContext.Current is null outside an ASP.NET request and Session can be null for
            // handlers without session state, so both are checked before the key is read.
            System.Web.HttpContext ctx = System.Web.HttpContext.Current;
            return ctx != null && ctx.Session != null && ctx.Session["UserName"] != null;
        }

        // ... and may change the page's data when its page and write rights are not 'N'.
        public static bool CanWrite()
        {
            // Convert.ToString turns a missing session value into an empty string, which is not
            // "N", so an absent right does not block. The comparison is case-sensitive, so only an
            // upper-case "N" denies.
            return IsSignedIn() && Convert.ToString(System.Web.HttpContext.Current.Session["Page_Acess"]) != "N"
                && Convert.ToString(System.Web.HttpContext.Current.Session["Write_Acess"]) != "N";
        }

        // A database name quoted for SQL, its backticks doubled (also for page methods that take the name from the browser).
        public static string QuoteIdent(string name)
        {
            // Wraps the name in backticks and doubles any inner backtick, so a name such as a`b
            // becomes `a``b` and stays a single identifier. Null is treated as an empty name.
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }

        /// <summary>
        /// the below function just for doing training and test the query
        /// </summary>
        public DataTable GetUserList1() //For Testing Only
        {
            try
            {
                
                  // DT is overwritten with the test rows, which replaces any result an earlier
                  // call left in the shared field.
                  DT = MysqlObj.GetData_DT("select  * from testdata ");
              
            }

            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }
        #region Create User


        public DataTable GetPageMasterList()
        {
             try
             {
                
                  // Returns every page definition. GetPageRightsList runs the same table read.
                  DT = MysqlObj.GetData_DT("select  * from portaldb.PageMaster ");
            }
             catch (Exception ex)
             {
                 ObjLog.Write(ex);
                 Log.Error(ex.Message);
             }
             return DT;

         }

        public DataTable GetCompanyList()
        {
            try
            {

                 // The inner join with status 'A' keeps only companies that have at least one
                 // active branch. DISTINCT collapses a company with several active branches to one
                 // row.
                 DT = MysqlObj.GetData_DT("SELECT distinct CM.Cm_id ,CM.cm_name FROM portaldb.companymaster as CM inner join portaldb.companydetails as CD ON CM.cm_id=CD.cm_id where CD.status='A'");
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;

        }


        public DataTable GetBranchList(string Cm_Id)
        {
            try
            {

                // The second SELECT lists every branch of the company whatever its status, and
                // UNION drops duplicate (id, name) rows. So inactive branches also appear, each
                // once. The same @Cm_Id parameter feeds both halves.
                DT = MysqlObj.NewGetData_DT("SELECT distinct CD.cd_id as cd_id, CD.cd_Branchname FROM portaldb.companymaster as CM inner join portaldb.companydetails as CD ON CM.cm_id=CD.cm_id where CD.status ='A' AND CM.cm_id=@Cm_Id UNION SELECT cd_id ,cd_BranchName from portaldb.companydetails where cm_id=@Cm_Id;", new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@Cm_Id", Cm_Id) });
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;

        }

        public DataTable GetBranchInfo(string cd_Id)
        {
            try
            {
                
          
                 // Inner joins through invoice details, invoice master and portal type mean a
                 // branch without an invoice row gives no rows, and a branch with several invoices
                 // gives one row per invoice. cd_Id is appended to the SQL text unquoted, so it is
                 // expected to be a numeric id.
                 DT = MysqlObj.GetData_DT("select  C.cm_id AS cm_id,D.cd_id AS cd_id,j.im_id,I.id_id as id_id ,C.cm_name AS cm_name,D.cd_branchname as cd_branchname,j.im_invoiceno as InvoiceNO,j.im_invoicedate as InvoiceDt ,D.status AS Status ,D.cd_regdate AS RegDt,D.cd_expdate AS ExpDt,P.Portaltype AS Portaltype,P.Portaltypeid as Portaltypeid,I.id_conyear as Yrs,I.id_conmonth as Mons,I.id_condays as Days,D.cd_hq as cd_hq,D.cd_branchAlias as cd_branchAlias, D.cd_branchid as cd_branchid     from portaldb.companymaster AS C inner  JOIN portaldb.companydetails as D ON C.cm_id=D.cm_id inner join  portaldb.invoicedetails as I  ON D.cd_id=i.cd_id inner join portaldb.invoicemaster as j on I.im_id=j.im_id    INNER JOIN portaldb.PORTALTYPEHEADER AS P ON I.portaltypeid =p.portaltypeid   where D.status='A' and D.cd_id=" + cd_Id + " ;");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;

        }

        public DataTable GetBranchInfoOnHQ(string cd_Id)
        {
            try
            {


                // Same company and branch columns as GetBranchInfo but without the invoice joins,
                // and it matches status 'P' instead of 'A'. A branch is found by only one of the
                // two methods.
                DT = MysqlObj.GetData_DT("select  C.cm_id AS cm_id,D.cd_id AS cd_id,C.cm_name AS cm_name,D.cd_branchname as cd_branchname,D.status AS Status ,D.cd_regdate AS RegDt,D.cd_expdate AS ExpDt,D.cd_hq as cd_hq,D.cd_branchAlias as cd_branchAlias, D.cd_branchid as cd_branchid     from portaldb.companymaster AS C inner  JOIN portaldb.companydetails as D ON C.cm_id=D.cm_id  where D.status='P' and D.cd_id=" + cd_Id + " ;");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;

        }

        public string GetMaxCustId()
        {

                try
                {
                    // The highest UserId stored, returned as the string from ExecuteScalar.
                    MaxId = MysqlObj.ExecuteScalar("SELECT MAX(UserId) FROM portaldb.usermaster;");


                }
                catch (Exception ex)
                {
                    ObjLog.Write(ex);
                    Log.Error(ex.Message);
                }


                return MaxId;



         }

        public DataTable GetPageRightsList()
         {
             try
             {
                
                  // Same rows as GetPageMasterList. The trailing semicolon is the only difference
                  // in the query.
                  DT = MysqlObj.GetData_DT("select * from portaldb.pagemaster ;");
             }
             catch (Exception ex)
             {
                 ObjLog.Write(ex);
                 Log.Error(ex.Message);
             }
             return DT;
         }


        public DataTable GetUserList()
             {
                 try
                 {
                       // Every column of every user, including the stored password column.
                       DT = MysqlObj.GetData_DT("select * from portaldb.UserMaster ;");

                }
                 catch (Exception ex)
                 {
                     ObjLog.Write(ex);
                     Log.Error(ex.Message);
                 }
                 return DT;
             }

         public DataTable GetUserRightsDataByUserId(string UserId)
        {
                try
                {
                    // The user id is escaped with MySqlHelper.EscapeString and placed inside
                    // single quotes. The result has one row per page right the user holds, joined
                    // to the page name and the user's branch alias.
                    DT = MysqlObj.GetData_DT(" select  " +
                       " P.Pd_id as Pd_id " +
                       " ,P.Pid as Pid, PM.PageName as PageName " +
                       ",P.Acess_Status AS Acess_Status" +
                       ",P.Read_Access AS Read_Access" +
                       ", P.Write_Access AS Write_Access" +
                       ", P.IDwld_Access AS IDwld_Access" +
                       "  ,U.Userid AS Userid, U.cd_BranchAlias AS BranchAlias from " +
                       "  portaldb.pagedetails as P inner join  portaldb.usermaster AS U " +
                       " on P.UserId=U.UserId " +
                       "inner join portaldb.pagemaster PM ON P.Pid=PM.Pid " +
                       " where   U.UserId='" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(UserId) + "';");

                }

                catch (Exception ex)
                {
                    ObjLog.Write(ex);
                    Log.Error(ex.Message);
                    // Unlike the other catch blocks, this one resets DT to an empty table, so a
                    // failed call never returns an earlier call's rows.
                    DT = new System.Data.DataTable();
                }
                return DT;
            }


        public DataTable GetUserRightsDataByBranchID(string UserId, string BranchId)
        {
            try
            {
                // Same columns as GetUserRightsDataByUserId plus the branch of each right, limited
                // to one branch. UserId and BranchId are appended without quotes, so numeric ids
                // are expected.
                DT = MysqlObj.GetData_DT(" select  " +
                   " P.Pd_id as Pd_id " +
                   " ,P.Pid as Pid,P.BranchId as BranchId, PM.PageName as PageName " +
                   ",P.Acess_Status AS Acess_Status" +
                   ",P.Read_Access AS Read_Access" +
                   ", P.Write_Access AS Write_Access" +
                   ", P.IDwld_Access AS IDwld_Access" +
                   "  ,U.Userid AS Userid from " +
                   "  portaldb.pagedetails as P inner join  portaldb.usermaster AS U " +
                   " on P.UserId=U.UserId " +
                   "inner join portaldb.pagemaster PM ON P.Pid=PM.Pid " +
                   " where   U.UserId=" + UserId + " and BranchId=" + BranchId + ";");

            }

            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }



        public DataTable GetSubCompDetailByUserId(string Hq_Txt, string userid)
        {
            try
            {

                // Hq_Txt names the company database whose branches table is joined. It goes
                // through QuoteIdent, while the user id is bound as a parameter. One row is
                // returned for each sub-company entry of the user whose branch exists in that
                // database.
                DT = MysqlObj.NewGetData_DT("select B.BranchId  AS BranchId ,B.BranchName as Branches,S.UserId as UserId ,S.sb_Id, S.cm_id, S.cd_Branchid,S.Multi_Access from " + QuoteIdent(Hq_Txt) + ".branches as B  inner join  portaldb.subcompmaster as S on B.BranchID=S.cd_Branchid where  userid=@userid;", new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@userid", userid) });

            }

            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }


        public DataTable GetSubCompDetailByUserIdndBranchid(string Hq_Txt, string userid, string BranchId)
        {
            try
            {

                // The branch-limited form of GetSubCompDetailByUserId. Here the database name and
                // both ids are joined into the text as given, so the ids are expected to be
                // numeric and the name a plain database name.
                DT = MysqlObj.GetData_DT("select B.BranchId  AS BranchId ,B.BranchName as Branches,S.UserId as UserId ,S.sb_Id, S.cm_id, S.cd_Branchid,S.Multi_Access from " + Hq_Txt + ".branches as B  inner join  portaldb.subcompmaster as S on B.BranchID=S.cd_Branchid where  userid=" + userid + " and BranchId=" + BranchId + ";");

            }

            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }


        #endregion

        #region PortalLogin

        public DataTable ReadUsersForIsMultiBranch(string UserName, string Password)
        {
            // Matches the name and password exactly as stored, and only active users flagged
            // multi-branch. A user flagged both multi-branch and super admin also matches
            // ReadUsersForIsSuperAdmin.
            string Strsql = "select Userid,UserName,Password,PortalTypeId,cd_id,Datapath,cd_BranchAlias,IsMultiBranch,IssuperAdmin"
                            + " from portaldb.usermaster"
                            + " where UserName=@UserName and Password=@Password AND IsMultiBranch=1 AND Status='A'";

            try
            {
                MySql.Data.MySqlClient.MySqlParameter[] Sqlpar = new MySql.Data.MySqlClient.MySqlParameter[2] {
                                        new MySql.Data.MySqlClient.MySqlParameter("@UserName",UserName),
                                        new MySql.Data.MySqlClient.MySqlParameter("@Password",Password)
                                        };

                // This query goes to the cloud helper. ReadUsersForMultiBranch sends the same
                // filter to MysqlObj.
                DT = ObjCloud.NewGetData_DT(Strsql, Sqlpar);

                
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }


        public DataTable ReadUsersForMultiBranch(string UserName, string Password)
        {
            try
            {
                // Same filter as ReadUsersForIsMultiBranch, but run against the MysqlObj database.
                string Strsql = " select Userid,UserName,Password,PortalTypeId,cd_id," +
                                "Datapath,cd_BranchAlias,IsMultiBranch,IssuperAdmin" +
                                " from portaldb.usermaster where UserName=@UserName" +
                                " and Password=@Password AND IsMultiBranch=1 and Status='A' ";

                MySql.Data.MySqlClient.MySqlParameter[] Sqlpar = new MySql.Data.MySqlClient.MySqlParameter[2] {
                                        new MySql.Data.MySqlClient.MySqlParameter("@UserName",UserName),
                                        new MySql.Data.MySqlClient.MySqlParameter("@Password",Password)
                                        };

                DT = MysqlObj.NewGetData_DT(Strsql, Sqlpar);
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;


        }
        public DataTable ReadUsers4Enduser(string UserName, string Password)
        {
            // A local table instead of DT, so this method returns either its own rows or a new
            // empty table, never a result left by another call.
            DataTable DSO = new DataTable();
            try
            {
                // Plain end users only: both IsMultiBranch and IssuperAdmin must be 0. A user with
                // either flag set is found by one of the other login queries instead.
                string Strsql = "select Userid,UserName,Password,PortalTypeId,cd_id,Datapath,cd_BranchAlias,IsMultiBranch,IssuperAdmin"
                                 + " from portaldb.usermaster"
                                 + " where UserName = @UserName and Password = @Password  AND IsMultiBranch = 0 and IssuperAdmin = 0 and Status = 'A'";

                MySql.Data.MySqlClient.MySqlParameter[] Sqlpar = new MySql.Data.MySqlClient.MySqlParameter[2] {
                                        new MySql.Data.MySqlClient.MySqlParameter("@UserName", UserName),
                                        new MySql.Data.MySqlClient.MySqlParameter("@Password", Password)
                                         };
                DSO = MysqlObj.NewGetData_DT(Strsql, Sqlpar);
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DSO;


        }

        public DataTable ReadUsersForIsSuperAdmin(string UserName, string Password)
        {
            try
            {

                // Active super admins, regardless of their multi-branch flag.
                string Strsql = "select Userid,UserName,Password,PortalTypeId,cd_id,Datapath,cd_BranchAlias,IsMultiBranch,IssuperAdmin"
                                    + " from portaldb.usermaster"
                                    + " where UserName=@UserName and Password=@Password AND IssuperAdmin=1  and Status='A'"
                                    ;

                MySql.Data.MySqlClient.MySqlParameter[] Sqlpar = new MySql.Data.MySqlClient.MySqlParameter[2] {
                                        new MySql.Data.MySqlClient.MySqlParameter("@UserName",UserName),
                                        new MySql.Data.MySqlClient.MySqlParameter("@Password",Password)
                                        };

                DT = MysqlObj.NewGetData_DT(Strsql, Sqlpar);

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }


            return DT;
        }


        public DataTable GetBranchListForBranchUser(string UserId, string Branch_HQ)
        {
            try
            {

                // Only sub-company rows with Multi_Access exactly "Y". The login queries below
                // accept any value other than "N"; in SQL, a NULL Multi_Access fails both tests.
                DT = MysqlObj.GetData_DT("SELECT * FROM portaldb.subcompmaster AS S inner join " + Branch_HQ + ".branches as H  on S.cd_Branchid=H.BranchID   where userid=" + UserId + " AND Multi_Access='Y';");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }
        public DataTable GetBranchHQval(string Branch_HQ)
        {
            try
            {
                // Reads branch 1 of the given company database, whatever that branch is named.
                DT = MysqlObj.GetData_DT("  select * from  " + Branch_HQ + ".branches  where Branchid=1;");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }

        public DataTable GetBranchUserList()
        {
            try
            {
                // GROUP BY on the single column yields one row per distinct branch alias among
                // users.
                DT = MysqlObj.GetData_DT("select cd_branchAlias from portaldb.usermaster group by cd_branchAlias;");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }
        public DataTable GetBranchFullDetail(string cd_BranchAlias)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlParameter[] Sqlpar = new MySql.Data.MySqlClient.MySqlParameter[1] {
                                        new MySql.Data.MySqlClient.MySqlParameter("@cd_BranchAlias", cd_BranchAlias)
                                        };

                // Every user sharing the alias, with the alias bound as a parameter.
                DT = MysqlObj.NewGetData_DT("select  *  from portaldb.usermaster where cd_branchAlias=@cd_BranchAlias ", Sqlpar);


            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }
        public DataTable GetBranchFullDetailAll()
        {
            try
            {
                DT = MysqlObj.GetData_DT("select  *  from portaldb.usermaster ");
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }

        public DataTable GetBranchOnLoginValues(string BranchHQ, string UserId)
        {
            try
            {

                // The user's branches in the company database whose Multi_Access is not "N",
                // ordered by branch id, with the branch's own datapath returned as Datapath.
                DT = MysqlObj.GetData_DT("SELECT  Branchid ,branchfullname,BranchName,b.datapath as Datapath FROM " + BranchHQ + ".branches  as b inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid  where S.userid=" + UserId + " and Multi_Access<>'N' order by b.Branchid  ");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);

            }
            return DT;
        }

        public DataTable GetBranchOnLoginValues8(string BranchHQ, string UserId, string Cm_id)
        {
            try
            {

                // Adds the portaldb.Companydetails join, so a branch must also be an active branch
                // of company Cm_id. A branch listed for several companies could otherwise appear
                // more than once.
                DT = MysqlObj.GetData_DT("SELECT  Branchid ,branchfullname,BranchName,b.datapath as Datapath FROM " + BranchHQ + ".branches     as b inner join  portaldb.Companydetails as C on C.cd_branchid=b.Branchid   inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid  where S.userid=" + UserId + " and Multi_Access<>'N' and c.cm_id=" + Cm_id + " AND C.Status='A' order by b.Branchid ; ");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);

            }
            return DT;
        }

        public DataTable GetUserListViaCm_id(string Cm_id)
        {
            try
            {
                // Cm_id is appended unquoted, so a numeric company id is expected.
                DT = MysqlObj.GetData_DT("select * from portaldb.UserMaster where cm_id=" + Cm_id + "  ;");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                Log.Error(ex.Message);
            }
            return DT;
        }

        public DataTable GetBranchOnLoginPortalid(string BranchName)
        {
            try
            {
                // The same BranchName value is used both as the database name (through QuoteIdent)
                // and as the bound branchname value. This catch block writes only to ObjLog, as do
                // the catch blocks of the methods that follow.
                DT = MysqlObj.NewGetData_DT("SELECT * FROM " + QuoteIdent(BranchName) + ".branches  where branchname=@BranchName", new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@BranchName", BranchName) });
            }

            catch (Exception ex)
            {
                ObjLog.Write(ex);
               
            }
            return DT;
        }

        public DataTable GetBranchOnSuperAdmin(string BranchHQ,string UserId)
        {
            try
            {

                // Same branches as GetBranchOnLoginValues, without ordering and with the
                // lower-case datapath column name.
                DT = MysqlObj.GetData_DT("SELECT b. Branchid ,b.BranchName,b.branchfullname,b.datapath FROM " + BranchHQ + ".branches  as b inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid     where S.userid=" + UserId + " and Multi_Access<>'N' ");
               
            }

            catch (Exception ex)
            {
                ObjLog.Write(ex);
               
            }
            return DT;
        }

        public DataTable GetBranchOnSuperAdmin8(string BranchHQ, string UserId,string cm_Id)
        {
            try
            {

                // Limits the user's branches to active branches of company cm_Id. The row order is
                // left to the database.
                DT = MysqlObj.GetData_DT("SELECT b. Branchid ,b.BranchName,b.branchfullname,b.datapath FROM " + BranchHQ + ".branches    as b"+
                    "    inner join  portaldb.Companydetails as C on C.cd_branchid=b.Branchid " +
                    "    inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid     where S.userid=" + UserId + " and c.Cm_id=" + cm_Id + " and Multi_Access<>'N' and c.status='A' ;");

            }

            catch (Exception ex)
            {
                ObjLog.Write(ex);

            }
            return DT;
        }

        public DataTable GetBranchOnSuperAdmin8_Light(string BranchHQ, string UserId, string cm_Id)
        {
            try
            {

                // Same as GetBranchOnSuperAdmin8, but only branches whose company detail has
                // IsLightReport set to "Y", and ordered by branch id.
                DT = MysqlObj.GetData_DT("SELECT b. Branchid ,b.BranchName,b.branchfullname,b.datapath FROM " + BranchHQ + ".branches    as b"
                                        + " inner join  portaldb.Companydetails as C on C.cd_branchid = b.Branchid "
                                        + " inner join portaldb.subcompmaster as S  on b.Branchid = S.cd_Branchid"
                                        + "  where S.userid =" + UserId + " and c.Cm_id =" + cm_Id + " and S.Multi_Access<>'N' and c.status = 'A' "
                                        + "  AND C.IsLightReport = 'Y' order by b.branchid  ; ");

            }

            catch (Exception ex)
            {
                ObjLog.Write(ex);

            }
            return DT;
        }

        
        public DataTable GetBranchIDList(string BranchHQ, string UserId, string cm_Id)
        {
            try
            {

                // Only the distinct branch ids, ordered, for the user's active branches of the
                // company whose Multi_Access is not "N".
                DT = MysqlObj.GetData_DT(" SELECT distinct b.Branchid  FROM " + BranchHQ + ".branches  as b inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid inner join portaldb.companydetails as c on b.branchid=c.cd_Branchid    where S.userid=" + UserId + " and c.cm_id=" + cm_Id + " and Multi_Access<>'N' and c.Status='A' order by b.Branchid; ");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);

            }
            return DT;
        }

        public DataTable GetBranchOnSuperAdminWithHQ(string BranchHQ ,string UserID)
        {
            try
            {
                 // Every branch in the company database, with no user or company filter.
                 DT = MysqlObj.GetData_DT("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + BranchHQ + ".branches ");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }
            return DT;
        }


        public DataTable GetBranchOnSuperAdminWithHQ8(string BranchHQ, string cm_id)
        {
            try
            {

                // Branches of company cm_id whose company detail status is "P" or "A", so pending
                // branches are included here, unlike the "A"-only queries above.
                DT = MysqlObj.GetData_DT("SELECT   Branchid ,BranchName,branchfullname,datapath FROM " + BranchHQ + ".branches as b"+
                    "  inner join  portaldb.Companydetails as C on C.cd_branchid=b.Branchid" +
                    "  where c.cm_id="+cm_id+" and c.status in ('P','A') ;");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }
            return DT;
        }

        public DataTable GetLicenseDetails(string PortalTypeId)
        {
            try
            {

                // The portal type's user limit and its per-feature columns from the child table.
                // Each row of PORTALTYPECHILD for that type gives one row. PortalTypeId is
                // appended unquoted.
                DT = MysqlObj.GetData_DT("SELECT PT.PORTALTYPE,PT.MAX_UserCnt AS UserCnt,PC.RETAILDASHBOARD,PC.SUMMARYSALES,PC.ITEMSALE,PC.TAXANALYSIS,PC.TOPSALE, PC.MONTHLYSALE,PC.HOURLYSALE,PC.GROUPSALE ,PC.USERCREATION,PC.USERRIGHTS,PC.STOCK,PC.INVENTORY, PC.CONDIMENTREPORT,PC.UPDATEBRANCH,PC.STOCKMOVEMENT, PC.JOURNALREPORT,PC.RAPOREPORT,PC.RETAILPAYMENT,PC.DETAILSTOCKREPORT,PC.STOCKCOLLECTOR,PC.CUSTOMERMASTER ,PC.MEMBERHISTORY,"  +
                 " PC.POINTSHISTORY ,PC.INVENTORYPROMOTIONS ,"+
                 "  PC.ONLINEKDS,PC.CONDIMENT,PC.CONDIMENTGROUP,PC.MODIFIER, PC.CATEGORYCUSTOMIZE,PC.LANDINGCUSTOMIZE,PC.OUTLETCLOSURE, PC.TAKEAWAYSETTING, PC.SPECIALDISCOUNT,"+
                    "    PC.PRICECAPTIONSETTING,PC.IORDERLAPRODUCTTIMING,PC.LAYOUTSETTING,PC.UPSELLINGSETTING, PC.CONSUMERBEHAVIOURANALYSIS,PC.REORDERREPORT,PC.TIMEINOUTREPORT,PC.PROMOCODE," +
                    "  PC.CRMCUSTOMERMASTER,PC.CRMMEMBERSHIPCAMPAIGN, PC.OPERATINGHOURS, PC.TIMEDURATIONREPORT,PC.INVENTORYPACKAGE,PC.CAMPAIGNADJUSTMENT,PC.CAMPAIGNREPORT," +
                  "   PC.MENUGROUPCREATION,PC.ZEROINTEGRATION,PC.SUPPLIERWISECOSTANDCOLLECTIONREPORT,PC.INTERACTIVEDASHBOARD, PC.ZOHO,PC.ONETIMEPROMOCODE,PC.INVENTORYBATCHADJUST," +
                "  PC.PDPACONTEND, PC.BANNERTIMESCHEDULE, PC.MOBILEINVENTORYBATCHADJUST, PC.PRICESWITCH,PC.SALES, PC.STKMOVEMENT , PC.SALESINVOICE, PC.SALESINVOICELIST,PC.KIOSKLANDINGPAGE," +
                    "  PC.KIOSKBANNER,PC.WEBSTOCKPRESET,PC.QUICKBOOK ,PC.SUMMARYREPORT_LIGHT,PC.TAXANALYSIS_LIGHT,PC.PRODUCTSALE_LIGHT " +
                    " FROM portaldb.PORTALTYPEHEADER AS PT INNER JOIN portaldb.PORTALTYPECHILD AS PC ON PT.PORTALTYPEID=PC.PORTALTYPEID  where PC.PORTALTYPEID=" + PortalTypeId + ";");
            }

            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }

            return DT;
        }
        public DataTable GetPageRightsDetailsPid(string UserID, string Pid)
        {
            try
            {

               // All branch rows of one page's rights for a user. GetPageRightsDetailsPIDNew
               // narrows this to one branch.
               DT = MysqlObj.GetData_DT("select Pm.pid , Pm.PageName,PD.Branchid ,Acess_status,PD.Read_Access,PD.Write_Access,PD.IDwld_Access  from portaldb.pagemaster as PM inner join portaldb.pagedetails as PD ON PM.Pid =PD.Pid where  PD.Userid="+UserID+" and pd.Pid="+Pid+";");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }
            return DT;
        }
		
		public DataTable GetPageRightsDetailsPIDNew(string UserID, string Pid,string Branchid)
        {
            try
            {
				
               // The unqualified Branchid resolves to the pagedetails column here, since
               // pagemaster is not shown with one. All three values are appended without quotes.
               DT = MysqlObj.GetData_DT("select Pm.pid , Pm.PageName,PD.Branchid ,Acess_status,PD.Read_Access,PD.Write_Access,PD.IDwld_Access  from portaldb.pagemaster as PM inner join portaldb.pagedetails as PD ON PM.Pid =PD.Pid where  PD.Userid="+UserID+" and pd.Pid="+Pid+" and Branchid="+Branchid);


            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }
            return DT;
        }
        public string GetBranchIDbyName(string BranchAlias , string BranchName)
        {
            string StrGetPortalId = string.Empty;

            try
            {
                // The alias is quoted as a database name and the branch name is escaped inside
                // single quotes. The id comes back as a string, and it stays empty if the query
                // throws.
                StrGetPortalId = MysqlObj.ExecuteScalar("Select branchid from "+ QuoteIdent(BranchAlias) + ".Branches where Branchname = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(BranchName) + "'");
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }
          

            return StrGetPortalId;

        }

        public string GetBranchRealValue(string BranchHQ, string Userid, string BranchFullNameName)
        {
            string StrGetPortalId = string.Empty;

            try
            {
                // Maps a branch full name to its short BranchName for one user. The user id goes
                // inside quotes as given, and the full name is escaped.
                StrGetPortalId = MysqlObj.ExecuteScalar("SELECT  BranchName FROM "+ BranchHQ + ".branches  as b inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid   where S.userid='"+Userid+"' and Branchfullname='"+ MySql.Data.MySqlClient.MySqlHelper.EscapeString(BranchFullNameName)+"';");
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }


            return StrGetPortalId;

        }

        public string GetBranchFullNameByBranchName(string BranchHQ,string BranchName)
        {
            string StrGetPortalId = string.Empty;

            try
            {
                // The reverse of GetBranchRealValue, not limited to a user. The branch name goes
                // inside the quotes as given.
                StrGetPortalId = MysqlObj.ExecuteScalar("SELECT BranchFullName FROM "+ BranchHQ + ".branches where BranchName ='"+ BranchName + "' ;");
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }


            return StrGetPortalId;

        }

        public string GetHQBranch(string BranchHQ ,string Userid, string BranchFullNameName)
        {
            string StrGetPortalId = string.Empty;

            try
            {
                // The same lookup as GetBranchRealValue, except that the full name is placed
                // inside the quotes without escaping.
                StrGetPortalId = MysqlObj.ExecuteScalar("SELECT  BranchName FROM " + BranchHQ + ".branches  as b inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid   where S.userid='" + Userid + "' and Branchfullname='" + BranchFullNameName + "';");
                                  
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }


            return StrGetPortalId;

        }

        public string GetBranchCurr_BranchVal(string BanchHQ, string Userid, string BranchName)
        {
            string StrGetPortalId = string.Empty;

            try
            {
                // Maps a short branch name back to its full name for one user, escaping the branch
                // name.
                StrGetPortalId = MysqlObj.ExecuteScalar("SELECT  BranchFullName FROM " + BanchHQ + ".branches  as b inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid   where S.userid='" + Userid + "' and Branchname='" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(BranchName) + "';");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }


            return StrGetPortalId;

        }

        internal DataTable GetAllInventoryList(string BranchHQ)
        {
               
            try

            {
                // Name and id of every inventory item in the given company database.
                DT = MysqlObj.GetData_DT("SELECT  InventoryName ,InventoryId FROM "+BranchHQ+".inventory;");

            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);

            }
            return DT;
        }


        internal DataTable GetCategoryList(string BranchName)
        {
            try
            {
                // Name and id of every inventory category. The parameter is used as a database
                // name here.
                DT = MysqlObj.GetData_DT("SELECT  CategoryName ,CategoryId FROM " + BranchName + ".inventorycategories;");
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }
            return DT;

        }

        public int GetCDR_Period(string BranchName)
        {
            string strcdr = string.Empty;
            try
            {
                // The retention period as a string. It stays empty if the query throws.
                strcdr = MysqlObj.ExecuteScalar("SELECT customer_data_retention_period from " + BranchName + ".icrmsetting");
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }
            // An empty result gives 0, and "30" gives 30. Text that is not a whole number makes
            // int.Parse throw outside the try, so that exception reaches the caller.
            return string.IsNullOrEmpty(strcdr) ? 0 : int.Parse(strcdr);
        }

        #endregion
    }

}
