-- Catalogue pages of a branch database (CategoryMaster, CategoryCustomize, GroupMaster, MenuGroupCreation,
-- InventoryPackage, TaxMaster). No database names: loaded into each branch database by scripts/load-db.sh.
-- A table several areas use is made once, with all their columns, by the first script loaded that uses it.

-- Web order menu: one row a category (Visibility 'Enable'/'Disable', shown between FromTime and ToTime when ActiveTiming = 1),
-- grouped by menugroup.
CREATE TABLE IF NOT EXISTS menu (
  MenuId INT NOT NULL AUTO_INCREMENT,
  ParentMenuId INT NOT NULL DEFAULT 0,
  Title VARCHAR(100) NULL,
  Description VARCHAR(200) NULL,
  Url VARCHAR(255) NULL,
  CategoryId INT NOT NULL,
  SeqNo INT NOT NULL DEFAULT 0,
  Visibility VARCHAR(10) NOT NULL DEFAULT 'Enable',
  FromTime DATETIME NULL,
  ToTime DATETIME NULL,
  ActiveTiming INT NOT NULL DEFAULT 0,
  Menugroupid INT NOT NULL DEFAULT 0,
  PRIMARY KEY (MenuId),
  KEY ix_menu_category (CategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS menugroup (
  MenuGroupid INT NOT NULL AUTO_INCREMENT,
  MenuGroupName VARCHAR(100) NOT NULL,
  IsActive INT NOT NULL DEFAULT 1,
  SeqNo INT NOT NULL DEFAULT 0,
  PRIMARY KEY (MenuGroupid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Item groups 1 to 5 (inventory.Group1..Group5 hold their GroupID).
-- Item groups 1 to 5 (modifier step types 3 to 7).
-- Item groups 1..5 (GroupName is what inventory.Group1..5 holds).
-- Item groups 1..5 (searched by ItemSale and TopsaleNew).
CREATE TABLE IF NOT EXISTS group1 (GroupID INT NOT NULL, GroupName VARCHAR(100) NOT NULL, Description VARCHAR(200) NULL, DateCreated DATETIME NULL,
  Active INT NOT NULL DEFAULT -1, Updated INT NULL DEFAULT 0, BranchUpdated INT NULL DEFAULT 0, breakline INT NULL DEFAULT 0, PRIMARY KEY (GroupID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS group2 LIKE group1;
CREATE TABLE IF NOT EXISTS group3 LIKE group1;
CREATE TABLE IF NOT EXISTS group4 LIKE group1;
CREATE TABLE IF NOT EXISTS group5 LIKE group1;

-- Taxes 1 to 6 of the branch: Tax is a rate (0.07 = 7%), AddOn / TaxOnTax 0 or 1.
-- Taxes 1..6 (names shown beside the item's tax boxes).
-- Taxes and payment types offered on the invoice form.
-- Taxes (Tax = rate, 0.09 = 9%): TaxAnalysis shows the rate of tax 3.
CREATE TABLE IF NOT EXISTS tax (
  TaxID INT NOT NULL,
  TaxName VARCHAR(50) NOT NULL DEFAULT '',
  Tax DECIMAL(10,4) NOT NULL DEFAULT 0,
  AddOn INT NOT NULL DEFAULT 0,
  TaxOnTax INT NOT NULL DEFAULT 0,
  Updated INT NOT NULL DEFAULT 0,
  BranchUpdated INT NOT NULL DEFAULT 0,
  PRIMARY KEY (TaxID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The 19 kitchen printers (Visible 1 = shown on the category page).
-- Kitchen printers (19 rows, read in order by NewGroupCondiment's printer flags); Visible 1 = shown.
-- Kitchen printers 1..19 (the page reads them in id order: row 0 is printer 19 ... row 18 is printer 1).
CREATE TABLE IF NOT EXISTS printerlable (
  id INT NOT NULL,
  PrinterNo INT NOT NULL,
  PrinterName VARCHAR(50) NOT NULL DEFAULT '',
  Visible INT NOT NULL DEFAULT 0,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Last number given a module (read as INT by the pages).
-- Last number given a module (Inventory, InventoryCategory, Group1..5): the next InventoryID is RunningNo + 1.
CREATE TABLE IF NOT EXISTS runningnumber (
  ModuleName VARCHAR(50) NOT NULL,
  RunningNo INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ModuleName)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Items of a package: InventoryID = the package item, PackageInventoryID = an item in it.
CREATE TABLE IF NOT EXISTS inventorypackage (
  PackageID INT NOT NULL,
  InventoryID INT NOT NULL,
  PackageInventoryID INT NOT NULL,
  Quantity DECIMAL(18,3) NOT NULL DEFAULT 0,
  Price DECIMAL(18,2) NOT NULL DEFAULT 0,
  Updated INT NOT NULL DEFAULT 0,
  PRIMARY KEY (PackageID),
  KEY ix_inventorypackage_inv (InventoryID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS inventorycategorydeletelog (
  id INT NOT NULL AUTO_INCREMENT,
  Categoryid INT NOT NULL,
  Deleteby VARCHAR(100) NULL,
  Deleteddate DATETIME NULL,
  userid INT NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;