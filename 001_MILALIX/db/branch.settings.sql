-- Tables of the web ordering, kiosk and outlet settings pages (area settings), in each branch database.
-- A table several areas use is made once, with all their columns, by the first script loaded that uses it.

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