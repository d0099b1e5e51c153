-- Seed of the inventory catalogue area (InventoryMaster, Inventory, InventoryView, UpdateInventory, InventoryListReport).
-- Runs after seed.sql. Own id ranges: pagedetails Pd_id 500..519, inventory 5001..5099.

-- Page rights: INVENTORY (Pid 13) and UPDATEBRANCH (Pid 15) for superadmin on both branches.
INSERT IGNORE INTO portaldb.pagedetails (Pd_id, Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access) VALUES
  (500, 13, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (501, 13, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (502, 15, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (503, 15, 2, 1, 'Y', 'Y', 'Y', 'Y');

-- ---- milalixhq ----
INSERT IGNORE INTO milalixhq.group1 (GroupID, GroupName, Description, DateCreated, Active) VALUES
  (1, 'HOT', 'Hot drinks and dishes', '2026-11-01', 1), (2, 'COLD', 'Cold drinks', '2026-11-01', 1);
INSERT IGNORE INTO milalixhq.group2 (GroupID, GroupName, Description, DateCreated, Active) VALUES
  (1, 'LOCAL', 'Local favourites', '2026-11-01', 1), (2, 'WESTERN', 'Western', '2026-11-01', 1);
INSERT IGNORE INTO milalixhq.group3 (GroupID, GroupName, Description, DateCreated, Active) VALUES (1, 'BREAKFAST', 'Breakfast', '2026-11-01', 1);
INSERT IGNORE INTO milalixhq.group4 (GroupID, GroupName, Description, DateCreated, Active) VALUES (1, 'HALAL', 'Halal', '2026-11-01', 1);
INSERT IGNORE INTO milalixhq.group5 (GroupID, GroupName, Description, DateCreated, Active) VALUES (1, 'PROMO', 'Promotion', '2026-11-01', 1);
INSERT IGNORE INTO milalixhq.inventoryunits (UnitID, Unit) VALUES (1, 'PCS'), (2, 'CUP'), (3, 'KG');
INSERT IGNORE INTO milalixhq.runningnumber (ModuleName, RunningNo) VALUES
  ('Inventory', 5003), ('InventoryCategory', 2), ('Group1', 2), ('Group2', 2), ('Group3', 1), ('Group4', 1), ('Group5', 1);
INSERT IGNORE INTO milalixhq.pricecaption (id, PriceCaption) VALUES (1, 'Normal'), (2, 'Member'), (3, 'Staff'), (4, 'Wholesale');
INSERT IGNORE INTO milalixhq.webpricecaption (ID, PriceCaptionName) VALUES (1, 'Dine In');
INSERT IGNORE INTO milalixhq.webpricecaptiondetail (ID, PriceCaptionID, PriceID, PriceCaption) VALUES
  (1, 1, 1, 'Normal'), (2, 1, 2, 'Member'), (3, 1, 3, 'Staff'), (4, 1, 4, 'Wholesale');
INSERT IGNORE INTO milalixhq.webtakeawaychargeonly (ID, TakeAwayCaption) VALUES (1, 'No Charge'), (2, 'Box 0.30');
INSERT IGNORE INTO milalixhq.tax (TaxID, TaxName) VALUES (1, 'SVC'), (2, 'GST'), (3, 'Tax3'), (4, 'Tax4'), (5, 'Tax5'), (6, 'Tax6');
INSERT IGNORE INTO milalixhq.printerlable (id, PrinterNo, PrinterName, Visible) VALUES
  (1, 19, 'Printer 19', 0), (2, 18, 'Printer 18', 0), (3, 17, 'Printer 17', 0), (4, 16, 'Printer 16', 0), (5, 15, 'Printer 15', 0),
  (6, 14, 'Printer 14', 0), (7, 13, 'Printer 13', 0), (8, 12, 'Printer 12', 0), (9, 11, 'Printer 11', 0), (10, 10, 'Printer 10', 0),
  (11, 9, 'Printer 9', 0), (12, 8, 'Printer 8', 0), (13, 7, 'Printer 7', 0), (14, 6, 'Printer 6', 0), (15, 5, 'Printer 5', 0),
  (16, 4, 'Printer 4', 0), (17, 3, 'Bar', 1), (18, 2, 'Kitchen', 1), (19, 1, 'Cashier', 1);
INSERT IGNORE INTO milalixhq.baseschedule (ID, Days, T1_StTm, T1_EndTm) VALUES
  (1, 'Monday', '2026-01-01 08:00:00', '2026-01-01 22:00:00'), (2, 'Tuesday', '2026-01-01 08:00:00', '2026-01-01 22:00:00'),
  (3, 'Wednesday', '2026-01-01 08:00:00', '2026-01-01 22:00:00'), (4, 'Thursday', '2026-01-01 08:00:00', '2026-01-01 22:00:00'),
  (5, 'Friday', '2026-01-01 08:00:00', '2026-01-01 22:00:00'), (6, 'Saturday', '2026-01-01 08:00:00', '2026-01-01 22:00:00'),
  (7, 'Sunday', '2026-01-01 08:00:00', '2026-01-01 22:00:00');
UPDATE milalixhq.inventory SET Group1 = (SELECT GroupName FROM milalixhq.group1 WHERE GroupID = 1), Group2 = (SELECT GroupName FROM milalixhq.group2 WHERE GroupID = 1) WHERE InventoryID IN (1001, 1002, 2001, 2002);
UPDATE milalixhq.inventory SET Group1 = (SELECT GroupName FROM milalixhq.group1 WHERE GroupID = 2), Group2 = (SELECT GroupName FROM milalixhq.group2 WHERE GroupID = 1) WHERE InventoryID = 1003;
-- a master barcode (class 10) and two slave barcodes (class 11), one already under the master
INSERT IGNORE INTO milalixhq.inventory (InventoryID, BarCode, InventoryName, Description, CategoryID, Class, Unit, Price, Price2, Price3, Price4, DateCreated, Active) VALUES
  (5001, 'M5001', 'Coffee Beans', 'Coffee Beans', 1, 10, 'PCS', 12.00, 12.00, 12.00, 12.00, '2026-11-01 09:00:00', 1),
  (5002, 'S5002', 'Coffee Beans 250g', 'Coffee Beans 250g', 1, 11, 'PCS', 12.00, 12.00, 12.00, 12.00, '2026-11-01 09:00:00', 1),
  (5003, 'S5003', 'Coffee Beans 500g', 'Coffee Beans 500g', 1, 11, 'PCS', 22.00, 22.00, 22.00, 22.00, '2026-11-01 09:00:00', 1);
INSERT IGNORE INTO milalixhq.inventorycostaverage (InventoryID, PQuantity, PAmount, UnitCost) VALUES
  (5001, 10, 60.00, 6.0000), (5002, 20, 120.00, 6.0000), (5003, 10, 110.00, 11.0000);
INSERT IGNORE INTO milalixhq.inventorymulticode (ID, MasterBarcode, SlaveBarcode) VALUES (1, 'M5001', 'S5002');
INSERT IGNORE INTO milalixhq.priceflag (Inventoryid, Barcode) SELECT InventoryID, BarCode FROM milalixhq.inventory;

-- ---- milalixoutlet1 ----
INSERT IGNORE INTO milalixoutlet1.group1 SELECT * FROM milalixhq.group1;
INSERT IGNORE INTO milalixoutlet1.group2 SELECT * FROM milalixhq.group2;
INSERT IGNORE INTO milalixoutlet1.group3 SELECT * FROM milalixhq.group3;
INSERT IGNORE INTO milalixoutlet1.group4 SELECT * FROM milalixhq.group4;
INSERT IGNORE INTO milalixoutlet1.group5 SELECT * FROM milalixhq.group5;
INSERT IGNORE INTO milalixoutlet1.inventoryunits (UnitID, Unit) SELECT UnitID, Unit FROM milalixhq.inventoryunits;
INSERT IGNORE INTO milalixoutlet1.runningnumber (ModuleName, RunningNo) SELECT ModuleName, RunningNo FROM milalixhq.runningnumber;
INSERT IGNORE INTO milalixoutlet1.pricecaption (id, PriceCaption) SELECT id, PriceCaption FROM milalixhq.pricecaption;
INSERT IGNORE INTO milalixoutlet1.webpricecaption (ID, PriceCaptionName) SELECT ID, PriceCaptionName FROM milalixhq.webpricecaption;
INSERT IGNORE INTO milalixoutlet1.webpricecaptiondetail (ID, PriceCaptionID, PriceID, PriceCaption) SELECT ID, PriceCaptionID, PriceID, PriceCaption FROM milalixhq.webpricecaptiondetail;
INSERT IGNORE INTO milalixoutlet1.webtakeawaychargeonly (ID, TakeAwayCaption) SELECT ID, TakeAwayCaption FROM milalixhq.webtakeawaychargeonly;
INSERT IGNORE INTO milalixoutlet1.tax (TaxID, TaxName) SELECT TaxID, TaxName FROM milalixhq.tax;
INSERT IGNORE INTO milalixoutlet1.printerlable (id, PrinterNo, PrinterName, Visible) SELECT id, PrinterNo, PrinterName, Visible FROM milalixhq.printerlable;
INSERT IGNORE INTO milalixoutlet1.baseschedule (ID, Days, T1_StTm, T1_EndTm) SELECT ID, Days, T1_StTm, T1_EndTm FROM milalixhq.baseschedule;
UPDATE milalixoutlet1.inventory SET Group1 = (SELECT GroupName FROM milalixoutlet1.group1 WHERE GroupID = 1), Group2 = (SELECT GroupName FROM milalixoutlet1.group2 WHERE GroupID = 1) WHERE InventoryID IN (1001, 1002, 2001, 2002);
UPDATE milalixoutlet1.inventory SET Group1 = (SELECT GroupName FROM milalixoutlet1.group1 WHERE GroupID = 2), Group2 = (SELECT GroupName FROM milalixoutlet1.group2 WHERE GroupID = 1) WHERE InventoryID = 1003;
INSERT IGNORE INTO milalixoutlet1.inventory (InventoryID, BarCode, InventoryName, Description, CategoryID, Class, Unit, Price, Price2, Price3, Price4, DateCreated, Active)
  SELECT InventoryID, BarCode, InventoryName, Description, CategoryID, Class, Unit, Price, Price2, Price3, Price4, DateCreated, Active FROM milalixhq.inventory WHERE InventoryID BETWEEN 5001 AND 5099;
INSERT IGNORE INTO milalixoutlet1.inventorycostaverage (InventoryID, PQuantity, PAmount, UnitCost)
  SELECT InventoryID, PQuantity, PAmount, UnitCost FROM milalixhq.inventorycostaverage WHERE InventoryID BETWEEN 5001 AND 5099;
INSERT IGNORE INTO milalixoutlet1.inventorymulticode (ID, MasterBarcode, SlaveBarcode) VALUES (1, 'M5001', 'S5002');
INSERT IGNORE INTO milalixoutlet1.priceflag (Inventoryid, Barcode) SELECT InventoryID, BarCode FROM milalixoutlet1.inventory;

-- Update Branch copies to a branch only when its post function (web ordering setting 48) is on.
INSERT IGNORE INTO milalixoutlet1.weborderinginisetting (ID, IniName, IniValue) VALUES (48, 'Post orders to POS', '1');
INSERT IGNORE INTO milalixhq.groupsinformation (GID, Fixed, GroupAlias, GroupDescription, ImportTable, NameField, DescriptionField) VALUES
  (1, 1, 'Group 1', 'Group 1', 'Group1', 'GroupName', 'Description'), (2, 1, 'Group 2', 'Group 2', 'Group2', 'GroupName', 'Description'),
  (3, 1, 'Group 3', 'Group 3', 'Group3', 'GroupName', 'Description'), (4, 1, 'Group 4', 'Group 4', 'Group4', 'GroupName', 'Description'),
  (5, 1, 'Group 5', 'Group 5', 'Group5', 'GroupName', 'Description');
INSERT IGNORE INTO milalixoutlet1.groupsinformation SELECT * FROM milalixhq.groupsinformation;
