/*
 * Wraps MySQL access in helper methods that each open a new connection from the ConRDS connection
 * string, run one command and close it before returning. ExecuteReader is the exception: its
 * reader keeps the connection open until the reader is closed. Most methods catch execution
 * failures, pass the exception to CLS_BL.BL_ErrorLog.Write and return a default value: 0, an empty
 * DataTable or DataSet, or an empty string. Callers therefore cannot tell a failed command from
 * one that affected or returned nothing. The methods taking a MySqlParameter array add those
 * parameters to the command, while the others take only a finished query string.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;

namespace CLS_DL
{
    public class MYSQLCLOUD
    {
       /// <summary>
       /// Read once per instance, at construction. If ConRDS is missing from configuration the
       /// lookup yields null and construction throws. As a public field it can be replaced before
       /// calling any method.
       /// </summary>
       public string strCon = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString.ToString();

        public int ExecuteNonQuery(string sqlQuery)//ExecuteNonQuery
        {
            int returnvalue = 0;
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            MySqlCommand sqlComm = new MySqlCommand();
            using (MySqlConnection mySqlConnection = new MySqlConnection(strCon))
            {
                // Open sits outside the try, so a connection failure reaches the caller instead of
                // being logged; only a failing command returns 0.
                mySqlConnection.Open();
                sqlComm = new MySqlCommand(sqlQuery, mySqlConnection);
                try
                {
                    // Gets the affected-row count from the server; if execution throws,
                    // returnvalue stays 0.
                    returnvalue = Convert.ToInt32(sqlComm.ExecuteNonQuery());
                }
                catch (Exception ex)
                {
                    BLErrorLog.Write(ex);
                }
                finally
                {
                    mySqlConnection.Close();
                    sqlComm.Dispose();
                }
            }
            return returnvalue;
        }

        public DataTable GetData_DT(string mysqlQuery)//GetData_DT
        {
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            DataTable dt = new DataTable();
            MySqlDataAdapter dataadpter = new MySqlDataAdapter();
            dt = new DataTable();
            using (MySqlConnection mySqlConnection = new MySqlConnection(strCon))
            {
                mySqlConnection.Open();
                dataadpter = new MySqlDataAdapter(mysqlQuery, mySqlConnection);
                try
                {
                    // Fill loads the first result set into dt; after a logged failure the same
                    // table object is still returned.
                    dataadpter.Fill(dt);
                }
                catch (Exception ex)
                {
                    BLErrorLog.Write(ex);
                }
                finally
                {
                    mySqlConnection.Close();
                    dataadpter.Dispose();
                }
            }
            return dt;
        }
        public DataSet GetData_DS(string mysqlQuery)//GetData_DS
        {
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            DataSet dt = new DataSet();
            MySqlDataAdapter dataadpter = new MySqlDataAdapter();
            dt = new DataSet();
            using (MySqlConnection mySqlConnection = new MySqlConnection(strCon))
            {
                mySqlConnection.Open();
                dataadpter = new MySqlDataAdapter(mysqlQuery, mySqlConnection);
                try
                {
                    // Filling a DataSet adds one table per result set, so a batch of several
                    // SELECT statements yields several tables.
                    dataadpter.Fill(dt);
                }
                catch (Exception ex)
                {
                    BLErrorLog.Write(ex);
                }
                finally
                {
                    mySqlConnection.Close();
                    dataadpter.Dispose();
                }
            }
            return dt;
        }

        public int ExecuteProcedure(string spName, MySql.Data.MySqlClient.MySqlParameter[] param)//StoreProceduereexecutenonqueery
        {
            int returnvalue = 0;
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            MySqlCommand myCommand = new MySqlCommand();
            using (MySqlConnection mySqlConnection = new MySqlConnection(strCon))
            {
                mySqlConnection.Open();
                myCommand = new MySqlCommand(spName, mySqlConnection);
                // spName is sent as a procedure name, not as SQL text.
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                // A null param array throws here, before the try, and nothing is logged; pass an
                // empty array when there are no parameters.
                foreach (MySql.Data.MySqlClient.MySqlParameter p in param)
                {
                    myCommand.Parameters.Add(p);
                }
                try
                {
                    returnvalue = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    BLErrorLog.Write(ex);

                }
                finally
                {
                    mySqlConnection.Close();
                    myCommand.Dispose();
                }
            }
            return returnvalue;

        }
        public MySql.Data.MySqlClient.MySqlDataReader ExecuteReader(string MYsqlQuery)
        {
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            MySqlCommand sqlCmd = new MySqlCommand();
            string str = string.Empty;
            MySqlConnection mySqlConnection = new MySqlConnection(strCon);
            try
            {
                mySqlConnection.Open();
                sqlCmd = new MySqlCommand(MYsqlQuery, mySqlConnection);
                // A timeout of 0 lets the command wait without limit.
                sqlCmd.CommandTimeout = 0;
            }
            catch (Exception ex)
            {
                // If Open fails, sqlCmd is still the command built without a connection. The
                // ExecuteReader call below then fails too, and that exception is rethrown after
                // closing.
                mySqlConnection.Close();
                BLErrorLog.Write(ex);
            }
            try
            {
                // CommandBehavior.CloseConnection ties the connection to the reader, so the caller
                // must close or dispose the reader or the connection stays open.
                return sqlCmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                mySqlConnection.Close();
                throw;
            }
        }
        public string ExecuteScalar(string MYsqlQuery)
        {
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            string str = string.Empty;
            MySqlCommand sqlCmd = new MySqlCommand();
            using (MySqlConnection mySqlConnection = new MySqlConnection(strCon))
            {
                try
                {
                    // Unlike the methods above, Open is inside the try, so a failed connection is
                    // also logged and yields an empty string.
                    mySqlConnection.Open();
                    sqlCmd = new MySqlCommand(MYsqlQuery, mySqlConnection);
                    sqlCmd.CommandTimeout = 0;
                    // Convert.ToString turns a null or DBNull result into an empty string. No row,
                    // a NULL value and a logged error therefore all return the same value.
                    str = Convert.ToString(sqlCmd.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    BLErrorLog.Write(ex);
                }
                finally
                {
                    mySqlConnection.Close();
                    sqlCmd.Dispose();
                }
            }
            return str;
        }
        public DataTable NewGetData_DT(string mysqlQuery, MySql.Data.MySqlClient.MySqlParameter[] param)//NewGetData_DT
        {
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            DataTable dt = new DataTable();
            MySqlDataAdapter dataadpter = new MySqlDataAdapter();
            MySqlCommand mysqlCommand = new MySqlCommand();
            dt = new DataTable();
            using (MySqlConnection mySqlConnection = new MySqlConnection(strCon))
            {
                mySqlConnection.Open();
                mysqlCommand = new MySqlCommand(mysqlQuery, mySqlConnection);
                dataadpter = new MySqlDataAdapter();
                mysqlCommand.CommandType = CommandType.Text;
                foreach (MySql.Data.MySqlClient.MySqlParameter p in param)
                {
                    mysqlCommand.Parameters.Add(p);
                }
                // The adapter runs this prepared command as its SELECT, so the parameters travel
                // with it and the query text must refer to them by their names.
                dataadpter.SelectCommand = mysqlCommand;
                try
                {
                    dataadpter.Fill(dt);
                }
                catch (Exception ex)
                {
                    BLErrorLog.Write(ex);
                }
                finally
                {
                    mySqlConnection.Close();
                    dataadpter.Dispose();
                }
            }
            return dt;
        }
        public DataSet NewGetData_DS(string mysqlQuery, MySql.Data.MySqlClient.MySqlParameter[] param)//NewGetData_DS
        {
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            DataSet dt = new DataSet();
            MySqlCommand mysqlCommand = new MySqlCommand();
            // Unlike NewGetData_DT, the command is created first and given its connection and text
            // after the connection opens; the result is the same.
            mysqlCommand.CommandType = CommandType.Text;
            MySqlDataAdapter dataadpter = new MySqlDataAdapter();
            dt = new DataSet();
            using (MySqlConnection mySqlConnection = new MySqlConnection(strCon))
            {
                mySqlConnection.Open();
                mysqlCommand.Connection = mySqlConnection;
                mysqlCommand.CommandText = mysqlQuery;
 
                foreach (MySql.Data.MySqlClient.MySqlParameter p in param)
                {
                    mysqlCommand.Parameters.Add(p);
                }
                dataadpter.SelectCommand = mysqlCommand;
                try
                {
                    dataadpter.Fill(dt);
                }
                catch (Exception ex)
                {
                    BLErrorLog.Write(ex);
                }
                finally
                {
                    mySqlConnection.Close();
                    dataadpter.Dispose();
                }
            }
            return dt;
        }
        public string NewExecuteScalar(string MYsqlQuery, MySql.Data.MySqlClient.MySqlParameter[] param)
        {
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            string str = string.Empty;
            MySqlCommand sqlCmd = new MySqlCommand();
            using (MySqlConnection mySqlConnection = new MySqlConnection(strCon))
            {
                try
                {
                    mySqlConnection.Open();
                    sqlCmd = new MySqlCommand(MYsqlQuery, mySqlConnection);
                    sqlCmd.CommandTimeout = 0;
                    // Parameters are added inside the try here, so a null param array is logged
                    // and an empty string returned rather than thrown.
                    foreach (MySql.Data.MySqlClient.MySqlParameter p in param)
                    {
                        sqlCmd.Parameters.Add(p);
                    }
                    str = Convert.ToString(sqlCmd.ExecuteScalar());

                }
                catch (Exception ex)
                {
                    BLErrorLog.Write(ex);
                }
                finally
                {
                    mySqlConnection.Close();
                    sqlCmd.Dispose();
                }
            }
            return str;
        }
        public int ExecuteQuery(string Query, MySql.Data.MySqlClient.MySqlParameter[] param)//ExecuteQuery
        {
            int returnvalue = 0;
            CLS_BL.BL_ErrorLog BLErrorLog = new CLS_BL.BL_ErrorLog();
            MySqlCommand myCommand = new MySqlCommand();
            using (MySqlConnection mySqlConnection = new MySqlConnection(strCon))
            {
                mySqlConnection.Open();
                myCommand = new MySqlCommand(Query, mySqlConnection);
                // Same flow as ExecuteProcedure, but Query runs as SQL text; returns the
                // affected-row count, or 0 after a logged failure.
                myCommand.CommandType = System.Data.CommandType.Text;
                foreach (MySql.Data.MySqlClient.MySqlParameter p in param)
                {
                    myCommand.Parameters.Add(p);
                }
                try
                {
                    returnvalue = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    BLErrorLog.Write(ex);

                }
                finally
                {
                    mySqlConnection.Close();
                    myCommand.Dispose();
                }
            }
            return returnvalue;

        }
    }
}
