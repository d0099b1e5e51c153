-- Sales, invoices, payments, kitchen and time reports (issue 11, area sales): what these pages read and write in a
-- branch database beyond trans / transdetail / transpayment of branch.sql. No database names in here.

-- Sales invoices (SalesInvoice / SalesInvoiceList through the backend API) are trans rows marked SIFlag = 1.
ALTER TABLE trans
  ADD COLUMN IF NOT EXISTS SIFlag INT NOT NULL DEFAULT 0;

-- Taxes and payment types offered on the invoice form.
CREATE TABLE IF NOT EXISTS tax (
  TaxID INT NOT NULL,
  TaxName VARCHAR(50) NOT NULL,
  Tax DECIMAL(10,4) NOT NULL DEFAULT 0,
  PRIMARY KEY (TaxID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE tax
  ADD COLUMN IF NOT EXISTS Tax DECIMAL(10,4) NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS paymenttype (
  PaymentTypeID INT NOT NULL,
  PaymentTypeName VARCHAR(50) NOT NULL,
  Active INT NOT NULL DEFAULT 1,
  PRIMARY KEY (PaymentTypeID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Time clock (TimeInOutReport): punches of employees (TimeType 1 = in, else out); the report rebuilds timeinoutrecord.
CREATE TABLE IF NOT EXISTS employees (
  EmployeeID INT NOT NULL,
  EmployeeNumber VARCHAR(20) NOT NULL,
  EmployeeName VARCHAR(30) NOT NULL,
  PRIMARY KEY (EmployeeID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
ALTER TABLE employees
  ADD COLUMN IF NOT EXISTS EmployeeNumber VARCHAR(20) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS EmployeeName VARCHAR(30) NOT NULL DEFAULT '';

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
