/*
 * Serves the stock pages' HTTP API on a MySQL branch database. Each handler first checks
 * Api.Authorized. It then opens its own connection on the database named by the dbname query value
 * (or the body's dbname for PUTs), runs parameterised SQL and answers with the rows as JSON.
 * Transfer and Receive build one note as a header row with Details and Costs lists, and the list,
 * post and put routes all answer through them. Ledger rows are written only through InsertLedger.
 * PostTransferStock books the cost rows that PostStockTransferDetailedCost stored earlier, and it
 * first deletes that transfer number's earlier 'TrS Stock Out' rows, so posting again replaces
 * them rather than adding more.
 */
using System.Text.Json;
using MySqlConnector;
using static MILALIX.Services.Api;

namespace MILALIX.Services;

// Backend API of the stock pages (area stock), on the branch database named by dbname (for PUTs: the "dbname" of
// the JSON body): items, categories and cost averages; the batch ledger (inventorycostaveragedetail: a row a batch
// movement, InQty/OutQty at UnitCost); stock adjust groups and their units; transfer, receive and return notes with
// the batches they move. Names of the answers are the column names the pages and MilaLix.Model read.
public static class StockRoutes
{
    static MySqlConnection Open(string db)
    {
        var con = new MySqlConnection(Api.ConnectionString(db) + ";ConvertZeroDateTime=True");
        con.Open();
        return con;
    }

    static object Scalar(MySqlConnection con, string sql, params (string, object)[] args)
    {
        using var cmd = new MySqlCommand(sql, con);
        foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
        return cmd.ExecuteScalar();
    }

    static bool Has(JsonElement e, string name) => Prop(e, name) != null;

