-- Accounting integrations (area accounting): the branch's links to QuickBooks, Zoho Books and Xero.

-- POS payment types (used by branch.sales.sql too); PaymentType = the name the sales' transpayment rows carry.
CREATE TABLE IF NOT EXISTS paymenttype (
  PaymentTypeID INT NOT NULL,
  PaymentTypeName VARCHAR(50) NOT NULL,
  Active INT NOT NULL DEFAULT 1,
  PaymentType VARCHAR(50) NULL,
  PRIMARY KEY (PaymentTypeID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- QuickBooks: OAuth app and company of the branch, and the items / payment methods synced from it.
CREATE TABLE IF NOT EXISTS quickbookauth (
  AppID VARCHAR(100) NULL,
  ClientID VARCHAR(100) NULL,
  ClientSecret VARCHAR(100) NULL,
  Code VARCHAR(200) NULL,
  RealmID VARCHAR(50) NULL,
  TokenBaseURL VARCHAR(255) NULL,
  TransBaseURL VARCHAR(255) NULL,
  AccessToken TEXT NULL,
  RefreshToken VARCHAR(255) NULL,
  CustomerRef VARCHAR(20) NULL,
  GenDate DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS quickbookitem (
  QID VARCHAR(20) NOT NULL,
  Name VARCHAR(100) NULL,
  SKU VARCHAR(50) NULL,
  KEY ix_quickbookitem_sku (SKU)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS quickbookpaymenttype (
  PaymentID VARCHAR(20) NOT NULL,
  PaymentType VARCHAR(50) NULL,
  Type VARCHAR(20) NULL,
  POSPaymentID INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Zoho Books: OAuth client, organization and the contact the day's sales are invoiced to.
CREATE TABLE IF NOT EXISTS zohoauth (
  accesstoken TEXT NULL,
  refreshtoken VARCHAR(255) NULL,
  clientid VARCHAR(100) NULL,
  clientsecret VARCHAR(100) NULL,
  zohoTokenURL VARCHAR(255) NULL,
  zohoURL VARCHAR(255) NULL,
  contact_id VARCHAR(30) NULL,
  organizationID VARCHAR(30) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Xero: OAuth app and tenant, the POS contact, the chart of account codes and the payment types' bank accounts.
CREATE TABLE IF NOT EXISTS xeroauth (
  accesstoken TEXT NULL,
  idtoken TEXT NULL,
  refreshtoken VARCHAR(255) NULL,
  tenantid VARCHAR(36) NULL,
  xerotokenurl VARCHAR(255) NULL,
  xerourl VARCHAR(255) NULL,
  xeroapikey VARCHAR(100) NULL,
  xerosecret VARCHAR(100) NULL,
  gendate DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS xeroposcontacts (
  XeroContactID VARCHAR(36) NOT NULL,
  ContactName VARCHAR(100) NOT NULL,
  PRIMARY KEY (XeroContactID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS xerochartofaccount (
  Type VARCHAR(20) NOT NULL,
  Code INT NOT NULL,
  PRIMARY KEY (Type)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS xerolinkpaymenttype (
  PaymentTypeID INT NOT NULL,
  XeroCode VARCHAR(10) NOT NULL,
  PRIMARY KEY (PaymentTypeID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;