-- Seed of the stock operations (area `stock`). Runs after seed.sql. Own ids: inventory 8001..8099 (two stock items in
-- both branches, with their cost averages and opening batches), transfer / receive / return 1 of each branch
-- (OUTLET 1 -> HQ received with one unit sent back; HQ -> OUTLET 1 on its way), batch adjust group 1 (mobile).
-- The pages number transfers PREFIX-0000001 and take the next id with Convert.ToInt16: ids stay below 32768.

-- Page rights of superadmin on both branches: STOCK (12: transfer, receiving, return, report), INVENTORY (13: stock
-- adjust), INVENTORYBATCHADJUST (59), MOBILEINVENTORYBATCHADJUST (62).
INSERT INTO portaldb.pagedetails (Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access)
SELECT p.Pid, b.BranchId, 1, 'Y', 'Y', 'Y', 'Y'
FROM (SELECT 12 AS Pid UNION ALL SELECT 13 UNION ALL SELECT 59 UNION ALL SELECT 62) p
CROSS JOIN (SELECT 1 AS BranchId UNION ALL SELECT 2) b
WHERE NOT EXISTS (SELECT 1 FROM portaldb.pagedetails d WHERE d.Pid = p.Pid AND d.BranchId = b.BranchId AND d.Userid = 1);

-- ---- both branches: two stock items, opening batches (S8001 in two batches at 1.00 and 1.50) ----
INSERT IGNORE INTO milalixhq.inventory (InventoryID, BarCode, InventoryName, Description, CategoryID, Unit, Price, Price2, Price3, Price4, DateCreated, Active) VALUES
  (8001, 'S8001', 'Flour 1kg', 'Flour 1kg', 2, 'PCS', 3.00, 3.00, 3.00, 3.00, '2026-11-01 09:00:00', 1),
  (8002, 'S8002', 'Sugar 1kg', 'Sugar 1kg', 2, 'PCS', 2.50, 2.50, 2.50, 2.50, '2026-11-01 09:00:00', 1);
INSERT IGNORE INTO milalixoutlet1.inventory (InventoryID, BarCode, InventoryName, Description, CategoryID, Unit, Price, Price2, Price3, Price4, DateCreated, Active) VALUES
  (8001, 'S8001', 'Flour 1kg', 'Flour 1kg', 2, 'PCS', 3.00, 3.00, 3.00, 3.00, '2026-11-01 09:00:00', 1),
  (8002, 'S8002', 'Sugar 1kg', 'Sugar 1kg', 2, 'PCS', 2.50, 2.50, 2.50, 2.50, '2026-11-01 09:00:00', 1);

-- On hand after the two transfers below (OL1-0000001 received at HQ, HQ-0000001 still on its way): HQ 60 / 44,
-- OUTLET 1 40 / 36.
INSERT IGNORE INTO milalixhq.inventorycostaverage (InventoryID, PQuantity, PAmount, CutQuantity, CutAmount, UnitCost, RetailQty, RetailAmount) VALUES
  (8001, 60, 60.00, 0, 0, 1.2000, 0, 0),
  (8002, 44, 36.00, 0, 0, 0.9000, 0, 0);
INSERT IGNORE INTO milalixoutlet1.inventorycostaverage (InventoryID, PQuantity, PAmount, CutQuantity, CutAmount, UnitCost, RetailQty, RetailAmount) VALUES
  (8001, 40, 60.00, 0, 0, 1.2000, 0, 0),
  (8002, 36, 36.00, 0, 0, 0.9000, 0, 0);

INSERT IGNORE INTO milalixhq.inventorycostaveragedetail (DetailID, InventoryID, BatchID, InQty, OutQty, UnitCost, StockDate, Notes, RefNo) VALUES
  (8001, 8001, 'OB-8001A', 30, 0, 1.0000, '2026-11-01 09:00:00', 'Opening', 'OPENING'),
  (8002, 8001, 'OB-8001B', 20, 0, 1.5000, '2026-11-15 09:00:00', 'Opening', 'OPENING'),
  (8003, 8002, 'OB-8002', 40, 0, 0.9000, '2026-11-01 09:00:00', 'Opening', 'OPENING'),
  (8004, 8001, 'OB-8001A', 10, 0, 1.0000, '2026-12-08 15:00:00', 'TrS Stock In', 'OL1-0000001'),
  (8005, 8002, 'OB-8002', 4, 0, 0.9000, '2026-12-08 15:00:00', 'TrS Stock In', 'OL1-0000001'),
  (8006, 8001, 'OB-8001A', 0, 10, 1.0000, '2026-12-09 10:00:00', 'TrS Stock Out', 'HQ-0000001'),
  (8007, 8002, 'OB-8002', 0, 5, 0.9000, '2026-12-09 10:00:00', 'TrS Stock Out', 'HQ-0000001');