    // A date of the body as MySQL takes it, or null when absent.
    static object Date(JsonElement e, string name)
    {
        string s = Str(e, name, null);
        return DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d) && d.Year > 1900 ? d : null;
    }

    static string Db(JsonElement body) => Str(body, "dbname", null);

    const string LedgerColumns = "DetailID AS stockid, InventoryID AS inventoryid, IFNULL(BatchID,'') AS batchid, InQty AS inqty, OutQty AS outqty, " +
        "UnitCost AS unitcost, DATE_FORMAT(IFNULL(StockDate,'2000-01-01'),'%Y-%m-%dT%H:%i:%s') AS stockdate, IFNULL(Notes,'') AS notes, " +
        "DATE_FORMAT(IFNULL(ExpiryDate,'2000-01-01'),'%Y-%m-%dT%H:%i:%s') AS expirydate, ExpiryAlarm AS expiryalarm, IFNULL(RefNo,'') AS refno";

    static void InsertLedger(MySqlConnection con, object inventoryId, string batch, decimal inQty, decimal outQty, decimal unitCost, object stockDate, string notes, string refNo, object expiry = null, int alarm = 0)
    {
        Execute(con, "INSERT INTO inventorycostaveragedetail (InventoryID, BatchID, InQty, OutQty, UnitCost, StockDate, Notes, RefNo, ExpiryDate, ExpiryAlarm) " +
            "VALUES (@i, @b, @in, @out, @c, IFNULL(@d, NOW()), @n, @r, @e, @a)",
            ("@i", inventoryId), ("@b", batch), ("@in", inQty), ("@out", outQty), ("@c", unitCost), ("@d", stockDate), ("@n", notes), ("@r", refNo), ("@e", expiry), ("@a", alarm));
    }

    static object InventoryIdByBarcode(MySqlConnection con, string barcode) =>
        Scalar(con, "SELECT InventoryID FROM inventory WHERE BarCode = @b LIMIT 1", ("@b", barcode));

    static Dictionary<string, object> Transfer(MySqlConnection con, object transferId)
    {
        var head = Rows(con, "SELECT TransferID, FromBranchID, ToBranchID, TransferNo, DATE_FORMAT(TransferDate,'%Y-%m-%d') AS TransferDate, " +
            "DATE_FORMAT(SendDateTime,'%Y-%m-%d %H:%i:%s') AS SendDateTime, ConfirmNo, DATE_FORMAT(ConfirmDateTime,'%Y-%m-%d %H:%i:%s') AS ConfirmDateTime, " +
            "SubTotal, TTotal, SendFlag, ConfirmFlag, TNotes, Employeename FROM transferstock WHERE TransferID = @t", ("@t", transferId));
        if (head.Count == 0) return null;
        head[0]["Details"] = Rows(con, "SELECT TSDetailID, InventoryID, Barcode, PackQuantity, PackPrice, ItemTotal FROM transferstockdetail WHERE TransferID = @t ORDER BY TSDetailID", ("@t", transferId));
        head[0]["Costs"] = Rows(con, "SELECT TransferCostID, InventoryID, Barcode, BatchID, Qty, UnitCost, RejectedQty FROM transferstockdetailedcost WHERE TransferID = @t ORDER BY TransferCostID", ("@t", transferId));
        return head[0];
    }

    static Dictionary<string, object> Receive(MySqlConnection con, object receiveId)
    {
        var head = Rows(con, "SELECT ReceiveID, TransferID, FromBranchID, ToBranchID, TransferNo, DATE_FORMAT(TransferDate,'%Y-%m-%d') AS TransferDate, " +
            "DATE_FORMAT(SendDateTime,'%Y-%m-%d %H:%i:%s') AS SendDateTime, ConfirmNo, DATE_FORMAT(ConfirmDateTime,'%Y-%m-%d %H:%i:%s') AS ConfirmDateTime, " +
            "ConfirmFlag, TTotal, AcceptTotal, TNotes, Employeename FROM receivestock WHERE ReceiveID = @r", ("@r", receiveId));
        if (head.Count == 0) return null;
        head[0]["Details"] = Rows(con, "SELECT TSDetailID, Barcode, SendQuantity, DeliveryQuantity, AcceptQuantity, RejectQuantity FROM receivestockdetail WHERE ReceiveID = @r", ("@r", receiveId));
        head[0]["Costs"] = Rows(con, "SELECT ReceiveCostID, InventoryID, Barcode, BatchID, Qty, UnitCost, AcceptedQty FROM receivestockdetailedcost WHERE ReceiveID = @r ORDER BY ReceiveCostID", ("@r", receiveId));
        return head[0];
    }

    public static void Map(WebApplication app)
    {
        // ---- items, categories, cost averages and the batch ledger ----
        app.MapGet("/api/Inventory/GetInventories", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            return Json(Rows(con, "SELECT I.InventoryID, I.BarCode AS Barcode, I.InventoryName, IFNULL(I.Description,'') AS Description, I.CategoryID, I.Class, " +
                "IFNULL(I.Unit,'') AS Unit, I.Price, I.Price2, I.Price3, I.Price4, IFNULL(C.PQuantity - (C.CutQuantity + C.RetailQty), 0) AS Onhand, " +
                "I.ReorderLevel, I.Active, IFNULL(I.StockCode,'') AS StockCode FROM inventory I LEFT JOIN inventorycostaverage C ON C.InventoryID = I.InventoryID ORDER BY I.InventoryID"));
        });

        app.MapGet("/api/Inventory/GetCategories", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            return Json(Rows(con, "SELECT CategoryID, CAST(CategoryNumber AS CHAR) AS CategoryNumber, CategoryName, IFNULL(Description,'') AS Description, Active FROM inventorycategories ORDER BY CategoryID"));
        });

        app.MapGet("/api/Inventory/GetInventoryCostAverage", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            return Json(Rows(con, "SELECT InventoryID, PQuantity, PAmount, CutQuantity, CutAmount, UnitCost, RetailQty AS RetailQTY, RetailAmount FROM inventorycostaverage ORDER BY InventoryID"));
        });

        // Sets the given figures of each item's cost average (a row is made for an item that has none).
        app.MapPut("/api/Inventory/PutInventoryCostAverage", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            int n = 0;
            foreach (var item in Items(body))
            {
                object id = Num(item, "InventoryID");
                Execute(con, "INSERT IGNORE INTO inventorycostaverage (InventoryID) VALUES (@i)", ("@i", id));
                foreach (var col in new[] { "PQuantity", "PAmount", "CutQuantity", "CutAmount", "UnitCost", "RetailQty", "RetailAmount" })
                    if (Has(item, col))
                        Execute(con, "UPDATE inventorycostaverage SET " + col + " = @v WHERE InventoryID = @i", ("@v", Num(item, col)), ("@i", id));
                n++;
            }
            return Json(new Dictionary<string, object> { ["updated"] = n });
        });

        app.MapGet("/api/Inventory/GetInventoryCostAverageDetail", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            return Json(Rows(con, "SELECT " + LedgerColumns + " FROM inventorycostaveragedetail ORDER BY DetailID"));
        });

        // Batch ledger rows: {inventoryid, batchid, inqty, outqty, unitcost, stockdate, notes, expirydate, expiryalarm, refno}.
        app.MapPost("/api/Inventory/PostInventoryCostAverageDetail", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            var ids = new List<long>();
            foreach (var item in Items(body))
            {
                InsertLedger(con, Num(item, "inventoryid"), Str(item, "batchid"), Num(item, "inqty"), Num(item, "outqty"), Num(item, "unitcost"),
                    Date(item, "stockdate"), Str(item, "notes"), Str(item, "refno"), Date(item, "expirydate"), (int)Num(item, "expiryalarm"));
                ids.Add(Convert.ToInt64(Scalar(con, "SELECT LAST_INSERT_ID()")));
            }
            return Json(Rows(con, "SELECT " + LedgerColumns + " FROM inventorycostaveragedetail WHERE FIND_IN_SET(DetailID, @ids)", ("@ids", string.Join(",", ids))));
        });

        // Adjustment rows: {InventoryID, AdjustQuantity, UnitCost, Notes, DateAdjusted, EmployeeID, Userid}.
        app.MapPost("/api/Inventory/PostInventoryAdjust", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            var ids = new List<long>();
            foreach (var item in Items(body))
                ids.Add(Insert(con, "INSERT INTO inventoryadjust (InventoryID, AdjustQuantity, UnitCost, Notes, DateAdjusted, EmployeeID, Userid) VALUES (@i, @q, @c, @n, IFNULL(@d, NOW()), @e, @u)",
                    ("@i", Num(item, "InventoryID")), ("@q", Num(item, "AdjustQuantity")), ("@c", Num(item, "UnitCost")), ("@n", Str(item, "Notes")),
                    ("@d", Date(item, "DateAdjusted")), ("@e", Num(item, "EmployeeID", 1)), ("@u", Has(item, "Userid") ? (object)Num(item, "Userid") : null)));
            return Json(Rows(con, "SELECT AdjustID, InventoryID, AdjustQuantity, UnitCost, Notes, DATE_FORMAT(DateAdjusted,'%Y-%m-%d %H:%i:%s') AS DateAdjusted FROM inventoryadjust WHERE FIND_IN_SET(AdjustID, @ids)",
                ("@ids", string.Join(",", ids))));
        });

        // ---- stock adjust groups (a batch adjust) and their units (its item lines); Status 1 = posted ----
        const string GroupColumns = "ID, AdjustNo, DATE_FORMAT(AdjustDate,'%Y-%m-%d %H:%i:%s') AS AdjustDate, IFNULL(Notes,'') AS Notes, Status, Source, IFNULL(UserName,'') AS UserName, " +
            "DATE_FORMAT(PostedDate,'%Y-%m-%d %H:%i:%s') AS PostedDate";
        const string UnitColumns = "ID, GroupID, InventoryID, Barcode, IFNULL(BatchID,'') AS BatchID, AdjustQty, UnitCost, DATE_FORMAT(ExpiryDate,'%Y-%m-%d') AS ExpiryDate, IFNULL(Notes,'') AS Notes, Status";

        app.MapGet("/api/StockAdjust/GetStockAdjustGroupUnit", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            return Json(Rows(con, "SELECT " + GroupColumns + " FROM stockadjustgroupunit ORDER BY ID"));
        });

        app.MapGet("/api/StockAdjust/GetStockAdjustUnit", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            return Json(Rows(con, "SELECT " + UnitColumns + " FROM stockadjustunit ORDER BY ID"));
        });

        // A new group {Notes, Source, UserID, UserName, AdjustDate}: numbered ADJ-0000001 on.
        app.MapPost("/api/StockAdjust/PostStockAdjustGroup", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            long id = Insert(con, "INSERT INTO stockadjustgroupunit (AdjustDate, Notes, Status, Source, UserID, UserName) VALUES (IFNULL(@d, NOW()), @n, 0, @s, @u, @un)",
                ("@d", Date(body, "AdjustDate")), ("@n", Str(body, "Notes")), ("@s", Str(body, "Source", "WEB")), ("@u", Num(body, "UserID")), ("@un", Str(body, "UserName")));
            Execute(con, "UPDATE stockadjustgroupunit SET AdjustNo = CONCAT('ADJ-', LPAD(ID, 7, '0')) WHERE ID = @id AND IFNULL(AdjustNo,'') = ''", ("@id", id));
            return Json(Rows(con, "SELECT " + GroupColumns + " FROM stockadjustgroupunit WHERE ID = @id", ("@id", id))[0]);
        });

        // Units {GroupID, InventoryID, Barcode, BatchID, AdjustQty, UnitCost, ExpiryDate, Notes}.
        app.MapPost("/api/StockAdjust/PostStockAdjustUnit", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            var ids = new List<long>();
            foreach (var item in Items(body))
                ids.Add(Insert(con, "INSERT INTO stockadjustunit (GroupID, InventoryID, Barcode, BatchID, AdjustQty, UnitCost, ExpiryDate, Notes, Status) VALUES (@g, @i, @b, @bt, @q, @c, @e, @n, 0)",
                    ("@g", Num(item, "GroupID")), ("@i", Num(item, "InventoryID")), ("@b", Str(item, "Barcode")), ("@bt", Str(item, "BatchID")),
                    ("@q", Num(item, "AdjustQty")), ("@c", Num(item, "UnitCost")), ("@e", Date(item, "ExpiryDate")), ("@n", Str(item, "Notes"))));
            return Json(Rows(con, "SELECT " + UnitColumns + " FROM stockadjustunit WHERE FIND_IN_SET(ID, @ids)", ("@ids", string.Join(",", ids))));
        });

        // {dbname, ID, Notes?, Status?}: Status 1 stamps the posting date.
        app.MapPut("/api/StockAdjust/PutStockAdjustGroupUnitByID", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(Db(body));
            object id = Num(body, "ID");
            if (Has(body, "Notes")) Execute(con, "UPDATE stockadjustgroupunit SET Notes = @n WHERE ID = @id", ("@n", Str(body, "Notes")), ("@id", id));
            if (Has(body, "Status")) Execute(con, "UPDATE stockadjustgroupunit SET Status = @s, PostedDate = IF(@s = 1, NOW(), NULL) WHERE ID = @id", ("@s", Num(body, "Status")), ("@id", id));
            var rows = Rows(con, "SELECT " + GroupColumns + " FROM stockadjustgroupunit WHERE ID = @id", ("@id", id));
            return rows.Count == 0 ? Results.NotFound() : Json(rows[0]);
        });

        // {dbname, ID, AdjustQty?, UnitCost?, BatchID?, Status?}.
        app.MapPut("/api/StockAdjust/PutStockAdjustUnitByID", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(Db(body));
            object id = Num(body, "ID");
            foreach (var col in new[] { "AdjustQty", "UnitCost", "Status" })
                if (Has(body, col)) Execute(con, "UPDATE stockadjustunit SET " + col + " = @v WHERE ID = @id", ("@v", Num(body, col)), ("@id", id));
            if (Has(body, "BatchID")) Execute(con, "UPDATE stockadjustunit SET BatchID = @v WHERE ID = @id", ("@v", Str(body, "BatchID")), ("@id", id));
            var rows = Rows(con, "SELECT " + UnitColumns + " FROM stockadjustunit WHERE ID = @id", ("@id", id));
            return rows.Count == 0 ? Results.NotFound() : Json(rows[0]);
        });

        // ---- transfer notes of the sending branch ----
        app.MapGet("/api/StockTransfer/GetTransferStockList", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            var list = new List<Dictionary<string, object>>();
            foreach (var t in Rows(con, "SELECT TransferID FROM transferstock ORDER BY TransferID"))
                list.Add(Transfer(con, t["TransferID"]));
            return Json(list);
        });

        // Books transfer {TransferID} out of the batch ledger: a 'TrS Stock Out' row a cost row (RefNo = the transfer no).
        app.MapPost("/api/StockTransfer/PostTransferStock", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            var transfer = Transfer(con, Num(body, "TransferID"));
            if (transfer == null) return Results.NotFound(new Dictionary<string, object> { ["message"] = "No such transfer" });
            string no = Convert.ToString(transfer["TransferNo"]);
            Execute(con, "DELETE FROM inventorycostaveragedetail WHERE RefNo = @r AND Notes = 'TrS Stock Out'", ("@r", no));
            foreach (var c in (List<Dictionary<string, object>>)transfer["Costs"])
                InsertLedger(con, c["InventoryID"], Convert.ToString(c["BatchID"]), 0, Convert.ToDecimal(c["Qty"]), Convert.ToDecimal(c["UnitCost"]), null, "TrS Stock Out", no);
            return Json(transfer);
        });

        // Recosts transfer {dbname, TransferID}: its header totals from its lines.
        app.MapPut("/api/StockTransfer/PutTransferStock", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(Db(body));
            object id = Num(body, "TransferID");
            Execute(con, "UPDATE transferstock SET SubTotal = (SELECT IFNULL(SUM(ItemTotal),0) FROM transferstockdetail WHERE TransferID = @t), " +
                "TTotal = (SELECT IFNULL(SUM(ItemTotal),0) FROM transferstockdetail WHERE TransferID = @t) - Discount + GST WHERE TransferID = @t", ("@t", id));
            var transfer = Transfer(con, id);
            return transfer == null ? Results.NotFound() : Json(transfer);
        });

        // {dbname, TransferID, Details: [{Barcode, BatchID, RejectedQty}]}: the batches' rejected quantities, then each
        // line's cost from its batches (PackPrice = average cost sent, ItemTotal = cost of what was kept by the receiver).
        app.MapPut("/api/StockTransfer/PutTransferStockDetailedCost", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(Db(body));
            object id = Num(body, "TransferID");
            if (Has(body, "Details"))
                foreach (var item in Items(body, "Details"))
                    Execute(con, "UPDATE transferstockdetailedcost SET RejectedQty = @q WHERE TransferID = @t AND Barcode = @b AND BatchID = @bt",
                        ("@q", Num(item, "RejectedQty")), ("@t", id), ("@b", Str(item, "Barcode")), ("@bt", Str(item, "BatchID")));
            Execute(con, "UPDATE transferstockdetail D JOIN (SELECT Barcode, SUM(Qty) AS Q, SUM(Qty * UnitCost) AS A, SUM((Qty - RejectedQty) * UnitCost) AS K " +
                "FROM transferstockdetailedcost WHERE TransferID = @t GROUP BY Barcode) C ON C.Barcode = D.Barcode " +
                "SET D.PackPrice = IF(C.Q = 0, 0, C.A / C.Q), D.ItemTotal = C.K WHERE D.TransferID = @t", ("@t", id));
            var transfer = Transfer(con, id);
            return transfer == null ? Results.NotFound() : Json(transfer);
        });

        // Batches a transfer takes: [{TransferID, InventoryID, Barcode, BatchID, Qty, UnitCost}].
        app.MapPost("/api/StockTransfer/PostStockTransferDetailedCost", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            var ids = new List<long>();
            foreach (var item in Items(body, "Details"))
                ids.Add(Insert(con, "INSERT INTO transferstockdetailedcost (TransferID, InventoryID, Barcode, BatchID, Qty, UnitCost, RejectedQty) VALUES (@t, @i, @b, @bt, @q, @c, 0)",
                    ("@t", Num(item, "TransferID", Num(body, "TransferID"))), ("@i", Num(item, "InventoryID")), ("@b", Str(item, "Barcode")), ("@bt", Str(item, "BatchID")),
                    ("@q", Num(item, "Qty")), ("@c", Num(item, "UnitCost"))));
            return Json(Rows(con, "SELECT TransferCostID, TransferID, InventoryID, Barcode, BatchID, Qty, UnitCost, RejectedQty FROM transferstockdetailedcost WHERE FIND_IN_SET(TransferCostID, @ids)",
                ("@ids", string.Join(",", ids))));
        });

        // Takes a transfer's batches back: its cost rows and the ledger rows booked for it.
        app.MapDelete("/api/StockTransfer/DeleteStockTransferDetailedCost", (HttpRequest request, string dbname, int transferid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            string no = Convert.ToString(Scalar(con, "SELECT TransferNo FROM transferstock WHERE TransferID = @t", ("@t", transferid)));
            Execute(con, "DELETE FROM inventorycostaveragedetail WHERE RefNo = @r AND Notes = 'TrS Stock Out'", ("@r", no));
            using var cmd = new MySqlCommand("DELETE FROM transferstockdetailedcost WHERE TransferID = @t", con);
            cmd.Parameters.AddWithValue("@t", transferid);
            return Json(new Dictionary<string, object> { ["TransferID"] = transferid, ["deleted"] = cmd.ExecuteNonQuery() });
        });

        // ---- receive notes of the receiving branch ----
        app.MapGet("/api/ReceiveStock/GetReceiveStockList", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            var list = new List<Dictionary<string, object>>();
            foreach (var r in Rows(con, "SELECT ReceiveID FROM receivestock ORDER BY ReceiveID"))
                list.Add(Receive(con, r["ReceiveID"]));
            return Json(list);
        });

        app.MapGet("/api/ReceiveStock/GetReceiveStockByReceiveId", (HttpRequest request, string dbname, int receiveid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            var receive = Receive(con, receiveid);
            return receive == null ? Results.NotFound(new Dictionary<string, object> { ["message"] = "No such receive note" }) : Json(receive);
        });

        // The batches coming with transfer {ReceiveID, Details: [{Barcode, BatchID, Qty, UnitCost}]} (the item by barcode here).
        app.MapPost("/api/ReceiveStock/PostReceiveStock", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            object id = Num(body, "ReceiveID");
            Execute(con, "DELETE FROM receivestockdetailedcost WHERE ReceiveID = @r", ("@r", id));
            foreach (var item in Items(body, "Details"))
                Execute(con, "INSERT INTO receivestockdetailedcost (ReceiveID, InventoryID, Barcode, BatchID, Qty, UnitCost, AcceptedQty) VALUES (@r, IFNULL(@i, 0), @b, @bt, @q, @c, 0)",
                    ("@r", id), ("@i", InventoryIdByBarcode(con, Str(item, "Barcode"))), ("@b", Str(item, "Barcode")), ("@bt", Str(item, "BatchID")),
                    ("@q", Num(item, "Qty")), ("@c", Num(item, "UnitCost")));
            return Json(Rows(con, "SELECT ReceiveCostID, ReceiveID, InventoryID, Barcode, BatchID, Qty, UnitCost, AcceptedQty FROM receivestockdetailedcost WHERE ReceiveID = @r", ("@r", id)));
        });

        // {dbname, ReceiveID, AcceptTotal?}: the accepted total (by default the cost of the accepted batches).
        app.MapPut("/api/ReceiveStock/PutReceiveStock", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(Db(body));
            object id = Num(body, "ReceiveID");
            object total = Has(body, "AcceptTotal") ? Num(body, "AcceptTotal")
                : Scalar(con, "SELECT IFNULL(SUM(AcceptedQty * UnitCost), 0) FROM receivestockdetailedcost WHERE ReceiveID = @r", ("@r", id));
            Execute(con, "UPDATE receivestock SET AcceptTotal = @a WHERE ReceiveID = @r", ("@a", total), ("@r", id));
            var receive = Receive(con, id);
            return receive == null ? Results.NotFound() : Json(receive);
        });

        // {dbname, ReceiveID, Details: [{ReceiveCostID, AcceptedQty}]}.
        app.MapPut("/api/ReceiveStock/PutReceiveStockDetailedCost", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(Db(body));
            object id = Num(body, "ReceiveID");
            foreach (var item in Items(body, "Details"))
                Execute(con, "UPDATE receivestockdetailedcost SET AcceptedQty = @q WHERE ReceiveCostID = @c AND ReceiveID = @r",
                    ("@q", Num(item, "AcceptedQty")), ("@c", Num(item, "ReceiveCostID")), ("@r", id));
            var receive = Receive(con, id);
            return receive == null ? Results.NotFound() : Json(receive);
        });

        // ---- returns ----
        app.MapGet("/api/ReturnStock/GetReturnStockDetailList", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            var list = Rows(con, "SELECT ReturnID, ReturnNo, DATE_FORMAT(ReturnDate,'%Y-%m-%d %H:%i:%s') AS ReturnDate, FromBranchID, ToBranchID, TransferID, TransferNo, " +
                "ConfirmNo, ReturnFlag, IFNULL(TNotes,'') AS TNotes FROM returnstock ORDER BY ReturnID");
            foreach (var r in list)
                r["Details"] = Rows(con, "SELECT ReturnDetailID, Barcode, ReturnQuantity, TransferPrice FROM returnstockdetail WHERE ReturnID = @r", ("@r", r["ReturnID"]));
            return Json(list);
        });

        // Stock a return brings back to the sender {TransferNo, Details: [{Barcode, BatchID, Qty, UnitCost}]}: '(TrR) Stock In' rows.
        app.MapPost("/api/ReturnStock/PostReturnStock", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            using var con = Open(dbname);
            string no = Str(body, "TransferNo");
            var ids = new List<long>();
            foreach (var item in Items(body, "Details"))
            {
                object inv = Has(item, "InventoryID") ? Num(item, "InventoryID") : InventoryIdByBarcode(con, Str(item, "Barcode"));
                if (inv == null || Num(item, "Qty") <= 0) continue;
                InsertLedger(con, inv, Str(item, "BatchID"), Num(item, "Qty"), 0, Num(item, "UnitCost"), null, "(TrR) Stock In", no);
                ids.Add(Convert.ToInt64(Scalar(con, "SELECT LAST_INSERT_ID()")));
            }
            return Json(Rows(con, "SELECT " + LedgerColumns + " FROM inventorycostaveragedetail WHERE FIND_IN_SET(DetailID, @ids)", ("@ids", string.Join(",", ids))));
        });
    }
}
