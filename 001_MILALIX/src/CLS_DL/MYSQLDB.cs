/*
 * Runs SQL against a MySQL database whose connection string comes from the "ConMysql"
 * configuration entry, returning affected-row counts, tables, data sets, scalar strings or a live
 * reader. Each method opens its own connection, runs one command and closes the connection, so
 * calls share no state except the connection string. Errors are mostly written to the error log
 * and swallowed, so failures come back as 0, an empty string or an empty table. The "New" methods
 * and ExecuteQuery bind MySqlParameter values, while the older methods run the query text as
 * given.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.Configuration;
using MySql.Data.MySqlClient;
using MILALIX;

namespace CLS_DL
{
    public class MYSQLDB
    {
        /// <summary>
        /// Read once per instance when it is constructed; if the "ConMysql" entry is missing, the
        /// indexer yields null and construction throws NullReferenceException.
        /// </summary>
        public string strCon = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString.ToString();

        /// <summary>
        /// Returns the number of affected rows, or 0 when the command fails, so 0 can mean either
        /// "nothing matched" or "error".
        /// </summary>
        public int ExecuteNonQuery(string sqlQuery)
        {
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            MySqlCommand cmd = new MySqlCommand();
            int result = 0;
            using (MySqlConnection con = new MySqlConnection(strCon))
            {
                // Open sits outside the try, so connection failures propagate to the caller
                // instead of being logged.
                con.Open();
                cmd = new MySqlCommand(sqlQuery, con);
                try
                {
                    // Convert.ToInt16 limits the count to 32767; for example 40000 affected rows
                    // makes the conversion throw after the statement has already run, and the
                    // method logs the exception and returns 0.
                    result = Convert.ToInt16(cmd.ExecuteNonQuery());
                }
                catch (Exception ex)
                {
                    objLog.Write(ex);
                }
                finally
                {
                    con.Close();
                    cmd.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Fills a single DataTable; on failure the table is returned anyway, so callers cannot
        /// tell a failed query from one with no rows.
        /// </summary>
        public DataTable GetData_DT(string mysqlQuery)
        {
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            DataTable dataSet = new DataTable();
            MySqlDataAdapter adapter = new MySqlDataAdapter();
            dataSet = new DataTable();
            using (MySqlConnection con = new MySqlConnection(strCon))
            {
                con.Open();
                adapter = new MySqlDataAdapter(System.Convert.ToString(mysqlQuery), con);
                try
                {
                    adapter.Fill(dataSet);
                }
                catch (Exception ex)
                {
                    // Only this method also logs through Log, including the full query text, which
                    // helps reproduce the failing statement.
                    objLog.Write(ex);
                    Log.Error("Error:", ex);
                    Log.Info(mysqlQuery);
                }
                finally
                {
                    con.Close();
                    adapter.Dispose();
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Same as GetData_DT but fills a DataSet, so a query with several result sets yields
        /// several tables; errors are written only to the error log.
        /// </summary>
        public DataSet GetData_DS(string mysqlQuery)
        {
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            DataSet dataSet = new DataSet();
            MySqlDataAdapter adapter = new MySqlDataAdapter();
            dataSet = new DataSet();
            using (MySqlConnection con = new MySqlConnection(strCon))
            {
                con.Open();
                adapter = new MySqlDataAdapter(System.Convert.ToString(mysqlQuery), con);
                try
                {
                    adapter.Fill(dataSet);
                }
                catch (Exception ex)
                {
                    objLog.Write(ex);
                }
                finally
                {
                    con.Close();
                    adapter.Dispose();
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Runs a stored procedure by name with the given parameters and returns the driver's
        /// affected-row count, or 0 on error.
        /// </summary>
        public int ExecuteProcedure(string spName, MySqlParameter[] param)
        {
            int result = 0;
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            MySqlCommand cmd = new MySqlCommand();
            using (MySqlConnection con = new MySqlConnection(strCon))
            {
                con.Open();
                cmd = new MySqlCommand(spName, con);
                cmd.CommandType = CommandType.StoredProcedure;
                // A null param array throws here, before the try, so the exception reaches the
                // caller unlogged.
                foreach (MySqlParameter p in param)
                {
                    cmd.Parameters.Add(p);
                }
                try
                {
                    result = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    objLog.Write(ex);
                }
                finally
                {
                    con.Close();
                    cmd.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the other methods, the connection is not disposed here:
        /// CommandBehavior.CloseConnection ties it to the returned reader, so the caller must close
        /// or dispose the reader to release it.
        /// </summary>
        public MySqlDataReader ExecuteReader(string MYsqlQuery)
        {
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            MySqlCommand cmd = new MySqlCommand();
            MySqlConnection con = new MySqlConnection(strCon);
            try
            {
                con.Open();
                cmd = new MySqlCommand(MYsqlQuery, con);
                // A CommandTimeout of 0 makes the command wait without limit.
                cmd.CommandTimeout = 0;//Changes made to due to request time out in Server site
            }
            catch (Exception ex)
            {
                // If Open fails, the error is logged and cmd stays the connectionless command from
                // above, so the ExecuteReader call below fails and that exception is rethrown.
                con.Close();
                objLog.Write(ex);
            }
            try
            {
                // Returning from inside try means the connection stays open for the reader; it is
                // closed here only if execution throws.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                con.Close();
                throw;
            }
        }

        /// <summary>
        /// Returns the first column of the first row as a string; Convert.ToString turns a missing
        /// row, a DBNull value or a failure into an empty string.
        /// </summary>
        public string ExecuteScalar(string MYsqlQuery)
        {
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            string Result = string.Empty;
            MySqlCommand cmd = new MySqlCommand();
            using (MySqlConnection con = new MySqlConnection(strCon))
            {
                try
                 {
                     // Open is inside the try here, so connection failures are also logged and
                     // yield an empty string.
                     con.Open(); 
                     cmd = new MySqlCommand(MYsqlQuery, con);
                     cmd.CommandTimeout = 0;//Changes made to due to request time out in Server site
                     Result = Convert.ToString(cmd.ExecuteScalar());
                }
                catch (Exception ex)
                {
                     objLog.Write(ex);
                }
                finally
                {
                    con.Close();
                    cmd.Dispose();
                }
            }
            return Result;
        }


        #region NewConection

        /// <summary>
        /// Parameterized text query filled into a DataTable; the params array lets callers pass no
        /// parameters at all.
        /// </summary>
        public DataTable NewGetData_DT(string mysqlQuery, params MySqlParameter[] param)
        {
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            DataTable dataSet = new DataTable();
            MySqlDataAdapter adapter = new MySqlDataAdapter();
            MySqlCommand cmd = new MySqlCommand();
            dataSet = new DataTable();
            using (MySqlConnection con = new MySqlConnection(strCon))
            {
                con.Open();
                cmd = new MySqlCommand(mysqlQuery, con);
                adapter = new MySqlDataAdapter();
                cmd.CommandType = CommandType.Text;
                foreach (MySqlParameter p in param)
                {
                    cmd.Parameters.Add(p);
                }
                // The adapter runs the prepared command, so parameters travel with it rather than
                // being spliced into the SQL.
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(dataSet);
                }
                catch (Exception ex)
                {
                    objLog.Write(ex);
                }
                finally
                {
                    con.Close();
                    // Disposing the adapter does not close the command's connection; that is done
                    // by the Close call above and by the using block.
                    adapter.Dispose();
                }
            }
            return dataSet;
        }

        /// <summary>
        /// DataSet counterpart of NewGetData_DT; param is not a params array, so callers must pass
        /// an array, and null throws before the try.
        /// </summary>
        public DataSet NewGetData_DS(string mysqlQuery, MySqlParameter[] param)
        {
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            DataSet dataSet = new DataSet();
            MySqlCommand cmd = new MySqlCommand();
            cmd.CommandType = CommandType.Text;
            MySqlDataAdapter adapter = new MySqlDataAdapter();
            dataSet = new DataSet();
            using (MySqlConnection con = new MySqlConnection(strCon))
            {
                con.Open();
                cmd.Connection = con;
                cmd.CommandText = mysqlQuery;
                foreach (MySqlParameter p in param)
                {
                    cmd.Parameters.Add(p);
                }
                adapter.SelectCommand = cmd;              
                try
                {
                    adapter.Fill(dataSet);
                }
                catch (Exception ex)
                {
                    objLog.Write(ex);
                }
                finally
                {
                    con.Close();
                    adapter.Dispose();
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Parameterized ExecuteScalar; because parameter binding is inside the try, a null param
        /// array is logged and yields an empty string instead of throwing.
        /// </summary>
        public string NewExecuteScalar(string MYsqlQuery, MySqlParameter[] param)
        {
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            string Result = string.Empty;
            MySqlCommand cmd = new MySqlCommand();
            using (MySqlConnection con = new MySqlConnection(strCon))
            {
                try
                {
                    con.Open();
                    cmd = new MySqlCommand(MYsqlQuery, con);
                    cmd.CommandTimeout = 0;//Changes made to due to request time out in Server site
                    foreach (MySqlParameter p in param)
                    {
                        cmd.Parameters.Add(p);
                    }
                    Result = Convert.ToString(cmd.ExecuteScalar());                    
                }
                catch (Exception ex)
                {
                    objLog.Write(ex);
                }
                finally
                {
                    con.Close();
                    cmd.Dispose();
                }
            }
            return Result;
        }

        /// <summary>
        /// Parameterized non-query text command returning the full int affected-row count without
        /// the Int16 conversion used by ExecuteNonQuery; errors during execution return 0.
        /// </summary>
        public int ExecuteQuery(string Query, MySqlParameter[] param)
        {
            int result = 0;
            CLS_BL.BL_ErrorLog objLog = new CLS_BL.BL_ErrorLog();
            MySqlCommand cmd = new MySqlCommand();
            using (MySqlConnection con = new MySqlConnection(strCon))
            {
                con.Open();
                cmd = new MySqlCommand(Query, con);
                cmd.CommandType = CommandType.Text;
                foreach (MySqlParameter p in param)
                {
                    cmd.Parameters.Add(p);
                }
                try
                {
                    result = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    objLog.Write(ex);
                }
                finally
                {
                    con.Close();
                    cmd.Dispose();
                }
            }
            return result;
        }
        #endregion
    }
}
