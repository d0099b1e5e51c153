-- Accounting integrations (area accounting): the database of the QuickBooks / Zoho Books / Xero stand-in
-- (stubs/Services/Routes.Accounting.cs). Each service's own company data, tokens, and what it receives.
DROP DATABASE IF EXISTS accountingstandin;
CREATE DATABASE accountingstandin DEFAULT CHARACTER SET utf8mb4;

-- OAuth clients of each service and the tokens issued to them (Service: qb, zoho, xero).
CREATE TABLE accountingstandin.client (
  Service VARCHAR(10) NOT NULL,
  ClientID VARCHAR(100) NOT NULL,
  ClientSecret VARCHAR(100) NOT NULL,
  Company VARCHAR(100) NOT NULL,
  PRIMARY KEY (Service, ClientID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.token (
  TokenID INT NOT NULL AUTO_INCREMENT,
  Service VARCHAR(10) NOT NULL,
  ClientID VARCHAR(100) NOT NULL,
  AccessToken VARCHAR(100) NOT NULL,
  RefreshToken VARCHAR(100) NOT NULL,
  IssuedAt DATETIME NOT NULL,
  RefreshUsed INT NOT NULL DEFAULT 0,
  PRIMARY KEY (TokenID),
  KEY ix_token_access (AccessToken),
  KEY ix_token_refresh (RefreshToken)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- QuickBooks Online company (Company = realm id).
CREATE TABLE accountingstandin.qb_item (
  Company VARCHAR(100) NOT NULL, Id INT NOT NULL, Name VARCHAR(100) NOT NULL, Sku VARCHAR(50) NULL,
  UnitPrice DECIMAL(18,2) NOT NULL DEFAULT 0, Type VARCHAR(20) NOT NULL DEFAULT 'NonInventory',
  PRIMARY KEY (Company, Id)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.qb_paymentmethod (
  Company VARCHAR(100) NOT NULL, Id INT NOT NULL, Name VARCHAR(50) NOT NULL, Type VARCHAR(20) NOT NULL,
  PRIMARY KEY (Company, Id)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.qb_customer (
  Company VARCHAR(100) NOT NULL, Id INT NOT NULL, DisplayName VARCHAR(100) NOT NULL,
  PRIMARY KEY (Company, Id)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.qb_invoice (
  Id INT NOT NULL AUTO_INCREMENT, Company VARCHAR(100) NOT NULL, CustomerRef INT NOT NULL, TxnDate VARCHAR(20) NULL,
  PrivateNote VARCHAR(200) NULL, TotalAmt DECIMAL(18,2) NOT NULL, Balance DECIMAL(18,2) NOT NULL, Created DATETIME NOT NULL,
  PRIMARY KEY (Id)) ENGINE=InnoDB AUTO_INCREMENT=1001 DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.qb_invoiceline (
  InvoiceId INT NOT NULL, LineNum INT NOT NULL, DetailType VARCHAR(30) NOT NULL, ItemRef INT NULL, Description VARCHAR(200) NULL,
  Qty DECIMAL(18,3) NULL, UnitPrice DECIMAL(18,2) NULL, Amount DECIMAL(18,2) NOT NULL,
  PRIMARY KEY (InvoiceId, LineNum)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.qb_payment (
  Id INT NOT NULL AUTO_INCREMENT, Company VARCHAR(100) NOT NULL, CustomerRef INT NOT NULL, PaymentMethodRef INT NOT NULL,
  TotalAmt DECIMAL(18,2) NOT NULL, InvoiceId INT NOT NULL, Created DATETIME NOT NULL,
  PRIMARY KEY (Id)) ENGINE=InnoDB AUTO_INCREMENT=5001 DEFAULT CHARSET=utf8mb4;

-- Zoho Books organization (Company = organization id).
CREATE TABLE accountingstandin.zoho_contact (
  Company VARCHAR(100) NOT NULL, ContactID VARCHAR(30) NOT NULL, ContactName VARCHAR(100) NOT NULL,
  PRIMARY KEY (Company, ContactID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.zoho_invoice (
  InvoiceID BIGINT NOT NULL AUTO_INCREMENT, Company VARCHAR(100) NOT NULL, CustomerID VARCHAR(30) NOT NULL,
  ReferenceNumber VARCHAR(50) NULL, DueDate VARCHAR(20) NULL, Status VARCHAR(20) NOT NULL, Total DECIMAL(18,2) NOT NULL,
  Balance DECIMAL(18,2) NOT NULL, Created DATETIME NOT NULL,
  PRIMARY KEY (InvoiceID)) ENGINE=InnoDB AUTO_INCREMENT=460000000001 DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.zoho_invoiceline (
  InvoiceID BIGINT NOT NULL, LineNum INT NOT NULL, Name VARCHAR(200) NOT NULL, Quantity DECIMAL(18,3) NOT NULL,
  Rate DECIMAL(18,2) NOT NULL, ItemTotal DECIMAL(18,2) NOT NULL,
  PRIMARY KEY (InvoiceID, LineNum)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.zoho_payment (
  PaymentID BIGINT NOT NULL AUTO_INCREMENT, Company VARCHAR(100) NOT NULL, CustomerID VARCHAR(30) NOT NULL,
  PaymentMode VARCHAR(50) NOT NULL, Amount DECIMAL(18,2) NOT NULL, Date VARCHAR(20) NULL, ReferenceNumber VARCHAR(50) NULL,
  InvoiceID BIGINT NOT NULL, AmountApplied DECIMAL(18,2) NOT NULL, Created DATETIME NOT NULL,
  PRIMARY KEY (PaymentID)) ENGINE=InnoDB AUTO_INCREMENT=460000900001 DEFAULT CHARSET=utf8mb4;

-- Xero organisation (Company = tenant id).
CREATE TABLE accountingstandin.xero_contact (
  Company VARCHAR(100) NOT NULL, ContactID VARCHAR(36) NOT NULL, Name VARCHAR(100) NOT NULL,
  PRIMARY KEY (Company, ContactID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.xero_account (
  Company VARCHAR(100) NOT NULL, Code VARCHAR(10) NOT NULL, Name VARCHAR(100) NOT NULL, Type VARCHAR(20) NOT NULL,
  PRIMARY KEY (Company, Code)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.xero_invoice (
  InvoiceID VARCHAR(36) NOT NULL, Company VARCHAR(100) NOT NULL, InvoiceNumber VARCHAR(50) NOT NULL, ContactID VARCHAR(36) NOT NULL,
  Type VARCHAR(10) NOT NULL, Date VARCHAR(30) NULL, DueDate VARCHAR(30) NULL, Status VARCHAR(20) NOT NULL,
  LineAmountTypes VARCHAR(20) NULL, Total DECIMAL(18,2) NOT NULL, AmountDue DECIMAL(18,2) NOT NULL, Created DATETIME NOT NULL,
  PRIMARY KEY (InvoiceID), KEY ix_xero_invoice_no (Company, InvoiceNumber)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.xero_invoiceline (
  InvoiceID VARCHAR(36) NOT NULL, LineNum INT NOT NULL, Description VARCHAR(300) NULL, Quantity DECIMAL(18,3) NOT NULL,
  UnitAmount DECIMAL(18,2) NOT NULL, AccountCode VARCHAR(10) NOT NULL, LineAmount DECIMAL(18,2) NOT NULL,
  PRIMARY KEY (InvoiceID, LineNum)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE accountingstandin.xero_payment (
  PaymentID VARCHAR(36) NOT NULL, Company VARCHAR(100) NOT NULL, InvoiceID VARCHAR(36) NOT NULL, AccountCode VARCHAR(10) NOT NULL,
  Date VARCHAR(30) NULL, Amount DECIMAL(18,2) NOT NULL, Created DATETIME NOT NULL,
  PRIMARY KEY (PaymentID)) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
