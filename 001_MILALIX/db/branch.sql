-- Tables of one branch database (named by the branch alias, portaldb.companydetails.cd_branchalias).
-- No database name in here: scripts/load-db.sh runs it as `mysql <alias> < branch.sql`.
-- The HQ database's branches / dashboardcount tables list every branch of the company.

-- Branches of the company: BranchName = the branch's database alias, BranchFullName = its display name.
DROP TABLE IF EXISTS branches;
CREATE TABLE branches (
  BranchID INT NOT NULL,
  BranchName VARCHAR(64) NOT NULL,
  BranchFullName VARCHAR(150) NOT NULL,
  DataPath VARCHAR(255) NULL,
  BranchPrefix VARCHAR(10) NULL,
  Active INT NOT NULL DEFAULT 1,
  UpdateBranch INT NOT NULL DEFAULT 1,
  PRIMARY KEY (BranchID),
  KEY ix_branches_name (BranchName)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Sales: trans (one a bill; TransStatus 2,3,4 = completed), transdetail (its item lines; ItemStatus 0 = sold),
-- transpayment (its payments).
DROP TABLE IF EXISTS trans;
-- Sales invoices (SalesInvoice / SalesInvoiceList through the backend API) are trans rows marked SIFlag = 1.
-- Online orders (OnlineKDS / OnlineKDSDetails): trans.OLStatus is NULL while pending, then 'Prepared' or 'Cancel';
-- the web ordering users who placed them (OLUsermaster) and the kitchen's new-order notifications.
CREATE TABLE trans (
  TransID INT NOT NULL AUTO_INCREMENT,
  TransNo VARCHAR(30) NULL,
  BusinessDate DATE NOT NULL,
  TransDate DATETIME NULL,
  TransTime DATETIME NULL,
  TransStatus INT NOT NULL DEFAULT 0,
  UserID INT NULL,
  CashierName VARCHAR(100) NULL,
  SalesPersonName VARCHAR(100) NULL,
  CustomerNumber VARCHAR(30) NULL,
  SubTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  DiscAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  MemberDiscAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  BirthdayDiscAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount1 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount2 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount3 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount4 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount5 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount6 DECIMAL(18,2) NOT NULL DEFAULT 0,
  Total DECIMAL(18,2) NOT NULL DEFAULT 0,
  DeliveryDate DATETIME NULL,
  OLStatus VARCHAR(20) NULL DEFAULT NULL,
  NavSync INT NOT NULL DEFAULT 0,
  LastDate DATETIME NULL,
  SIFlag INT NOT NULL DEFAULT 0,
  PRIMARY KEY (TransID),
  KEY ix_trans_businessdate (BusinessDate)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS transdetail;
-- transdetail.Group1..Group5 carry the item's group NAMES: GroupSale, ItemSale and TopsaleNew test them with <> ''
-- and join them to GroupN.GroupName.
CREATE TABLE transdetail (
  ItemID INT NOT NULL AUTO_INCREMENT,
  TransID INT NOT NULL,
  Barcode VARCHAR(50) NULL,
  InventoryDesc VARCHAR(200) NULL,
  Name VARCHAR(200) NULL,
  CategoryNumber INT NULL,
  Class INT NOT NULL DEFAULT 0,
  Group1 VARCHAR(50) NOT NULL DEFAULT '',
  Group2 VARCHAR(50) NOT NULL DEFAULT '',
  Group3 VARCHAR(50) NOT NULL DEFAULT '',
  Group4 VARCHAR(50) NOT NULL DEFAULT '',
  Group5 VARCHAR(50) NOT NULL DEFAULT '',
  Qty DECIMAL(18,3) NOT NULL DEFAULT 0,
  Price DECIMAL(18,2) NOT NULL DEFAULT 0,
  ActualPrice DECIMAL(18,2) NOT NULL DEFAULT 0,
  PriceType INT NOT NULL DEFAULT 1,
  Amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  UnitCost DECIMAL(18,4) NOT NULL DEFAULT 0,
  DiscQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  DiscValue DECIMAL(18,2) NOT NULL DEFAULT 0,
  ManualDisc DECIMAL(18,2) NOT NULL DEFAULT 0,
  TotalDisc DECIMAL(18,2) NOT NULL DEFAULT 0,
  MemberDisc DECIMAL(18,2) NOT NULL DEFAULT 0,
  TotalMemberDisc DECIMAL(18,2) NOT NULL DEFAULT 0,
  PSDiscAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  ActualPSDiscAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  TotalPSDisc DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxableAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount1 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount2 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount3 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount4 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount5 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxAmount6 DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxFlag INT NOT NULL DEFAULT 0,
  TakeAway INT NOT NULL DEFAULT 0,
  ItemStatus INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ItemID),
  KEY ix_transdetail_trans (TransID),
  KEY ix_transdetail_barcode (Barcode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS transpayment;
CREATE TABLE transpayment (
  PaymentID INT NOT NULL AUTO_INCREMENT,
  TransID INT NOT NULL,
  BusinessDate DATE NOT NULL,
  PayDate DATETIME NULL,
  PaymentType VARCHAR(50) NOT NULL,
  PaymentAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  CardNumber VARCHAR(30) NULL,
  CardName VARCHAR(100) NULL,
  PRIMARY KEY (PaymentID),
  KEY ix_transpayment_trans (TransID),
  KEY ix_transpayment_businessdate (BusinessDate)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Dashboard figures a branch (kept in the HQ database): BranchNames = the branch's database alias.
DROP TABLE IF EXISTS dashboardcount;
CREATE TABLE dashboardcount (
  Branchid INT NOT NULL,
  BranchNames VARCHAR(64) NOT NULL,
  DailySales DECIMAL(18,2) NOT NULL DEFAULT 0,
  MonthlySale DECIMAL(18,2) NOT NULL DEFAULT 0,
  UPDATEDTIME DATETIME NULL,
  PRIMARY KEY (Branchid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Item catalogue (read by the master page's reorder count).
DROP TABLE IF EXISTS inventorycategories;
-- Category tax (Flag1, 8 bits) and kitchen printer (Flag2, 20 bits) settings are bit strings: the pages read them char by char.
CREATE TABLE inventorycategories (
  CategoryID INT NOT NULL,
  CategoryNumber INT NOT NULL,
  CategoryName VARCHAR(100) NOT NULL,
  Description VARCHAR(200) NULL,
  DateCreated DATETIME NULL,
  Active INT NOT NULL DEFAULT 1,
  Updated INT NULL DEFAULT 0,
  BranchUpdated INT NULL DEFAULT 0,
  Flag1 VARCHAR(8) NOT NULL DEFAULT '00000000',
  Flag2 VARCHAR(20) NOT NULL DEFAULT '00000000000000000000',
  FireIndex INT NULL DEFAULT 0,
  Breakline INT NULL DEFAULT 0,
  Flag3 VARCHAR(10) NOT NULL DEFAULT '00000000',
  PRIMARY KEY (CategoryID),
  KEY ix_inventorycategories_no (CategoryNumber)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS inventory;
-- Package items (Class 9 = package): PackageType 2 = fixed package price PackageValue.
-- The item catalogue keeps group NAMES in Group1..Group5 (the pages look the group id up by name), the tax flags
-- (8 characters) in Flag1 and the kitchen-printer flags (20 characters) in Flag2; stock levels are whole numbers
-- (read with Convert.ToInt64). Updated / BranchUpdated / NoPriceShift take the NULL the pages send for "not set".
-- Web stock: the web ordering stock of an item (inventory.webstockcount) is set back every day, at PresetTime,
-- to its preset value (webstockpreset, one row an item; TriggerDate = time of the last reset).
CREATE TABLE inventory (
  InventoryID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  InventoryName VARCHAR(200) NOT NULL,
  Description VARCHAR(255) NULL,
  CategoryID INT NOT NULL DEFAULT 0,
  Class INT NOT NULL DEFAULT 0,
  Unit VARCHAR(20) NULL,
  Price DECIMAL(18,2) NOT NULL DEFAULT 0,
  Price2 DECIMAL(18,2) NOT NULL DEFAULT 0,
  Price3 DECIMAL(18,2) NOT NULL DEFAULT 0,
  Price4 DECIMAL(18,2) NOT NULL DEFAULT 0,
  DateCreated DATETIME NULL,
  Group1 VARCHAR(50) NOT NULL DEFAULT '',
  Group2 VARCHAR(50) NOT NULL DEFAULT '',
  Group3 VARCHAR(50) NOT NULL DEFAULT '',
  Group4 VARCHAR(50) NOT NULL DEFAULT '',
  Group5 VARCHAR(50) NOT NULL DEFAULT '',
  NoPriceShift INT NULL DEFAULT 0,
  Active INT NOT NULL DEFAULT 1,
  Updated INT NULL DEFAULT 0,
  Notes VARCHAR(500) NULL,
  BranchUpdated INT NULL DEFAULT 0,
  StockCode VARCHAR(50) NULL,
  Flag1 VARCHAR(10) NOT NULL DEFAULT '00000011',
  Flag2 VARCHAR(20) NOT NULL DEFAULT '00000000000000000000',
  ReorderLevel INT NOT NULL DEFAULT 0,
  MaxiumLevel INT NOT NULL DEFAULT 0,
  SafetyLevel INT NOT NULL DEFAULT 0,
  webpricecaptionid INT NOT NULL DEFAULT 0,
  imagepath VARCHAR(500) NULL,
  TakeawayFlag INT NOT NULL DEFAULT 0,
  OutofStock INT NOT NULL DEFAULT 0,
  showitem INT NOT NULL DEFAULT 1,
  Promo INT NOT NULL DEFAULT 0,
  fileid VARCHAR(100) NULL,
  TAId INT NOT NULL DEFAULT 0,
  productrelationmain VARCHAR(255) NULL,
  productrelationnotinclude VARCHAR(255) NULL,
  PackageType INT NOT NULL DEFAULT 0,
  PackageValue DECIMAL(18,2) NOT NULL DEFAULT 0,
  PackageDiscount DECIMAL(18,2) NULL,
  WebstockCount DECIMAL(18,3) NOT NULL DEFAULT 0,
  onhand DECIMAL(18,3) NOT NULL DEFAULT 0,
  CommissionPercent1 DECIMAL(18,2) NOT NULL DEFAULT 0,
  CommissionPercent2 DECIMAL(18,2) NOT NULL DEFAULT 0,
  CommissionPercent3 DECIMAL(18,2) NOT NULL DEFAULT 0,
  CommissionAmount1 DECIMAL(18,2) NOT NULL DEFAULT 0,
  CommissionAmount2 DECIMAL(18,2) NOT NULL DEFAULT 0,
  ERPItemCode1 VARCHAR(50) NULL,
  ERPItemCode2 VARCHAR(50) NULL,
  ERPItemDesc VARCHAR(200) NULL,
  Photograph VARCHAR(255) NULL,
  PriceShiftId INT NULL DEFAULT 0,
  AllowDecimalValue INT NULL DEFAULT 0,
  Serialized INT NULL DEFAULT 0,
  PRIMARY KEY (InventoryID),
  KEY ix_inventory_barcode (BarCode),
  KEY ix_inventory_category (CategoryID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Stock on hand an item: PQuantity (received) - CutQuantity (adjusted out) - RetailQty (sold).
DROP TABLE IF EXISTS inventorycostaverage;
CREATE TABLE inventorycostaverage (
  InventoryID INT NOT NULL,
  PQuantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  PAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  CutQuantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  CutAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  UnitCost DECIMAL(18,4) NOT NULL DEFAULT 0,
  RetailQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  RetailAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  PRIMARY KEY (InventoryID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;