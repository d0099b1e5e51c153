-- Sales reports and charts: what the report pages read in a branch database, beyond
-- trans / transdetail / transpayment / inventory of branch.sql. No database names in here.

-- Condiments chosen on a sold item line (TransID + ItemID of transdetail); a charged one is named 'NAME +price'.
CREATE TABLE IF NOT EXISTS transdetailcondiment (
  TDCID INT NOT NULL AUTO_INCREMENT,
  TransID INT NOT NULL,
  ItemID INT NOT NULL,
  CondimentName VARCHAR(100) NOT NULL,
  CondimentDesc VARCHAR(200) NULL,
  PRIMARY KEY (TDCID),
  KEY ix_transdetailcondiment_item (TransID, ItemID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Parts of an assembled item (inventory.Class = 3): ItemSale costs it from its parts' unit cost.
-- Set items: InventoryID (class 3) is made of Quantity of AssemblyInventoryID.
CREATE TABLE IF NOT EXISTS inventoryassembly (
  InventoryID INT NOT NULL,
  AssemblyInventoryID INT NOT NULL,
  Quantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (InventoryID, AssemblyInventoryID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Sales summaries of every branch, kept in the HQ database (InteractiveDashboard):
-- summarytotal = bills' total a branch and day, summaryitem = item lines a branch, day and item.
CREATE TABLE IF NOT EXISTS summarytotal (
  BranchID INT NOT NULL,
  BusinessDate DATE NOT NULL,
  Total DECIMAL(18,2) NOT NULL DEFAULT 0,
  PRIMARY KEY (BranchID, BusinessDate)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS summaryitem (
  BranchID INT NOT NULL,
  BusinessDate DATE NOT NULL,
  Barcode VARCHAR(50) NOT NULL,
  Name VARCHAR(200) NULL,
  InventoryDesc VARCHAR(200) NULL,
  CategoryName VARCHAR(100) NULL,
  Amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  Qty DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (BranchID, BusinessDate, Barcode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- "Light" report summaries of a branch (ProductSale_Light, Taxanalysis_Light): a category a day, an item a day,
-- taxes a day, and taxes a day and payment type.
CREATE TABLE IF NOT EXISTS productsalesummary_light (
  ID INT NOT NULL AUTO_INCREMENT,
  BusinessDate DATE NOT NULL,
  CategoryNumber INT NOT NULL,
  CategoryName VARCHAR(100) NULL,
  Qty DECIMAL(18,3) NOT NULL DEFAULT 0,
  GrossAmt DECIMAL(18,2) NOT NULL DEFAULT 0,
  FOCAMT DECIMAL(18,2) NOT NULL DEFAULT 0,
  ManualDisc DECIMAL(18,2) NOT NULL DEFAULT 0,
  TotalDisc DECIMAL(18,2) NOT NULL DEFAULT 0,
  ActualPSDiscAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  TotalMemberDisc DECIMAL(18,2) NOT NULL DEFAULT 0,
  DiscAmt DECIMAL(18,2) NOT NULL DEFAULT 0,
  DiscQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  SalesAmt DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount1 DECIMAL(18,2) NOT NULL DEFAULT 0,
  GST DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount3 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount4 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount5 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount6 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxableAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxFlag INT NOT NULL DEFAULT 0,
  PL DECIMAL(18,2) NULL,
  LastUpdate DATETIME NULL,
  PRIMARY KEY (ID),
  KEY ix_productsalesummary_light (BusinessDate, CategoryNumber)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS productsalesummary_detail_light (
  ID INT NOT NULL AUTO_INCREMENT,
  BusinessDate DATE NOT NULL,
  CategoryNumber INT NOT NULL,
  CategoryName VARCHAR(100) NULL,
  Barcode VARCHAR(50) NOT NULL,
  InventoryName VARCHAR(200) NULL,
  InventoryDesc VARCHAR(200) NULL,
  Price DECIMAL(18,2) NOT NULL DEFAULT 0,
  Qty DECIMAL(18,3) NOT NULL DEFAULT 0,
  GrossAmt DECIMAL(18,2) NOT NULL DEFAULT 0,
  DiscAmt DECIMAL(18,2) NOT NULL DEFAULT 0,
  SalesAmt DECIMAL(18,2) NOT NULL DEFAULT 0,
  GST DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxableAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  PL DECIMAL(18,2) NULL,
  LastUpdate DATETIME NULL,
  PRIMARY KEY (ID),
  KEY ix_productsalesummary_detail_light (BusinessDate, CategoryNumber, Barcode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS taxsummary_parent_light (
  BusinessDate DATE NOT NULL,
  Paymenttype VARCHAR(50) NOT NULL DEFAULT '',
  Total DECIMAL(18,2) NOT NULL DEFAULT 0,
  taxableamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  Tax1 DECIMAL(18,2) NOT NULL DEFAULT 0,
  Tax2 DECIMAL(18,2) NOT NULL DEFAULT 0,
  Tax3 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  PRIMARY KEY (BusinessDate)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS taxsummary_child_light (
  BusinessDate DATE NOT NULL,
  paymenttype VARCHAR(50) NOT NULL,
  Total DECIMAL(18,2) NOT NULL DEFAULT 0,
  Taxableamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  Tax1 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TAX2 DECIMAL(18,2) NOT NULL DEFAULT 0,
  Tax3 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  PRIMARY KEY (BusinessDate, paymenttype)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;