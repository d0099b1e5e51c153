-- Seed of the stock reports: page rights of superadmin on both branches, and on the outlet
-- (milalixoutlet1) the stock movements of November 2026 (ids 900000+): purchases, returns, adjustments,
-- transfers, stock checks, sales with their batch costing, supplier purchases and RA/PO records.

-- Rights (superadmin, HQ and outlet): StockMovement 16, RAPO 18, DetailStockReport 20, StockCollector 22,
-- ReorderReport 42, Supplierwise 55, StkMovement 65.
INSERT IGNORE INTO portaldb.pagedetails (Pd_id, Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access) VALUES
  (900001, 16, 1, 1, 'Y', 'Y', 'Y', 'Y'), (900002, 16, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (900003, 18, 1, 1, 'Y', 'Y', 'Y', 'Y'), (900004, 18, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (900005, 20, 1, 1, 'Y', 'Y', 'Y', 'Y'), (900006, 20, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (900007, 22, 1, 1, 'Y', 'Y', 'Y', 'Y'), (900008, 22, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (900009, 42, 1, 1, 'Y', 'Y', 'Y', 'Y'), (900010, 42, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (900011, 55, 1, 1, 'Y', 'Y', 'Y', 'Y'), (900012, 55, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (900013, 65, 1, 1, 'Y', 'Y', 'Y', 'Y'), (900014, 65, 2, 1, 'Y', 'Y', 'Y', 'Y');

-- Two items below their reorder level (with Iced Lemon Tea of seed.sql: on hand 9 of 10).
INSERT IGNORE INTO milalixoutlet1.inventory (InventoryID, BarCode, InventoryName, Description, CategoryID, Unit, Price, Price2, Price3, Price4, DateCreated, Active, ReorderLevel) VALUES
  (900001, 'B900001', 'Milo Ais', 'Milo Ais', 1, 'PCS', 3.80, 3.80, 3.80, 3.80, '2026-10-01 09:00:00', 1, 20),
  (900002, 'B900002', 'Roti Bakar', 'Roti Bakar', 2, 'PCS', 4.20, 4.20, 4.20, 4.20, '2026-10-01 09:00:00', 1, 10);
INSERT IGNORE INTO milalixoutlet1.inventorycostaverage (InventoryID, PQuantity, PAmount, CutQuantity, CutAmount, UnitCost, RetailQty, RetailAmount) VALUES
  (900001, 15, 18.00, 0, 0, 1.2000, 0, 0),
  (900002, 8, 12.00, 0, 0, 1.5000, 0, 0);

-- Purchases (one in October: opening balance of November), purchase return, sales invoice, sales return.
INSERT IGNORE INTO milalixoutlet1.purchaseinvoice (InvoiceID, PInvoiceNumber, PInvoiceDate) VALUES
  (900001, 'PI900001', '2026-10-20'), (900002, 'PI900002', '2026-11-02');
INSERT IGNORE INTO milalixoutlet1.purchaseinvoicedetail (InvoiceDetailID, InvoiceID, InventoryID, PackCapacity, PackQuantity, LO, FOC) VALUES
  (900001, 900001, 1001, 10, 5, 0, 0),
  (900002, 900002, 1001, 10, 2, 4, 1),
  (900003, 900002, 2001, 6, 2, 0, 0),
  (900004, 900002, 900001, 12, 1, 3, 0);
INSERT IGNORE INTO milalixoutlet1.purchasereturn (ReturnID, PReturnNumber, PReturnDate) VALUES (900001, 'PR900001', '2026-11-05');
INSERT IGNORE INTO milalixoutlet1.purchasereturndetail (ReturnDetailID, ReturnID, InventoryID, PackCapacity, PackQuantity, LO, FOC) VALUES
  (900001, 900001, 1001, 1, 2, 0, 0);
INSERT IGNORE INTO milalixoutlet1.salesinvoice (InvoiceId, SInvoiceNo, sInvDt) VALUES (900001, 'SI900001', '2026-11-06');
INSERT IGNORE INTO milalixoutlet1.salesinvoicedetail (InvoiceDetailId, InvoiceId, InventoryID, PackCapacity, PackQuantity, LooseQuantity, FreeOfCharge) VALUES
  (900001, 900001, 1002, 1, 3, 1, 0);
INSERT IGNORE INTO milalixoutlet1.salesreturn (ReturnID, SReturnNumber, SReturnDate) VALUES (900001, 'SR900001', '2026-11-07');
INSERT IGNORE INTO milalixoutlet1.salesreturndetail (ReturnDetailID, ReturnID, InventoryID, PackCapacity, PackQuantity, LO, FOC) VALUES
  (900001, 900001, 1002, 1, 1, 0, 0);

-- Adjustments in, out, wastage and stock check, each with its batch ledger row (same item and time).
INSERT IGNORE INTO milalixoutlet1.inventoryadjust (AdjustID, InventoryID, AdjustQuantity, UnitCost, Notes, DateAdjusted) VALUES
  (900001, 1001, 5, 0.6000, 'Adj In', '2026-11-03 10:00:00'),
  (900002, 2001, -3, 2.4000, 'Adj Out', '2026-11-04 11:00:00'),
  (900003, 1002, -2, 0.8000, 'Adj Out', '2026-11-04 11:30:00'),
  (900004, 1002, -1, 0.8000, 'Wastage - spilt', '2026-11-04 12:00:00'),
  (900005, 1001, -2, 0.6000, '*STOCKCHECK*', '2026-11-09 18:00:00'),
  (900006, 1002, 1, 0.8000, '*STOCKCHECK*', '2026-11-09 18:00:00');
INSERT IGNORE INTO milalixoutlet1.inventorycostaveragedetail (DetailID, InventoryID, BatchID, StockDate, InQty, Notes) VALUES
  (900001, 1001, 'BT-1001-01', '2026-11-03 10:00:00', 5, 'ADJ'),
  (900002, 2001, 'BT-2001-01', '2026-11-04 11:00:00', -3, 'ADJ'),
  (900003, 1002, 'BT-1002-01', '2026-11-04 11:30:00', -2, 'ADJ'),
  (900004, 1002, 'BT-1002-01', '2026-11-04 12:00:00', -1, 'ADJ'),
  (900005, 1001, 'BT-1001-01', '2026-11-09 18:00:00', -2, 'ADJ'),
  (900006, 1002, 'BT-1002-01', '2026-11-09 18:00:00', 1, 'ADJ'),
  (900007, 2001, 'BT-2001-01', '2026-11-08 09:00:00', 2, '(TrR) Stock In'),
  (900008, 1002, 'BT-1002-01', '2026-11-07 14:00:00', 1, 'RSC');

-- Stock received from HQ, sent to HQ, and returned by HQ.
INSERT IGNORE INTO milalixoutlet1.receivestock (ReceiveID, TransferNo, TransferDate, SendDateTime, ConfirmFlag, ConfirmDateTime, ConfirmNo) VALUES
  (900001, 'TR900001', '2026-11-03 09:00:00', '2026-11-03 08:30:00', 1, '2026-11-03 15:00:00', 'RC900001');
INSERT IGNORE INTO milalixoutlet1.receivestockdetail (ReceiveDetailID, ReceiveID, InventoryID, Barcode, DeliveryQuantity, AcceptQuantity) VALUES
  (900001, 900001, 1002, 'B1002', 10, 10), (900002, 900001, 900002, 'B900002', 6, 6);
INSERT IGNORE INTO milalixoutlet1.receivestockdetailedcost (ReceiveCostID, ReceiveID, InventoryID, BatchID, AcceptedQty) VALUES
  (900001, 900001, 1002, 'BT-1002-02', 10), (900002, 900001, 900002, 'BT-9002-01', 6);
-- (received at HQ as HQ-0000002, after HQ-0000001 of seed.stock.sql: ReceivingStockTransfer numbers the next receipt on from it)
INSERT IGNORE INTO milalixoutlet1.transferstock (TransferID, TransferNo, TransferDate, SendDateTime, SendFlag, ConfirmFlag, ConfirmNo) VALUES
  (30001, 'OL1-0030001', '2026-11-05 10:00:00', '2026-11-05 10:30:00', 1, 1, 'HQ-0000002');
INSERT IGNORE INTO milalixoutlet1.transferstockdetail (TransferDetailID, TransferID, InventoryID, Barcode, PackCapacity, PackQuantity, LooseQuantity, FreeOfCharge, RejectQuantity) VALUES
  (30001, 30001, 2001, 'B2001', 1, 4, 0, 0, 1);
INSERT IGNORE INTO milalixoutlet1.transferstockdetailedcost (TransferCostID, TransferID, InventoryID, BatchID, Qty, RejectedQty) VALUES
  (30001, 30001, 2001, 'BT-2001-01', 4, 1);
INSERT IGNORE INTO milalixoutlet1.returnstock (ReturnID, ReturnNo, ReturnDate, ReturnFlag) VALUES (30001, 'RTOL1-0030001', '2026-11-08 09:00:00', 1);
INSERT IGNORE INTO milalixoutlet1.returnstockdetail (ReturnDetailID, ReturnID, InventoryID, Barcode, ReturnQuantity) VALUES (30001, 30001, 2002, 'B2002', 3);

-- Stock checks: one confirmed, one pending.
INSERT IGNORE INTO milalixoutlet1.stockcheckmaster (StockCheckID, StockCheckNo, TransDate, FromDate, ToDate, StockCheckType, Confirmed) VALUES
  (900001, 'OL1C900001', '2026-11-09 00:00:00', '2026-11-09 17:00:00', '2026-11-09 18:00:00', 'M', 1),
  (900002, 'OL1C900002', '2026-11-09 00:00:00', '2026-11-09 17:30:00', '2026-11-09 17:30:00', 'M', 0);
INSERT IGNORE INTO milalixoutlet1.stockcheckdetail (StockCheckDetailId, StockCheckId, InventoryId, OldQty, CheckedQty, UnitCost) VALUES
  (900001, 900001, 1001, 100, 98, 0.6000), (900002, 900001, 1002, 95, 96, 0.8000),
  (900003, 900002, 2001, 90, 90, 2.4000), (900004, 900002, 900001, 15, 14, 1.2000);

-- A sale of 6 November with the batches it took, and a sale of 7 November cancelled (TransStatus 5).
INSERT IGNORE INTO milalixoutlet1.trans (TransID, TransNo, BusinessDate, TransDate, TransTime, TransStatus, UserID, CashierName, SubTotal, Total, LastDate) VALUES
  (900001, 'OL1900001', '2026-11-06', '2026-11-06 12:00:00', '2026-11-06 12:00:00', 2, 1, 'CASHIER1', 20.50, 20.50, '2026-11-06 12:00:00'),
  (900002, 'OL1900002', '2026-11-07', '2026-11-07 14:00:00', '2026-11-07 14:00:00', 5, 1, 'CASHIER1', 3.00, 3.00, '2026-11-07 14:00:00');
-- (Group2 = the item group name, a VARCHAR since branch.salesreports.sql; SupplierwisecostandcollectionReport sums sales by it.)
INSERT IGNORE INTO milalixoutlet1.transdetail (ItemID, TransID, Barcode, InventoryDesc, Name, CategoryNumber, Group2, Qty, Price, ActualPrice, PriceType, Amount, UnitCost, TaxableAmount, ItemStatus) VALUES
  (900001, 900001, 'B1001', 'Kopi O', 'Kopi O', 1, 'BEVERAGES', 3, 2.50, 2.50, 1, 7.50, 0.6000, 7.50, 0),
  (900002, 900001, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 'FOOD', 2, 6.50, 6.50, 1, 13.00, 2.4000, 13.00, 0),
  (900003, 900002, 'B1002', 'Teh Tarik', 'Teh Tarik', 1, 'BEVERAGES', 1, 3.00, 3.00, 1, 3.00, 0.8000, 3.00, 0);
INSERT IGNORE INTO milalixoutlet1.transdetailcosting (CostingID, TransID, ItemID, InventoryID, BatchID, SQty, SCost) VALUES
  (900001, 900001, 900001, 1001, 'BT-1001-01', 3, 0.6000),
  (900002, 900001, 900002, 2001, 'BT-2001-01', 2, 2.4000);

-- Supplier purchases (the last one cancelled) and the item group of each supplier.
INSERT IGNORE INTO milalixoutlet1.supplierpurchase (PurchaseID, TransDate, SupplierName, Amount, Status) VALUES
  (900001, '2026-11-02', 'Fresh Farm', 120.00, 0), (900002, '2026-11-02', 'Kopi Supply', 80.00, 0),
  (900003, '2026-11-03', 'Fresh Farm', 40.00, 0), (900004, '2026-11-03', 'Kopi Supply', 25.50, 1);
INSERT IGNORE INTO milalixoutlet1.supplierpurchaselink (SupplierName, ItemGroup) VALUES ('Fresh Farm', 'FOOD'), ('Kopi Supply', 'BEVERAGES');

-- Cash received (RA) and paid out (PO).
INSERT IGNORE INTO milalixoutlet1.rapo (RapoID, Termid, Transdate, Cashierid, Transtype, Paymenttype, Paycurrency, Amount, Notes, Businessdate) VALUES
  (900001, 'T1', '2026-11-02 09:00:00', 'CASHIER1', 0, 'Cash', 'SGD', 100.00, 'Opening float', '2026-11-02'),
  (900002, 'T1', '2026-11-03 09:05:00', 'CASHIER1', 0, 'Cash', 'SGD', 50.00, 'Float top up', '2026-11-03'),
  (900003, 'T1', '2026-11-04 16:20:00', 'CASHIER1', 1, 'Cash', 'SGD', 30.00, 'Ice delivery', '2026-11-04');
