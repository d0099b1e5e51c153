-- Stock operations of a branch database (area `stock`: StockAdjust, InventoryBatchAdjust, MobileInventoryBatchAdjust,
-- Stocktransfer, AddTransferStock, StockReceiving, ReceivingStockTransfer, ReturnStockTransfer, StockReturn, StockReport,
-- StockTransferReports and the backend API's stock routes). Loaded after branch.sql into each branch database.
-- A table several areas use is made once, with all their columns, by the first script loaded that uses it.
-- The pages count quantities of transfers, receipts and returns in whole units (they compare them with "0" and
-- Convert.ToInt32 them), so those columns are INT.

-- Batch ledger of an item: a row a batch movement (InQty in, OutQty out at UnitCost); RefNo = the note that moved it
-- ('TrS Stock Out' transfer sent, 'TrS Stock In' transfer received, '(TrR) Stock In' transfer returned, 'Adj In'/'Adj Out').
-- Batch ledger of an item: one row a stock movement (Notes 'RSC' = sale cancelled, '(TrR) Stock In' = transfer returned).
CREATE TABLE IF NOT EXISTS inventorycostaveragedetail (
  DetailID INT NOT NULL AUTO_INCREMENT,
  InventoryID INT NOT NULL,
  BatchID VARCHAR(30) NULL,
  InQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  OutQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  UnitCost DECIMAL(18,4) NOT NULL DEFAULT 0,
  StockDate DATETIME NULL,
  Notes VARCHAR(100) NULL,
  ExpiryDate DATETIME NULL,
  ExpiryAlarm INT NOT NULL DEFAULT 0,
  RefNo VARCHAR(30) NULL,
  PRIMARY KEY (DetailID),
  KEY ix_icad_inventory (InventoryID, StockDate)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Batch adjusts (InventoryBatchAdjust; MobileInventoryBatchAdjust shows those of the mobile app): a group (Status 1 =
-- posted to stock) and its units (an item line: AdjustQty + in / - out of BatchID at UnitCost).
CREATE TABLE IF NOT EXISTS stockadjustgroupunit (
  ID INT NOT NULL AUTO_INCREMENT,
  AdjustNo VARCHAR(30) NULL,
  AdjustDate DATETIME NULL,
  Notes VARCHAR(200) NULL,
  Status INT NOT NULL DEFAULT 0,
  Source VARCHAR(10) NOT NULL DEFAULT 'WEB',
  UserID INT NULL,
  UserName VARCHAR(100) NULL,
  PostedDate DATETIME NULL,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS stockadjustunit (
  ID INT NOT NULL AUTO_INCREMENT,
  GroupID INT NOT NULL,
  InventoryID INT NOT NULL,
  Barcode VARCHAR(50) NULL,
  BatchID VARCHAR(30) NULL,
  AdjustQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  UnitCost DECIMAL(18,4) NOT NULL DEFAULT 0,
  ExpiryDate DATETIME NULL,
  Notes VARCHAR(200) NULL,
  Status INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ID),
  KEY ix_stockadjustunit_group (GroupID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Transfer notes of the sending branch (SendFlag 0 not sent, 1 sent, 3 void; ConfirmFlag 1 = received), their lines,
-- the lines being picked (tmptransferstockdetail: the same 13 columns in the same order, copied with SELECT *), and the
-- batches each transfer takes (transferstockdetailedcost). The pages key a line by TSDetailID; the stock reports' seed
-- names its lines TransferDetailID, kept as a plain column.
-- Stock sent to another branch: transferstock (SendFlag/ConfirmFlag 1 = sent/confirmed), transferstockdetail, transferstockdetailedcost.
CREATE TABLE IF NOT EXISTS transferstock (
  TransferID INT NOT NULL,
  FromBranchID INT NULL,
  ToBranchID INT NULL,
  TransferNo VARCHAR(30) NULL,
  TransferDate DATETIME NULL,
  SendDateTime DATETIME NULL,
  ConfirmNo VARCHAR(30) NULL,
  ConfirmDateTime DATETIME NULL,
  AdjustDateTime DATETIME NULL,
  SInvoiceNo VARCHAR(30) NULL,
  SubTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  Discount DECIMAL(18,2) NOT NULL DEFAULT 0,
  GST DECIMAL(18,2) NOT NULL DEFAULT 0,
  TTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  TNotes VARCHAR(500) NULL,
  Employeename VARCHAR(100) NULL,
  SendFlag INT NOT NULL DEFAULT 0,
  ConfirmFlag INT NOT NULL DEFAULT 0,
  OriginalBranchID INT NULL,
  OriginalTransferNo VARCHAR(30) NULL,
  PRIMARY KEY (TransferID),
  KEY ix_transferstock_no (TransferNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS transferstockdetail (
  TSDetailID INT NOT NULL AUTO_INCREMENT,
  TransferID INT NOT NULL,
  InventoryID INT NOT NULL DEFAULT 0,
  Barcode VARCHAR(50) NULL,
  PackUnit VARCHAR(20) NULL,
  PackCapacity INT NOT NULL DEFAULT 1,
  PackQuantity INT NOT NULL DEFAULT 0,
  PackPrice DECIMAL(18,4) NOT NULL DEFAULT 0,
  LooseQuantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  FreeofCharge INT NOT NULL DEFAULT 0,
  ItemTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  RejectQuantity INT NOT NULL DEFAULT 0,
  Reason VARCHAR(200) NULL,
  SellingPrice DECIMAL(18,2) NOT NULL DEFAULT 0,
  TransferDetailID INT NULL,
  PRIMARY KEY (TSDetailID),
  KEY ix_transferstockdetail_transfer (TransferID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS tmptransferstockdetail (
  TransferID INT NOT NULL,
  InventoryID INT NOT NULL DEFAULT 0,
  Barcode VARCHAR(50) NULL,
  PackUnit VARCHAR(20) NULL,
  PackCapacity INT NOT NULL DEFAULT 1,
  PackQuantity INT NOT NULL DEFAULT 0,
  PackPrice DECIMAL(18,4) NOT NULL DEFAULT 0,
  LooseQuantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  FreeofCharge INT NOT NULL DEFAULT 0,
  ItemTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  RejectQuantity INT NOT NULL DEFAULT 0,
  Reason VARCHAR(200) NULL,
  SellingPrice DECIMAL(18,2) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS transferstockdetailedcost (
  TransferCostID INT NOT NULL AUTO_INCREMENT,
  TransferID INT NOT NULL,
  InventoryID INT NOT NULL,
  Barcode VARCHAR(50) NULL,
  BatchID VARCHAR(30) NULL,
  Qty DECIMAL(18,3) NOT NULL DEFAULT 0,
  UnitCost DECIMAL(18,4) NOT NULL DEFAULT 0,
  RejectedQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (TransferCostID),
  KEY ix_tsdc_transfer (TransferID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Receive notes of the receiving branch (ReceiveID = the sender's TransferID; ConfirmFlag 1 = received), their lines,
-- and the batches that came with them (receivestockdetailedcost, AcceptedQty of each).
-- Stock received from another branch: receivestock (one a transfer note), receivestockdetail (its lines by barcode),
-- receivestockdetailedcost (the accepted quantity a batch).
CREATE TABLE IF NOT EXISTS receivestock (
  ReceiveID INT NOT NULL,
  FromBranchID INT NULL,
  ToBranchID INT NULL,
  TransferNo VARCHAR(30) NULL,
  TransferID INT NULL,
  TransferDate DATETIME NULL,
  SendDateTime DATETIME NULL,
  ConfirmNo VARCHAR(30) NULL,
  ConfirmDateTime DATETIME NULL,
  ReplyFlag INT NOT NULL DEFAULT 0,
  ErrorOccur INT NOT NULL DEFAULT 0,
  SubTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  Discount DECIMAL(18,2) NOT NULL DEFAULT 0,
  GST DECIMAL(18,2) NOT NULL DEFAULT 0,
  TTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  AcceptTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  Employeename VARCHAR(100) NULL,
  ConfirmFlag INT NOT NULL DEFAULT 0,
  SInvoiceNo VARCHAR(30) NULL,
  TNotes VARCHAR(500) NULL,
  PRIMARY KEY (ReceiveID),
  KEY ix_receivestock_no (TransferNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS receivestockdetail (
  ReceiveDetailID INT NOT NULL AUTO_INCREMENT,
  ReceiveID INT NOT NULL,
  TSDetailID INT NULL,
  Barcode VARCHAR(50) NULL,
  PackUnit VARCHAR(20) NULL,
  SendQuantity INT NOT NULL DEFAULT 0,
  ItemTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  DeliveryQuantity INT NOT NULL DEFAULT 0,
  AcceptQuantity INT NOT NULL DEFAULT 0,
  RejectQuantity INT NOT NULL DEFAULT 0,
  Reason VARCHAR(200) NULL,
  InventoryID INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ReceiveDetailID),
  KEY ix_receivestockdetail_receive (ReceiveID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS receivestockdetailedcost (
  ReceiveCostID INT NOT NULL AUTO_INCREMENT,
  ReceiveID INT NOT NULL,
  InventoryID INT NOT NULL DEFAULT 0,
  Barcode VARCHAR(50) NULL,
  BatchID VARCHAR(30) NULL,
  Qty DECIMAL(18,3) NOT NULL DEFAULT 0,
  UnitCost DECIMAL(18,4) NOT NULL DEFAULT 0,
  AcceptedQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (ReceiveCostID),
  KEY ix_rsdc_receive (ReceiveID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Returns (kept by the sender of the transfer; ReturnFlag 1 = confirmed) and their lines.
-- Stock returned by another branch (ReturnFlag 1 = returned).
CREATE TABLE IF NOT EXISTS returnstock (
  ReturnID INT NOT NULL,
  FromBranchID INT NULL,
  ToBranchID INT NULL,
  ReturnNo VARCHAR(30) NULL,
  ReturnDate DATETIME NULL,
  TransferID INT NULL,
  TransferNo VARCHAR(30) NULL,
  ConfirmID INT NULL,
  ConfirmNo VARCHAR(30) NULL,
  Subtotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  Discount DECIMAL(18,2) NOT NULL DEFAULT 0,
  GST DECIMAL(18,2) NOT NULL DEFAULT 0,
  TTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  AcceptTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  EmployeeName VARCHAR(100) NULL,
  ReturnFlag INT NOT NULL DEFAULT 0,
  SInvoiceNo VARCHAR(30) NULL,
  TNotes VARCHAR(500) NULL,
  PRIMARY KEY (ReturnID),
  KEY ix_returnstock_no (ReturnNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS returnstockdetail (
  ReturnDetailID INT NOT NULL AUTO_INCREMENT,
  ReturnID INT NOT NULL,
  TSDetailID INT NULL,
  Barcode VARCHAR(50) NULL,
  PackUnit VARCHAR(20) NULL,
  TransferPrice DECIMAL(18,4) NOT NULL DEFAULT 0,
  ReturnQuantity INT NOT NULL DEFAULT 0,
  Reason VARCHAR(200) NULL,
  InventoryID INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ReturnDetailID),
  KEY ix_returnstockdetail_return (ReturnID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;