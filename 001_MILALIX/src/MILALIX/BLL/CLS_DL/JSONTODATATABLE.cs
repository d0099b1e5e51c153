/*
 * Converts a flat JSON array of objects into a DataTable by string splitting rather than a JSON
 * parser. It splits the text into one piece per object and takes column names from the first
 * object only. It then fills one row per object, as strings with the quotes stripped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace CLS_DL
{
    public class JSONTODATATABLE
    {
        /// <summary>
        /// A null jsonString throws at Trim. Empty input or "[]" gives a table with no columns and
        /// no rows.
        /// </summary>
        public DataTable JsonStringToDataTable(string jsonString)
        {
            DataTable dataTable = new DataTable();

            //To remove starting and ending '[' and ']'
            string[] jsonStringArray = Regex.Split(jsonString.Trim().TrimStart('[').TrimEnd(']'), @"\}\s*,\s*\{").Where(s => s.Trim().Length > 0).ToArray();

            //Selection only the column names from json string.

            List<string> ColumnsName = new List<string>();
            foreach (string jSA in jsonStringArray)
            {
                // Braces are removed everywhere, even inside values. The text is then split only
                // at commas followed by an even number of quotes, so commas inside quoted values
                // stay put.
                string[] jsonStringData = Regex.Split(jSA.Replace("{", "").Replace("}", ""), @",(?=(?:[^""]*""[^""]*"")*[^""]*$)");
                foreach (string ColumnsNameData in jsonStringData)
                {
                    try
                    {
                        int idx = ColumnsNameData.IndexOf(":");
                        // For the pair "id":5 the colon is at index 4. Substring(0, 3) keeps "id
                        // without its closing quote, and Replace leaves id.
                        string ColumnsNameString = ColumnsNameData.Substring(0, idx - 1).Replace("\"", "");
                        if (!ColumnsName.Contains(ColumnsNameString))
                        {
                            ColumnsName.Add(ColumnsNameString);
                        }
                    }
                    catch (Exception)
                    {
                        throw new Exception(string.Format("Error Parsing Column Name : {0}", ColumnsNameData));
                    }

                }
                // Keys that appear only in later objects fail in the row indexer below and are
                // skipped.
                break;
            }
            //Based on column names add columns to table.
            foreach (string col in ColumnsName)

            {

                dataTable.Columns.Add(col);
            }

            //Based on values, add rows to table

            foreach (string jSA in jsonStringArray)
            {
                string[] RowData = Regex.Split(jSA.Replace("{", "").Replace("}", ""), @",(?=(?:[^""]*""[^""]*"")*[^""]*$)");
                DataRow newRow = dataTable.NewRow();
                foreach (string rowData in RowData)
                {
                    try
                    {
                        int idx = rowData.IndexOf(":");
                        string rowDataString = rowData.Substring(0, idx - 1).Replace("\"", "");
                        string rowColString = rowData.Substring(idx + 1).Replace("\"", "");
                        newRow[rowDataString] = rowColString;

                    }

                    catch (Exception)
                    {
                        continue;
                    }

                }
                // Keys missing from a piece leave DBNull in the row. The row is added even if
                // every pair failed.
                dataTable.Rows.Add(newRow);
            }
            //return dataTable
            return dataTable;
        }


    }
}
