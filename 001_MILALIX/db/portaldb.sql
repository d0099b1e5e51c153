-- portaldb: the portal's own database (companies, branches, users, page rights, plans).
-- Reloadable: each table is dropped and created again. Loaded by scripts/load-db.sh before the branch databases.
CREATE DATABASE IF NOT EXISTS portaldb DEFAULT CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE portaldb;

-- Company (companymaster): IsHQ 0 = own outlets, 1 = franchise; DefaultBranch = cd_branchid picked at sign-in;
-- Is2FA 1 = Google Authenticator asked at sign-in for users with usermaster.Is2FA = 1.
DROP TABLE IF EXISTS companymaster;
CREATE TABLE companymaster (
  cm_id INT NOT NULL AUTO_INCREMENT,
  cm_no VARCHAR(30) NULL,
  cm_name VARCHAR(150) NOT NULL,
  cm_alias VARCHAR(64) NULL,
  cm_email VARCHAR(150) NULL,
  cm_contacnumber VARCHAR(30) NULL,
  IsHQ INT NOT NULL DEFAULT 0,
  DefaultBranch INT NOT NULL DEFAULT 1,
  Is2FA INT NOT NULL DEFAULT 0,
  PRIMARY KEY (cm_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Branches of a company (companydetails): cd_branchid = Branchid in the branches table of the branch databases,
-- cd_branchalias = name of the branch's own database; cd_hq 1 = the HQ (status 'P'), outlets status 'A'.
DROP TABLE IF EXISTS companydetails;
CREATE TABLE companydetails (
  cd_id INT NOT NULL AUTO_INCREMENT,
  cm_id INT NOT NULL,
  cd_branchid INT NOT NULL,
  cd_branchname VARCHAR(150) NOT NULL,
  cd_branchalias VARCHAR(64) NOT NULL,
  cd_branchaddr VARCHAR(255) NULL,
  cd_hq INT NOT NULL DEFAULT 0,
  cd_regdate DATE NULL,
  cd_expdate DATE NULL,
  cd_activate INT NOT NULL DEFAULT 1,
  cd_deactivateddate DATE NULL,
  status CHAR(1) NOT NULL DEFAULT 'A',
  IsWebOrderApp CHAR(1) NOT NULL DEFAULT 'N',
  IsLightReport CHAR(1) NOT NULL DEFAULT 'N',
  IISAppName VARCHAR(100) NULL,
  IsCRM INT NOT NULL DEFAULT 0,
  PRIMARY KEY (cd_id),
  UNIQUE KEY uq_companydetails_alias (cd_branchalias),
  KEY ix_companydetails_cm (cm_id, cd_branchid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Portal users. IsMultiBranch / IssuperAdmin are TINYINT(1): the code reads them with Convert.ToBoolean.
-- Active (TINYINT(1)) = signed in now; UPTTIME = time of the last sign-in/out; ActiveValue = alias of the branch worked on.
-- PortalTypeId is NULL for HQ (multi-branch / super admin) users. Password is compared case-sensitively.
DROP TABLE IF EXISTS usermaster;
CREATE TABLE usermaster (
  Userid INT NOT NULL AUTO_INCREMENT,
  UserName VARCHAR(100) NOT NULL,
  Password VARCHAR(255) CHARACTER SET utf8mb4 COLLATE utf8mb4_bin NOT NULL,
  PortalTypeId VARCHAR(10) NULL,
  cm_id INT NULL,
  cd_id INT NULL,
  Datapath VARCHAR(255) NULL,
  cd_BranchAlias VARCHAR(64) NULL,
  IsMultiBranch TINYINT(1) NOT NULL DEFAULT 0,
  IssuperAdmin TINYINT(1) NOT NULL DEFAULT 0,
  Status CHAR(1) NOT NULL DEFAULT 'A',
  Active TINYINT(1) NOT NULL DEFAULT 0,
  UPTTIME DATETIME NULL,
  ActiveValue VARCHAR(64) NULL,
  IsLightReport CHAR(1) NOT NULL DEFAULT 'N',
  Is2FA INT NOT NULL DEFAULT 0,
  IsDashBoard CHAR(1) NULL,
  MonthlyUPT CHAR(1) NULL,
  MonthlyUPTDT DATE NULL,
  PRIMARY KEY (Userid),
  UNIQUE KEY uq_usermaster_username (UserName)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Branches a user may work on (Multi_Access 'Y'/'N').
DROP TABLE IF EXISTS subcompmaster;
CREATE TABLE subcompmaster (
  sb_Id INT NOT NULL AUTO_INCREMENT,
  cm_id INT NOT NULL,
  cd_Branchid INT NOT NULL,
  userid INT NOT NULL,
  Multi_Access CHAR(1) NOT NULL DEFAULT 'Y',
  PRIMARY KEY (sb_Id),
  KEY ix_subcompmaster_user (userid, cd_Branchid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Pages that carry rights: Pid as set in each page's code (PID = "..."), PageName = the plan flag's name.
DROP TABLE IF EXISTS pagemaster;
CREATE TABLE pagemaster (
  Pid INT NOT NULL,
  PageName VARCHAR(100) NOT NULL,
  PRIMARY KEY (Pid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Page rights of a user on a branch ('Y'/'N').
DROP TABLE IF EXISTS pagedetails;
CREATE TABLE pagedetails (
  Pd_id INT NOT NULL AUTO_INCREMENT,
  Pid INT NOT NULL,
  BranchId INT NOT NULL,
  Userid INT NOT NULL,
  Acess_Status CHAR(1) NOT NULL DEFAULT 'N',
  Read_Access CHAR(1) NOT NULL DEFAULT 'N',
  Write_Access CHAR(1) NOT NULL DEFAULT 'N',
  IDwld_Access CHAR(1) NOT NULL DEFAULT 'N',
  PRIMARY KEY (Pd_id),
  KEY ix_pagedetails_user (Userid, Pid, BranchId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Plans (portal types) and their module flags ('Y' = module in the plan).
DROP TABLE IF EXISTS portaltypeheader;
CREATE TABLE portaltypeheader (
  PORTALTYPEID INT NOT NULL,
  PORTALTYPE VARCHAR(50) NOT NULL,
  MAX_UserCnt INT NOT NULL DEFAULT 0,
  PRIMARY KEY (PORTALTYPEID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS portaltypechild;
CREATE TABLE portaltypechild (
  PORTALTYPEID INT NOT NULL,
  RETAILDASHBOARD CHAR(1) NOT NULL DEFAULT 'N',
  SUMMARYSALES CHAR(1) NOT NULL DEFAULT 'N',
  ITEMSALE CHAR(1) NOT NULL DEFAULT 'N',
  TAXANALYSIS CHAR(1) NOT NULL DEFAULT 'N',
  TOPSALE CHAR(1) NOT NULL DEFAULT 'N',
  MONTHLYSALE CHAR(1) NOT NULL DEFAULT 'N',
  HOURLYSALE CHAR(1) NOT NULL DEFAULT 'N',
  GROUPSALE CHAR(1) NOT NULL DEFAULT 'N',
  USERCREATION CHAR(1) NOT NULL DEFAULT 'N',
  USERRIGHTS CHAR(1) NOT NULL DEFAULT 'N',
  STOCK CHAR(1) NOT NULL DEFAULT 'N',
  INVENTORY CHAR(1) NOT NULL DEFAULT 'N',
  CONDIMENTREPORT CHAR(1) NOT NULL DEFAULT 'N',
  UPDATEBRANCH CHAR(1) NOT NULL DEFAULT 'N',
  STOCKMOVEMENT CHAR(1) NOT NULL DEFAULT 'N',
  JOURNALREPORT CHAR(1) NOT NULL DEFAULT 'N',
  RAPOREPORT CHAR(1) NOT NULL DEFAULT 'N',
  RETAILPAYMENT CHAR(1) NOT NULL DEFAULT 'N',
  DETAILSTOCKREPORT CHAR(1) NOT NULL DEFAULT 'N',
  STOCKCOLLECTOR CHAR(1) NOT NULL DEFAULT 'N',
  CUSTOMERMASTER CHAR(1) NOT NULL DEFAULT 'N',
  MEMBERHISTORY CHAR(1) NOT NULL DEFAULT 'N',
  POINTSHISTORY CHAR(1) NOT NULL DEFAULT 'N',
  INVENTORYPROMOTIONS CHAR(1) NOT NULL DEFAULT 'N',
  ONLINEKDS CHAR(1) NOT NULL DEFAULT 'N',
  CONDIMENT CHAR(1) NOT NULL DEFAULT 'N',
  CONDIMENTGROUP CHAR(1) NOT NULL DEFAULT 'N',
  MODIFIER CHAR(1) NOT NULL DEFAULT 'N',
  CATEGORYCUSTOMIZE CHAR(1) NOT NULL DEFAULT 'N',
  LANDINGCUSTOMIZE CHAR(1) NOT NULL DEFAULT 'N',
  OUTLETCLOSURE CHAR(1) NOT NULL DEFAULT 'N',
  TAKEAWAYSETTING CHAR(1) NOT NULL DEFAULT 'N',
  SPECIALDISCOUNT CHAR(1) NOT NULL DEFAULT 'N',
  PRICECAPTIONSETTING CHAR(1) NOT NULL DEFAULT 'N',
  IORDERLAPRODUCTTIMING CHAR(1) NOT NULL DEFAULT 'N',
  LAYOUTSETTING CHAR(1) NOT NULL DEFAULT 'N',
  UPSELLINGSETTING CHAR(1) NOT NULL DEFAULT 'N',
  CONSUMERBEHAVIOURANALYSIS CHAR(1) NOT NULL DEFAULT 'N',
  REORDERREPORT CHAR(1) NOT NULL DEFAULT 'N',
  TIMEINOUTREPORT CHAR(1) NOT NULL DEFAULT 'N',
  PROMOCODE CHAR(1) NOT NULL DEFAULT 'N',
  CRMCUSTOMERMASTER CHAR(1) NOT NULL DEFAULT 'N',
  CRMMEMBERSHIPCAMPAIGN CHAR(1) NOT NULL DEFAULT 'N',
  OPERATINGHOURS CHAR(1) NOT NULL DEFAULT 'N',
  TIMEDURATIONREPORT CHAR(1) NOT NULL DEFAULT 'N',
  INVENTORYPACKAGE CHAR(1) NOT NULL DEFAULT 'N',
  CAMPAIGNADJUSTMENT CHAR(1) NOT NULL DEFAULT 'N',
  CAMPAIGNREPORT CHAR(1) NOT NULL DEFAULT 'N',
  MENUGROUPCREATION CHAR(1) NOT NULL DEFAULT 'N',
  ZEROINTEGRATION CHAR(1) NOT NULL DEFAULT 'N',
  SUPPLIERWISECOSTANDCOLLECTIONREPORT CHAR(1) NOT NULL DEFAULT 'N',
  INTERACTIVEDASHBOARD CHAR(1) NOT NULL DEFAULT 'N',
  ZOHO CHAR(1) NOT NULL DEFAULT 'N',
  ONETIMEPROMOCODE CHAR(1) NOT NULL DEFAULT 'N',
  INVENTORYBATCHADJUST CHAR(1) NOT NULL DEFAULT 'N',
  PDPACONTEND CHAR(1) NOT NULL DEFAULT 'N',
  BANNERTIMESCHEDULE CHAR(1) NOT NULL DEFAULT 'N',
  MOBILEINVENTORYBATCHADJUST CHAR(1) NOT NULL DEFAULT 'N',
  PRICESWITCH CHAR(1) NOT NULL DEFAULT 'N',
  SALES CHAR(1) NOT NULL DEFAULT 'N',
  STKMOVEMENT CHAR(1) NOT NULL DEFAULT 'N',
  SALESINVOICE CHAR(1) NOT NULL DEFAULT 'N',
  SALESINVOICELIST CHAR(1) NOT NULL DEFAULT 'N',
  KIOSKLANDINGPAGE CHAR(1) NOT NULL DEFAULT 'N',
  KIOSKBANNER CHAR(1) NOT NULL DEFAULT 'N',
  WEBSTOCKPRESET CHAR(1) NOT NULL DEFAULT 'N',
  QUICKBOOK CHAR(1) NOT NULL DEFAULT 'N',
  SUMMARYREPORT_LIGHT CHAR(1) NOT NULL DEFAULT 'N',
  TAXANALYSIS_LIGHT CHAR(1) NOT NULL DEFAULT 'N',
  PRODUCTSALE_LIGHT CHAR(1) NOT NULL DEFAULT 'N',
  PRIMARY KEY (PORTALTYPEID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Subscription invoices: invoicedetails gives each branch (cd_id) its plan (portaltypeid).
DROP TABLE IF EXISTS invoicemaster;
CREATE TABLE invoicemaster (
  im_id INT NOT NULL AUTO_INCREMENT,
  cm_id INT NOT NULL,
  im_invoiceno VARCHAR(30) NOT NULL,
  im_invoicedate DATE NULL,
  PRIMARY KEY (im_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS invoicedetails;
CREATE TABLE invoicedetails (
  id_id INT NOT NULL AUTO_INCREMENT,
  im_id INT NOT NULL,
  cm_id INT NOT NULL,
  cd_id INT NOT NULL,
  portaltypeid INT NOT NULL,
  id_conyear INT NOT NULL DEFAULT 0,
  id_conmonth INT NOT NULL DEFAULT 0,
  id_condays INT NOT NULL DEFAULT 0,
  PRIMARY KEY (id_id),
  KEY ix_invoicedetails_cd (cd_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Google Authenticator secret of a user (used as plain text, not base32, by ShowgoogleAuth).
DROP TABLE IF EXISTS googleauthdetails;
CREATE TABLE googleauthdetails (
  ga_id INT NOT NULL AUTO_INCREMENT,
  userid INT NOT NULL,
  googleauthLogic VARCHAR(255) NOT NULL,
  CreatedDt DATETIME NULL,
  PRIMARY KEY (ga_id),
  KEY ix_googleauthdetails_user (userid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Notices shown in the master page (Status 'A' = shown).
DROP TABLE IF EXISTS notificationmaster;
CREATE TABLE notificationmaster (
  NotificationID INT NOT NULL AUTO_INCREMENT,
  Notification VARCHAR(500) NOT NULL,
  NotificationDate DATETIME NULL,
  Status CHAR(1) NOT NULL DEFAULT 'A',
  PRIMARY KEY (NotificationID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Dashboard chart cache: sales a month (Month = 'Jan'..'Dec') per user.
DROP TABLE IF EXISTS dashcount;
CREATE TABLE dashcount (
  dc_id INT NOT NULL AUTO_INCREMENT,
  Userid INT NOT NULL,
  Month VARCHAR(10) NOT NULL,
  TotalsalesAmt DECIMAL(18,2) NOT NULL DEFAULT 0,
  PRIMARY KEY (dc_id),
  KEY ix_dashcount_user (Userid, Month)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The company and its branches are loaded here, not in seed.sql: scripts/load-db.sh creates one database
-- a branch from companydetails.cd_branchalias right after this script, before seed.sql runs.
INSERT INTO companymaster (cm_id, cm_no, cm_name, cm_alias, cm_email, cm_contacnumber, IsHQ, DefaultBranch, Is2FA)
VALUES (1, 'CM0001', 'MILALIX DEMO PTE LTD', 'milalix', 'admin@milalix.test', '+65 6000 0000', 0, 2, 0);

INSERT INTO companydetails (cd_id, cm_id, cd_branchid, cd_branchname, cd_branchalias, cd_branchaddr, cd_hq, cd_regdate, cd_expdate, cd_activate, status, IsWebOrderApp, IsLightReport, IISAppName, IsCRM)
VALUES
  (1, 1, 1, 'MILALIX HQ', 'milalixhq', '1 Demo Road, Singapore', 1, '2026-01-01', '2027-12-31', 1, 'P', 'N', 'N', 'milalixhq', 0),
  (2, 1, 2, 'MILALIX OUTLET 1', 'milalixoutlet1', '2 Demo Road, Singapore', 0, '2026-01-01', '2027-12-31', 1, 'A', 'N', 'N', 'milalixoutlet1', 0);
