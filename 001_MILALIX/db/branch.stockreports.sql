-- Stock reports: the stock movements, purchases, returns, stock checks, supplier purchases and
-- RA/PO records that StockMovement, StkMovement, StockMovementNew, DetailStkReport, DetailstockReport,
-- ReorderReport, InventoryStockCollector, SupplierwisecostandcollectionReport and RAPOReport read.
-- A table several areas use is made once, with all their columns, by the first script loaded that uses it.
-- Columns the reports name without a table alias must stay in one table of their join only.

-- Batches a sold item line took its stock from (SQty out of batch BatchID at SCost).
CREATE TABLE IF NOT EXISTS transdetailcosting (
  CostingID INT NOT NULL AUTO_INCREMENT,
  TransID INT NOT NULL,
  ItemID INT NOT NULL,
  InventoryID INT NOT NULL,
  BatchID VARCHAR(30) NULL,
  SQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  SCost DECIMAL(18,4) NOT NULL DEFAULT 0,
  ExpiryDate DATE NULL,
  ExpiryAlarm INT NOT NULL DEFAULT 0,
  PRIMARY KEY (CostingID),
  KEY ix_tdc_trans (TransID, ItemID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Purchases, purchase returns, sales invoices and sales returns: a header and its lines
-- (quantity = PackCapacity * PackQuantity + loose + free of charge).
CREATE TABLE IF NOT EXISTS purchaseinvoice (
  InvoiceID INT NOT NULL AUTO_INCREMENT,
  PInvoiceNumber VARCHAR(30) NULL,
  PInvoiceDate DATE NULL,
  PRIMARY KEY (InvoiceID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS purchaseinvoicedetail (
  InvoiceDetailID INT NOT NULL AUTO_INCREMENT,
  InvoiceID INT NOT NULL,
  InventoryID INT NOT NULL,
  PackCapacity DECIMAL(18,3) NOT NULL DEFAULT 1,
  PackQuantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  LO DECIMAL(18,3) NOT NULL DEFAULT 0,
  FOC DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (InvoiceDetailID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS purchasereturn (
  ReturnID INT NOT NULL AUTO_INCREMENT,
  PReturnNumber VARCHAR(30) NULL,
  PReturnDate DATE NULL,
  PRIMARY KEY (ReturnID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS purchasereturndetail (
  ReturnDetailID INT NOT NULL AUTO_INCREMENT,
  ReturnID INT NOT NULL,
  InventoryID INT NOT NULL,
  PackCapacity DECIMAL(18,3) NOT NULL DEFAULT 1,
  PackQuantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  LO DECIMAL(18,3) NOT NULL DEFAULT 0,
  FOC DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (ReturnDetailID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS salesreturn (
  ReturnID INT NOT NULL AUTO_INCREMENT,
  SReturnNumber VARCHAR(30) NULL,
  SReturnDate DATE NULL,
  PRIMARY KEY (ReturnID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS salesreturndetail (
  ReturnDetailID INT NOT NULL AUTO_INCREMENT,
  ReturnID INT NOT NULL,
  InventoryID INT NOT NULL,
  PackCapacity DECIMAL(18,3) NOT NULL DEFAULT 1,
  PackQuantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  LO DECIMAL(18,3) NOT NULL DEFAULT 0,
  FOC DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (ReturnDetailID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS salesinvoice (
  InvoiceId INT NOT NULL AUTO_INCREMENT,
  SInvoiceNo VARCHAR(30) NULL,
  sInvDt DATE NULL,
  PRIMARY KEY (InvoiceId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS salesinvoicedetail (
  InvoiceDetailId INT NOT NULL AUTO_INCREMENT,
  InvoiceId INT NOT NULL,
  InventoryID INT NOT NULL,
  PackCapacity DECIMAL(18,3) NOT NULL DEFAULT 1,
  PackQuantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  LooseQuantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  FreeOfCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (InvoiceDetailId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Stock checks (Confirmed: 0 pending, 1 confirmed, 2 void) and their counted items.
CREATE TABLE IF NOT EXISTS stockcheckmaster (
  StockCheckID INT NOT NULL AUTO_INCREMENT,
  StockCheckNo VARCHAR(30) NULL,
  TransDate DATETIME NULL,
  FromDate DATETIME NULL,
  ToDate DATETIME NULL,
  StockCheckType VARCHAR(5) NULL,
  DeptId DECIMAL(18,0) NULL,
  DeptType INT NOT NULL DEFAULT 0,
  GroupId INT NOT NULL DEFAULT 0,
  ClassType INT NOT NULL DEFAULT 0,
  ActiveType INT NOT NULL DEFAULT 0,
  Updated INT NOT NULL DEFAULT 0,
  Confirmed INT NOT NULL DEFAULT 0,
  PRIMARY KEY (StockCheckID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS stockcheckdetail (
  StockCheckDetailId INT NOT NULL AUTO_INCREMENT,
  StockCheckId INT NOT NULL,
  InventoryId INT NOT NULL,
  OldQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  CheckedQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  UnitCost DECIMAL(18,4) NOT NULL DEFAULT 0,
  PRIMARY KEY (StockCheckDetailId),
  KEY ix_stockcheckdetail_check (StockCheckId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Supplier purchases a day (Status 1 = cancelled) and the item group each supplier sells.
CREATE TABLE IF NOT EXISTS supplierpurchase (
  PurchaseID INT NOT NULL AUTO_INCREMENT,
  TransDate DATE NOT NULL,
  SupplierName VARCHAR(100) NOT NULL,
  Amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  Status INT NOT NULL DEFAULT 0,
  PRIMARY KEY (PurchaseID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS supplierpurchaselink (
  SupplierName VARCHAR(100) NOT NULL,
  ItemGroup VARCHAR(50) NOT NULL,
  PRIMARY KEY (SupplierName)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;