INSERT IGNORE INTO milalixoutlet1.inventorycostaveragedetail (DetailID, InventoryID, BatchID, InQty, OutQty, UnitCost, StockDate, Notes, RefNo) VALUES
  (8001, 8001, 'OB-8001A', 30, 0, 1.0000, '2026-11-01 09:00:00', 'Opening', 'OPENING'),
  (8002, 8001, 'OB-8001B', 20, 0, 1.5000, '2026-11-15 09:00:00', 'Opening', 'OPENING'),
  (8003, 8002, 'OB-8002', 40, 0, 0.9000, '2026-11-01 09:00:00', 'Opening', 'OPENING'),
  (8004, 8001, 'OB-8001A', 0, 10, 1.0000, '2026-12-08 10:00:00', 'TrS Stock Out', 'OL1-0000001'),
  (8005, 8002, 'OB-8002', 0, 5, 0.9000, '2026-12-08 10:00:00', 'TrS Stock Out', 'OL1-0000001'),
  (8006, 8002, 'OB-8002', 1, 0, 0.9000, '2026-12-08 15:00:00', '(TrR) Stock In', 'OL1-0000001');

-- ---- transfer OL1-0000001: sent by OUTLET 1 on 8 December, received by HQ the same day (confirm no HQ-0000001)
-- with one S8002 rejected, which the return RTHQ-0000001 (kept by OUTLET 1) brought back ----
INSERT IGNORE INTO milalixoutlet1.transferstock (TransferID, FromBranchID, ToBranchID, TransferNo, TransferDate, SendDateTime, ConfirmNo, ConfirmDateTime,
  SubTotal, TTotal, TNotes, Employeename, SendFlag, ConfirmFlag, OriginalBranchID, OriginalTransferNo) VALUES
  (1, 2, 1, 'OL1-0000001', '2026-12-08', '2026-12-08 10:00:00', 'HQ-0000001', '2026-12-08 15:00:00', 13.60, 13.60, 'Surplus stock', 'superadmin', 1, 1, 2, 'OL1-0000001');
INSERT IGNORE INTO milalixoutlet1.transferstockdetail (TSDetailID, TransferID, InventoryID, Barcode, PackUnit, PackCapacity, PackQuantity, PackPrice, ItemTotal) VALUES
  (8001, 1, 8001, 'S8001', 'PCS', 1, 10, 1.0000, 10.00),
  (8002, 1, 8002, 'S8002', 'PCS', 1, 5, 0.9000, 3.60);
INSERT IGNORE INTO milalixoutlet1.transferstockdetailedcost (TransferCostID, TransferID, InventoryID, Barcode, BatchID, Qty, UnitCost, RejectedQty) VALUES
  (8001, 1, 8001, 'S8001', 'OB-8001A', 10, 1.0000, 0),
  (8002, 1, 8002, 'S8002', 'OB-8002', 5, 0.9000, 1);
INSERT IGNORE INTO milalixoutlet1.returnstock (ReturnID, FromBranchID, ToBranchID, ReturnNo, ReturnDate, TransferID, TransferNo, ConfirmID, ConfirmNo, EmployeeName, ReturnFlag, TNotes) VALUES
  (1, 2, 1, 'RTHQ-0000001', '2026-12-08 15:00:00', 1, 'OL1-0000001', 1, 'HQ-0000001', 'superadmin', 1, 'One bag torn');
INSERT IGNORE INTO milalixoutlet1.returnstockdetail (ReturnDetailID, ReturnID, TSDetailID, Barcode, PackUnit, TransferPrice, ReturnQuantity) VALUES
  (8001, 1, 1, 'S8002', '0', 0, 1);

INSERT IGNORE INTO milalixhq.receivestock (ReceiveID, FromBranchID, ToBranchID, TransferNo, TransferID, TransferDate, SendDateTime, ConfirmNo, ConfirmDateTime,
  SubTotal, TTotal, AcceptTotal, Employeename, ConfirmFlag, TNotes) VALUES
  (1, 2, 1, 'OL1-0000001', 1, '2026-12-08', '2026-12-08 10:00:00', 'HQ-0000001', '2026-12-08 15:00:00', 0, 0, 13.60, 'superadmin', 1, 'One bag torn');
