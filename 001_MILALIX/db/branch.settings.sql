-- Tables of the web ordering, kiosk and outlet settings pages (area settings), in each branch database.
-- Tables other areas may also create are made with IF NOT EXISTS and get the columns these pages need added.

-- Web ordering settings (ini): ID, the setting's caption, its value, and the web page it belongs to
-- (Index, Product, ViewCart, Post, ICRM, CRM, Charge, Email, SMS, FOMO, Portal).
CREATE TABLE IF NOT EXISTS weborderinginisetting (
  ID INT NOT NULL,
  IniName VARCHAR(150) NULL,
  IniValue VARCHAR(500) NULL,
  Page VARCHAR(30) NULL,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE weborderinginisetting ADD COLUMN IF NOT EXISTS IniName VARCHAR(150) NULL;
ALTER TABLE weborderinginisetting ADD COLUMN IF NOT EXISTS IniValue VARCHAR(500) NULL;
ALTER TABLE weborderinginisetting ADD COLUMN IF NOT EXISTS Page VARCHAR(30) NULL;

-- Opening hours of the web ordering a day (ini 63 = 0): StartTm..EndTm, or StartTm..Special_EndTm when IsSpecialHours = 1.
CREATE TABLE IF NOT EXISTS operatinghours (
  id INT NOT NULL AUTO_INCREMENT,
  Days VARCHAR(20) NOT NULL,
  StartTm DATETIME NULL,
  EndTm DATETIME NULL,
  Active INT NOT NULL DEFAULT 1,
  Special_EndTm DATETIME NULL,
  IsSpecialHours INT NOT NULL DEFAULT 0,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Two shifts of opening hours a day (ini 63 = 1); Shift1 / Shift2 1 = the shift is open.
CREATE TABLE IF NOT EXISTS shiftschedule (
  id INT NOT NULL AUTO_INCREMENT,
  Days VARCHAR(20) NOT NULL,
  Shift1 INT NOT NULL DEFAULT 1,
  TriggerTime_S1 DATETIME NULL,
  TriggerTime_E1 DATETIME NULL,
  Shift2 INT NOT NULL DEFAULT 0,
  TriggerTime_S2 DATETIME NULL,
  TriggerTime_E2 DATETIME NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Web price captions: a caption set (webpricecaption) names the four prices of an item (webpricecaptiondetail,
-- priceid 1..4) on the web ordering; inventory.webpricecaptionid picks one.
CREATE TABLE IF NOT EXISTS webpricecaption (
  ID INT NOT NULL AUTO_INCREMENT,
  PriceCaptionName VARCHAR(100) NOT NULL,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE webpricecaption ADD COLUMN IF NOT EXISTS PriceCaptionName VARCHAR(100) NULL;

CREATE TABLE IF NOT EXISTS webpricecaptiondetail (
  ID INT NOT NULL AUTO_INCREMENT,
  PriceCaptionID INT NOT NULL,
  PriceID INT NOT NULL,
  PriceCaption VARCHAR(100) NULL,
  PRIMARY KEY (ID),
  KEY ix_webpricecaptiondetail_caption (PriceCaptionID, PriceID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE webpricecaptiondetail ADD COLUMN IF NOT EXISTS PriceCaptionID INT NULL;
ALTER TABLE webpricecaptiondetail ADD COLUMN IF NOT EXISTS PriceID INT NULL;
ALTER TABLE webpricecaptiondetail ADD COLUMN IF NOT EXISTS PriceCaption VARCHAR(100) NULL;

-- Kiosk banner images (shown by the kiosk between StartTime and EndTime, by SeqNo) and landing page images,
-- kept through the backend API; ImagePath is the image's URL on the file service.
CREATE TABLE IF NOT EXISTS kioskbannerimage (
  ID INT NOT NULL AUTO_INCREMENT,
  BannerName VARCHAR(100) NULL,
  ImagePath VARCHAR(500) NULL,
  SeqNo INT NOT NULL DEFAULT 1,
  Active INT NOT NULL DEFAULT 1,
  StartTime TIME NULL,
  EndTime TIME NULL,
  CreatedDate DATETIME NULL,
  ModifiedDate DATETIME NULL,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS kiosklandingimage (
  ID INT NOT NULL AUTO_INCREMENT,
  ImageName VARCHAR(100) NULL,
  ImagePath VARCHAR(500) NULL,
  SeqNo INT NOT NULL DEFAULT 1,
  Active INT NOT NULL DEFAULT 1,
  CreatedDate DATETIME NULL,
  ModifiedDate DATETIME NULL,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- PDPA consent text of the web ordering / kiosk (one row, ID 1).
CREATE TABLE IF NOT EXISTS pdpacontent (
  ID INT NOT NULL,
  PDPAContent TEXT NULL,
  ModifiedDate DATETIME NULL,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Web stock: the web ordering stock of an item (inventory.webstockcount) is set back every day, at PresetTime,
-- to its preset value (webstockpreset, one row an item; TriggerDate = time of the last reset).
ALTER TABLE inventory ADD COLUMN IF NOT EXISTS webstockcount DECIMAL(18,3) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS webstockpreset (
  WebSTID INT NOT NULL AUTO_INCREMENT,
  Inventoryid INT NOT NULL,
  Barcode VARCHAR(50) NULL,
  PreSetValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  PresetTime DATETIME NULL,
  TriggerDate DATETIME NULL,
  PRIMARY KEY (Inventoryid),
  UNIQUE KEY uq_webstockpreset_id (WebSTID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE webstockpreset ADD COLUMN IF NOT EXISTS WebSTID INT NOT NULL AUTO_INCREMENT UNIQUE;
ALTER TABLE webstockpreset ADD COLUMN IF NOT EXISTS PreSetValue DECIMAL(18,3) NOT NULL DEFAULT 0;
ALTER TABLE webstockpreset ADD COLUMN IF NOT EXISTS PresetTime DATETIME NULL;
ALTER TABLE webstockpreset ADD COLUMN IF NOT EXISTS TriggerDate DATETIME NULL;

-- The reset itself (WebStockSetting creates it again, with the daily event RunWebStockUpdate that calls it),
-- and the next run time of that event: today at the preset time (Singapore), in UTC.
DROP PROCEDURE IF EXISTS UpdateWebStockFromPreset;
DROP PROCEDURE IF EXISTS GetNextWebStockEventTime;
DELIMITER //
CREATE PROCEDURE UpdateWebStockFromPreset()
BEGIN
  UPDATE Inventory AS I
  JOIN WebstockPreset AS P ON I.InventoryID = P.InventoryID
  SET I.webstockcount = P.PreSetValue;
  UPDATE WebstockPreset SET TriggerDate = CONVERT_TZ(NOW(), '+00:00', '+08:00');
END//
CREATE PROCEDURE GetNextWebStockEventTime()
BEGIN
  DECLARE R_presetTime TIME;
  SELECT TIME(presetTime) INTO R_presetTime FROM WebstockPreset LIMIT 1;
  SELECT CONVERT_TZ(STR_TO_DATE(CONCAT(CURDATE(), ' ', R_presetTime), '%Y-%m-%d %H:%i:%s'), '+08:00', '+00:00') AS NextRunTime;
END//
DELIMITER ;

-- Price switch: groups of items (switchpricegroup) whose selling price switches from the default price to
-- SwitchPrice ('Price2'..'Price4') between Start_Tm and End_Tm each day while IsEnable = 1 (switchprice).
CREATE TABLE IF NOT EXISTS switchpricegroup (
  PSGID INT NOT NULL AUTO_INCREMENT,
  PSGroupName VARCHAR(100) NOT NULL,
  PRIMARY KEY (PSGID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS switchprice (
  ID INT NOT NULL AUTO_INCREMENT,
  Inventoryid INT NOT NULL,
  PSGID INT NOT NULL,
  Barcode VARCHAR(50) NULL,
  SwitchPrice VARCHAR(10) NOT NULL DEFAULT 'Price2',
  Start_Tm DATETIME NULL,
  End_Tm DATETIME NULL,
  IsEnable INT NOT NULL DEFAULT 1,
  DefaultPrice VARCHAR(10) NOT NULL DEFAULT 'Price',
  PRIMARY KEY (ID),
  KEY ix_switchprice_inv (Inventoryid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- iOrderla product timing: the selling hours a day of every item (baseschedule), copied to each item
-- (timeschedule, a row a day and item); timescheduleflag: IsCommonUpdate, IsNotAvailable of each item.
-- The hours are times of day (TIME): Iorderlasetting copies them from baseschedule to timeschedule as text,
-- which MariaDB reads back only as a time ("07:00:00"), so the MODIFY lines turn them into TIME where another
-- area created these tables with DATETIME (a 'yyyy-mm-dd hh:mm' written into them keeps its time).
CREATE TABLE IF NOT EXISTS baseschedule (
  ID INT NOT NULL AUTO_INCREMENT,
  Days VARCHAR(20) NOT NULL,
  T1_StTm TIME NULL, T1_EndTm TIME NULL,
  T2_StTm TIME NULL, T2_EndTm TIME NULL,
  T3_StTm TIME NULL, T3_EndTm TIME NULL,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE baseschedule ADD COLUMN IF NOT EXISTS T2_StTm TIME NULL, ADD COLUMN IF NOT EXISTS T2_EndTm TIME NULL,
  ADD COLUMN IF NOT EXISTS T3_StTm TIME NULL, ADD COLUMN IF NOT EXISTS T3_EndTm TIME NULL;
ALTER TABLE baseschedule MODIFY T1_StTm TIME NULL, MODIFY T1_EndTm TIME NULL, MODIFY T2_StTm TIME NULL,
  MODIFY T2_EndTm TIME NULL, MODIFY T3_StTm TIME NULL, MODIFY T3_EndTm TIME NULL;

CREATE TABLE IF NOT EXISTS timeschedule (
  ID INT NOT NULL AUTO_INCREMENT,
  Days VARCHAR(20) NOT NULL,
  Days_Visibility INT NOT NULL DEFAULT 1,
  T1_StTm TIME NULL, T1_EndTm TIME NULL,
  T2_StTm TIME NULL, T2_EndTm TIME NULL,
  T3_StTm TIME NULL, T3_EndTm TIME NULL,
  Inventoryid INT NOT NULL,
  Barcode VARCHAR(50) NULL,
  PRIMARY KEY (ID),
  KEY ix_timeschedule_inv (Inventoryid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE timeschedule ADD COLUMN IF NOT EXISTS Days_Visibility INT NOT NULL DEFAULT 1;
ALTER TABLE timeschedule MODIFY T1_StTm TIME NULL, MODIFY T1_EndTm TIME NULL, MODIFY T2_StTm TIME NULL,
  MODIFY T2_EndTm TIME NULL, MODIFY T3_StTm TIME NULL, MODIFY T3_EndTm TIME NULL;

CREATE TABLE IF NOT EXISTS timescheduleflag (
  Inventoryid INT NOT NULL,
  Barcode VARCHAR(50) NULL,
  IsCommonUpdate INT NOT NULL DEFAULT 0,
  IsNotAvailable INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Inventoryid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE timescheduleflag ADD COLUMN IF NOT EXISTS IsNotAvailable INT NOT NULL DEFAULT 0;

-- Layout setting: the takeaway charge of the web ordering (webtakeawaycharge, row ID 1) and the takeaway charges
-- items can carry (webtakeawaychargeonly; inventory.TAId), IsEnable 0/1, Value the amount, TaxFlag its tax.
CREATE TABLE IF NOT EXISTS webtakeawaycharge (
  ID INT NOT NULL AUTO_INCREMENT,
  TakeAwayCaption VARCHAR(50) NOT NULL DEFAULT '',
  Value DECIMAL(18,3) NOT NULL DEFAULT 0,
  TaxFlag INT NOT NULL DEFAULT 0,
  IsEnable INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS webtakeawaychargeonly (
  ID INT NOT NULL AUTO_INCREMENT,
  TakeAwayCaption VARCHAR(50) NOT NULL DEFAULT '',
  Value DECIMAL(18,3) NOT NULL DEFAULT 0,
  TaxFlag INT NOT NULL DEFAULT 0,
  IsEnable INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE webtakeawaychargeonly ADD COLUMN IF NOT EXISTS Value DECIMAL(18,3) NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS TaxFlag INT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS IsEnable INT NOT NULL DEFAULT 0;

-- Web ordering menu made from the categories (one row a category).
CREATE TABLE IF NOT EXISTS menu (
  MenuId INT NOT NULL AUTO_INCREMENT,
  ParentMenuId INT NOT NULL DEFAULT 0,
  Title VARCHAR(100) NULL,
  Description VARCHAR(200) NULL,
  Url VARCHAR(255) NULL,
  CategoryId INT NOT NULL DEFAULT 0,
  SeqNo INT NOT NULL DEFAULT 0,
  PRIMARY KEY (MenuId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Which of the four prices of an item the web ordering shows (one row an item).
CREATE TABLE IF NOT EXISTS priceflag (
  Inventoryid INT NOT NULL,
  Barcode VARCHAR(50) NULL,
  Price_Flag INT NOT NULL DEFAULT 0, Price2_Flag INT NOT NULL DEFAULT 0,
  Price3_Flag INT NOT NULL DEFAULT 0, Price4_Flag INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Inventoryid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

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
ALTER TABLE filedetails ADD COLUMN IF NOT EXISTS Module VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Inventoryid VARCHAR(50) NULL,
  ADD COLUMN IF NOT EXISTS ModifiedDate DATETIME NULL;

-- iCRM memberships (the HQ database's list is offered for the iCRM default membership, ini 49).
CREATE TABLE IF NOT EXISTS imembership (
  MembershipID INT NOT NULL AUTO_INCREMENT,
  MID VARCHAR(20) NULL,
  MembershipName VARCHAR(100) NOT NULL,
  CashBackRate DECIMAL(18,2) NOT NULL DEFAULT 0,
  LpID VARCHAR(20) NULL,
  PeID INT NOT NULL DEFAULT 0,
  RegistrationDate DATETIME NULL,
  Notes VARCHAR(255) NULL,
  PRIMARY KEY (MembershipID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
