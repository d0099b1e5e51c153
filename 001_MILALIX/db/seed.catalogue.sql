-- Seed of the catalogue pages (CategoryMaster, CategoryCustomize, GroupMaster, MenuGroupCreation, InventoryPackage,
-- TaxMaster): page rights of superadmin, and in each branch its tax rates, the package running number, the web menu
-- of the seeded categories, two menu groups and one package item. Own ids: pagedetails Pd_id 520..529, inventory 9100..9199.
-- (The printers, item groups and the Inventory / InventoryCategory running numbers are seeded by the inventory area.)

-- Page rights (Pid 13 INVENTORY: CategoryMaster, GroupMaster, TaxMaster; 32 CategoryCustomize; 50 InventoryPackage;
-- 53 MenuGroupCreation) for superadmin on both branches.
-- (Pd_id 500 and 501 are the inventory area's rows for Pid 13, the same values.)
INSERT IGNORE INTO portaldb.pagedetails (Pd_id, Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access) VALUES
  (500, 13, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (501, 13, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (520, 32, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (521, 32, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (522, 50, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (523, 50, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (524, 53, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (525, 53, 2, 1, 'Y', 'Y', 'Y', 'Y');

-- ---- milalixhq ----
INSERT IGNORE INTO milalixhq.tax (TaxID, TaxName, Tax, AddOn, TaxOnTax) VALUES
  (1, 'SVC', 0.10, 1, 0), (2, 'GST', 0.09, 1, 1), (3, 'Tax3', 0, 0, 0), (4, 'Tax4', 0, 0, 0), (5, 'Tax5', 0, 0, 0), (6, 'Tax6', 0, 0, 0);
INSERT IGNORE INTO milalixhq.runningnumber (ModuleName, RunningNo) VALUES ('InventoryPackage', 0);
INSERT IGNORE INTO milalixhq.menugroup (MenuGroupid, MenuGroupName, IsActive, SeqNo) VALUES (1, 'DRINKS', 1, 1), (2, 'MEALS', 1, 2);
INSERT IGNORE INTO milalixhq.menu (MenuId, ParentMenuId, Title, Description, Url, CategoryId, SeqNo, Visibility, FromTime, ToTime, ActiveTiming, Menugroupid) VALUES
  (1, 0, 'BEVERAGES', 'BEVERAGES', '~/ProductDetails.aspx?Categoryid=1', 1, 1, 'Enable', '1001-10-10 00:00:00', '1001-10-10 00:00:00', 0, 1),
  (2, 0, 'FOOD', 'FOOD', '~/ProductDetails.aspx?Categoryid=2', 2, 2, 'Enable', '1001-10-10 00:00:00', '1001-10-10 00:00:00', 0, 0);
INSERT IGNORE INTO milalixhq.inventory (InventoryID, BarCode, InventoryName, Description, CategoryID, Class, Unit, Price, DateCreated, Active, PackageType, PackageValue) VALUES
  (9101, 'PKG9101', 'Breakfast Set', 'Breakfast Set', 2, 9, 'SET', 8.00, '2026-11-01 09:00:00', 1, 2, 8.00);
INSERT IGNORE INTO milalixhq.inventorycostaverage (InventoryID) VALUES (9101);

-- ---- milalixoutlet1 ----
INSERT IGNORE INTO milalixoutlet1.tax SELECT * FROM milalixhq.tax;
INSERT IGNORE INTO milalixoutlet1.runningnumber SELECT * FROM milalixhq.runningnumber WHERE ModuleName = 'InventoryPackage';
INSERT IGNORE INTO milalixoutlet1.menugroup SELECT * FROM milalixhq.menugroup;
INSERT IGNORE INTO milalixoutlet1.menu SELECT * FROM milalixhq.menu;
INSERT IGNORE INTO milalixoutlet1.inventory SELECT * FROM milalixhq.inventory WHERE InventoryID = 9101;
INSERT IGNORE INTO milalixoutlet1.inventorycostaverage SELECT * FROM milalixhq.inventorycostaverage WHERE InventoryID = 9101;

-- ---- audhq: the NAV company of portaldb.catalogue.sql (cm_id 2, branch 3) ----
-- navadmin / Admin@123: its super admin; plan 1 (the same module flags as the demo company).
INSERT IGNORE INTO portaldb.usermaster (Userid, UserName, Password, PortalTypeId, cm_id, cd_id, Datapath, cd_BranchAlias, IsMultiBranch, IssuperAdmin, Status, Active, UPTTIME, ActiveValue, IsLightReport, Is2FA) VALUES
  (90, 'navadmin', 'Admin@123', NULL, 2, 3, 'audhq', 'audhq', 1, 1, 'A', 0, '2026-12-01 00:00:00', '', 'N', 0);
INSERT IGNORE INTO portaldb.subcompmaster (sb_Id, cm_id, cd_Branchid, userid, Multi_Access) VALUES (90, 2, 3, 90, 'Y');
INSERT IGNORE INTO portaldb.invoicemaster (im_id, cm_id, im_invoiceno, im_invoicedate) VALUES (90, 2, 'INV-2026-0090', '2026-01-01');
INSERT IGNORE INTO portaldb.invoicedetails (id_id, im_id, cm_id, cd_id, portaltypeid, id_conyear, id_conmonth, id_condays) VALUES (90, 90, 2, 3, 1, 2, 0, 0);
INSERT IGNORE INTO portaldb.pagedetails (Pd_id, Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access) VALUES
  (526, 1, 3, 90, 'Y', 'Y', 'Y', 'Y'),
  (527, 13, 3, 90, 'Y', 'Y', 'Y', 'Y');
INSERT IGNORE INTO audhq.branches (BranchID, BranchName, BranchFullName, DataPath, BranchPrefix, Active, UpdateBranch) VALUES
  (3, 'audhq', 'AUD HQ', 'audhq', 'AUD', 1, 1);
INSERT IGNORE INTO audhq.tax (TaxID, TaxName, Tax, AddOn, TaxOnTax) VALUES
  (1, 'SVC', 0.10, 1, 0), (2, 'GST', 0.09, 1, 1), (3, 'Tax3', 0, 0, 0), (4, 'Tax4', 0, 0, 0), (5, 'Tax5', 0, 0, 0), (6, 'Tax6', 0, 0, 0);
INSERT IGNORE INTO audhq.printerlable (id, PrinterNo, PrinterName, Visible) VALUES
  (1, 19, 'Printer 19', 0), (2, 18, 'Printer 18', 0), (3, 17, 'Printer 17', 0), (4, 16, 'Printer 16', 0), (5, 15, 'Printer 15', 0),
  (6, 14, 'Printer 14', 0), (7, 13, 'Printer 13', 0), (8, 12, 'Printer 12', 0), (9, 11, 'Printer 11', 0), (10, 10, 'Printer 10', 0),
  (11, 9, 'Printer 9', 0), (12, 8, 'Printer 8', 0), (13, 7, 'Printer 7', 0), (14, 6, 'Printer 6', 0), (15, 5, 'Printer 5', 0),
  (16, 4, 'Printer 4', 0), (17, 3, 'Bar', 1), (18, 2, 'Kitchen', 1), (19, 1, 'Cashier', 1);
-- the company's first brand, imported earlier; the next brand and item numbers follow RunningNumber
INSERT IGNORE INTO audhq.inventorycategories (CategoryID, CategoryNumber, CategoryName, Description, DateCreated, Active) VALUES
  (1, 1, 'GENERAL', 'General', '2026-11-01 09:00:00', -1);
INSERT IGNORE INTO audhq.runningnumber (ModuleName, RunningNo) VALUES ('InventoryCategory', 1), ('Inventory', 0), ('InventoryPackage', 0);
