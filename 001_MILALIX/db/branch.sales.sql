-- Sales, invoices, payments, kitchen and time reports: what these pages read and write in a
-- branch database beyond trans / transdetail / transpayment of branch.sql. No database names in here.

-- Time clock (TimeInOutReport): punches of employees (TimeType 1 = in, else out); the report rebuilds timeinoutrecord.
CREATE TABLE IF NOT EXISTS employees (
  EmployeeID INT NOT NULL,
  EmployeeNumber VARCHAR(20) NOT NULL,
  EmployeeName VARCHAR(30) NOT NULL,
  PRIMARY KEY (EmployeeID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS timeinout (
  ID INT NOT NULL AUTO_INCREMENT,
  EmployeeNumber VARCHAR(20) NOT NULL,
  KeyTime DATETIME NOT NULL,
  TimeType INT NOT NULL DEFAULT 1,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS timeinoutrecord (
  ID INT NOT NULL AUTO_INCREMENT, EmployeeNumber VARCHAR(20) NULL, EmployeeName VARCHAR(30) NULL, InTime DATETIME NULL, OutTime DATETIME NULL,
  WorkTime TIME NULL, DaybyWorkTime TIME NULL, Amt DECIMAL(19,4) DEFAULT 0, PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Retail payment report (RetailPayment): paid outs / received amounts, extra collections by their payment types,
-- and the list of report dates it rebuilds (olrpdates).
-- Cash received (TransType 0, RA) and paid out (TransType 1, PO) at the tills.
CREATE TABLE IF NOT EXISTS rapo (
  RapoID INT NOT NULL AUTO_INCREMENT,
  Termid VARCHAR(20) NULL,
  Transdate DATETIME NULL,
  Cashierid VARCHAR(30) NULL,
  Transtype INT NOT NULL DEFAULT 0,
  Paymenttype VARCHAR(50) NULL,
  Paycurrency VARCHAR(10) NULL,
  Amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  Notes VARCHAR(255) NULL,
  Businessdate DATE NULL,
  PRIMARY KEY (RapoID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS paymenttypeextra (
  PaymentTypeID INT NOT NULL,
  PaymentType VARCHAR(50) NOT NULL,
  PRIMARY KEY (PaymentTypeID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS extracollections (
  ID INT NOT NULL AUTO_INCREMENT,
  PaymentTypeID INT NOT NULL,
  BusinessDate DATE NOT NULL,
  Amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS olrpdates (BusinessDate DATETIME DEFAULT NULL) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS olusermaster (
  Userid INT NOT NULL,
  UserName VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NULL,
  MobileNo VARCHAR(30) NULL,
  Email VARCHAR(100) NULL,
  Address1 VARCHAR(255) NULL,
  Address2 VARCHAR(255) NULL,
  Address3 VARCHAR(255) NULL,
  Address4 VARCHAR(255) NULL,
  PRIMARY KEY (Userid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS olkdsnotification (
  ID INT NOT NULL AUTO_INCREMENT,
  TransID INT NOT NULL,
  Status INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Payment type changes made from the journal report (JournalReport).
CREATE TABLE IF NOT EXISTS changepaymentlog (
  ID INT NOT NULL AUTO_INCREMENT,
  transid INT NOT NULL,
  transno VARCHAR(30) NULL,
  transactiondate DATETIME NULL,
  frompaymenttype VARCHAR(50) NULL,
  changepaymenttypedate DATETIME NULL,
  topaymenttype VARCHAR(50) NULL,
  userid VARCHAR(20) NULL,
  username VARCHAR(100) NULL,
  PRIMARY KEY (ID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Web kitchen display (TimedurationReport): orders shown at the kitchen (webkdstransstatus 1 = done, webtransstatus 0 =
-- a live order) from received to completed; webkdssetting id 2 = the time an order may take (hh:mm:ss).
CREATE TABLE IF NOT EXISTS webkdstrans (
  webkdstransid INT NOT NULL,
  webkdstransmanualkey VARCHAR(30) NULL,
  webkdstransdatetime DATETIME NOT NULL,
  webkdstranslastdatetime DATETIME NULL,
  webkdstransstatus INT NOT NULL DEFAULT 0,
  webtransstatus INT NOT NULL DEFAULT 0,
  PRIMARY KEY (webkdstransid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS webkdssetting (
  id INT NOT NULL,
  Name VARCHAR(50) NULL,
  Value VARCHAR(50) NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;