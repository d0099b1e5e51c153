-- Inventory catalogue tables of a branch database (area `inventory`: InventoryMaster, Inventory, InventoryView,
-- UpdateInventory, InventoryListReport). Loaded after branch.sql into each branch database; no database names.
-- A table several areas use is made once, with all their columns, by the first script loaded that uses it.

CREATE TABLE IF NOT EXISTS inventoryunits (UnitID INT NOT NULL AUTO_INCREMENT, Unit VARCHAR(20) NOT NULL,
  Fixed INT NULL DEFAULT 0,
  Active INT NULL DEFAULT 1,
  Updated INT NULL DEFAULT 0,
  Notes VARCHAR(200) NULL,
  BranchUpdated INT NULL DEFAULT 0,
  UnitValue DECIMAL(18,3) NULL DEFAULT 1,
  PRIMARY KEY (UnitID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Names of the five item groups (Update Branch copies them from the HQ).
CREATE TABLE IF NOT EXISTS groupsinformation (GID INT NOT NULL, Fixed INT NULL DEFAULT 0, GroupAlias VARCHAR(50) NULL,
  GroupDescription VARCHAR(100) NULL, ImportTable VARCHAR(50) NULL, NameField VARCHAR(50) NULL, DescriptionField VARCHAR(50) NULL,
  Updated INT NULL DEFAULT 0, BranchUpdated INT NULL DEFAULT 0, PRIMARY KEY (GID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Stock adjust of the Inventory page: wastage lines (invadjdetail) under one adjust number (invadjmaster).
CREATE TABLE IF NOT EXISTS invadjmaster (invadjID INT NOT NULL, invadjDate DATETIME NULL, invadjType VARCHAR(30) NULL,
  invadjsalesdatefrom DATETIME NULL, invadjsalesdateto DATETIME NULL, categoryname VARCHAR(100) NULL, EmployeeID INT NULL,
  status INT NULL, invadjstatus VARCHAR(30) NULL, Remarks VARCHAR(200) NULL, PRIMARY KEY (invadjID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS invadjdetail (ID INT NOT NULL AUTO_INCREMENT, invadjID INT NOT NULL, inventoryID INT NOT NULL, barcode VARCHAR(50) NULL,
  inventoryName VARCHAR(200) NULL, Description VARCHAR(255) NULL, soldqty DECIMAL(18,3) NULL DEFAULT 0, adjqty DECIMAL(18,3) NULL DEFAULT 0,
  printstatus INT NULL DEFAULT 0, UnitCost DECIMAL(18,4) NULL DEFAULT 0, PRIMARY KEY (ID), KEY ix_invadjdetail (invadjID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Master barcode (class 10) and its slave barcodes (class 11).
CREATE TABLE IF NOT EXISTS inventorymulticode (ID INT NOT NULL AUTO_INCREMENT, MasterBarcode VARCHAR(50) NOT NULL,
  SlaveBarcode VARCHAR(50) NOT NULL, PRIMARY KEY (ID), KEY ix_inventorymulticode_slave (SlaveBarcode)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- POS captions of the four price levels (id 1..4).
CREATE TABLE IF NOT EXISTS pricecaption (id INT NOT NULL, PriceCaption VARCHAR(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Web ordering price captions: a header (WebPriceCaption) and its four price names (webpricecaptiondetail).
-- Web price captions: a caption set (webpricecaption) names the four prices of an item (webpricecaptiondetail,
-- priceid 1..4) on the web ordering; inventory.webpricecaptionid picks one.
CREATE TABLE IF NOT EXISTS webpricecaption (ID INT NOT NULL AUTO_INCREMENT, PriceCaptionName VARCHAR(50) NOT NULL,
  PRIMARY KEY (ID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS webpricecaptiondetail (ID INT NOT NULL AUTO_INCREMENT, PriceCaptionID INT NOT NULL, PriceID INT NOT NULL,
  PriceCaption VARCHAR(50) NOT NULL DEFAULT '', PRIMARY KEY (ID), KEY ix_webpricecaptiondetail (PriceCaptionID, PriceID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS webtakeawaychargeonly (ID INT NOT NULL AUTO_INCREMENT, TakeAwayCaption VARCHAR(50) NOT NULL,
  Value DECIMAL(18,3) NOT NULL DEFAULT 0,
  TaxFlag INT NOT NULL DEFAULT 0,
  IsEnable INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Web ordering flags of each item: which prices show on the web, the daily web stock, the time-schedule flag.
-- Which of the four prices of an item the web ordering shows (one row an item).
CREATE TABLE IF NOT EXISTS priceflag (Inventoryid INT NOT NULL, Barcode VARCHAR(50) NULL, Price_Flag INT NOT NULL DEFAULT 0,
  Price2_Flag INT NOT NULL DEFAULT 0, Price3_Flag INT NOT NULL DEFAULT 0, Price4_Flag INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Inventoryid)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS webstockpreset (Inventoryid INT NOT NULL, Barcode VARCHAR(50) NULL, PreSetValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  PresetTime DATETIME NULL, TriggerDate DATETIME NULL, WebSTID INT NOT NULL AUTO_INCREMENT UNIQUE, PRIMARY KEY (Inventoryid)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS timescheduleflag (Inventoryid INT NOT NULL, Barcode VARCHAR(50) NULL, IsCommonUpdate INT NOT NULL DEFAULT 0,
  IsNotAvailable INT NOT NULL DEFAULT 0, PRIMARY KEY (Inventoryid)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Selling hours: Baseschedule (a row a day) is copied to timeschedule for each new item.
-- iOrderla product timing: the selling hours a day of every item (baseschedule), copied to each item
-- (timeschedule, a row a day and item); timescheduleflag: IsCommonUpdate, IsNotAvailable of each item.
-- The hours are times of day (TIME): Iorderlasetting copies them from baseschedule to timeschedule as text,
-- which MariaDB reads back only as a time ("07:00:00").
CREATE TABLE IF NOT EXISTS baseschedule (ID INT NOT NULL AUTO_INCREMENT, Days VARCHAR(20) NOT NULL,
  T1_StTm TIME NULL, T1_EndTm TIME NULL, T2_StTm TIME NULL, T2_EndTm TIME NULL, T3_StTm TIME NULL, T3_EndTm TIME NULL,
  PRIMARY KEY (ID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS timeschedule (ID INT NOT NULL AUTO_INCREMENT, Days VARCHAR(20) NOT NULL, Days_Visibility INT NOT NULL DEFAULT 1,
  T1_StTm TIME NULL, T1_EndTm TIME NULL, T2_StTm TIME NULL, T2_EndTm TIME NULL, T3_StTm TIME NULL, T3_EndTm TIME NULL,
  Inventoryid INT NOT NULL, Barcode VARCHAR(50) NULL, PRIMARY KEY (ID), KEY ix_timeschedule_inv (Inventoryid)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS inventorydeletelog (ID INT NOT NULL AUTO_INCREMENT, Inventoryid INT NOT NULL, Deleteby VARCHAR(100) NULL,
  Deleteddate DATETIME NULL, userid INT NULL, PRIMARY KEY (ID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Stock adjustments (the CSV import writes its opening stock and unit cost here).
-- Stock adjustments (StockAdjust writes AdjustQuantity, UnitCost, DateAdjusted, EmployeeID, Userid).
-- Inventory adjustments (Notes: 'Adj In', 'Adj Out', '...Wastage...', '*STOCKCHECK*').
CREATE TABLE IF NOT EXISTS inventoryadjust (AdjustID INT NOT NULL AUTO_INCREMENT, InventoryID INT NOT NULL, AdjustQuantity DECIMAL(18,3) NULL DEFAULT 0,
  UnitCost DECIMAL(18,4) NOT NULL DEFAULT 0, Notes VARCHAR(200) NULL, DateAdjusted DATETIME NULL, EmployeeID INT NULL,
  Userid INT NULL,
  PRIMARY KEY (AdjustID), KEY ix_inventoryadjust_inv (InventoryID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Web ordering settings by id (82 = unit price shown on the item page).
-- Web ordering settings (ini): ID, the setting's caption, its value, and the web page it belongs to
-- (Index, Product, ViewCart, Post, ICRM, CRM, Charge, Email, SMS, FOMO, Portal).
CREATE TABLE IF NOT EXISTS weborderinginisetting (ID INT NOT NULL, IniName VARCHAR(150) NULL, IniValue VARCHAR(500) NULL,
  Page VARCHAR(30) NULL,
  PRIMARY KEY (ID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;