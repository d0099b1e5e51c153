-- Condiments, modifiers and promotions of one branch database (area `condiments`; loaded after branch.sql,
-- no database names). A table several areas use is made once, with all their columns, by the first script loaded that uses it.

-- Condiments (Condiment.aspx, NewGroupCondiment.aspx): Available 0 = available; KitchenFlag = 19 printer flags '0'/'1'.
CREATE TABLE IF NOT EXISTS condiment (
  CondimentID INT NOT NULL,
  CondimentName VARCHAR(100) NOT NULL,
  CondimentDesc VARCHAR(200) NULL,
  CondimentDefaultQty INT NOT NULL DEFAULT 0,
  Available INT NOT NULL DEFAULT 0,
  SingleSelection INT NOT NULL DEFAULT 0,
  SpecialCondiment INT NOT NULL DEFAULT 0,
  nosubcondiment INT NOT NULL DEFAULT 0,
  ImagePath VARCHAR(500) NULL,
  KitchenFlag VARCHAR(20) NOT NULL DEFAULT '0000000000000000000',
  PRIMARY KEY (CondimentID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS condimentgroup (
  CondimentGroupID INT NOT NULL,
  CondimentGroupName VARCHAR(100) NOT NULL,
  CondimentGroupDefaultQty INT NOT NULL DEFAULT 0,
  CondimentGroupOptional INT NOT NULL DEFAULT 0,
  PRIMARY KEY (CondimentGroupID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS condimentgroupdetails (
  CondimentGroupID INT NOT NULL,
  CondimentID INT NOT NULL,
  KEY ix_condimentgroupdetails (CondimentGroupID, CondimentID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Modifiers (Modifier.aspx, Condimentgroup.aspx): the item (ControlType 1 inventory, 2 category, 3-7 group 1-5,
-- ControlCode its id) and up to 10 levels (ProcessType 8 = condiment group, ProcessCode its id, Min/Max picks).
CREATE TABLE IF NOT EXISTS modifiercontrol (
  ControlID INT NOT NULL,
  ControlType INT NOT NULL DEFAULT 0,
  ControlCode VARCHAR(50) NOT NULL DEFAULT '',
  ControlName VARCHAR(200) NOT NULL DEFAULT '',
  ProcessType1 INT NOT NULL DEFAULT 0, ProcessCode1 VARCHAR(50) NOT NULL DEFAULT '', ProcessName1 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin1 INT NOT NULL DEFAULT 0, ProcessMax1 INT NOT NULL DEFAULT 0, ProcessOption1 INT NOT NULL DEFAULT 0, ProcessUpgrade1 INT NOT NULL DEFAULT 0,
  ProcessType2 INT NOT NULL DEFAULT 0, ProcessCode2 VARCHAR(50) NOT NULL DEFAULT '', ProcessName2 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin2 INT NOT NULL DEFAULT 0, ProcessMax2 INT NOT NULL DEFAULT 0, ProcessOption2 INT NOT NULL DEFAULT 0, ProcessUpgrade2 INT NOT NULL DEFAULT 0,
  ProcessType3 INT NOT NULL DEFAULT 0, ProcessCode3 VARCHAR(50) NOT NULL DEFAULT '', ProcessName3 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin3 INT NOT NULL DEFAULT 0, ProcessMax3 INT NOT NULL DEFAULT 0, ProcessOption3 INT NOT NULL DEFAULT 0, ProcessUpgrade3 INT NOT NULL DEFAULT 0,
  ProcessType4 INT NOT NULL DEFAULT 0, ProcessCode4 VARCHAR(50) NOT NULL DEFAULT '', ProcessName4 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin4 INT NOT NULL DEFAULT 0, ProcessMax4 INT NOT NULL DEFAULT 0, ProcessOption4 INT NOT NULL DEFAULT 0, ProcessUpgrade4 INT NOT NULL DEFAULT 0,
  ProcessType5 INT NOT NULL DEFAULT 0, ProcessCode5 VARCHAR(50) NOT NULL DEFAULT '', ProcessName5 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin5 INT NOT NULL DEFAULT 0, ProcessMax5 INT NOT NULL DEFAULT 0, ProcessOption5 INT NOT NULL DEFAULT 0, ProcessUpgrade5 INT NOT NULL DEFAULT 0,
  ProcessType6 INT NOT NULL DEFAULT 0, ProcessCode6 VARCHAR(50) NOT NULL DEFAULT '', ProcessName6 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin6 INT NOT NULL DEFAULT 0, ProcessMax6 INT NOT NULL DEFAULT 0, ProcessOption6 INT NOT NULL DEFAULT 0, ProcessUpgrade6 INT NOT NULL DEFAULT 0,
  ProcessType7 INT NOT NULL DEFAULT 0, ProcessCode7 VARCHAR(50) NOT NULL DEFAULT '', ProcessName7 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin7 INT NOT NULL DEFAULT 0, ProcessMax7 INT NOT NULL DEFAULT 0, ProcessOption7 INT NOT NULL DEFAULT 0, ProcessUpgrade7 INT NOT NULL DEFAULT 0,
  ProcessType8 INT NOT NULL DEFAULT 0, ProcessCode8 VARCHAR(50) NOT NULL DEFAULT '', ProcessName8 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin8 INT NOT NULL DEFAULT 0, ProcessMax8 INT NOT NULL DEFAULT 0, ProcessOption8 INT NOT NULL DEFAULT 0, ProcessUpgrade8 INT NOT NULL DEFAULT 0,
  ProcessType9 INT NOT NULL DEFAULT 0, ProcessCode9 VARCHAR(50) NOT NULL DEFAULT '', ProcessName9 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin9 INT NOT NULL DEFAULT 0, ProcessMax9 INT NOT NULL DEFAULT 0, ProcessOption9 INT NOT NULL DEFAULT 0, ProcessUpgrade9 INT NOT NULL DEFAULT 0,
  ProcessType10 INT NOT NULL DEFAULT 0, ProcessCode10 VARCHAR(50) NOT NULL DEFAULT '', ProcessName10 VARCHAR(100) NOT NULL DEFAULT '', ProcessMin10 INT NOT NULL DEFAULT 0, ProcessMax10 INT NOT NULL DEFAULT 0, ProcessOption10 INT NOT NULL DEFAULT 0, ProcessUpgrade10 INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ControlID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Images kept in the file service (Module 'Condiment': Inventoryid = the condiment's id).
-- Item images in the file service: one row an item.
-- Images kept on the file service: item images (Inventoryid) and the web ordering's own images (Module:
-- LANDINGPAGE, COMPANYLOGO, ADVERTISEMENTIMAGE, ICRMCOMPANYLOGO, ICRMCOMPANYBG).
CREATE TABLE IF NOT EXISTS filedetails (
  fileid INT NOT NULL AUTO_INCREMENT,
  fileName VARCHAR(200) NULL,
  BucketName VARCHAR(100) NULL,
  CompanyName VARCHAR(100) NULL,
  StoreName VARCHAR(100) NULL,
  Url VARCHAR(500) NULL,
  Extention VARCHAR(50) NULL,
  Inventoryid VARCHAR(50) NULL,
  Module VARCHAR(50) NULL,
  ModifiedDate DATETIME NULL,
  PRIMARY KEY (fileid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Web order upselling (UpsellingSetting.aspx): items with inventory.Promo = 1 and their positions.
CREATE TABLE IF NOT EXISTS weborderpromo (
  InventoryID INT NOT NULL,
  Barcode VARCHAR(50) NOT NULL,
  MainPosition INT NOT NULL DEFAULT 0,
  SubPosition INT NOT NULL DEFAULT 0,
  PRIMARY KEY (InventoryID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Mix and match promotions (InventoryPromotions.aspx): TimeType 1 always, 2 date-time range, 3 daily hours;
-- PriceType 1 percent, 2 package amount, 3 selling price; Mixed/Active/NoDiscQty -1 = yes, 0 = no.
CREATE TABLE IF NOT EXISTS inventorypromix (
  MixMatchID INT NOT NULL AUTO_INCREMENT,
  Name VARCHAR(100) NOT NULL,
  TimeType INT NOT NULL DEFAULT 1,
  FromTime DATETIME NULL,
  ToTime DATETIME NULL,
  PriceType INT NOT NULL DEFAULT 1,
  Mixed INT NOT NULL DEFAULT 0,
  OddDisc DOUBLE NULL,
  QuantityShiftType INT NOT NULL DEFAULT 1,
  Quantity1 DOUBLE NOT NULL DEFAULT 0, DiscValue1 DOUBLE NOT NULL DEFAULT 0,
  Quantity2 DOUBLE NOT NULL DEFAULT 0, DiscValue2 DOUBLE NOT NULL DEFAULT 0,
  Quantity3 DOUBLE NOT NULL DEFAULT 0, DiscValue3 DOUBLE NOT NULL DEFAULT 0,
  Quantity4 DOUBLE NOT NULL DEFAULT 0, DiscValue4 DOUBLE NOT NULL DEFAULT 0,
  Quantity5 DOUBLE NOT NULL DEFAULT 0, DiscValue5 DOUBLE NOT NULL DEFAULT 0,
  Description VARCHAR(200) NULL,
  Active INT NOT NULL DEFAULT -1,
  NoDiscQty INT NOT NULL DEFAULT 0,
  PRIMARY KEY (MixMatchID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS inventorypromotiondetail (
  MixMatchID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  PRIMARY KEY (MixMatchID, BarCode),
  KEY ix_inventorypromotiondetail_barcode (BarCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Promo codes (PromoCode.aspx): PromoTypeid 0 amount, 1 percentage; Status 'A' active, 'D' deleted.
CREATE TABLE IF NOT EXISTS promocode (
  Promoid INT NOT NULL AUTO_INCREMENT,
  PromocodeName VARCHAR(100) NOT NULL,
  PromoCode VARCHAR(50) NOT NULL,
  PromoTypeid INT NOT NULL DEFAULT 0,
  PromoValue DECIMAL(18,2) NOT NULL DEFAULT 0,
  StartDate DATE NULL,
  EndDate DATE NULL,
  Status CHAR(1) NOT NULL DEFAULT 'A',
  CreatedDate DATETIME NULL,
  CreatedBy VARCHAR(20) NULL,
  ModifiedDate DATETIME NULL,
  PRIMARY KEY (Promoid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- One-time promo codes (OnetimePromoCode.aspx): Status 'O' open, 'E' used.
CREATE TABLE IF NOT EXISTS onetimepromocode (
  Promoid INT NOT NULL AUTO_INCREMENT,
  PromoName VARCHAR(100) NOT NULL,
  PromoCode VARCHAR(50) NOT NULL,
  FlatPercentage DECIMAL(18,2) NOT NULL DEFAULT 0,
  Status CHAR(1) NOT NULL DEFAULT 'O',
  createdDate DATETIME NULL,
  CreatedBy VARCHAR(20) NULL,
  PRIMARY KEY (Promoid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Special discount report (SpecialDiscount.aspx): member discounts of trans by customer and shift.
-- POS customers (used by other areas too) with their points balance, and their point movements: TransStatus 0 earned on
-- a sale, 1 earned on a web order, 2 adjusted (Points) or redeemed (RDPoints).
-- Customer Master: the running id (CustomerID), the code CUS00001.. (ID), dates, contact and card type.
-- Customers of the sales (HourlySale joins them to trans.CustomerNumber, ItemSale searches them in the HQ database).
CREATE TABLE IF NOT EXISTS customers (
  CustomerNumber VARCHAR(30) NOT NULL,
  CustomerName VARCHAR(150) NULL,
  CurrentPoints DECIMAL(18,2) NOT NULL DEFAULT 0,
  CustomerID INT NOT NULL AUTO_INCREMENT UNIQUE,
  ID VARCHAR(20) NULL,
  OpenDate DATETIME NULL,
  LastDate DATETIME NULL,
  Birthday DATETIME NULL,
  ExpiryDate DATETIME NULL,
  Mobile VARCHAR(30) NULL,
  EmailAddress VARCHAR(150) NULL,
  CardType VARCHAR(10) NULL,
  Address VARCHAR(255) NULL,
  PRIMARY KEY (CustomerNumber)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS officehoursetting (
  Shift1 TIME NOT NULL, Shift1E TIME NOT NULL,
  Shift2 TIME NOT NULL, Shift2E TIME NOT NULL,
  Shift3 TIME NOT NULL, Shift3E TIME NOT NULL,
  Shift4 TIME NOT NULL, Shift4E TIME NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;