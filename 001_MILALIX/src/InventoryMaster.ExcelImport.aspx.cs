/*
 * Imports an uploaded inventory CSV into the branch selected on the page. The branch alias is
 * worked out first, and it prefixes every table name in the queries. Once the header check passes
 * and the typed rows number 3000 or fewer, the raw text is split by hand into a 22-column table
 * that is only shown in GridView1. The typed list from ImportAndValidateCsvData drives all
 * database writes. For each row with a barcode, the category and five group names are found or
 * created, the item is updated by barcode or inserted under a new id, and the cost-average and
 * adjustment tables are changed from the Stock and UnitCost text. Whichever path the import takes,
 * the finally block refreshes the web-order data when the branch's IsWebOrderApp value is "Y".
 */
using System;
using System.Web.UI;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using MySql.Data.MySqlClient;
using System.Text.RegularExpressions;
using log4net;
using System.ComponentModel.Design;
using MilaLix.Model;
using CsvHelper;
using CsvHelper.Configuration;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {

    
        /// <summary>
        /// FilePath is the saved copy of the upload and is read for the grid and the header check.
        /// The typed rows come from FileUpload1's posted stream instead, so both must hold the same
        /// file. Extension and isHDR are not read in this body.
        /// </summary>
        private void Import_To_Grid(string FilePath, string Extension, string isHDR)
        {
            // Sets BranchAlias, which every later query uses as the schema prefix in "{0}.table".
            // This code sits before the try block, so a failure here, such as a missing session
            // value, is not handled by the catch below and the finally block does not run.
            if (cmbBranches.Visible == false)
            {
                // With the branch picker hidden, the import always targets the HQ alias stored in
                // the session.
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;

                // The picker shows display names. The entry "HQ" maps straight to the session's HQ
                // alias. Any other name is turned into an alias by GetBranchRealValue, using the
                // HQ alias, the user id and the shown name.
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            // Every failure inside this block, including a number that will not parse or a
            // database error, jumps to the catch. Rows processed before the failure have already
            // been written, and the rows after it are skipped.
            try
            {
                // This table only feeds GridView1. Cells are placed by position, so the column
                // order here must match the column order in the CSV. Every column is typed as
                // string, so the grid shows the raw text without conversion.
                DataTable dt = new DataTable();
                dt.Columns.AddRange(new DataColumn[22] { new DataColumn("Barcode", typeof(string)),
                                     new DataColumn("InventoryName", typeof(string)),
                                     new DataColumn("Description", typeof(string)),
                                     new DataColumn("CategoryName", typeof(string)),
                                     new DataColumn("Price", typeof(string)),
                                     new DataColumn("Price2", typeof(string)),
                                     new DataColumn("Price3", typeof(string)),
                                     new DataColumn("Price4", typeof(string)),
                                     new DataColumn("Stock", typeof(string)),
                                     new DataColumn("UnitCost", typeof(string)),
                                     new DataColumn("NoPriceShift", typeof(string)),
                                     new DataColumn("Group1",typeof(string)),
                                     new DataColumn("Group2",typeof(string)),
                                     new DataColumn("Group3",typeof(string)),
                                     new DataColumn("Group4",typeof(string)),
                                     new DataColumn("Group5",typeof(string)),
                                     new DataColumn("StockCode",typeof(string)),
                    new DataColumn("Unit",typeof(string)),
                    new DataColumn("Notes",typeof(string)),
                    new DataColumn("ImagePath",typeof(string)),
                    new DataColumn("OnHand",typeof(string)),
                    new DataColumn("CR",typeof(string))
                });



                //Read the contents of CSV file.
                string csvData = File.ReadAllText(FilePath);

                //Loop through the Rows.
                // Skip the Required header Text
                if (ValidateCSVHeader(FilePath))
                {
                    // dta is built from the typed, validated rows. The column names read from dr
                    // below must match the names the converter gives to dta.
                    ListtoDataTableConverter converter = new ListtoDataTableConverter();
                    List<CsvDataModel> CsvDatas = new List<CsvDataModel>();
                    CsvDatas = ImportAndValidateCsvData(FileUpload1.PostedFile.InputStream);
                    DataTable dta = converter.ToDataTable(CsvDatas);
                    // The limit is checked against the typed rows: 3000 rows go through, while
                    // 3001 rows skip every write and only show the limit message.
                    if (dta.Rows.Count <= 3000)
                    {
                        // The first line of the raw text is treated as the header and skipped.
                        // Empty lines are skipped too.
                        bool firstRow = true;
                        foreach (string row in csvData.Split('\n'))
                        {
                            if (!firstRow)
                            {
                                if (!string.IsNullOrEmpty(row))
                                {
                                    dt.Rows.Add();
                                    int i = 0;

                                    // Splits only on commas that are followed by an even number of
                                    // double quotes up to the end of the line, which means commas
                                    // outside a quoted field. For example, 123,"Tea, green",5
                                    // gives three cells: 123, "Tea, green" and 5.
                                    Regex CSVParser = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");
                                    foreach (string cell in CSVParser.Split(row))
                                    {
                                        // Strips the byte-order-mark character and every double
                                        // quote from the cell, so "Tea, green" is shown as Tea,
                                        // green. A row with more than 22 cells runs the index past
                                        // the last column and throws into the catch.
                                        dt.Rows[dt.Rows.Count - 1][i] = Regex.Replace(cell.Replace("\uFEFF", ""), @"[\""]", "", RegexOptions.None);
                                        i++;
                                    }
                                }
                            }
                            firstRow = false;
                        }
                        // This second pass over the typed rows does all the database work. The
                        // grid table is never read here.
                        foreach (DataRow dr in dta.Rows)
                        {
                            // Barcode decides further down whether the row is written at all.
                            // InventoryName and Description are copied as trimmed text into both
                            // the update and the insert.
                            string Barcode = dr["Barcode"].ToString().Trim();
                            string InventoryName = dr["InventoryName"].ToString().Trim();
                            string Description = dr["Description"].ToString().Trim();
                            // Holds the category id that is written to the item's CategoryID. It
                            // keeps "1" when the row's category has to be created and the insert
                            // does not report exactly one affected row.
                            string CategoryName = "1";

                            string cmdValue1 = "select categoryid from  {0}.inventorycategories where  description='{1}' ";

                            RCategoryName = dr["CategoryName"].ToString().Trim();
                            if (RCategoryName.Length < 16)
                            {
                                Ln = RCategoryName.Length;
                            }
                            else
                            {
                                Ln = 16;
                            }
                            // The category is matched on the full trimmed description text,
                            // escaped for MySQL before it is placed in the query.
                            string sCmd1Col = string.Format(cmdValue1, BranchAlias, MySqlHelper.EscapeString(dr["CategoryName"].ToString().Trim()));
                            ChkValue = ObjMain.ExecuteScalar(sCmd1Col);
                            // An empty result means no category has this description yet, so the
                            // code creates one with the next id.
                            if (ChkValue != "")
                            {
                                CategoryName = ChkValue;
                            }
                            else
                            {
                                int J = 0;
                                // The IF turns the MAX of an empty table into 0, so the first
                                // category gets id 1. If the highest id is 7, J becomes 8 and is
                                // used as both CategoryID and CategoryNumber.
                                string sCmdGrpJ = "Select IF(Max(CategoryID) IS Null,0,Max(CategoryID)) as LCatID From {0}.inventorycategories;";
                                string sCmd = string.Format(sCmdGrpJ, BranchAlias);
                                J = Convert.ToInt32(ObjMain.ExecuteScalar(sCmd));
                                J++;
                                var name = dr["CategoryName"].ToString().Trim();

                                // Name and description both get the trimmed text from the file,
                                // and the row is created with Active set to -1. Updated,
                                // BranchUpdated, FireIndex and Breakline are built with only a
                                // MySQL type, not a value.
                                string sCmdGrp = "Insert INTO {0}.InventoryCategories (CategoryID, CategoryNumber, CategoryName, Description, DateCreated, Active, Updated, BranchUpdated, Flag1, Flag2, FireIndex, Breakline, Flag3) VALUES  (@CategoryID, @CategoryNumber, @CategoryName, @Description, @DateCreated, @Active, @Updated, @BranchUpdated, @Flag1, @Flag2, @FireIndex, @Breakline, @Flag3);";
                                string sCmd1 = string.Format(sCmdGrp, BranchAlias);
                                MySqlParameter[] spGrp = { new MySqlParameter("@CategoryID", J),
                                               new MySqlParameter("@CategoryNumber", J),
                                               new MySqlParameter("@CategoryName",name ),

                                            new MySqlParameter("@Description", name),
                                            new MySqlParameter("@DateCreated", Curr_DateOnly),
                                            new MySqlParameter("@Active", -1),
                                            new MySqlParameter("@Updated", MySqlDbType.Decimal),
                                            new MySqlParameter("@BranchUpdated", MySqlDbType.Decimal),
                                            new MySqlParameter("@Flag1", "00000011"),
                                            new MySqlParameter("@Flag2", "00000000000000000000"),
                                            new MySqlParameter("@FireIndex", MySqlDbType.Decimal),
                                            new MySqlParameter("@Breakline", MySqlDbType.Decimal),
                                            new MySqlParameter("@Flag3", "00000000")};
                                K = ObjMain.ExecuteQuery(sCmd1, spGrp);
                                // The new id is used only when the insert reports one affected
                                // row. Any other count falls back to category "1".
                                if (K == 1)
                                {
                                    CategoryName = J.ToString().Trim();
                                }
                                else
                                {
                                    CategoryName = "1";
                                }
                                // The running number for categories is set to J even when the
                                // insert did not report one row.
                                string cmdGrp1o = "Update {0}.runningnumber Set RunningNo=" + J.ToString() + " Where ModuleName='InventoryCategory';";
                                string cmdGrp1 = string.Format(cmdGrp1o, BranchAlias);
                                U = ObjCloudMain.ExecuteNonQuery(cmdGrp1);
                            }

                            // The category steps above run before this barcode check, so a row
                            // with an empty barcode can still create a category.
                            string Price = dr["Price"].ToString().Trim();

                            // Only rows with a barcode are imported. Each row without one
                            // registers the error alert and redirect script and then moves on to
                            // the next row. Startup scripts with the same type and key are
                            // registered once per page.
                            if (Barcode.Length > 0)
                            {
                                // Empty price text becomes 0. Any other text goes through
                                // Convert.ToDecimal under the current culture, and text that will
                                // not parse throws into the catch and stops the rest of the
                                // import. Price2 to Price4 follow the same rule.
                                if (Price.Equals(null) || Price.Equals(string.Empty)) { ObjPL.Price1 = 0.0m; }
                                else { ObjPL.Price1 = Convert.ToDecimal(Price); }
                                string Price2 = dr["Price2"].ToString().Trim();
                                if (Price2.Equals(null) || Price2.Equals(string.Empty)) { ObjPL.Price2 = 0.0m; }
                                else { ObjPL.Price2 = Convert.ToDecimal(Price2); }
                                string Price3 = dr["Price3"].ToString().Trim();
                                if (Price3.Equals(null) || Price3.Equals(string.Empty)) { ObjPL.Price3 = 0.0m; }
                                else { ObjPL.Price3 = Convert.ToDecimal(Price3); }
                                string Price4 = dr["Price4"].ToString().Trim();
                                if (Price4.Equals(null) || Price4.Equals(string.Empty)) { ObjPL.Price4 = 0.0m; }
                                else { ObjPL.Price4 = Convert.ToDecimal(Price4); }

                                // The Stock text is kept as text for the branch checks further
                                // down, and its parsed value goes into ObjPL.PQuantity. ObjPL is
                                // shared across rows, so each row overwrites these values before
                                // they are used.
                                string Stock = dr["Stock"].ToString().Trim();
                                if (Stock.Equals(null) || Stock.Equals(string.Empty)) { ObjPL.PQuantity = 0.0m; }
                                else { ObjPL.PQuantity = Convert.ToDecimal(Stock); }

                                // UnitCost is also kept as text. Later checks treat empty text and
                                // the exact text "0" as no cost, while a value such as "0.00"
                                // counts as a cost.
                                string UnitCost = dr["UnitCost"].ToString().Trim();
                                if (UnitCost.Equals(null) || UnitCost.Equals(string.Empty)) { ObjPL.UnitCost = 0.0m; }
                                else { ObjPL.UnitCost = Convert.ToDecimal(UnitCost); }

                                string NoPriceShift = dr["NoPriceShift"].ToString().Trim();
                                string Group1 = dr["Group1"].ToString().Trim();
                                // Group1 to Group5 each go through the same steps against their
                                // own table and running-number module: look the name up, and if it
                                // is absent create it with the next GroupID. The item itself
                                // stores the full trimmed group text, not the group id.
                                if (Group1 != "")
                                {
                                    string cmdValue30 = "select groupid from  {0}.Group1 where  groupname='{1}' ";
                                    // Ln caps the lookup name at 16 characters. "Beverages and
                                    // Snacks Co" (23 characters) is looked up and stored as the
                                    // name "Beverages and Sn", while its full text goes into
                                    // Description.
                                    if (Group1.Length < 16)
                                    {
                                        Ln = Group1.Length;
                                    }
                                    else
                                    {
                                        Ln = 16;
                                    }
                                    // The substring is taken from the untrimmed cell and trimmed
                                    // afterwards. Ln comes from the trimmed length, so it never
                                    // exceeds the length of the untrimmed value.
                                    string sCmd30Col = string.Format(cmdValue30, BranchAlias, MySqlHelper.EscapeString(dr["Group1"].ToString().Substring(0, Ln).Trim()));
                                    ChkValue = ObjMain.ExecuteScalar(sCmd30Col);
                                    if (ChkValue == "")
                                    {
                                        int J = 0;
                                        // As with categories, an empty table yields 0, so the
                                        // first group id is 1, and each new group gets the current
                                        // highest id plus one.
                                        string sCmdGrp = "Select IF(Max(GroupID) IS Null,0,Max(GroupID)) as LGrpID From {0}.Group1;";
                                        string sCmdGrp1 = string.Format(sCmdGrp, BranchAlias);
                                        J = Convert.ToInt32(ObjMain.ExecuteScalar(sCmdGrp1));
                                        J++;
                                        string name = dr["Group1"].ToString().Substring(0, Ln).Trim();

                                        string desc = dr["Group1"].ToString().Trim();

                                        // GroupName gets the text capped at 16 characters and
                                        // Description gets the whole trimmed text. Active is -1,
                                        // and Updated and BranchUpdated are given only a MySQL
                                        // type.
                                        string sCmdGrp11 = "Insert INTO {0}.Group1 (GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated) VALUES  (@GroupID, @GroupName, @Description, @DateCreated, @Active, @Updated, @BranchUpdated);";
                                        string sCmdGrp2 = string.Format(sCmdGrp11, BranchAlias);
                                        MySqlParameter[] spGrp = { new MySqlParameter("@GroupID", J),
                                            new MySqlParameter("@GroupName", name),
                                            new MySqlParameter("@Description",desc),
                                            new MySqlParameter("@DateCreated",Curr_DateOnly),
                                            new MySqlParameter("@Active", -1),
                                            new MySqlParameter("@Updated", MySqlDbType.Decimal),
                                            new MySqlParameter("@BranchUpdated", MySqlDbType.Decimal)};
                                        K = ObjMain.ExecuteQuery(sCmdGrp2, spGrp);
                                        // Unlike the category path, the Group1 running number is
                                        // only moved to J when the insert reports one affected
                                        // row.
                                        if (K == 1)
                                        {
                                            string cmdGrp = "Update {0}.runningnumber Set RunningNo=" + J.ToString() + " Where ModuleName='Group1';";
                                            string cmdGrp1 = string.Format(cmdGrp, BranchAlias);
                                            U = ObjCloudMain.ExecuteNonQuery(cmdGrp1);
                                        }

                                    }
                                }
                                string Group2 = dr["Group2"].ToString().Trim();
                                // Same find-or-create steps as Group1, against the Group2 table
                                // and running-number module, with the name capped at 16 characters
                                // for both lookup and storage.
                                if (Group2 != "")
                                {
                                    string cmdValue31 = "select groupid from  {0}.Group2 where  groupname='{1}' ";
                                    if (Group2.Length < 16)
                                    {
                                        Ln = Group2.Length;
                                    }
                                    else
                                    {
                                        Ln = 16;
                                    }
                                    string sCmd31Col = string.Format(cmdValue31, BranchAlias, MySqlHelper.EscapeString(dr["Group2"].ToString().Substring(0, Ln).Trim()));
                                    ChkValue = ObjMain.ExecuteScalar(sCmd31Col);
                                    // No match on the capped name, so a Group2 row is created with
                                    // id max+1. The full trimmed text goes into Description.
                                    if (ChkValue == "")
                                    {
                                        int J = 0;
                                        string sCmdGrp = "Select IF(Max(GroupID) IS Null,0,Max(GroupID)) as LGrpID From {0}.Group2;";
                                        string sCmdGrp1 = string.Format(sCmdGrp, BranchAlias);
                                        J = Convert.ToInt32(ObjMain.ExecuteScalar(sCmdGrp1));
                                        J++;
                                        string name = dr["Group2"].ToString().Substring(0, Ln).Trim();
                                        string desc = dr["Group2"].ToString().Trim();



                                        string sCmdGrp11 = "Insert INTO {0}.Group2 (GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated) VALUES  (@GroupID, @GroupName, @Description, @DateCreated, @Active, @Updated, @BranchUpdated);";
                                        string sCmdGrp2 = string.Format(sCmdGrp11, BranchAlias);
                                        MySqlParameter[] spGrp = { new MySqlParameter("@GroupID", J),
                                                   new MySqlParameter("@GroupName", name),
                                                   new MySqlParameter("@Description", desc),
                                            new MySqlParameter("@DateCreated",Curr_DateOnly),
                                            new MySqlParameter("@Active", -1),
                                            new MySqlParameter("@Updated", MySqlDbType.Decimal),
                                            new MySqlParameter("@BranchUpdated", MySqlDbType.Decimal)};
                                        K = ObjMain.ExecuteQuery(sCmdGrp2, spGrp);
                                        // The Group2 running number follows the new id only after
                                        // a one-row insert.
                                        if (K == 1)
                                        {
                                            string cmdGrp = "Update {0}.runningnumber Set RunningNo=" + J.ToString() + " Where ModuleName='Group2';";
                                            string cmdGrp1 = string.Format(cmdGrp, BranchAlias);
                                            U = ObjCloudMain.ExecuteNonQuery(cmdGrp1);
                                        }

                                    }
                                }
                                string Group3 = dr["Group3"].ToString().Trim();
                                // Same find-or-create steps as Group1, applied to Group3 and its
                                // running-number module.
                                if (Group3 != "")
                                {
                                    string cmdValue32 = "select groupid from  {0}.Group3 where  groupname='{1}' ";
                                    if (Group3.Length < 16)
                                    {
                                        Ln = Group3.Length;
                                    }
                                    else
                                    {
                                        Ln = 16;
                                    }
                                    string sCmd32Col = string.Format(cmdValue32, BranchAlias, MySqlHelper.EscapeString(dr["Group3"].ToString().Substring(0, Ln).Trim()));
                                    ChkValue = ObjMain.ExecuteScalar(sCmd32Col);
                                    // A Group3 row is created only when no group already has this
                                    // capped name.
                                    if (ChkValue == "")
                                    {
                                        int J = 0;
                                        string sCmdGrp = "Select IF(Max(GroupID) IS Null,0,Max(GroupID)) as LGrpID From {0}.Group3;";
                                        string sCmdGrp1 = string.Format(sCmdGrp, BranchAlias);
                                        J = Convert.ToInt32(ObjMain.ExecuteScalar(sCmdGrp1));
                                        J++;
                                        string name = dr["Group3"].ToString().Substring(0, Ln).Trim();
                                        string desc = dr["Group3"].ToString().Trim();



                                        string sCmdGrp11 = "Insert INTO {0}.Group3 (GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated) VALUES  (@GroupID, @GroupName, @Description, @DateCreated, @Active, @Updated, @BranchUpdated);";
                                        string sCmdGrp2 = string.Format(sCmdGrp11, BranchAlias);

                                        MySqlParameter[] spGrp = { new MySqlParameter("@GroupID", J),
                                                   new MySqlParameter("@GroupName", name),
                                                   new MySqlParameter("@Description", desc),
                                            new MySqlParameter("@DateCreated",Curr_DateOnly),
                                            new MySqlParameter("@Active", -1),
                                            new MySqlParameter("@Updated", MySqlDbType.Decimal),
                                            new MySqlParameter("@BranchUpdated", MySqlDbType.Decimal)};
                                        K = ObjMain.ExecuteQuery(sCmdGrp2, spGrp);
                                        // The Group3 running number moves only when the insert
                                        // touched exactly one row.
                                        if (K == 1)
                                        {
                                            string cmdGrp = "Update {0}.runningnumber Set RunningNo=" + J.ToString() + " Where ModuleName='Group3';";
                                            string cmdGrp1 = string.Format(cmdGrp, BranchAlias);
                                            U = ObjCloudMain.ExecuteNonQuery(cmdGrp1);
                                        }
                                    }
                                }
                                string Group4 = dr["Group4"].ToString().Trim();
                                // Same find-or-create steps as Group1, applied to Group4 and its
                                // running-number module.
                                if (Group4 != "")
                                {
                                    string cmdValue33 = "select groupid from  {0}.Group4 where  groupname='{1}' ";
                                    if (Group4.Length < 16)
                                    {
                                        Ln = Group4.Length;
                                    }
                                    else
                                    {
                                        Ln = 16;
                                    }
                                    string sCmd33Col = string.Format(cmdValue33, BranchAlias, MySqlHelper.EscapeString(dr["Group4"].ToString().Substring(0, Ln).Trim()));
                                    ChkValue = ObjMain.ExecuteScalar(sCmd33Col);
                                    // A Group4 row is created with the next GroupID when the
                                    // capped name is not found.
                                    if (ChkValue == "")
                                    {
                                        int J = 0;
                                        string sCmdGrp = "Select IF(Max(GroupID) IS Null,0,Max(GroupID)) as LGrpID From {0}.Group4;";
                                        string sCmdGrp1 = string.Format(sCmdGrp, BranchAlias);
                                        J = Convert.ToInt32(ObjMain.ExecuteScalar(sCmdGrp1));
                                        J++;
                                        string name = dr["Group4"].ToString().Substring(0, Ln).Trim();
                                        string desc = dr["Group4"].ToString().Trim();



                                        string sCmdGrp11 = "Insert INTO {0}.Group4 (GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated) VALUES  (@GroupID, @GroupName, @Description, @DateCreated, @Active, @Updated, @BranchUpdated);";
                                        string sCmdGrp2 = string.Format(sCmdGrp11, BranchAlias);
                                        MySqlParameter[] spGrp = { new MySqlParameter("@GroupID", J),
                                                   new MySqlParameter("@GroupName", name),
                                                   new MySqlParameter("@Description", desc),
                                            new MySqlParameter("@DateCreated",Curr_DateOnly),
                                            new MySqlParameter("@Active", -1),
                                            new MySqlParameter("@Updated", MySqlDbType.Decimal),
                                            new MySqlParameter("@BranchUpdated", MySqlDbType.Decimal)};
                                        K = ObjMain.ExecuteQuery(sCmdGrp2, spGrp);
                                        // The Group4 running number is updated only after a
                                        // one-row insert.
                                        if (K == 1)
                                        {
                                            string cmdGrp = "Update {0}.runningnumber Set RunningNo=" + J.ToString() + " Where ModuleName='Group4';";
                                            string cmdGrp1 = string.Format(cmdGrp, BranchAlias);
                                            U = ObjCloudMain.ExecuteNonQuery(cmdGrp1);
                                        }
                                    }
                                }
                                string Group5 = dr["Group5"].ToString().Trim();
                                // Same find-or-create steps as Group1, applied to Group5 and its
                                // running-number module.
                                if (Group5 != "")
                                {
                                    string cmdValue34 = "select groupid from  {0}.Group5 where  groupname='{1}' ";
                                    if (Group5.Length < 16)
                                    {
                                        Ln = Group5.Length;
                                    }
                                    else
                                    {
                                        Ln = 16;
                                    }
                                    string sCmd34Col = string.Format(cmdValue34, BranchAlias, MySqlHelper.EscapeString(dr["Group5"].ToString().Substring(0, Ln).Trim()));
                                    ChkValue = ObjMain.ExecuteScalar(sCmd34Col);
                                    // A Group5 row is created with the next GroupID when the
                                    // capped name is not found.
                                    if (ChkValue == "")
                                    {
                                        int J = 0;
                                        string sCmdGrp = "Select IF(Max(GroupID) IS Null,0,Max(GroupID)) as LGrpID From {0}.Group5;";
                                        string sCmdGrp1 = string.Format(sCmdGrp, BranchAlias);
                                        J = Convert.ToInt32(ObjMain.ExecuteScalar(sCmdGrp1));
                                        J++;
                                        string name = dr["Group5"].ToString().Substring(0, Ln).Trim();
                                        string desc = dr["Group5"].ToString().Trim();



                                        string sCmdGrp11 = "Insert INTO {0}.Group5 (GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated) VALUES  (@GroupID, @GroupName, @Description, @DateCreated, @Active, @Updated, @BranchUpdated);";
                                        string sCmdGrp2 = string.Format(sCmdGrp11, BranchAlias);
                                        MySqlParameter[] spGrp = { new MySqlParameter("@GroupID", J),
                                                   new MySqlParameter("@GroupName", name),
                                                   new MySqlParameter("@Description", desc),
                                            new MySqlParameter("@DateCreated",Curr_DateOnly),
                                            new MySqlParameter("@Active", -1),
                                            new MySqlParameter("@Updated", MySqlDbType.Decimal),
                                            new MySqlParameter("@BranchUpdated", MySqlDbType.Decimal)};
                                        K = ObjMain.ExecuteQuery(sCmdGrp2, spGrp);
                                        // The Group5 running number is updated only after a
                                        // one-row insert.
                                        if (K == 1)
                                        {
                                            string cmdGrp = "Update {0}.runningnumber Set RunningNo=" + J.ToString() + " Where ModuleName='Group5';";
                                            string cmdGrp1 = string.Format(cmdGrp, BranchAlias);
                                            U = ObjCloudMain.ExecuteNonQuery(cmdGrp1);
                                        }

                                    }
                                }


                                // StockCode, Unit, Notes and Imagepath are copied as trimmed text
                                // into both the update and the insert below. DataTable column
                                // lookup falls back to a case-insensitive match, so "Imagepath"
                                // can read a column named "ImagePath".
                                string StockCode = dr["StockCode"].ToString().Trim();
                                string Unit = dr["Unit"].ToString().Trim();
                                ObjPL.Units = Unit;

                                string Notes = dr["Notes"].ToString().Trim();
                                string Imagepath = dr["Imagepath"].ToString().Trim();

                                // Decides between the two main paths. A barcode that already
                                // exists leads to an update of that item and its stock cost.
                                // Otherwise a new item is inserted under a fresh id.
                                string cmdValue25 = "select barcode from  {0}.inventory where  barcode='{1}' ";
                                string sCmd25Col = string.Format(cmdValue25, BranchAlias, MySqlHelper.EscapeString(Barcode));
                                ChkValue = ObjCloudMain.ExecuteScalar(sCmd25Col);
                                if (ChkValue != "")
                                {
                                    // Barcode is not changed by the update, so the existing
                                    // inventoryID is read once here and used as the key for the
                                    // item and cost-average updates.
                                    string cmdValue20 = "select inventoryID from  {0}.inventory where  barcode='{1}' ";
                                    string sCmd20Col = string.Format(cmdValue20, BranchAlias, MySqlHelper.EscapeString(Barcode));
                                    ChkInvenId = ObjCloudMain.ExecuteScalar(sCmd20Col);
                                    ObjPL.InventoryId = ChkInvenId;

                                    // Overwrites the item's descriptive fields, prices, category
                                    // id and group texts with the file's values. Stock is not
                                    // stored on the inventory row, and it is handled only through
                                    // the cost-average and adjustment tables.
                                    string sCmd2 = "Update {0}.Inventory Set InventoryName=@InventoryName, Description=@Description, CategoryID=@CategoryID ,  Unit=@Unit,Price=@Price,Price2=@Price2,Price3=@Price3, Price4=@Price4, Group1=@Group1,Group2=@Group2 ,  Group3=@Group3,Group4=@Group4,Group5=@Group5,  StockCode=@StockCode , Notes=@Notes, Imagepath=@Imagepath  Where InventoryID=@InventoryID ";
                                    string sCmd21 = string.Format(sCmd2, BranchAlias);
                                    MySqlParameter[] sp11 = {new MySqlParameter("@InventoryName", InventoryName ),
                                                          new MySqlParameter("@Description",Description ),
                                                          new MySqlParameter("@CategoryID",CategoryName),
                                                          new MySqlParameter("@Unit",ObjPL.Units),
                                                          new MySqlParameter("@Price", ObjPL.Price1),
                                                          new MySqlParameter("@Price2", ObjPL.Price2),
                                                          new MySqlParameter("@Price3",ObjPL.Price3),
                                                          new MySqlParameter("@Price4",ObjPL.Price4),
                                                          new MySqlParameter("@Group1",Group1),new MySqlParameter("@Group2",Group2),
                                                           new MySqlParameter("@Group3",Group3),new MySqlParameter("@Group4",Group4),
                                                           new MySqlParameter("@Group5",Group5),
                                                          new MySqlParameter("@StockCode",StockCode),
                                                          new MySqlParameter("@Notes",Notes),new MySqlParameter("@Imagepath",Imagepath),
                                                          new MySqlParameter("@InventoryID",ObjPL.InventoryId)};

                                    K = ObjMain.ExecuteQuery(sCmd21, sp11);

                                    // Only empty stock text or the exact text "0" takes this
                                    // branch. Here the stored quantity is left alone, and only the
                                    // unit cost can change.
                                    if (Stock.Equals(null) || Stock.Equals(string.Empty) || Stock.Equals("0"))
                                    {
                                        ObjPL.PQuantity = 0.0m;
                                        ObjPL.PAmount = 0.0m;
                                        // A positive file cost replaces the stored unit cost, and
                                        // an adjustment row noted "Excel-CloudImport-FC" is
                                        // logged. Its AdjustQuantity parameter is given only a
                                        // MySQL type, not a value.
                                        if (ObjPL.UnitCost > 0)
                                        {
                                            string sCmd3091 = "Update {0}.inventorycostaverage  set  UnitCost=@UnitCost  where InventoryID=@InventoryID;";
                                            string sCmdGrpCrUnt = string.Format(sCmd3091, BranchAlias);
                                            MySqlParameter[] spUNT = { new MySqlParameter("@UnitCost", ObjPL.UnitCost), new MySqlParameter("@InventoryID", ObjPL.InventoryId) };
                                            U = ObjCloudMain.ExecuteQuery(sCmdGrpCrUnt, spUNT);

                                            sCmd = "Insert INTO {0}.inventoryadjust(InventoryID, AdjustQuantity, UnitCost, Notes,DateAdjusted, EmployeeID) values(@InventoryID,@AdjustQuantity,@UnitCost,@Notes,@DateAdjusted,@EmployeeID) ";
                                            string SP30091 = string.Format(sCmd, BranchAlias);
                                            MySqlParameter[] spGSts = { new MySqlParameter("@InventoryID", ObjPL.InventoryId),
                                        new MySqlParameter("@AdjustQuantity",MySqlDbType.Decimal),
                                new MySqlParameter("@UnitCost", ObjPL.UnitCost),
                                new MySqlParameter("@Notes","Excel-CloudImport-FC"),
                                new MySqlParameter("@DateAdjusted", Curr_DateOnly),
                                new MySqlParameter("@EmployeeID", 1)};
                                            K = ObjMain.ExecuteQuery(SP30091, spGSts);
                                        }
                                    }
                                    else
                                    {
                                        // With stock but no usable cost text, nothing is written
                                        // for the stock of an existing item. With both present,
                                        // the new stock is blended into the stored
                                        // weighted-average cost.
                                        if (!(UnitCost.Equals(null) || UnitCost.Equals(string.Empty) || UnitCost.Equals("0")))
                                        {
                                            // Reads the stored purchased quantity, unit cost and
                                            // cut quantity in three separate queries, each keyed
                                            // by the existing InventoryID.
                                            string SL3 = "select PQuantity from {0}.inventorycostaverage where inventoryid={1} ";
                                            string SP3 = string.Format(SL3, BranchAlias, ObjPL.InventoryId);
                                            OldPQty = Convert.ToDecimal(ObjCloudMain.ExecuteScalar(SP3));

                                            string SL4 = "select UnitCost  from {0}.inventorycostaverage where inventoryid={1} ";
                                            string SP4 = string.Format(SL4, BranchAlias, ObjPL.InventoryId);
                                            OldUnitCost = Convert.ToDecimal(ObjCloudMain.ExecuteScalar(SP4));

                                            string SL100 = "select CutQuantity  from {0}.inventorycostaverage where inventoryid={1} ";
                                            string SP100 = string.Format(SL100, BranchAlias, ObjPL.InventoryId);
                                            CutQty = Convert.ToDecimal(ObjCloudMain.ExecuteScalar(SP100));

                                            // Worked example: stored PQuantity 10 and CutQuantity
                                            // 4 leave 6 on hand, which at cost 5 is 30. A new
                                            // stock of 4 at cost 6 adds 24, giving a total of 54.
                                            // The combined quantity becomes 4 + 6 = 10, so the new
                                            // average cost JAmount is 54 / 10 = 5.4.
                                            OldPQty = OldPQty - CutQty;
                                            OldPAmount = OldPQty * OldUnitCost;
                                            NewPAmount = ObjPL.PQuantity * ObjPL.UnitCost;
                                            OldPAmount = OldPAmount + NewPAmount;
                                            ObjPL.PQuantity = ObjPL.PQuantity + OldPQty;

                                            // When the combined quantity is zero, for example file
                                            // stock -6 against 6 on hand, dividing would fail, so
                                            // the total amount itself is used as the cost.
                                            if (ObjPL.PQuantity != 0)
                                            {
                                                JAmount = OldPAmount / ObjPL.PQuantity;
                                            }
                                            else
                                            {
                                                JAmount = OldPAmount;
                                            }
                                            string SPa = "Update {0}.inventorycostaverage  set PQuantity=@PQuantity,PAmount=@PAmount, UnitCost=@UnitCost  where InventoryID=@InventoryID;";
                                            string SPb = string.Format(SPa, BranchAlias);
                                            // The cut quantity is added back before storing, so
                                            // PQuantity keeps its meaning as quantity purchased in
                                            // total: 10 + 4 = 14 in the example. PAmount gets 54
                                            // and UnitCost the average of 5.4.
                                            MySqlParameter[] spGS1 = { new MySqlParameter("@PQuantity", ObjPL.PQuantity + CutQty),
                                         new MySqlParameter("@PAmount", OldPAmount),
                                        new MySqlParameter("@UnitCost", JAmount),
                                        new MySqlParameter("@InventoryID",ObjPL.InventoryId) };
                                            U = ObjCloudMain.ExecuteQuery(SPb, spGS1);


                                            // Logs the file's stock as an adjustment at the file's
                                            // unit cost, not at the averaged cost, with the note
                                            // "Excel-CloudImport".
                                            sCmd = "Insert INTO {0}.inventoryadjust(InventoryID, AdjustQuantity, UnitCost, Notes,DateAdjusted, EmployeeID) values(@InventoryID,@AdjustQuantity,@UnitCost,@Notes,@DateAdjusted,@EmployeeID) ";
                                            string SP30 = string.Format(sCmd, BranchAlias);
                                            MySqlParameter[] spGS = { new MySqlParameter("@InventoryID", ObjPL.InventoryId),
                                        new MySqlParameter("@AdjustQuantity",Convert.ToDecimal(Stock)),
                                new MySqlParameter("@UnitCost", ObjPL.UnitCost),
                                new MySqlParameter("@Notes","Excel-CloudImport"),
                                new MySqlParameter("@DateAdjusted", Curr_DateOnly),
                                new MySqlParameter("@EmployeeID", 1)};
                                            K = ObjMain.ExecuteQuery(SP30, spGS);


                                            // This replaces the JAmount cost written above with
                                            // the file's cost and logs a cost-only adjustment row
                                            // whose AdjustQuantity is given only a type.
                                            if (ObjPL.UnitCost > 0 && ObjPL.PQuantity == 0) // no stock left to average: the file's cost stands
                                            {
                                                string sCmd30 = "Update {0}.inventorycostaverage  set  UnitCost=@UnitCost  where InventoryID=@InventoryID;";
                                                string sCmdGrpCrUnt = string.Format(sCmd30, BranchAlias);
                                                MySqlParameter[] spUNT = { new MySqlParameter("@UnitCost", ObjPL.UnitCost), new MySqlParameter("@InventoryID", ObjPL.InventoryId) };
                                                U = ObjCloudMain.ExecuteQuery(sCmdGrpCrUnt, spUNT);

                                                sCmd = "Insert INTO {0}.inventoryadjust(InventoryID, AdjustQuantity, UnitCost, Notes,DateAdjusted, EmployeeID) values(@InventoryID,@AdjustQuantity,@UnitCost,@Notes,@DateAdjusted,@EmployeeID) ";
                                                string SP30091 = string.Format(sCmd, BranchAlias);
                                                MySqlParameter[] spGSts = { new MySqlParameter("@InventoryID", ObjPL.InventoryId),
                                        new MySqlParameter("@AdjustQuantity",MySqlDbType.Decimal),
                                new MySqlParameter("@UnitCost", ObjPL.UnitCost),
                                new MySqlParameter("@Notes","Excel-CloudImport-FC"),
                                new MySqlParameter("@DateAdjusted", Curr_DateOnly),
                                new MySqlParameter("@EmployeeID", 1)};
                                                K = ObjMain.ExecuteQuery(SP30091, spGSts);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // New items take their id from GetMax_RunningNo for this
                                    // branch. Each of the three paths below then sets the
                                    // 'Inventory' running number to that id.
                                    ObjPL.InventoryId = ObjSel.GetMax_RunningNo(BranchAlias);
                                    // Inserts the full item row. ReorderLevel, SafetyLevel,
                                    // MaxiumLevel and the commission values come from ObjPL fields
                                    // that this method never sets. NoPriceShift, Updated and
                                    // BranchUpdated are given only a MySQL type, and the three ERP
                                    // fields are empty strings.
                                    string sCmd4 = "insert into {0}.inventory(InventoryID,BarCode,InventoryName,Description,CategoryID,Unit,Price,  Price2,Price3,Price4,DateCreated,Group1,Group2,Group3,Group4,Group5,NoPriceShift,Active,Updated,  Notes,BranchUpdated,StockCode,ReorderLevel,SafetyLevel,MaxiumLevel,CommissionPercent1,CommissionPercent2,  CommissionPercent3,CommissionAmount1,CommissionAmount2,ERPItemCode1,ERPItemCode2,ERPItemDesc,Imagepath )  values (@InventoryID,@BarCode, @InventoryName,@Description,@CategoryID,   @Unit,@Price,@Price2,@Price3,@Price4,@DateCreated,@Group1,@Group2,  @Group3,@Group4,@Group5,@NoPriceShift,@Active,@Updated,@Notes,@BranchUpdated, @StockCode,@ReorderLevel ,@SafetyLevel,  @MaxiumLevel,@CommissionPercent1,@CommissionPercent2,@CommissionPercent3,@CommissionAmount1,@CommissionAmount2,  @ERPItemCode1,@ERPItemCode2,@ERPItemDesc,@Imagepath); ";
                                    string PSsCmd4 = string.Format(sCmd4, BranchAlias);
                                    MySqlParameter[] sp56 = {new MySqlParameter("@InventoryID", ObjPL.InventoryId),
                                                        new MySqlParameter("@BarCode",Barcode),
                                                        new MySqlParameter("@InventoryName", InventoryName ),
                                                          new MySqlParameter("@Description",Description ),
                                                          new MySqlParameter("@CategoryID",CategoryName),                                                        
                                                          new MySqlParameter("@Unit",ObjPL.Units),
                                                          new MySqlParameter("@Price", ObjPL.Price1),
                                                          new MySqlParameter("@Price2", ObjPL.Price2),
                                                          new MySqlParameter("@Price3",ObjPL.Price3),
                                                          new MySqlParameter("@Price4",ObjPL.Price4),                                                             
                                new MySqlParameter("@DateCreated",Curr_DateOnly),new MySqlParameter("@Group1",Group1),new MySqlParameter("@Group2",Group2),  new MySqlParameter("@Group3",Group3),new MySqlParameter("@Group4",Group4),
                                new MySqlParameter("@Group5",Group5),
                                new MySqlParameter("@NoPriceShift",MySqlDbType.Decimal),
                                new MySqlParameter("@Active",-1),
                                new MySqlParameter("@Updated",MySqlDbType.Decimal),
                                new MySqlParameter("@Notes",Notes),
                                new MySqlParameter("@BranchUpdated",MySqlDbType.Decimal),
                                         new MySqlParameter("@StockCode",StockCode),
                                         new MySqlParameter("@ReorderLevel",ObjPL.ReoderLevel),
                                         new MySqlParameter("@SafetyLevel",ObjPL.SaftyLevel),
                                         new MySqlParameter("@MaxiumLevel",ObjPL.MaixmumLevel),
                                         new MySqlParameter("@CommissionPercent1",ObjPL.CommPer1),
                                         new MySqlParameter("@CommissionPercent2",ObjPL.CommPer2),
                                         new MySqlParameter("@CommissionPercent3",ObjPL.CommPer3),
                                         new MySqlParameter("@CommissionAmount1",ObjPL.CommAmt1),
                                         new MySqlParameter("@CommissionAmount2",ObjPL.CommAmt2),
                                         new MySqlParameter("@ERPItemCode1",""),
                                         new MySqlParameter("@ERPItemCode2",""),
                                         new MySqlParameter("@ERPItemDesc",""),
                                new MySqlParameter("@Imagepath",Imagepath)};
                                    K = ObjMain.ExecuteQuery(PSsCmd4, sp56);


                                    // A new item with no stock, or with the exact text "0", gets a
                                    // cost-average row set entirely to zero.
                                    if (Stock.Equals(string.Empty) || Stock.Equals(null) || Stock.Equals("0"))
                                    {
                                        string sCmd3 = "INSERT INTO {0}.inventorycostaverage(`InventoryID`, `PQuantity`, `PAmount`, `CutQuantity`, `CutAmount`, `UnitCost`, `RetailQty`, `RetailAmount`)VALUES (@InventoryID,@PQuantity,@PAmount,@CutQuantity,@CutAmount,@UnitCost,@RetailQty,@RetailAmount);";
                                        string sCmd31 = string.Format(sCmd3, BranchAlias);
                                        // int.Parse throws into the catch if the id from
                                        // GetMax_RunningNo is not an integer.
                                        ICObj.InventoryID = int.Parse(ObjPL.InventoryId);
                                        ICObj.PQuantity = decimal.Parse("0.0000");
                                        ICObj.PAmount = decimal.Parse("0.0000");
                                        ICObj.CutQuantity = decimal.Parse("0.0000");
                                        ICObj.CutAmount = decimal.Parse("0.0000");
                                        ICObj.UnitCost = decimal.Parse("0.0000");
                                        ICObj.RetailQty = decimal.Parse("0.0000");
                                        ICObj.RetailAmount = decimal.Parse("0.0000");
                                        MySqlParameter[] spGrp = {new MySqlParameter("@InventoryID",ICObj.InventoryID),
                                                   new MySqlParameter("@PQuantity",ICObj.PQuantity ),
                                                   new MySqlParameter("@PAmount", ICObj.PAmount),
                                            new MySqlParameter("@CutQuantity",ICObj.CutQuantity),
                                            new MySqlParameter("@CutAmount",ICObj.CutAmount ),
                                            new MySqlParameter("@UnitCost",ICObj.UnitCost ),
                                            new MySqlParameter("@RetailQty",ICObj.RetailQty ),
                                            new MySqlParameter("@RetailAmount",ICObj.RetailAmount )};
                                        L = ObjMain.ExecuteQuery(sCmd31, spGrp);
                                        // A positive file cost is then written over the zero unit
                                        // cost, and a zero-quantity adjustment noted
                                        // "Excel-CloudImport-FC" records it.
                                        if (ObjPL.UnitCost > 0)
                                        {
                                            string sCmd30 = "Update {0}.inventorycostaverage  set  UnitCost=@UnitCost  where InventoryID=@InventoryID;";
                                            string sCmdGrpCrUnt = string.Format(sCmd30, BranchAlias);
                                            MySqlParameter[] spUNT = { new MySqlParameter("@UnitCost", ObjPL.UnitCost), new MySqlParameter("@InventoryID", ObjPL.InventoryId) };
                                            U = ObjCloudMain.ExecuteQuery(sCmdGrpCrUnt, spUNT);

                                            sCmd = "Insert INTO {0}.inventoryadjust(InventoryID, AdjustQuantity, UnitCost, Notes,DateAdjusted, EmployeeID) values(@InventoryID,@AdjustQuantity,@UnitCost,@Notes,@DateAdjusted,@EmployeeID) ";
                                            string SP30091 = string.Format(sCmd, BranchAlias);
                                            MySqlParameter[] spGSts = { new MySqlParameter("@InventoryID", ObjPL.InventoryId),
                                        new MySqlParameter("@AdjustQuantity",decimal.Parse("0.0000")),
                                new MySqlParameter("@UnitCost", ObjPL.UnitCost),
                                new MySqlParameter("@Notes","Excel-CloudImport-FC"),
                                new MySqlParameter("@DateAdjusted", Curr_DateOnly),
                                new MySqlParameter("@EmployeeID", 1)};
                                            K = ObjMain.ExecuteQuery(SP30091, spGSts);
                                        }

                                        // Sets the 'Inventory' running number to the id just used,
                                        // so the next call to GetMax_RunningNo starts from it.
                                        string Cmdupr = "update {0}.runningnumber set RunningNo={1}   where ModuleName='Inventory';";
                                        string CmdIvnid = string.Format(Cmdupr, BranchAlias, ObjPL.InventoryId);
                                        U = ObjCloudMain.ExecuteNonQuery(CmdIvnid);
                                    }
                                    else
                                    {

                                        // ICObj supplies zeros for the cut and retail columns of
                                        // the cost-average insert in both branches below.
                                        ICObj.InventoryID = int.Parse(ObjPL.InventoryId);
                                        ICObj.PQuantity = decimal.Parse("0.0000");
                                        ICObj.PAmount = decimal.Parse("0.0000");
                                        ICObj.CutQuantity = decimal.Parse("0.0000");
                                        ICObj.CutAmount = decimal.Parse("0.0000");
                                        ICObj.UnitCost = decimal.Parse("0.0000");
                                        ICObj.RetailQty = decimal.Parse("0.0000");
                                        ICObj.RetailAmount = decimal.Parse("0.0000");

                                        // When the stock is given but the cost is empty or "0",
                                        // the quantity is also zeroed. The new item's cost-average
                                        // row starts at all zeros, and no adjustment row is
                                        // logged, so the file's stock is not recorded.
                                        if (UnitCost.Equals(null) || UnitCost.Equals(string.Empty) || UnitCost.Equals("0"))
                                        {
                                            ObjPL.UnitCost = 0.0m;
                                            ObjPL.PAmount = 0.0m;
                                            ObjPL.PQuantity = 0.0m;
                                            string sCmd3 = "INSERT INTO {0}.inventorycostaverage(`InventoryID`, `PQuantity`, `PAmount`, `CutQuantity`, `CutAmount`, `UnitCost`, `RetailQty`, `RetailAmount`)VALUES (@InventoryID,@PQuantity,@PAmount,@CutQuantity,@CutAmount,@UnitCost,@RetailQty,@RetailAmount);";
                                            string sCmd31 = string.Format(sCmd3, BranchAlias);
                                            MySqlParameter[] spGrp2 = {new MySqlParameter("@InventoryID",ObjPL.InventoryId),
                                                   new MySqlParameter("@PQuantity",ObjPL.PQuantity ),
                                                   new MySqlParameter("@PAmount", ObjPL.PAmount),
                                            new MySqlParameter("@CutQuantity",ICObj.CutQuantity),
                                            new MySqlParameter("@CutAmount",ICObj.CutAmount ),
                                            new MySqlParameter("@UnitCost",ObjPL.UnitCost ),
                                            new MySqlParameter("@RetailQty",ICObj.RetailQty ),
                                            new MySqlParameter("@RetailAmount",ICObj.RetailAmount )};
                                            L = ObjMain.ExecuteQuery(sCmd31, spGrp2);


                                            // This branch also sets the 'Inventory' running number
                                            // to the new id.
                                            string Cmdupr = "update {0}.runningnumber set RunningNo={1} where ModuleName='Inventory';";
                                            string CmdIvnid = string.Format(Cmdupr, BranchAlias, ObjPL.InventoryId);
                                            U = ObjCloudMain.ExecuteNonQuery(CmdIvnid);
                                        }
                                        else
                                        {
                                            // Opening value is cost times stock: 12 units at 2.5
                                            // give a PAmount of 30. The cost-average row starts
                                            // with the file's quantity, this amount and the file's
                                            // unit cost.
                                            ObjPL.UnitCost = Convert.ToDecimal(UnitCost);
                                            ObjPL.PAmount = Convert.ToDecimal(UnitCost) * Convert.ToDecimal(Stock);
                                            string sCmd3 = "INSERT INTO {0}.inventorycostaverage(`InventoryID`, `PQuantity`, `PAmount`, `CutQuantity`, `CutAmount`, `UnitCost`, `RetailQty`, `RetailAmount`)VALUES (@InventoryID,@PQuantity,@PAmount,@CutQuantity,@CutAmount,@UnitCost,@RetailQty,@RetailAmount);";
                                            string sCmd31 = string.Format(sCmd3, BranchAlias);
                                            MySqlParameter[] spGrp = {new MySqlParameter("@InventoryID",ObjPL.InventoryId),
                                                   new MySqlParameter("@PQuantity", ObjPL.PQuantity),
                                                   new MySqlParameter("@PAmount", ObjPL.PAmount),
                                            new MySqlParameter("@CutQuantity",ICObj.CutQuantity),
                                            new MySqlParameter("@CutAmount",ICObj.CutAmount ),
                                            new MySqlParameter("@UnitCost",ObjPL.UnitCost),
                                            new MySqlParameter("@RetailQty",ICObj.RetailQty ),
                                            new MySqlParameter("@RetailAmount",ICObj.RetailAmount )};
                                            L = ObjMain.ExecuteQuery(sCmd31, spGrp);

                                            // Logs the opening stock as an adjustment with the
                                            // note "Excel-CloudImport", using the parsed quantity
                                            // and cost.
                                            sCmd = "Insert INTO {0}.inventoryadjust(InventoryID, AdjustQuantity, UnitCost,Notes,DateAdjusted, EmployeeID) values(@InventoryID,@AdjustQuantity , @UnitCost,@Notes,@DateAdjusted,@EmployeeID) ";
                                            string SP30 = string.Format(sCmd, BranchAlias);
                                            MySqlParameter[] spGS = { new MySqlParameter("@InventoryID", ObjPL.InventoryId),
                                                 new MySqlParameter("@AdjustQuantity",ObjPL.PQuantity),
                                                 new MySqlParameter("@UnitCost", ObjPL.UnitCost),
                                                 new MySqlParameter("@Notes","Excel-CloudImport"),
                                                 new MySqlParameter("@DateAdjusted", Curr_DateOnly),
                                                 new MySqlParameter("@EmployeeID", 1)};
                                            K = ObjMain.ExecuteQuery(SP30, spGS);

                                            // A negative cost skips this step. A positive one
                                            // rewrites the same unit cost and logs a second,
                                            // zero-quantity row noted "Excel-CloudImport-FC", as
                                            // the other paths do.
                                            if (ObjPL.UnitCost > 0)
                                            {
                                                string sCmd30 = "Update {0}.inventorycostaverage  set  UnitCost=@UnitCost  where InventoryID=@InventoryID;";
                                                string sCmdGrpCrUnt = string.Format(sCmd30, BranchAlias);
                                                MySqlParameter[] spUNT = { new MySqlParameter("@UnitCost", ObjPL.UnitCost), new MySqlParameter("@InventoryID", ObjPL.InventoryId) };
                                                U = ObjCloudMain.ExecuteQuery(sCmdGrpCrUnt, spUNT);

                                                sCmd = "Insert INTO {0}.inventoryadjust(InventoryID, AdjustQuantity, UnitCost, Notes,DateAdjusted, EmployeeID) values(@InventoryID,@AdjustQuantity,@UnitCost,@Notes,@DateAdjusted,@EmployeeID) ";
                                                string SP30091 = string.Format(sCmd, BranchAlias);
                                                MySqlParameter[] spGSts = { new MySqlParameter("@InventoryID", ObjPL.InventoryId),
                                                 new MySqlParameter("@AdjustQuantity",0.0),
                                                 new MySqlParameter("@UnitCost", ObjPL.UnitCost),
                                                 new MySqlParameter("@Notes","Excel-CloudImport-FC"),
                                                 new MySqlParameter("@DateAdjusted", Curr_DateOnly),
                                                 new MySqlParameter("@EmployeeID", 1)};
                                                K = ObjMain.ExecuteQuery(SP30091, spGSts);
                                            }

                                            // The 'Inventory' running number ends at the new id in
                                            // this branch as well.
                                            string Cmdupr1 = "update {0}.runningnumber set RunningNo={1}  where ModuleName='Inventory';";
                                            string CmdIvnid1 = string.Format(Cmdupr1, BranchAlias, ObjPL.InventoryId);
                                            U = ObjCloudMain.ExecuteNonQuery(CmdIvnid1);
                                        }


                                    }
                                }


                            }
                            else
                            {
                                // Both scripts are registered under fixed keys. However many rows
                                // lack a barcode, the alert and redirect therefore appear once.
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "Javascript", "javascript:GetActiveSession5();", true);
                                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Your Imported Excel File Have some issue ! ');location.href='InventoryMaster.aspx' ", true);
                            }
                        }
                        // The grid shows the hand-split raw rows with the file name as caption.
                        // The success message is appended even when some rows were skipped for
                        // having no barcode.
                        GridView1.Caption = Path.GetFileName(FilePath);
                        GridView1.DataSource = dt;
                        GridView1.DataBind();
                        AlertA.Visible = true;
                        sb.Append("Inventory Imported  Successfully.<br/>");
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "return GetActiveSession5()", true);
                        lblimportError.Text = sb.ToString();
                    }
                    else
                    {

                        // More than 3000 typed rows writes nothing to the database. Only the limit
                        // message is logged and shown.
                        AlertA.Visible = true;
                        Log.Info("Excel File only Can Import 3000 records.");
                        sb.AppendLine("Excel File only Can Import 3000 records.<br/>");
                        lblimportError.Text = sb.ToString();
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "Javascript", "javascript:GetActiveSession5();", true);

                    }
                }
                else
                {
                    // Reached when ValidateCSVHeader rejects the file. No rows are read or
                    // written, and the message goes to the label, the log and a browser alert.
                    AlertA.Visible = true;
                    Log.Info("Invalid Excel Format");
                    sb.AppendLine("Invalid Excel Format.<br/>");
                    lblimportError.Text = sb.ToString();
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "Javascript", "javascript:GetActiveSession5();", true);
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Invalid Excel Format.' );", true);
                }
            }
            catch (Exception EX)
            {
                // Logs the branch alias and the exception message, and shows both messages in
                // lblimportError, including the exception text.
                AlertA.Visible = true;
                Log.Info("Imported  Excel having some Data Issue.Import valid Excel File.");
                Log.Info("Database:" + BranchAlias);
                Log.Error("Excel Data Not In a Correct Format:" + EX.Message);
                sb.AppendLine("Imported  Excel having some Data Type Issue.<br/>");
                sb.AppendLine("Excel Data Not In a Correct Format:" + Convert.ToString(EX.Message) + "<br/>");
                lblimportError.Text = sb.ToString();
                Page.ClientScript.RegisterStartupScript(this.GetType(), "Javascript", "javascript:GetActiveSession5();", true);
            }
            finally
            {
                // Runs after success, rejection or an exception alike. When the branch's
                // IsWebOrderApp value in Portaldb.companydetails is "Y", the price-flag,
                // schedule-flag and web-stock refreshes run in that order for BranchAlias.
                string Result111 = ObjMain.ExecuteScalar("Select IsWebOrderApp from Portaldb.companydetails where cd_branchAlias='" + BranchAlias + "'; ");
                if (Result111.Equals("Y"))
                {
                    INS_PriceFlage(BranchAlias);
                    INS_ScheduleFlag(BranchAlias);
                    INS_WebStock(BranchAlias);
                }
                Page.ClientScript.RegisterStartupScript(this.GetType(), "Javascript", "javascript:GetActiveSession5();", true);
            }

        }
    }

}