INSERT IGNORE INTO milalixhq.receivestockdetail (ReceiveDetailID, ReceiveID, TSDetailID, Barcode, PackUnit, SendQuantity, DeliveryQuantity, AcceptQuantity, RejectQuantity) VALUES
  (8001, 1, 8001, 'S8001', 'PCS', 10, 10, 10, 0),
  (8002, 1, 8002, 'S8002', 'PCS', 5, 5, 4, 1);
INSERT IGNORE INTO milalixhq.receivestockdetailedcost (ReceiveCostID, ReceiveID, InventoryID, Barcode, BatchID, Qty, UnitCost, AcceptedQty) VALUES
  (8001, 1, 8001, 'S8001', 'OB-8001A', 10, 1.0000, 10),
  (8002, 1, 8002, 'S8002', 'OB-8002', 5, 0.9000, 4);

-- ---- transfer HQ-0000001: sent by HQ on 9 December, waiting to be received by OUTLET 1 ----
INSERT IGNORE INTO milalixhq.transferstock (TransferID, FromBranchID, ToBranchID, TransferNo, TransferDate, SendDateTime, ConfirmNo, ConfirmDateTime,
  SubTotal, TTotal, TNotes, Employeename, SendFlag, ConfirmFlag, OriginalBranchID, OriginalTransferNo) VALUES
  (1, 1, 2, 'HQ-0000001', '2026-12-09', '2026-12-09 10:00:00', '', NULL, 14.50, 14.50, 'Weekly stock', 'superadmin', 1, 0, 1, 'HQ-0000001');
INSERT IGNORE INTO milalixhq.transferstockdetail (TSDetailID, TransferID, InventoryID, Barcode, PackUnit, PackCapacity, PackQuantity, PackPrice, ItemTotal) VALUES
  (8001, 1, 8001, 'S8001', 'PCS', 1, 10, 1.0000, 10.00),
  (8002, 1, 8002, 'S8002', 'PCS', 1, 5, 0.9000, 4.50);
INSERT IGNORE INTO milalixhq.transferstockdetailedcost (TransferCostID, TransferID, InventoryID, Barcode, BatchID, Qty, UnitCost, RejectedQty) VALUES
  (8001, 1, 8001, 'S8001', 'OB-8001A', 10, 1.0000, 0),
  (8002, 1, 8002, 'S8002', 'OB-8002', 5, 0.9000, 0);
INSERT IGNORE INTO milalixoutlet1.receivestock (ReceiveID, FromBranchID, ToBranchID, TransferNo, TransferID, TransferDate, SendDateTime, ConfirmNo, ConfirmDateTime,
  SubTotal, TTotal, AcceptTotal, Employeename, ConfirmFlag, SInvoiceNo) VALUES
  (1, 1, 2, 'HQ-0000001', 1, '2026-12-09', '2026-12-09 10:00:00', '', NULL, 0, 14.50, 0, 'superadmin', 0, '');
INSERT IGNORE INTO milalixoutlet1.receivestockdetail (ReceiveDetailID, ReceiveID, TSDetailID, Barcode, PackUnit, SendQuantity, ItemTotal, DeliveryQuantity, AcceptQuantity, RejectQuantity) VALUES
  (8001, 1, 8001, 'S8001', 'PCS', 10, 0, 10, 0, 0),
  (8002, 1, 8002, 'S8002', 'PCS', 5, 0, 5, 0, 0);
INSERT IGNORE INTO milalixoutlet1.receivestockdetailedcost (ReceiveCostID, ReceiveID, InventoryID, Barcode, BatchID, Qty, UnitCost, AcceptedQty) VALUES
  (8001, 1, 8001, 'S8001', 'OB-8001A', 10, 1.0000, 0),
  (8002, 1, 8002, 'S8002', 'OB-8002', 5, 0.9000, 0);

-- ---- a batch adjust made on the mobile app at OUTLET 1, not posted yet ----
INSERT IGNORE INTO milalixoutlet1.stockadjustgroupunit (ID, AdjustNo, AdjustDate, Notes, Status, Source, UserID, UserName) VALUES
  (1, 'ADJ-0000001', '2026-12-09 10:00:00', 'Shelf count', 0, 'MOBILE', 1, 'superadmin');
INSERT IGNORE INTO milalixoutlet1.stockadjustunit (ID, GroupID, InventoryID, Barcode, BatchID, AdjustQty, UnitCost, Notes, Status) VALUES
  (1, 1, 8001, 'S8001', 'MB-0001', 5, 1.1000, 'Found in store room', 0),
  (2, 1, 8002, 'S8002', 'OB-8002', -2, 0.9000, 'Damaged', 0);
