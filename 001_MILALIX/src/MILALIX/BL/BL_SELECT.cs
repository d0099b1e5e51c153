/*
 * Reads data for a multi-company retail back office from MySQL and returns it as strings or
 * DataTables, plus a few AES string helpers. Each query method builds SELECT text and runs it on
 * one of three connection objects: MysqlObj, objMain or CloudSqlObj. Filter values pass through
 * EscapeValue, while schema and table names from the caller go straight into the SQL text. Nearly
 * every method catches its own exception, logs it and returns a preset default instead of
 * throwing, so callers must check for empty strings or tables. Calls on one instance share the Dt,
 * DT and TotSales fields, and some methods return those fields after a failure. Several methods
 * derive a next id, either as max+1 in SQL or by parsing the last stored number and adding one.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CLS_DL;

namespace CLS_BL
{
    /// <summary>
    /// Holds three database connection objects, shared result fields and one IV array, so one
    /// instance serves many lookups in turn. A call can return state left behind by an earlier
    /// call.
    /// </summary>
    public class BL_SELECT
    {
        /// <summary>
        /// Most catch blocks pass the full exception to this logger and also send its message to
        /// MILALIX.Log. A few methods write only to MILALIX.Log and skip this logger.
        /// </summary>
        BL_ErrorLog ObjLog = new BL_ErrorLog();
        /// <summary>
        /// Only GetCondimentGroup uses this table. It is separate from Dt despite the similar name,
        /// so results in one never show up in the other.
        /// </summary>
        DataTable DT = new DataTable();
        /// <summary>
        /// The main MYSQLDB object. It serves the portaldb company lookups and many per-schema
        /// scalar reads.
        /// </summary>
        MYSQLDB MysqlObj = new MYSQLDB();
        /// <summary>
        /// A second MYSQLDB instance. Only GetCommonListNew and GetCommonListAll use it, and
        /// NewGetData_DT is the one parameterised call in the class.
        /// </summary>
        MYSQLDB objMain = new MYSQLDB();
        /// <summary>
        /// MYSQLCLOUD connection object. It serves the inventory, transfer, stock check, dashboard
        /// and iCRM queries.
        /// </summary>
        MYSQLCLOUD CloudSqlObj = new MYSQLCLOUD();
        /// <summary>
        /// Shared result table. Methods that assign to it without a local variable return whatever
        /// it last held when their own query throws. Before any successful assignment that is the
        /// empty table created here.
        /// </summary>
        DataTable Dt = new DataTable();
        /// <summary>
        /// Used only by Retail_TotalSales. After a failure that method returns this field's
        /// previous value, which is empty on the first call.
        /// </summary>
        string TotSales = string.Empty;
        /// <summary>
        /// Every encrypt and decrypt call uses this 16-byte array as the IV. Text encrypted here
        /// can only be decrypted with the same IV contents and key.
        /// </summary>
        public readonly byte[] IV = new byte[16];

        /// <summary>
        /// Escapes a value for use inside a single-quoted MySQL literal. The callers always supply
        /// the surrounding quotes themselves.
        /// </summary>
        private static string EscapeValue(string value)
        {
            // A null value stays null. Concatenating null into the query yields an empty literal,
            // so a null id becomes a filter such as cm_id=''.
            return value == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        //Company Name
        public string GetCmp_Namee(string Cm_id)
        {
            // The preset empty string is returned when the query throws. On success the result is
            // the company name from portaldb.companymaster.
            string Uname = string.Empty;
            try
            {
                // Matches exactly on cm_id. The query is the same as the ones in GetComp_Name and
                // Get_CompanyName.
                Uname = MysqlObj.ExecuteScalar("select cm_name    from portaldb.companymaster where cm_id='" + EscapeValue(Cm_id) + "' ");
            }
            catch (Exception eX)
            {
                // The exception is logged and swallowed here, so the caller only sees the empty
                // default.
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }
        //Get Company List
        public DataTable GetAllCmp_Namee()
        {
            try
            {
                // Returns every column and row of companymaster with no filter, stored in the
                // shared Dt field.
                Dt = MysqlObj.GetData_DT("select *  from    portaldb.companymaster  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        //Notification list
        public DataTable GetNotificationList()
        {
            try
            {
                // Only notifications whose Status is 'A' are returned.
                Dt = MysqlObj.GetData_DT("select * from portaldb.NotificationMaster  where Status='A' ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable GetAllCmp_List()
        {
            try
            {
                // Returns just cm_no and cm_name for all companies, which keeps the table small,
                // for example when filling a list.
                Dt = MysqlObj.GetData_DT("select cm_no,cm_name  from    portaldb.companymaster");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public string GetComp_Name(string cm_idd)
        {
            string Uname = string.Empty;
            try
            {
                // Same lookup as GetCmp_Namee, so the two return the same name for the same id.
                Uname = MysqlObj.ExecuteScalar("select cm_name    from portaldb.companymaster where cm_id='" + EscapeValue(cm_idd) + "' ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }



        public string Get_Cd_BranchCnt(string Cm_Id)
        {
            // Holds the count as text. It stays an empty string only if the call throws.
            string Uname = string.Empty;
            try
            {
                // COUNT(*) always produces one row, so a company with no branch rows gives a count
                // of 0, not a missing result.
                Uname = MysqlObj.ExecuteScalar("Select count(*) from  portaldb.companydetails   where cm_id ='" + EscapeValue(Cm_Id) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }

        public string ChkAliasName(string cm_alias)
        {
            string Uname = string.Empty;
            try
            {
                // Returns the alias itself when it already exists, so callers can treat a
                // non-empty result as "alias taken".
                Uname = MysqlObj.ExecuteScalar("select cm_alias    from portaldb.companymaster where cm_alias='" + EscapeValue(cm_alias) + "' ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }
        public string Get_HQNAME(string cm_ID)
        {
            string Uname = string.Empty;
            try
            {
                // Picks the branch row flagged cd_hq=1 for the company. If several rows carry the
                // flag, which one comes back depends on the scalar read.
                Uname = MysqlObj.ExecuteScalar("Select cd_branchAlias  from portaldb.companydetails where  cd_hq=1 and  cm_id ='" + EscapeValue(cm_ID) + "' ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }

        public string Get_EmaildAddr(string cm_ID)
        {
            string Uname = string.Empty;
            try
            {
                // Reads the email column of the company row. The result is empty when the query
                // fails.
                Uname = MysqlObj.ExecuteScalar("select cm_email from portaldb.companymaster where cm_id ='" + EscapeValue(cm_ID) + "' ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }


        public string Get_CompanyName(string cm_ID)
        {
            string Uname = string.Empty;
            try
            {
                // Identical query to GetCmp_Namee and GetComp_Name, on the same MysqlObj
                // connection.
                Uname = MysqlObj.ExecuteScalar("Select cm_name from portaldb.companymaster where cm_id ='"+ EscapeValue(cm_ID)  + "' ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }

        //Next branch id on the HQ
        public string Get_BranchIdOnHQ(string HQ_DbName)
        {
            // Gets the next branch id for the schema passed in.
            string ID = string.Empty;
            try
            {
                // Adds one before taking the maximum, so branch ids 1, 2 and 5 give 6. An empty
                // branches table gives SQL NULL, and this method has no fallback for that case.
                ID = MysqlObj.ExecuteScalar("Select max((branchid)+1) as Maxid from " + HQ_DbName + ".branches");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ID;
        }

        public string Get_IISAppName(string cm_id,string Branchid)
        {
            string Uname = string.Empty;
            try
            {
                // Both company id and branch id must match. The result is the IISAppName stored
                // for that company branch.
                Uname = MysqlObj.ExecuteScalar("select IISAppName from Portaldb.companydetails  where cm_id='"+ EscapeValue(cm_id)  + "' and cd_branchid='" + EscapeValue(Branchid) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }

        //RETAIL
        //Methods for Payment  Details
        public DataTable Retail_PaymentDetails(string BranchAliasNam, string D1, string D2)
        {
            // The schema name is concatenated into both table references, so it must be a plain
            // schema identifier.
            try
            {
                // Joins transactions to their payment rows and groups by PaymentType. Rows on both
                // D1 and D2 count, because BETWEEN includes its ends. For example, two CASH
                // payments of 10 and 5.5 give CASH, 2, 15.5. IFNULL turns a missing sum into 0.
                Dt = MysqlObj.GetData_DT("Select PaymentType,count(Paymenttype) as count,ifnull(sum(paymentamount),0) as amount From " + BranchAliasNam + ".trans t    join " + BranchAliasNam + ".transpayment tp on t.transid = tp.transid where tp.businessdate between '" + EscapeValue(D1) + "' and '" + EscapeValue(D2) + "' group by PaymentType");

            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public string Retail_TotalSales(string BranchAliasNam, string D1, string D2)
        {
            // Returns the TotSales field, not a local variable, so a failed query hands back the
            // total from the previous call on this instance.
            try
            {
                // Same join and date range as Retail_PaymentDetails, but with one overall sum and
                // no IFNULL. A range with no payments therefore gives SQL NULL, not 0.
                TotSales = MysqlObj.ExecuteScalar("Select sum(TP.PaymentAmount) as salesamount From " + BranchAliasNam + ".trans t join " + BranchAliasNam + ".transpayment tp on t.transid = tp.transid where tp.businessdate between '" + EscapeValue(D1) + "' and '" + EscapeValue(D2) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return TotSales;
        }
        public DataTable DtList()
        {
            try
            {
                // Same query as GetAllCmp_Namee, also written into the shared Dt field.
                Dt = MysqlObj.GetData_DT("Select  * from portaldb.companymaster ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        //Get default Branch
        public string GETBrachAlias(string cmid)
        {
            string Uname = string.Empty;
            try
            {
                // Always looks up the company's branch row with cd_branchid 2, whatever branches
                // the company has.
                Uname = MysqlObj.ExecuteScalar("select cd_branchalias from portaldb.companydetails  where  cm_id='" + EscapeValue(cmid) + "'  and cd_branchid=2;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }

        public string GETBrachAlias8(string cmid,string HQ,string Userid)
        {
            string Uname = string.Empty;
            try
            {
                // Joins the given schema's branches table to portaldb company and user-access
                // rows. It keeps branches where the user's Multi_Access is not 'N' and the company
                // detail row is active. It returns the BranchName with the lowest Branchid.
                Uname = MysqlObj.ExecuteScalar("SELECT  BranchName FROM " + HQ + ".branches  as b inner join  portaldb.Companydetails as C on C.cd_branchid=b.Branchid   inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid  where S.userid='" + EscapeValue(Userid) + "' and Multi_Access<>'N' and c.cm_id='" + EscapeValue(cmid) + "' AND C.Status='A' order by b.Branchid  limit 1  ;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }
        public string GETcmid(string cdid)
        {
            string Uname = string.Empty;
            try
            {
                // Reverse lookup from a companydetails id (cd_id) to its owning company id.
                Uname = MysqlObj.ExecuteScalar("select cm_id from portaldb.companydetails where cd_id='" + EscapeValue(cdid) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Uname;
        }
        public DataTable Inv_CategoryList(string BranchAlias)
        {
            try
            {
                // Sorts by CategoryID first, so Description only orders rows that share an id.
                Dt = CloudSqlObj.GetData_DT("select CategoryID,Description from " + BranchAlias + ".inventorycategories order by CategoryID ,Description ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable paymenttypes(string db)
        {
            try
            {
                // GROUP BY here returns each payment type that appears in the schema's
                // transpayment table once.
                Dt = CloudSqlObj.GetData_DT("select paymenttype from "+db+".transpayment group by paymenttype");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable Inv_Units(string BranchAlias)
        {
            try
            {
                // Returns unit rows ordered by UnitID.
                Dt = CloudSqlObj.GetData_DT("select UnitID,Unit from " + BranchAlias + ".inventoryunits order by Unitid;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public string Get_Inv_CategoryID(string BranchAlias, string CategoryName)
        {
            string Cat_ID = string.Empty;
            try
            {
                // Matches the category name exactly. A name shared by two rows gives whichever row
                // the scalar read takes.
                Cat_ID = CloudSqlObj.ExecuteScalar("select CategoryID from " + BranchAlias + ".inventorycategories where CategoryName='" + EscapeValue(CategoryName) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Cat_ID;
        }
        public string GetInvenID(string BranchAlias, string Inventorynam)
        {
            string InvenID = string.Empty;
            try
            {
                // Matches inventoryname exactly. The result is empty when nothing matches or the
                // query fails.
                InvenID = CloudSqlObj.ExecuteScalar("select InventoryID from " + BranchAlias + ".inventory where inventoryname='" + EscapeValue(Inventorynam) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return InvenID;
        }
        //Get Max seq
        public string GetMax_RunningNo(string BranchAlias)
        {
            string MaxNo = string.Empty;
            try
            {
                // Computes the next running number for the 'Inventory' module: a stored maximum of
                // 41 gives 42. With no matching row the result is SQL NULL, and unlike
                // GetMax_CatID there is no "1" fallback.
                MaxNo = CloudSqlObj.ExecuteScalar("SELECT (max(RunningNo)+1) as RunningNo FROM " + BranchAlias + ".runningnumber  where ModuleName='Inventory'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }

        public string GetMax_RunningNoInvPackage(string BranchAlias)
        {
            string MaxNo = string.Empty;
            try
            {
                // Same as GetMax_RunningNo but for the 'InventoryPackage' module row, also without
                // a fallback.
                MaxNo = CloudSqlObj.ExecuteScalar("SELECT (max(RunningNo)+1) as RunningNo FROM " + BranchAlias + ".runningnumber  where ModuleName='InventoryPackage'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }
        public string GetMax_CatID(string BranchAlias)
        {
            string MaxNo = string.Empty;
            try
            {
                // max(CategoryID)+1: ids 3 and 7 give 8.
                MaxNo = CloudSqlObj.ExecuteScalar("SELECT (max(CategoryID)+1) as CatID FROM " + BranchAlias + ".inventorycategories");
                // An empty result, as from an empty table whose maximum is NULL, becomes "1" so
                // the first category gets id 1.
                if (MaxNo == "")
                {
                    MaxNo = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }
        public string GetMax_GrpID1(string BranchAlias)
        {
            string MaxNo = string.Empty;
            try
            {
                // Next id for group1, computed as max+1 with the same "1" fallback as the category
                // id.
                MaxNo = CloudSqlObj.ExecuteScalar("SELECT (max(GroupID)+1) as GroupID FROM " + BranchAlias + ".group1");
                if (MaxNo == "")
                {
                    MaxNo = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }

        public string GetMax_CommonGroupid(string BranchAlias, string GroupName)
        {
            string MaxNo = string.Empty;
            try
            {
                // GroupName is used as the table name, so this one method covers group1 to group5
                // and any other table that has a GroupID column.
                MaxNo = CloudSqlObj.ExecuteScalar("SELECT (max(GroupID)+1) as GroupID FROM " + BranchAlias + "." + GroupName);
                // Same empty-to-"1" rule as the fixed GetMax_GrpID methods.
                if (MaxNo == "")
                {
                    MaxNo = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }

        public string GetMax_GrpID2(string BranchAlias)
        {
            string MaxNo = string.Empty;
            try
            {
                // Next GroupID for group2 (max+1, "1" when empty).
                MaxNo = CloudSqlObj.ExecuteScalar("SELECT (max(GroupID)+1) as GroupID FROM " + BranchAlias + ".group2 ");
                if (MaxNo == "")
                {
                    MaxNo = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }
        public string GetMax_GrpID3(string BranchAlias)
        {
            string MaxNo = string.Empty;
            try
            {
                // Next GroupID for group3 (max+1, "1" when empty).
                MaxNo = CloudSqlObj.ExecuteScalar("SELECT (max(GroupID)+1) as GroupID FROM " + BranchAlias + ".group3");
                if (MaxNo == "")
                {
                    MaxNo = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }
        public string GetMax_GrpID4(string BranchAlias)
        {
            string MaxNo = string.Empty;
            try
            {
                // Next GroupID for group4 (max+1, "1" when empty).
                MaxNo = CloudSqlObj.ExecuteScalar("SELECT (max(GroupID)+1) as GroupID FROM " + BranchAlias + ".group4");
                if (MaxNo == "")
                {
                    MaxNo = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }
        public string GetMax_GrpID5(string BranchAlias)
        {
            string MaxNo = string.Empty;
            try
            {
                // Next GroupID for group5 (max+1, "1" when empty).
                MaxNo = CloudSqlObj.ExecuteScalar("SELECT (max(GroupID)+1) as GroupID FROM " + BranchAlias + ".group5");
                if (MaxNo == "")
                {
                    MaxNo = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }
        public string GetMax_InvAdjID(string BranchAlias)
        {
            string MaxNo = string.Empty;
            try
            {
                // Adds one before the maximum, so InvAdjID values 10 and 12 give 13. An empty
                // InvAdjMaster falls back to "1" below.
                MaxNo = CloudSqlObj.ExecuteScalar("Select Max((InvAdjID )+ 1) as MaxInvAdjID from " + BranchAlias + ".InvAdjMaster;");
                if (MaxNo == "")
                {
                    MaxNo = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            
            return MaxNo;
            
        }
        public string Get_HQ(string cmid)
        {
            // Despite the variable name, this holds the HQ branch alias, not a category id.
            string Cat_ID = string.Empty;
            try
            {
                // Same cd_hq=1 filter as Get_HQNAME, but it runs on CloudSqlObj instead of
                // MysqlObj.
                Cat_ID = CloudSqlObj.ExecuteScalar("SELECT cd_branchalias FROM portaldb.companydetails  where cm_id='"+ EscapeValue(cmid) + "' and cd_hq=1 ;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Cat_ID;
        }

        public string GetBranchFullName(string BanchHQ, string BranchName)
        {
            string Cat_ID = string.Empty;
            try
            {
                // Looks up by short branchname inside the given schema's branches table and
                // returns the full name.
                Cat_ID = MysqlObj.ExecuteScalar("select Branchfullname from " + BanchHQ + ".branches where branchname='" + EscapeValue(BranchName)+ "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Cat_ID;
        }
        public DataTable Inv_Grp1List(string BranchAlias)
        {
            try
            {
                // Each InvGrpNList method aliases GroupName as GroupName1 to GroupName5, so the
                // lists carry different column names.
                Dt = CloudSqlObj.GetData_DT("SELECT Groupid, GroupName as GroupName1 FROM " + BranchAlias + ".group1;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable Inv_Grp2List(string BranchAlias)
        {
            try
            {
                // Group2 list, with GroupName aliased as GroupName2.
                Dt = CloudSqlObj.GetData_DT("SELECT Groupid,GroupName as GroupName2 FROM " + BranchAlias + ".group2;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable Inv_Grp3List(string BranchAlias)
        {
            try
            {
                // Group3 list, with GroupName aliased as GroupName3.
                Dt = CloudSqlObj.GetData_DT("SELECT Groupid, GroupName as GroupName3 FROM " + BranchAlias + ".group3;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable Inv_Grp4List(string BranchAlias)
        {
            try
            {
                // Group4 list, with GroupName aliased as GroupName4.
                Dt = CloudSqlObj.GetData_DT("SELECT Groupid,GroupName as GroupName4 FROM " + BranchAlias + ".group4;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable Inv_Grp5List(string BranchAlias)
        {
            try
            {
                // Group5 list, with GroupName aliased as GroupName5.
                Dt = CloudSqlObj.GetData_DT("SELECT Groupid, GroupName as GroupName5 FROM " + BranchAlias + ".group5;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable GetDashboard(string BranchHQ, string Userid)
        {
            try
            {
                // Lists dashboard counts for branches the user may access, where Multi_Access is
                // not 'N'. Branchid 1 is always excluded. UPDATEDTIME is formatted as dd-mm-yyyy
                // hh:mm:ss text, so callers get a string, not a date value.
                Dt = CloudSqlObj.GetData_DT("select Branchid,BranchNames,DailySales,MonthlySale,DATE_format(UPDATEDTIME,'%d-%m-%Y %H:%i:%s')  AS UPDATEDTIME    from " + BranchHQ + ".dashboardcount  as b inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid   where S.userid='" + EscapeValue(Userid) + "' and Multi_Access<>'N' and b.branchid<>1 ;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable GetDashboard8(string BranchHQ, string Userid,string Cm_id)
        {
            try
            {
              // Like GetDashboard, but the extra join to companydetails limits rows to active
              // branches of the given company. This matters when a user has access rows under
              // several companies.
              Dt = CloudSqlObj.GetData_DT("select Branchid,BranchNames,DailySales,MonthlySale,DATE_format(UPDATEDTIME,'%d-%m-%Y %H:%i:%s')  AS UPDATEDTIME    from " + BranchHQ + ".dashboardcount  as b   inner join portaldb.companydetails AS C on b.Branchid=C.cd_Branchid    inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid     where S.userid='" + EscapeValue(Userid) + "' and Multi_Access<>'N' And C.status='A'   and c.cm_id= '"+ EscapeValue(Cm_id)  + "'  and b.branchid<>1");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public string GetBranchIDbyName(string BranchAlias, string BranchName)
        {
            string ID = string.Empty;
            try
            {
                // Matches on Branchfullname, not BranchName. Get_BranchId_By_BranchName does the
                // short-name lookup.
                ID = CloudSqlObj.ExecuteScalar("Select branchid from " + BranchAlias + ".Branches where Branchfullname = '" + EscapeValue(BranchName) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ID;
        }
        public string GetTransferIDbyTransferNo(string BranchAlias, string TransferNo)
        {
            string ID = string.Empty;
            try
            {
                // Returns the TransferID for a given transfer number, or an empty string when none
                // is found.
                ID = CloudSqlObj.ExecuteScalar("Select TransferID from " + BranchAlias + ".transferstock where transferNo = '" + EscapeValue(TransferNo) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ID;
        }
        public string GenerateTransferID(string BranchAlias)
        {
            // Remains empty if the query throws, in which case the method returns "1".
            string ID = string.Empty;
            int TID = 0;
            try
            {
                // Takes the highest transferid by sorting descending with LIMIT 1, then adds one
                // in C#.
                ID = CloudSqlObj.ExecuteScalar("Select transferid from " + BranchAlias + ".transferstock order by transferid desc limit 1");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            // The conversion sits outside the try, so a non-numeric id throws to the caller
            // instead of being logged. An id of 41 yields "42".
            if (ID != "")
            {
                TID = Convert.ToInt32(ID) + 1;
                return TID.ToString();
            }
            else
            {
                return "1";
            }
        }
        public string GenerateConfirmNo(string BranchAlias)
        {
            string ID = string.Empty;
            int TID = 0;
            try
            {
                // Reads the ConfirmNo of the newest confirmed transfer (confirmflag = 1).
                ID = CloudSqlObj.ExecuteScalar("Select ConfirmNo from " + BranchAlias + ".transferstock where confirmflag = 1 order by transferid desc limit 1");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            // The stored number must contain a '-' with digits after it. A value without a '-'
            // makes cNo[1] throw to the caller, because this code is outside the try.
            if (ID != "")
            {
                // For example, a ConfirmNo ending "-0000041" splits so that cNo[1] is "0000041".
                // That parses to 41 and becomes 42 below.
                string[] cNo = ID.Split('-');
                TID = Convert.ToInt32(cNo[1]) + 1;
                // The result is zero-padded to seven digits, such as "0000042", and carries no
                // prefix. Any prefix has to be added by the caller.
                return String.Format("{0:D7}", TID);
            }
            else
            {
                return "0000001";
            }
        }
        public string GetFromBranch(string sBranchAlias, string iTransferID)
        {
            string Name = string.Empty;
            try
            {
                // Joins the transfer to branches on FromBranchID and returns the source branch's
                // BranchName.
                Name = CloudSqlObj.ExecuteScalar("Select B.BranchName From " + sBranchAlias + ".transferstock A " +
                                              " join " + sBranchAlias + ".Branches B on A.FromBranchID=B.BranchID " +
                                              " where TransferID = '" + EscapeValue(iTransferID) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Name;
        }
        public string GetToBranch(string sBranchAlias, string iTransferID)
        {
            string Name = string.Empty;
            try
            {
                // Same as GetFromBranch but joins on ToBranchID, which gives the destination
                // branch.
                Name = CloudSqlObj.ExecuteScalar("Select B.BranchName From " + sBranchAlias + ".transferstock A " +
                                              " join " + sBranchAlias + ".Branches B on A.ToBranchID=B.BranchID " +
                                              " where TransferID = '" + EscapeValue(iTransferID) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Name;
        }
        public string CheckItem(string sBranchAlias, string sBarcode)
        {
            string Name = string.Empty;
            try
            {
                // Checks for the barcode in the temporary transfer detail table. Only the first
                // column of the matching row is read back.
                Name = CloudSqlObj.ExecuteScalar("Select *from " + sBranchAlias + ".tmptransferstockdetail where barcode = '" + EscapeValue(sBarcode) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            // Gives "True" or "False" as text. A matching row whose first column is empty or null
            // also gives "False", as does a failed query.
            if (Name != "")
            {
                return "True";
            }
            else
            {
                return "False";
            }
        }
        public string GetReceiveIDbyTransferNo(string BranchAlias, string sTransferNo)
        {
            string R_ID = string.Empty;
            try
            {
                // Finds the receive record by transfer number. The result is empty when the stock
                // has not been received.
                R_ID = CloudSqlObj.ExecuteScalar("Select ReceiveID from " + BranchAlias + ".receivestock where TransferNo = '" + EscapeValue(sTransferNo) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return R_ID;
        }


        public DataTable ReadCategoryByNo(string BranchAlias, string CategoryNum)
        {
            try
            {
                // Despite the parameter name, the filter compares against CategoryID, not
                // CategoryNumber.
                Dt = CloudSqlObj.GetData_DT("SELECT CategoryID, CategoryNumber ,CategoryName , Description, Active,Updated,BranchUpdated,Flag1,Flag2,FireIndex  FROM  " + BranchAlias + ". inventorycategories  where  CategoryID='" + EscapeValue(CategoryNum) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable GetCategoryList(string BranchAlias)
        {
            try
            {
                // Same columns as ReadCategoryByNo, for every category in the schema.
                Dt = CloudSqlObj.GetData_DT("SELECT CategoryID, CategoryNumber,CategoryName , Description, Active,Updated,BranchUpdated,Flag1,Flag2,FireIndex  FROM  " + BranchAlias + ". inventorycategories");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public string GetLastTransferNo(string BranchAlias)
        {
            string TransferNo = string.Empty;
            try
            {
                // Returns the highest stored transfer number as is, without incrementing it.
                TransferNo = CloudSqlObj.ExecuteScalar("Select max(transferno) as transferno from " + BranchAlias + ".transferstock limit 1");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return TransferNo;
        }
        public string GenerateReturnID(string BranchAlias)
        {
            string ID = string.Empty;
            int TID = 0;
            try
            {
                // Same pattern as GenerateTransferID, applied to returnstock.ReturnID.
                ID = CloudSqlObj.ExecuteScalar("Select ReturnID from " + BranchAlias + ".returnstock order by ReturnID desc limit 1");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            // The conversion is outside the try, so a non-numeric ReturnID propagates. A ReturnID
            // of 9 gives "10", and an empty table gives "1".
            if (ID != "")
            {
                TID = Convert.ToInt32(ID) + 1;
                return TID.ToString();
            }
            else
            {
                return "1";
            }
        }
        public DataTable GetInvInfo(string BranchAlias, string Barcode)
        {
            // This local variable shadows the shared Dt field, so a failed query returns a fresh
            // empty table, not stale data.
            DataTable Dt = new DataTable();
            try
            {
                // Prices are rounded to two decimals in SQL, so 12.345 reaches the caller as
                // 12.35. Matching is by exact barcode.
                Dt = CloudSqlObj.GetData_DT("SELECT InventoryID,BarCode,InventoryName,Description,CategoryID,Class,Unit,Round(Price,2) as Price,Round(Price2,2) as Price2,Round(Price3,2) as Price3,Round(Price4,2) as Price4,DateCreated,Group1,Group2,Group3,Group4,Group5,NoPriceShift,Active,Updated,Notes,BranchUpdated,StockCode,Flag1,Flag2,ReorderLevel,MaxiumLevel,SafetyLevel,TakeAwayFlag,OutofStock,showitem,Promo,webpricecaptionid,TAId,productrelationmain,productrelationnotinclude ,WebstockCount FROM  " + BranchAlias + ". inventory  where  Barcode='" + EscapeValue(Barcode) + "'  ");
                
            }
            catch (Exception eX)
            {
                // This method logs only the message to MILALIX.Log and does not call ObjLog.
                MILALIX.Log.Error(eX.Message);
                
            }
            
            return Dt;
            
                       
        }

        public DataTable GetCustMasterDetails(string BranchAlias, string CustID)
        {
            DataTable Dt = new DataTable();
            try
            {
                // The dates come back as 'yyyy/mm/dd' text, with the time part dropped by the
                // format string.
                Dt = CloudSqlObj.GetData_DT("SELECT CustomerID,CustomerNumber,ID, CustomerName,DATE_FORMAT(OpenDate, '%Y/%m/%d')  as OpenDate, DATE_FORMAT(LastDate, '%Y/%m/%d')  as LastDate ,DATE_FORMAT(Birthday, '%Y/%m/%d')  as Birthday,DATE_FORMAT(ExpiryDate, '%Y/%m/%d') as ExpiryDate ,Mobile,EmailAddress    FROM  " + BranchAlias + ". customers  where  CustomerID='" + EscapeValue(CustID) + "'  ");
            }
            catch (Exception EX)
            {
                MILALIX.Log.Error(EX.Message);
            }
            return Dt;
        }

        public DataTable CheckBarcode(string BranchAlias, string Barcode)
        {
            DataTable Dt = new DataTable();
            try
            {
                // Only the Barcode column is selected, so callers test the row count to see
                // whether the barcode already exists.
                Dt = CloudSqlObj.GetData_DT("SELECT Barcode  FROM  " + BranchAlias + ". inventory  where  Barcode='" + EscapeValue(Barcode) + "'  ");

            }
            catch (Exception EX)
            {
                MILALIX.Log.Error(EX.Message);
            }
            return Dt;
        }

        public DataTable CheckUnitCost(string BranchAlias, string InvID)
        {
            DataTable Dt = new DataTable();
            try
            {
                // Returns the average-cost rows for one inventory id. The table is empty when no
                // cost has been recorded.
                Dt = CloudSqlObj.GetData_DT("SELECT UnitCost  FROM  " + BranchAlias + ". inventorycostaverage  where  InventoryID='" + EscapeValue(InvID) + "'  ");

            }
            catch (Exception EX)
            {
                MILALIX.Log.Error(EX.Message);
            }
            return Dt;
        }

        public string GetBranchDBNamebyFullName(string sHQ, string sBranchName)
        {
            string DBName = string.Empty;
            try
            {
                // Converts a branch full name into its short BranchName. Other methods use that
                // short name as a schema name.
                DBName = MysqlObj.ExecuteScalar("SELECT  BranchName FROM " + sHQ + ".branches where BranchFullName = '" + EscapeValue(sBranchName) + "'");
            }
            catch (Exception EX)
            {
                MILALIX.Log.Error(EX.Message);
            }
            return DBName;         
        }
        public string GetBranchFullNameByDB(string sBranchName)
        {
            string DBName = string.Empty;
            try
            {
                // The same value is used as the schema name and as the BranchName filter, so this
                // only works when a branch's schema is named after the branch.
                DBName = MysqlObj.ExecuteScalar("SELECT  BranchFullName FROM " + sBranchName + ".branches where BranchName = '" + EscapeValue(sBranchName) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return DBName;
        }
        public string CheckedTransferNoifExist(string sBranchName, string sTransferNumber)
        {
            string Existed = string.Empty;
            try
            {
                // Any matching row makes the result non-empty, which callers use as an existence
                // test. The value is that row's first column, not a flag.
                Existed= MysqlObj.ExecuteScalar("Select *From " + sBranchName + ".transferstock where transferNo = '" + EscapeValue(sTransferNumber) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Existed;
        }

        //MASTER - Tax
        //Grid Load 
        public DataTable ReadTaxMasterValue(string BranchAlias)
        {
            DataTable Dt = new DataTable();
            try
            {
                // {0} is filled with the schema name. This query has no filter, so every tax row
                // is returned.
                String Taxout = "SELECT   TaxID,TaxName, Tax, AddOn,TaxOnTax,Updated,BranchUpdated   FROM {0}.Tax   ";
                string FinalSqlTaxqry = string.Format(Taxout, BranchAlias);
                Dt = CloudSqlObj.GetData_DT(FinalSqlTaxqry);

            }
            catch (Exception EX)
            {
                ObjLog.Write(EX);
                MILALIX.Log.Error(EX.Message);
            }

            return Dt;
        }

        public DataTable TaxData_Load(string BranchAlias, string Taxid)
        {
            DataTable Dt = new DataTable();
            try
            {
                String Taxout = "SELECT  TaxName  FROM  {0}.Tax  where Taxid='{1}' ;";

                // Only Taxid is escaped. It lands inside the quotes around {1}.
                string FinalSqlTaxqry = string.Format(Taxout, BranchAlias,EscapeValue(Taxid));
                Dt = CloudSqlObj.GetData_DT(FinalSqlTaxqry);

            }
            catch (Exception EX)
            {
                ObjLog.Write(EX);
                MILALIX.Log.Error(EX.Message);
            }

            return Dt;
        }

        public DataTable GetCommonList(string BranchAlias,string GroupName)
        {
            DataTable Dt = new DataTable();

            try
            {                
                // Both placeholders are identifiers: {0} is the schema and {1} the table, as in
                // GetCommonListAll.
                String Taxout = "SELECT  GroupID,GroupName,Description   FROM  {0}.{1} ; ";
                string FinalSqlTaxqry = string.Format(Taxout, BranchAlias, GroupName);
                Dt = CloudSqlObj.GetData_DT(FinalSqlTaxqry);

            }
            catch (Exception EX)
            {
                ObjLog.Write(EX);
                MILALIX.Log.Error(EX.Message);
            }

            return Dt;
        }

        public DataTable GetCommonListNew(string BranchAlias, string GroupName, string GroupNameSearchText)
        {
            DataTable Dt = new DataTable();

            try
            {
                // The search text is bound as @GroupSearch, and CONCAT wraps it in '%' so any
                // GroupName containing it matches. For example, "ea" matches "Bread".
                String Taxout = "SELECT  GroupID,GroupName,Description   FROM  {0}.{1} where GroupName like CONCAT('%',@GroupSearch,'%') ";
                string FinalSqlTaxqry = string.Format(Taxout, BranchAlias, GroupName);
                // The text is trimmed before binding. A null search text throws here and is caught
                // below, giving an empty table.
                MySql.Data.MySqlClient.MySqlParameter[] MsqlParameter = { new MySql.Data.MySqlClient.MySqlParameter("@GroupSearch", GroupNameSearchText.ToString().Trim()) };
                Dt = objMain.NewGetData_DT(FinalSqlTaxqry, MsqlParameter);
            }
            catch (Exception EX)
            {
                ObjLog.Write(EX);
                MILALIX.Log.Error(EX.Message);
            }

            return Dt;
        }

        public DataTable GetCommonListAll(string BranchAlias, string GroupName)
        {
            DataTable Dt = new DataTable();

            try
            {
                // Same query as GetCommonList, but it runs on objMain instead of CloudSqlObj.
                String Taxout = "SELECT  GroupID,GroupName,Description   FROM  {0}.{1} ; ";
                string FinalSqlTaxqry = string.Format(Taxout, BranchAlias, GroupName);
                Dt = objMain.GetData_DT(FinalSqlTaxqry);
            }
            catch (Exception EX)
            {
                ObjLog.Write(EX);
                MILALIX.Log.Error(EX.Message);
            }

            return Dt;
        }
        public DataTable GetGroup1List(string BranchAlias)
        {
            DataTable Dt = new DataTable();
            try
            {
                // Unlike Inv_Grp1List, this keeps the plain GroupName column and adds Description.
                Dt = CloudSqlObj.GetData_DT("SELECT  GroupID,GroupName,Description   FROM  " + BranchAlias + ".group1");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }


        public DataTable GetGroup2List(string BranchAlias)
        {
            DataTable Dt = new DataTable();
            try
            {
                Dt = CloudSqlObj.GetData_DT("SELECT  GroupID,GroupName,Description   FROM  " + BranchAlias + ".group2");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }


        public DataTable GetGroup3List(string BranchAlias)
        {
            DataTable Dt = new DataTable();
            try
            {
                Dt = CloudSqlObj.GetData_DT("SELECT  GroupID,GroupName,Description   FROM  " + BranchAlias + ".group3");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable ReadGrouPCommonByID(string BranchAlias, string GroupName, string Groupid)
        {
            try
            {
                // GroupName supplies the table name, so this covers any group table with GroupID,
                // GroupName and Description columns.
                Dt = CloudSqlObj.GetData_DT("SELECT GroupID,GroupName, Description FROM  " + BranchAlias + ". " + GroupName + "  where  GroupID='" + EscapeValue(Groupid) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }


        public DataTable ReadPromoByID(string BranchAlias, string MixMatchID)
        {
            try
            {
                // Reads one mix-and-match promotion. It has five quantity/discount pairs,
                // Quantity1/DiscValue1 through Quantity5/DiscValue5.
                Dt = CloudSqlObj.GetData_DT(" SELECT Name,TimeType, FromTime ,ToTime, PriceType ,PriceType, Mixed ,OddDisc ,QuantityShiftType, Quantity1, DiscValue1 ,   Quantity2, DiscValue2, Quantity3, DiscValue3 ,Quantity4 ,DiscValue4 ,Quantity5 ,DiscValue5 ,Description ,Active ,NoDiscQty   FROM  " + BranchAlias + ".inventorypromix  where  MixMatchID='" + EscapeValue(MixMatchID) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable ReadGroup1ByID(string BranchAlias, string Groupid)
        {
            try
            {
                // Single group1 row by GroupID, written into the shared Dt field.
                Dt = CloudSqlObj.GetData_DT("SELECT GroupID,GroupName, Description FROM  " + BranchAlias + ". group1  where  GroupID='" + EscapeValue(Groupid) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable ReadGroup2ByID(string BranchAlias, string Groupid)
        {
            try
            {
                // Single group2 row by GroupID.
                Dt = CloudSqlObj.GetData_DT("SELECT GroupID,GroupName, Description FROM  " + BranchAlias + ". group2  where  GroupID='" + EscapeValue(Groupid) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable ReadGroup3ByID(string BranchAlias, string Groupid)
        {
            try
            {
                // Single group3 row by GroupID.
                Dt = CloudSqlObj.GetData_DT("SELECT GroupID,GroupName, Description FROM  " + BranchAlias + ". group3  where  GroupID='" + EscapeValue(Groupid) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable GetGroup4List(string BranchAlias)
        {
            DataTable Dt = new DataTable();
            try
            {
                // This list and GetGroup5List log only to MILALIX.Log, not to ObjLog.
                Dt = CloudSqlObj.GetData_DT("SELECT  GroupID,GroupName,Description   FROM  " + BranchAlias + ".group4");
            }
            catch (Exception eX)
            {
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable GetGroup5List(string BranchAlias)
        {
            DataTable Dt = new DataTable();
            try
            {
                // Group5 list, using a local table so a failure returns an empty table.
                Dt = CloudSqlObj.GetData_DT("SELECT  GroupID,GroupName,Description   FROM  " + BranchAlias + ".group5");
            }
            catch (Exception eX)
            {
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable ReadGroup4ByID(string BranchAlias, string Groupid)
        {
            DataTable Dt = new DataTable();
            try
            {
                // Uses a local table, unlike ReadGroup1ByID to ReadGroup3ByID, so failures do not
                // return shared stale data.
                Dt = CloudSqlObj.GetData_DT("SELECT GroupID,GroupName, Description FROM  " + BranchAlias + ". group4  where  GroupID='" + EscapeValue(Groupid) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable ReadGroup5ByID(string BranchAlias, string Groupid)
        {
            DataTable Dt = new DataTable();
            try
            {
                // Single group5 row by GroupID, using a local table.
                Dt = CloudSqlObj.GetData_DT("SELECT GroupID,GroupName, Description FROM  " + BranchAlias + ". group5  where  GroupID='" + EscapeValue(Groupid) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        /// <summary>
        /// Get the first branch of the user based on HQ DB 
        /// </summary>
        /// <param name="HQDB"></param>
        /// <param name="Userid"></param>
        /// <returns></returns>
        public string GetFirstBranch7(string HQDB, string Userid)
        {
            // Stays empty if the user has no accessible branch or the query throws.
            string branchname = string.Empty;
            try
            {
                // No company filter here. Rows are sorted by BranchName, so the alphabetically
                // first accessible branch is the one read back.
                branchname = CloudSqlObj.ExecuteScalar("SELECT b.BranchName FROM " + HQDB + ".branches  as b inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid     where S.userid='" + EscapeValue(Userid) + "' and Multi_Access<>'N' ORDER BY b.BranchName asc;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return branchname;
        }
        public string GetDefault_Brachid(string cm_id)
        {
            string branchname = string.Empty;
            try
            {
                // Returns the company's stored DefaultBranch value as text.
                branchname = CloudSqlObj.ExecuteScalar("select DefaultBranch from portaldb.companymaster  where cm_id='" + EscapeValue(cm_id) + "' ;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return branchname;
        }
        public string GetFirstBranch8(string HQDB, string Userid,string cm_id)
        {
            string branchname = string.Empty;
            try
            {
                // Selects BranchName and branchid, ordered by branchid. The result is read as a
                // scalar string, the same as the other scalar lookups in this class.
                branchname = CloudSqlObj.ExecuteScalar("SELECT b.BranchName,b.branchid FROM " + HQDB + ".branches  as b inner join  portaldb.Companydetails as C on C.cd_branchid=b.Branchid  inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid     where S.userid='" + EscapeValue(Userid) + "' and C.cm_id='"+ EscapeValue(cm_id) + "' and Multi_Access<>'N' AND c.status='A'   ORDER BY b.Branchid asc;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return branchname;
        }

        public string GetFirstBranch(string HQDB)
        {
            string branchname = string.Empty;
            try
            {
                // Always returns the branch with branchid 2 in the given schema.
                branchname = CloudSqlObj.ExecuteScalar("Select Branchname from " + HQDB + ".branches where branchid = 2;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return branchname;
        }
        public string GetFirstBranch_Light(string HQDB)
        {
            string branchname = string.Empty;
            try
            {
                // Takes the lowest-id branch whose companydetails row has IslightReport 'Y'. There
                // is no company filter in the join.
                branchname = CloudSqlObj.ExecuteScalar("Select Branchname from " + HQDB + ".branches AS B INNER join  portaldb.companydetails as C  ON B.branchid=C.cd_branchid where   C.IslightReport='Y'  order by  B.branchid  Limit 1 ;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return branchname;
        }
        public string GetBranch_Branchname_Light(string HQDB,string branchname)
        {
            string lightBranchName = string.Empty;
            try
            {
                // Matches the companydetails branch name and also needs IslightReport 'Y'.
                // Otherwise the result is empty.
                lightBranchName = CloudSqlObj.ExecuteScalar("Select Branchname from " + HQDB + ".branches AS B INNER join  portaldb.companydetails as C  ON B.branchid=C.cd_branchid where   C.IslightReport='Y'  and C.cd_branchname='"+ EscapeValue(branchname) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return lightBranchName;
        }
        /// <summary>
        /// Get the  HQ Name based on HQ DB 
        /// </summary>
        /// <param name="HQDB"></param>
        /// <returns></returns>
        public string GetHQ(string HQDB)
        {
            string branchname = string.Empty;
            try
            {
                // Returns the branch with branchid 1. The dashboard queries above exclude that
                // same id.
                branchname = CloudSqlObj.ExecuteScalar("Select Branchname from " + HQDB + ".branches where branchid = 1;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return branchname;
        }

        public string GetBranchPrefix(string HQDB,string sBranchFullName)
        {
            string PreFix = string.Empty;
            try
            {
                // Looks up BranchPrefix by full branch name within the given schema's branches
                // table.
                PreFix = CloudSqlObj.ExecuteScalar("Select BranchPrefix from " + HQDB + ".branches where branchfullname = '"+ EscapeValue(sBranchFullName) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return PreFix;
        }

        public string GetMaxSTCID(string sBranchName)
        {
            string stcid = string.Empty;
            try
            {
                // stockcheckid values 4 and 6 give 7. An empty stockcheckmaster falls back to "1"
                // on the next line.
                stcid = MysqlObj.ExecuteScalar("select max((stockcheckid)+1) as MAXID  FROM " + sBranchName + ".stockcheckmaster ;");
                if (stcid == "")
                {
                    stcid = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return stcid;
        }

        public string GetBranchPrefix(string sBranchName)
        {
            string PreFix = string.Empty;
            try
            {
                // Like GetBranchFullNameByDB, this uses sBranchName both as the schema and as the
                // branchname filter.
                PreFix = MysqlObj.ExecuteScalar("select BranchPrefix from " + sBranchName + ".branches WHERE branchname='" + EscapeValue(sBranchName) + "' ;");            
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return PreFix;
        }

        public string STCCheckID(string sDB, string sSTCID)
        {
            string Exist = string.Empty;
            try
            {
                // Stock check existence test. It returns "True" or "False", but returns the preset
                // empty string if the query throws.
                Exist = CloudSqlObj.ExecuteScalar("Select *from " + sDB + ".StockCheckmaster where Stockcheckid= '" + EscapeValue(sSTCID) + "' ");
                if (Exist != "")
                {
                    Exist = "True";
                }
                else
                {
                    Exist = "False";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Exist;
        }

        public string STCCheckInventoryIDExistBySTCID(string sDB, int iSTCID, int iInventoryID)
        {
            string Exist = string.Empty;
            try
            {
                // The ids are ints, so no escaping is needed. The stock check id is quoted and the
                // inventory id is not, and MySQL compares both as numbers.
                Exist = CloudSqlObj.ExecuteScalar("Select *from " + sDB + ".StockCheckDetail where stockcheckid = '"+ iSTCID.ToString() + "' and inventoryid = "+ iInventoryID.ToString() +"");
                if (Exist != "")
                {
                    Exist = "True";
                }
                else
                {
                    Exist = "False";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Exist;
        }

        public string GetTotalRowCountbySTCID(string sDB, int iSTCID)
        {
            string Total = string.Empty;
            try
            {
                // Counts the detail rows of one stock check. The count comes back as text, for
                // example "0".
                Total = MysqlObj.ExecuteScalar("Select count(*) from " + sDB + ".stockcheckdetail where stockcheckid = " + iSTCID.ToString() + "");                
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Total;
        }

        public string GetStockCheckStatus(string sDB, int iSTCID)
        {
            string Total = string.Empty;
            try
            {
                // Returns the raw confirmed column of the stock check, not a "True"/"False"
                // string.
                Total = MysqlObj.ExecuteScalar("Select confirmed from " + sDB + ".stockcheckmaster where stockcheckid = " + iSTCID.ToString());
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Total;
        }


        public string GetReturnIDbyReturnNo(string sDB, string ReturnNo)
        {
            string ID = string.Empty;
            try
            {
                // Looks up the return id by exact return number.
                ID = CloudSqlObj.ExecuteScalar("Select returnid from " + sDB + ".returnstock where returnno = '" + EscapeValue(ReturnNo) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ID;
        }

        public string GetReturnConfirmIDbyRetrunConfirmNo(string sDBName, string sConfirmNo)
        {
            string ConfirmID = string.Empty;
            try
            {
                // Reads ReceiveID from receivestock, matching on ConfirmNo.
                ConfirmID = CloudSqlObj.ExecuteScalar("Select ReceiveID from " + sDBName + ".receivestock where ConfirmNo = '" + EscapeValue(sConfirmNo) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ConfirmID;
        }


        public string GenerateReturnNo(string sDB)
        {
            string ReturnNo = string.Empty;
            try
            {
                // Reads the ReturnNo of the newest return. Everything after that happens inside
                // the try.
                ReturnNo = CloudSqlObj.ExecuteScalar("Select ReturnNo from " + sDB + ".ReturnStock order by returnid desc limit 1;");
                if (ReturnNo != "")
                {
                    // Expects the form prefix-number: a value ending "-0000012" becomes 13, then
                    // "0000013". If the split or parse throws, the catch leaves ReturnNo holding
                    // the raw fetched value.
                    string[] splittedStr = ReturnNo.Split('-');
                    int iRetrunNo = int.Parse(splittedStr[1]) + 1;
                    ReturnNo = String.Format("{0:D7}", iRetrunNo);
                }
                else
                {
                    // With no previous return, numbering starts at "0000001". This is the same
                    // seven-digit form as GenerateConfirmNo.
                    ReturnNo = "0000001";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ReturnNo;
        }

        public string GetMaxCUSTID(string sBranchName)
        {
            string max_custid = string.Empty;
            try
            {
                // Computes max(CustomerID+1), so ids 1 to 99 give 100. An empty customers table
                // gives "1".
                max_custid = MysqlObj.ExecuteScalar("select max((CustomerID  )+1) as CUSTID  FROM " + sBranchName + ".customers ;");
                if (max_custid == "")
                {
                    max_custid = "1";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return max_custid;
        }       


        public string GenerateCondimentID(string sDB)
        {
            string ID = string.Empty;
            try
            {
                // Reads the plain maximum and increments it in C#, unlike the max+1 queries
                // elsewhere.
                ID = MysqlObj.ExecuteScalar("Select max(condimentid) as CondimentID from " + sDB + ".condiment");
                if (ID == "")
                {
                    ID = "1";
                }
                else
                {
                    // For example, a maximum of 14 gives "15". A non-numeric value throws into the
                    // catch, and the method then returns that raw value.
                    ID = (int.Parse(ID) + 1).ToString();
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ID;
        }

        public string GenerateCondimentGroupID(string sDB)
        {
            string ID = string.Empty;
            try
            {
                // Same max-then-increment scheme for condimentgroupid. It starts at "1" when the
                // table is empty.
                ID = MysqlObj.ExecuteScalar("Select max(condimentgroupid) as CondimentgroupID from " + sDB + ".condimentgroup");
                if (ID == "")
                {
                    ID = "1";
                }
                else
                {
                    ID = (int.Parse(ID) + 1).ToString();
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ID;
        }

        public string GenerateModifierID(string sDB)
        {
            string ID = string.Empty;
            try
            {
                // Same scheme for ModifierControl.ControlID.
                ID = MysqlObj.ExecuteScalar("Select max(ControlID) as ControlID from " + sDB + ".ModifierControl");
                if (ID == "")
                {
                    ID = "1";
                }
                else
                {
                    ID = (int.Parse(ID) + 1).ToString();
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ID;
        }

        public string GetPriceCaption(string sDB,int iPriceType)
        {
            string PriceCaption = string.Empty;
            try
            {
                // The int price type is compared against the PriceCaption table's ID.
                PriceCaption = MysqlObj.ExecuteScalar("Select PriceCaption from " + sDB + ".PriceCaption where ID = '"+ iPriceType.ToString() + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return PriceCaption;
        }

        public string GetPriceCaptionHeaderID(string sDB)
        {
            string HeaderID = string.Empty;
            try
            {
                // Returns the latest existing header id. It does not add one, so it is not a next
                // id.
                HeaderID = MysqlObj.ExecuteScalar("Select ID from " + sDB + ".webpricecaption order by id desc limit 1;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return HeaderID;
        }

        public string CheckPriceCaptionHeader(string sDB, string sPriceCaptionName)
        {
            string PriceCaptionID = string.Empty;
            try
            {
                // Returns the name itself when it exists, so a non-empty result means a header
                // with that name already exists.
                PriceCaptionID = MysqlObj.ExecuteScalar("Select PriceCaptionName from " + sDB + ".WebPriceCaption where PriceCaptionName = '" + EscapeValue(sPriceCaptionName) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return PriceCaptionID;
        }

        public DataTable GetPriceCaptionDetail(string sDB, string ID)
        {
            try
            {
                // Returns the caption rows under one header id.
                Dt = MysqlObj.GetData_DT("Select PriceCaption from " + sDB + ".webpricecaptiondetail where pricecaptionid = '" + EscapeValue(ID) + "'; ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable LoadPriceTypeHeader(string sDB)
        {
            try
            {
                // Returns every header name for filling a list.
                Dt = MysqlObj.GetData_DT("Select pricecaptionname from " + sDB + ".WebPriceCaption");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public string GetPriceCaptionHeaderIDByName(string sDB,string sPriceCaptionName)
        {
            string HeaderID = string.Empty;
            try
            {
                // Name-to-id lookup. GetPriceCaptionHeaderID, by contrast, returns the latest id.
                HeaderID = MysqlObj.ExecuteScalar("Select ID from " + sDB + ".WebPriceCaption where PriceCaptionName = '"+ EscapeValue(sPriceCaptionName) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return HeaderID;
        }
        public string GetPriceCaptionName(string sDB,string sWebPriceCaptionHeaderID,string sPriceID)
        {
            string PriceCaption = string.Empty;
            try
            {
                // Both the header id and the price id must match. The result is one caption text.
                PriceCaption = MysqlObj.ExecuteScalar("Select PriceCaption from " + sDB + ".webpricecaptiondetail where priceCaptionID = '"+ EscapeValue(sWebPriceCaptionHeaderID) + "' and PriceID = '"+ EscapeValue(sPriceID) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return PriceCaption;
        }

        public DataTable GetCondimentGroup(string DB)
        {
            try
            {
                // Writes to the DT field, not Dt, and returns it. A failure therefore returns DT's
                // previous contents.
                DT = MysqlObj.GetData_DT("SELECT CondimentGroupID,CondimentGroupname from " + DB + ".CondimentGroup order by CondimentGroupName");
            }
            catch (Exception EX)
            {
                ObjLog.Write(EX);
                MILALIX.Log.Error(EX.Message);
            }
            return DT;
        }

        public string GetCondimetGroupIDbyName(string DB, string CondimentGroupName)
        {
            string GroupID = string.Empty;
            try
            {
                // Looks up a condiment group id by exact name, for the names listed by
                // GetCondimentGroup.
                GroupID = MysqlObj.ExecuteScalar("Select CondimentGroupID from " + DB + ".CondimentGroup where CondimentGroupName = '"+ EscapeValue(CondimentGroupName) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return GroupID;
        }

        public string GetIniSettingValue(string DB, string IniID)
        {
            string value = string.Empty;
            try
            {
                // Returns one setting's IniValue by ID, or an empty string when that ID is
                // missing.
                value = MysqlObj.ExecuteScalar("Select IniValue from " + DB + ".weborderinginisetting where ID = '" + EscapeValue(IniID) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return value;
        }

        public string GetLastWebOrderMainPosition(string DB)
        {
            string Postion = string.Empty;
            try
            {
                // Returns the current highest MainPosition, not the next one, so callers add their
                // own offset.
                Postion = MysqlObj.ExecuteScalar("Select max(MainPosition) as LastPostion from " + DB + ".WebOrderPromo");
                // With no rows the position is "0". Adding one in the caller then gives 1.
                if (Postion == "")
                {
                    Postion = "0";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Postion;
        }

        public string GetUserNamebyUserID(string DB, int UserID)
        {
            string Name = string.Empty;
            try
            {
                // Always reads portaldb.usermaster, whichever DB value is passed.
                Name = MysqlObj.ExecuteScalar("Select Username from portaldb.usermaster where userid = " + UserID.ToString() + ";");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Name;
        }

        public DataTable iCRM_MembershipTypes(string BranchAlias)
        {
            try
            {
                // Returns the id and name of each membership type in the given schema.
                Dt = CloudSqlObj.GetData_DT("select MembershipID, MembershipName From " + BranchAlias + ".imembership");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        //iCRM Member List
        public DataTable GetMemberList(string BranchAlias)
        {
            try
            {
                // Returns the iCRM member list with its id, user name, customer name and mobile
                // number.
                Dt = CloudSqlObj.GetData_DT("SELECT CustomerID,UserName,CustomerName, Mobile   FROM  " + BranchAlias + ".icustomers");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }


        // Advertisement Payment list
        public DataTable GetMemberInformation(string BranchAlias)
        {

            try
            {
                // Only members with allowadvertisement = 1 are included, and GROUP BY username
                // returns each user name once. UserName is exposed under the column title 'Mobile
                // No.'.
                Dt = CloudSqlObj.GetData_DT("SELECT CID,UserName as 'Mobile No.'   FROM  " + BranchAlias + ".icustomers where allowadvertisement = 1 group by username;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable ReadMemberInformations(string BranchAlias, string CustomerID)
        {
            try
            {
                // Date() strips the time from DOB and RegistrationDate. The Password column is
                // returned as stored in icustomers.
                Dt = CloudSqlObj.GetData_DT("SELECT CustomerID, CID, CustomerName, Mobile, Email, Address, PostalCode, Date(DOB) as DOB, Date(RegistrationDate) as RegistrationDate, PDPA, AllowAdvertisement, Active, MembershipType, Notes, UserName, Password" +
                                             "  FROM  " + BranchAlias + ". icustomers  Where  CustomerID='" + EscapeValue(CustomerID) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable ReadiCrmCustomerPIN(string branchAlias, string customerId)
        {
            try
            {
                // The filter uses the cid column, even though the parameter is named customerId.
                Dt = CloudSqlObj.GetData_DT("SELECT CID,PIN from " + branchAlias + ".icustomerspin where cid = '" + EscapeValue(customerId) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        //POS Condiment
        public DataTable ReadCondiment(string BranchAlias, string CondimentID)
        {
            try
            {
                // Returns every column of the condiment row.
                Dt = CloudSqlObj.GetData_DT("SELECT * FROM  " + BranchAlias + ".Condiment  where  CondimentID ='" + EscapeValue(CondimentID) + "'  ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable LoadTakeAwayCharge(string sDB)
        {
            try
            {
                // Returns the take-away caption options with their ids.
                Dt = MysqlObj.GetData_DT("Select  ID,TakeAwayCaption from " + sDB + ".webtakeawaychargeOnly; ");                
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public string GetMax_SeqNo(string sBranchDB)
        {
            string MaxNo = string.Empty;
            try
            {
                // SeqNo values up to 20 give "21". An empty Menu table falls back to "1" below.
                MaxNo = MysqlObj.ExecuteScalar("SELECT max((SeqNo)+1 )as SEQNO FROM " + sBranchDB + ".Menu");
                if (MaxNo == "")
                {
                    MaxNo = Convert.ToString(1);
                }

            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }

        public string GetMax_SeqNo_MenuGroup(string sBranchDB)
        {
            string MaxNo = string.Empty;
            try
            {
                // Same max+1 with a "1" fallback, applied to Menugroup.SeqNo.
                MaxNo = MysqlObj.ExecuteScalar("SELECT max((SeqNo)+1 )as SEQNO FROM " + sBranchDB + ".Menugroup");
                if (MaxNo == "")
                {
                    MaxNo = Convert.ToString(1);
                }

            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return MaxNo;
        }

        /// <summary>
        /// Method to return HQ Info
        /// </summary>
        /// <param name="cm_id"></param>
        /// <returns></returns>
        public string GetHQ_Status(string cm_id)
        {
            string hqname = string.Empty;
            try
            {
                // Returns the raw isHQ value for the company, even though the variable is called
                // hqname.
                hqname = MysqlObj.ExecuteScalar("select isHQ from  portaldb.companymaster where cm_id='" + EscapeValue(cm_id) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return hqname;
        }

        // iCRM LOYALTY POINTS

        public DataTable ReadLoyaltypoints(string HQ)
        {
            try
            {
                // Returns the loyalty point scheme ids and names.
                Dt = CloudSqlObj.GetData_DT("SELECT lpid,LPName  FROM " + HQ + ".iloyaltypoints;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        // iCRM POINT EXPIRY MONTHS

        public DataTable ReadPointExpiryMonths(string HQ)
        {
            try
            {
                // Returns the available point expiry month options.
                Dt = CloudSqlObj.GetData_DT("SELECT PeID, PeMonths  FROM " + HQ + ".iPointExpiryMonths;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        /// <summary>
        /// Method to return BranchID by passing branch dbname 
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public string Get_BranchId_By_BranchName(string dbName, string HQ)
        {
            string branchid = string.Empty;
            try
            {
                // Matches the short BranchName inside the given schema and returns its Branchid.
                branchid = MysqlObj.ExecuteScalar("select Branchid from " + HQ + ".branches where BranchName = '" + EscapeValue(dbName) + "' ;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return branchid;
        }


        public DataTable LoadIMembership(string HQ)
        {
            try
            {
                // Returns membership types ordered by name. This is the same table as
                // iCRM_MembershipTypes but sorted.
                Dt = CloudSqlObj.GetData_DT("select Membershipid,MembershipName from "+ HQ + ".imembership order by Membershipname ;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public string GeneratePointsAdjustNo(string HQ)
        {
            string ReferenceNo = string.Empty;
            try
            {
                // Takes the ReferenceNo of the newest adjustment row, the one with the highest id.
                ReferenceNo = CloudSqlObj.ExecuteScalar("Select ReferenceNo from  " + HQ + ".ICompaignAdjustment order by id desc limit 1;");
                if (ReferenceNo != "")
                {
                    // Drops the first four characters and parses the rest: "XXXX0000012" gives 12,
                    // then 13, then "0000013". A value shorter than four characters or not numeric
                    // throws into the catch, which returns the raw value.
                    string var = ReferenceNo.Substring(4);
                    int iRetrunNo = int.Parse(var) + 1;
                    ReferenceNo = String.Format("{0:D7}", iRetrunNo);
                }
                else
                {
                    ReferenceNo = "0000001";
                }
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return ReferenceNo;
        }

        public DataTable Get_iTransHistory_WebTransDetailscondiment(string db,string orderid,string Itemid)
        {
            try
            {
                // Returns the condiment rows for one item of one web order.
                Dt = CloudSqlObj.GetData_DT("SELECT * FROM " + db + ".webtransdetailcondiment where orderid='" + EscapeValue(orderid) + "' and Itemid='" + EscapeValue(Itemid) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_iTransHistory_WebTransDetails(string db, string orderid)
        {
            try
            {
                // Joins the order lines to Inventory, so each line carries its product columns
                // too.
                Dt = CloudSqlObj.GetData_DT("select* from  " + db + ".webtransdetail as wtd  inner join  " + db + ".Inventory as i on wtd.Inventoryid = i.Inventoryid where wtd.orderid = '" + EscapeValue(orderid) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_iTransHistory_WebTrans(string db, string orderid)
        {
            try
            {
                // Returns the header row of one web order.
                Dt = CloudSqlObj.GetData_DT("SELECT* FROM " + db + ".webtrans where orderid='" + EscapeValue(orderid) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_CashBack_Adjustment_Details(string HQ, string ReferenceNo)
        {
            try
            {
                // Returns every adjustment row sharing the given reference number.
                Dt = CloudSqlObj.GetData_DT("  SELECT * FROM " + HQ + ".ICompaignAdjustment where ReferenceNo='" + EscapeValue(ReferenceNo) + "';");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_iTransHistory(string HQ)
        {
            try
            {
                // Only TransType 0 and 1 rows count. Grouping by Transid joins each transaction's
                // amounts, truncated to two decimals, with a padded '|' separator, so 1.239 and
                // 4.016 show as "1.23    |    4.01". Rows are newest business date first.
                Dt = CloudSqlObj.GetData_DT(" SELECT C.CustomerName as CustomerName,C.UserName as UserName, CB.Businessdate as TransDate,CB.Transid as Orderid,CB.Transid as Transid , GROUP_CONCAT('' ,truncate(CB.Amount,2) SEPARATOR '    |    ') AS `R_CashBack_CashBackEarn` , B.BranchFullName   `Branch Name`  FROM " + HQ + ".icashbacktrans as CB " +
                                  " INNER JOIN " + HQ + ".ICustomers as C ON C.CID = CB.CID  "+
                                  " inner join   " + HQ + ".Branches as B "+ 
                                  " on B.Branchid = CB.Branchid "+
                                  " WHERE TransType  IN(0, 1) GROUP BY CB.Transid order  by CB.Businessdate desc ; ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_Point_Redemption(string HQ)
        {
            try
            {
                // Lists every point redemption row with customer names. There is no filter.
                Dt = CloudSqlObj.GetData_DT("SELECT C.CustomerName as CustomerName,C.UserName as UserName , LD.transdate as Transdate,LD.Transid as Orderid ,LD.Points as Points, LD.RDPoints as RDPoints ,LD.BranchName as BranchName  FROM "+ HQ + ".iloyaltypointsdetails as LD "+
                                             " inner join "+ HQ + ".ICustomers as C On LD.CID = C.CID  ; ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_Point_Redemption_By_MobileNo(string HQ,string username)
        {
            try
            {
                // Same columns as Get_Point_Redemption, limited to one UserName.
                Dt = CloudSqlObj.GetData_DT("SELECT C.CustomerName as CustomerName,C.UserName as UserName , LD.transdate as Transdate,LD.Transid as Orderid ,LD.Points as Points, LD.RDPoints as RDPoints ,LD.BranchName as BranchName  FROM " + HQ + ".iloyaltypointsdetails as LD " +
                                             " inner join " + HQ + ".ICustomers as C On LD.CID = C.CID where  C.UserName ='" + EscapeValue(username) + "' ; ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_Point_Redemption_By_MobileNo_Date(string HQ,string username,string D1,string D2)
        {
            try
            {
                // date() drops the time of Transdate, so D2 includes that whole day.
                Dt = CloudSqlObj.GetData_DT("SELECT C.CustomerName as CustomerName,C.UserName as UserName , LD.transdate as Transdate,LD.Transid as Orderid ,LD.Points as Points,  LD.RDPoints as RDPoints ,LD.BranchName as BranchName  FROM " + HQ + ".iloyaltypointsdetails as LD " +
                                             " inner join " + HQ + ".ICustomers as C On LD.CID = C.CID where  C.UserName ='" + EscapeValue(username) + "'  and  date(LD.Transdate) between '"+EscapeValue(D1)+"' and '"+EscapeValue(D2)+"' ; ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
        public DataTable Get_Point_Redemption_By_Date_Alone(string HQ,string D1,string D2)
        {
            try
            {
                // Date range only, with no user filter. The bounds are inclusive as above.
                Dt = CloudSqlObj.GetData_DT("SELECT C.CustomerName as CustomerName,C.UserName as UserName , LD.transdate as Transdate,LD.Transid as Orderid ,LD.Points as Points, LD.RDPoints as RDPoints ,LD.BranchName as BranchName  FROM " + HQ + ".iloyaltypointsdetails as LD " +
                                              " inner join " + HQ + ".ICustomers as C On LD.CID = C.CID where  Date(LD.Transdate) between '" + EscapeValue(D1) + "' and '" + EscapeValue(D2) + "' ; ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_iTrans_CashBack_By_MobileNo(string HQ, string Username)
        {
            try
            {
                // Same grouping as Get_iTransHistory, limited to one UserName.
                Dt = CloudSqlObj.GetData_DT(" SELECT C.CustomerName as CustomerName,C.UserName as UserName , CB.Businessdate as TransDate,CB.Transid as Orderid,CB.Transid as Transid , GROUP_CONCAT('' ,truncate(CB.Amount,2) SEPARATOR '    |    ') AS `R_CashBack_CashBackEarn` , B.BranchFullName   `Branch Name`  FROM " + HQ + ".icashbacktrans as CB " +
                                               " INNER JOIN " + HQ + ".ICustomers as C ON C.CID = CB.CID "+
                                               " inner join " + HQ + ".Branches as B "+ 
                                               " on B.Branchid = CB.Branchid "+
                                               " WHERE TransType  IN(0, 1) And C.UserName ='" + EscapeValue(Username) + "'  GROUP BY CB.Transid order  by CB.Businessdate desc ; ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_iTrans_CashBack_By_MobileNo_and_Date(string HQ, string username,string D1,string D2)
        {
            try
            {
                // Adds an inclusive date range on the date part of Businessdate to the per-user
                // filter.
                Dt = CloudSqlObj.GetData_DT(" SELECT C.CustomerName as CustomerName,C.UserName as UserName , CB.Businessdate as TransDate,CB.Transid as Orderid,CB.Transid as Transid , GROUP_CONCAT('' ,truncate(CB.Amount,2) SEPARATOR '    |    ') AS `R_CashBack_CashBackEarn` , B.BranchFullName   `Branch Name`  FROM " + HQ + ".icashbacktrans as CB INNER JOIN " + HQ + ".ICustomers as C ON C.CID = CB.CID "+
                                               " inner join   " + HQ + ".Branches as B " +
                                               " on B.Branchid = CB.Branchid " +
                                               " WHERE TransType IN(0, 1) And C.UserName ='" + EscapeValue(username) + "' and  date(CB.Businessdate) between '"+EscapeValue(D1)+"' And '"+EscapeValue(D2)+"'  GROUP BY CB.Transid order  by CB.Businessdate desc;");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable Get_iTrans_CashBack_By_Date_Alone(string HQ,string D1,string D2)
        {
            try
            {
                // Same query with the date range only, for all users.
                Dt = CloudSqlObj.GetData_DT(" SELECT C.CustomerName as CustomerName,C.UserName as UserName , CB.Businessdate as TransDate,CB.Transid as Orderid,CB.Transid as Transid , GROUP_CONCAT('' ,truncate(CB.Amount,2) SEPARATOR '    |    ') AS `R_CashBack_CashBackEarn` , B.BranchFullName   `Branch Name`  FROM " + HQ + ".icashbacktrans as CB INNER JOIN " + HQ + ".ICustomers as C ON C.CID = CB.CID "+
                                               " inner join " + HQ + ".Branches as B "+ 
                                               " on B.Branchid = CB.Branchid "+
                                               " WHERE TransType  IN(0, 1) And date(CB.Businessdate) between '" + EscapeValue(D1) + "' And '" + EscapeValue(D2) + "'  GROUP BY CB.Transid order  by CB.Businessdate desc ; ");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        public DataTable getChangePaymentLog(string BranchAlias,string from,string to)
        {
            try
            {
                // Filters on the date part of transactiondate, so both ends of the from–to range
                // are inclusive whole days.
                Dt = CloudSqlObj.GetData_DT("SELECT transid,transno,transactiondate,frompaymenttype,changepaymenttypedate,topaymenttype,userid,username   FROM  " + BranchAlias + ".changepaymentlog where date(transactiondate) between '"+ EscapeValue(from) + "' and '"+ EscapeValue(to) + "'");
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        // iPOS->
        public DataTable TransDetailCosting(string db)
        {
            try
            {
                // Joins costing rows to trans to add the businessdate. There is no date filter, so
                // every row is read.
                Dt = CloudSqlObj.GetData_DT("select a.transid,itemid,inventoryid,batchid,sqty,scost,expirydate,expiryalarm,businessdate from "+ db + ".transdetailcosting a join "+ db + ".trans b on a.transid = b.transid");
            }
            catch (Exception eX)
            {
                // This method rethrows instead of logging, so callers see any database exception.
                throw;
            }

            return Dt;
        }

        /// <summary>
        /// Encrypts with AES.Create's defaults, which are CBC with PKCS7 padding, and returns
        /// Base64. Five bytes of text pad to one 16-byte block, which encodes to 24 Base64
        /// characters.
        /// </summary>
        public string EncryptString(string plainText, string keyString)
        {
            // AES key taken from the UTF-8 bytes of the key string (16, 24 or 32 bytes)
            byte[] key = UTF8Encoding.UTF8.GetBytes(keyString);
            // Instantiate AES Crypto Provider  
            using (Aes aesAlg = Aes.Create())
            {
                // Setting a key whose byte length is not a valid AES size throws a
                // CryptographicException here.
                aesAlg.Key = key;
                // The IV field is reused for every call, so identical text and key always give
                // identical output.
                aesAlg.IV = this.IV;
                // Create encryptor      
                using (MemoryStream ms = new MemoryStream())
                {
                    // Create crypto stream 
                    using (CryptoStream encryptor = new CryptoStream(ms, aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV), CryptoStreamMode.Write))
                    {
                        // Encrypt data      
                        using (StreamWriter sw = new StreamWriter(encryptor))
                        {
                            // StreamWriter writes UTF-8. Leaving its using block flushes it and
                            // closes the CryptoStream, which writes the final padded block. That
                            // is why ms.ToArray is read only after that point.
                            sw.Write(plainText);
                        }
                        // Return encrypted data        
                        return Convert.ToBase64String(ms.ToArray());
                    }
                }

            }
        }

        /// <summary>
        /// Reverses EncryptString: Base64 to bytes, AES with the same key and IV field, then text.
        /// </summary>
        public string DecryptString(string cipherText, string keyString)
        {
            // AES key taken from the UTF-8 bytes of the key string (16, 24 or 32 bytes)
            byte[] key = UTF8Encoding.UTF8.GetBytes(keyString);
            // Instantiate AES Crypto Provider      
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            // Bad Base64 has already thrown a FormatException above. A wrong key or IV normally
            // fails here with a CryptographicException on padding.
            using (Aes aesAlg = Aes.Create())
            {
                // The key bytes must match those used to encrypt, in the same UTF-8 byte form.
                aesAlg.Key = key;
                aesAlg.IV = this.IV;
                // Create decryptor        
                using (MemoryStream ms = new MemoryStream(cipherBytes))
                {
                    // Create crypto stream        
                    using (CryptoStream decryptor = new CryptoStream(ms, aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV), CryptoStreamMode.Read))
                    {
                        // Read decrypted data      
                        using (StreamReader sw = new StreamReader(decryptor))
                        {
                            // ReadToEnd pulls every decrypted byte and decodes it back to the
                            // original text.
                            return sw.ReadToEnd();
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Generic AES Encryption
        /// </summary>
        /// <param name="giventxt"></param>
        /// <param name="keyval"></param>
        /// <returns></returns>
        public string Generic_AES_Encrypt(string giventxt, string keyval)
        {
            // Starts as null, so any failure, such as a bad key length, returns null after
            // logging.
            string result = null;
            try
            {
                result = EncryptString(giventxt, keyval);
            }
            catch (Exception ex)
            {
                MILALIX.Log.Error("Check the The Exception:", ex);
            }
            return result;
        }

        /// <summary>
        /// Generic AES Decryption
        /// </summary>
        /// <param name="giventxt"></param>
        /// <param name="keyval"></param>
        /// <returns></returns>
        public string Generic_AES_Decrypt(string giventxt, string keyval)
        {
            // Returns null when decryption fails, for example on bad Base64, a wrong key or a
            // wrong IV.
            string result = null;
            try
            {
                result = DecryptString(giventxt, keyval);
            }
            catch (Exception ex)
            {
                MILALIX.Log.Error("Check the The Exception:", ex);
            }
            return result;
        }

        public string ConvertToAES(string password, string key)
        {
            // Starts as an empty string, unlike the Generic_AES methods, so a failed encryption
            // returns "" here rather than null.
            string result = string.Empty;
            try
            {
                result = EncryptString(password, key);
            }
            catch (Exception ex)
            {
                MILALIX.Log.Error("Error :", ex);
            }
            // result is already a string and is never null here. Calling ToString returns the same
            // text.
            return result.ToString();
        }

    }
}
