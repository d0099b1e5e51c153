/*
 * Reads the company row and the active branch rows for one cm_id from portaldb through MYSQLDB,
 * passing the id as a query parameter. A query error is written to both the error file and
 * log4net, and nothing is rethrown.
 */
using System;
using System.Data;
using CLS_DL;
using MySql.Data.MySqlClient;

namespace CLS_BL
{
    public class BLCompany
    {
        BL_ErrorLog ObjLog = new BL_ErrorLog();
        MYSQLDB MysqlObj = new MYSQLDB();
        /// <summary>
        /// Both methods share this table. After a failed query a method returns whatever this
        /// instance last loaded, or an empty table if nothing was loaded yet.
        /// </summary>
        DataTable Dt = new DataTable();

        //Company List of the signed-in company
        public DataTable GetCompanyList(string Cm_id)
        {
            try
            {
                Dt = MysqlObj.NewGetData_DT("select cm_id,cm_name from portaldb.companymaster where cm_id=@cm_id", new MySqlParameter[] { new MySqlParameter("@cm_id", Cm_id) });
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }

        //Branch Header: the active branches of the company
        public DataTable BranchHeader(string Cm_id)
        {
            try
            {
                Dt = MysqlObj.NewGetData_DT("select cd_id,cd_branchname from portaldb.companydetails where cm_id=@cm_id and status='A' order by cd_branchid", new MySqlParameter[] { new MySqlParameter("@cm_id", Cm_id) });
            }
            catch (Exception eX)
            {
                ObjLog.Write(eX);
                MILALIX.Log.Error(eX.Message);
            }
            return Dt;
        }
    }
}
