-- Seed of the accounting integrations (area accounting). Runs after seed.sql. Own ids: 130000+ (bills), 1301+ (payment types).

-- Page rights of superadmin on both branches: ZEROINTEGRATION (54), ZOHO (57), QUICKBOOK (73).
INSERT INTO portaldb.pagedetails (Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access)
SELECT p.Pid, b.BranchId, 1, 'Y', 'Y', 'Y', 'Y'
FROM (SELECT 54 AS Pid UNION ALL SELECT 57 UNION ALL SELECT 73) p
CROSS JOIN (SELECT 1 AS BranchId UNION ALL SELECT 2) b
WHERE NOT EXISTS (SELECT 1 FROM portaldb.pagedetails d WHERE d.Pid = p.Pid AND d.BranchId = b.BranchId AND d.Userid = 1);

-- Outlet payment types carrying the name the bills' payments use.
INSERT IGNORE INTO milalixoutlet1.paymenttype (PaymentTypeID, PaymentTypeName, PaymentType) VALUES (1301, 'CASH', 'CASH'), (1302, 'VISA', 'VISA');

-- Outlet's links to the services (the stand-in on 127.0.0.1:8091).
INSERT INTO milalixoutlet1.quickbookauth (AppID, ClientID, ClientSecret, Code, RealmID, TokenBaseURL, TransBaseURL, AccessToken, RefreshToken, CustomerRef, GenDate) VALUES
  ('milalix-outlet1', 'qb-client-outlet1', 'qb-secret-outlet1', '', '9130350000000001', 'http://127.0.0.1:8091/qb/oauth2/v1/tokens/bearer',
   'http://127.0.0.1:8091/qb', 'qb-access-seed-outlet1', 'qb-refresh-seed-outlet1', '1', NOW());
INSERT INTO milalixoutlet1.zohoauth (accesstoken, refreshtoken, clientid, clientsecret, zohoTokenURL, zohoURL, contact_id, organizationID) VALUES
  ('', 'zoho-refresh-seed-outlet1', 'zoho-client-outlet1', 'zoho-secret-outlet1', 'http://127.0.0.1:8091/zoho/oauth/v2/token',
   'http://127.0.0.1:8091/zoho/books/v3', '4600000000001', '60000000001');
INSERT INTO milalixoutlet1.xeroauth (accesstoken, idtoken, refreshtoken, tenantid, xerotokenurl, xerourl, xeroapikey, xerosecret, gendate) VALUES
  ('', '', 'xero-refresh-seed-outlet1', '7c1a0f3e-1300-4a00-9000-000000000001', 'http://127.0.0.1:8091/xero/connect/token',
   'http://127.0.0.1:8091/xero/api.xro/2.0', 'xero-client-outlet1', 'xero-secret-outlet1', NOW());
INSERT INTO milalixoutlet1.xeroposcontacts (XeroContactID, ContactName) VALUES ('5d2b8e10-1300-4a00-9000-000000000001', 'milalixoutlet1');
INSERT INTO milalixoutlet1.xerochartofaccount (Type, Code) VALUES ('SALES', 200), ('SVG', 210), ('GST', 820), ('ROUNDDIFF', 860);
INSERT INTO milalixoutlet1.xerolinkpaymenttype (PaymentTypeID, XeroCode) VALUES (1301, '1010'), (1302, '1020');

-- HQ's links: the same companies, through OAuth clients of its own.
INSERT IGNORE INTO milalixhq.paymenttype (PaymentTypeID, PaymentTypeName, PaymentType) VALUES (1301, 'CASH', 'CASH'), (1302, 'VISA', 'VISA');
INSERT INTO milalixhq.quickbookauth (AppID, ClientID, ClientSecret, Code, RealmID, TokenBaseURL, TransBaseURL, AccessToken, RefreshToken, CustomerRef, GenDate) VALUES
  ('milalix-hq', 'qb-client-hq', 'qb-secret-hq', '', '9130350000000001', 'http://127.0.0.1:8091/qb/oauth2/v1/tokens/bearer',
   'http://127.0.0.1:8091/qb', 'qb-access-seed-hq', 'qb-refresh-seed-hq', '1', NOW());
INSERT INTO milalixhq.zohoauth (accesstoken, refreshtoken, clientid, clientsecret, zohoTokenURL, zohoURL, contact_id, organizationID) VALUES
  ('', 'zoho-refresh-seed-hq', 'zoho-client-hq', 'zoho-secret-hq', 'http://127.0.0.1:8091/zoho/oauth/v2/token',
   'http://127.0.0.1:8091/zoho/books/v3', '4600000000001', '60000000001');
INSERT INTO milalixhq.xeroauth (accesstoken, idtoken, refreshtoken, tenantid, xerotokenurl, xerourl, xeroapikey, xerosecret, gendate) VALUES
  ('', '', 'xero-refresh-seed-hq', '7c1a0f3e-1300-4a00-9000-000000000001', 'http://127.0.0.1:8091/xero/connect/token',
   'http://127.0.0.1:8091/xero/api.xro/2.0', 'xero-client-hq', 'xero-secret-hq', NOW());
INSERT INTO milalixhq.xeroposcontacts (XeroContactID, ContactName) VALUES ('5d2b8e10-1300-4a00-9000-000000000002', 'milalixhq');
INSERT INTO milalixhq.xerochartofaccount (Type, Code) VALUES ('SALES', 200), ('SVG', 210), ('GST', 820), ('ROUNDDIFF', 860);
INSERT INTO milalixhq.xerolinkpaymenttype (PaymentTypeID, XeroCode) VALUES (1301, '1010'), (1302, '1020');

-- Outlet sales to post: 14 Sep 2026 (QuickBooks), 15 Sep (Zoho), 16 Sep (Xero, with service charge and GST).
INSERT INTO milalixoutlet1.trans (TransID, TransNo, BusinessDate, TransDate, TransStatus, SubTotal, TaxAmount1, TaxAmount2, Total, NavSync) VALUES
  (130001, 'AC130001', '2026-09-14', '2026-09-14 12:10:00', 2, 11.50, 0, 0, 11.50, 0),
  (130002, 'AC130002', '2026-09-14', '2026-09-14 13:20:00', 2, 9.50, 0, 0, 9.50, 0),
  (130003, 'AC130003', '2026-09-15', '2026-09-15 12:10:00', 2, 12.50, 0, 0, 12.50, 0),
  (130004, 'AC130004', '2026-09-15', '2026-09-15 13:20:00', 2, 10.50, 0, 0, 10.50, 0),
  (130005, 'AC130005', '2026-09-16', '2026-09-16 12:10:00', 2, 12.00, 1.20, 1.19, 14.40, 0),
  (130006, 'AC130006', '2026-09-16', '2026-09-16 13:20:00', 2, 6.50, 0.65, 0.64, 7.79, 0);
INSERT INTO milalixoutlet1.transdetail (ItemID, TransID, Barcode, InventoryDesc, Name, Qty, Price, ActualPrice, Amount, ItemStatus) VALUES
  (130001, 130001, 'B1001', 'Kopi O', 'Kopi O', 2, 2.50, 2.50, 5.00, 0),
  (130002, 130001, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 1, 6.50, 6.50, 6.50, 0),
  (130003, 130002, 'B2002', 'Chicken Rice', 'Chicken Rice', 1, 7.00, 7.00, 7.00, 0),
  (130004, 130002, 'B1001', 'Kopi O', 'Kopi O', 1, 2.50, 2.50, 2.50, 0),
  (130005, 130003, 'B1002', 'Teh Tarik', 'Teh Tarik', 2, 3.00, 3.00, 6.00, 0),
  (130006, 130003, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 1, 6.50, 6.50, 6.50, 0),
  (130007, 130004, 'B1003', 'Iced Lemon Tea', 'Iced Lemon Tea', 1, 3.50, 3.50, 3.50, 0),
  (130008, 130004, 'B2002', 'Chicken Rice', 'Chicken Rice', 1, 7.00, 7.00, 7.00, 0),
  (130009, 130005, 'B1001', 'Kopi O', 'Kopi O', 2, 2.50, 2.50, 5.00, 0),
  (130010, 130005, 'B2002', 'Chicken Rice', 'Chicken Rice', 1, 7.00, 7.00, 7.00, 0),
  (130011, 130006, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 1, 6.50, 6.50, 6.50, 0);
INSERT INTO milalixoutlet1.transpayment (PaymentID, TransID, BusinessDate, PayDate, PaymentType, PaymentAmount) VALUES
  (130001, 130001, '2026-09-14', '2026-09-14 12:10:00', 'CASH', 11.50),
  (130002, 130002, '2026-09-14', '2026-09-14 13:20:00', 'VISA', 9.50),
  (130003, 130003, '2026-09-15', '2026-09-15 12:10:00', 'CASH', 12.50),
  (130004, 130004, '2026-09-15', '2026-09-15 13:20:00', 'VISA', 10.50),
  (130005, 130005, '2026-09-16', '2026-09-16 12:10:00', 'CASH', 14.40),
  (130006, 130006, '2026-09-16', '2026-09-16 13:20:00', 'VISA', 7.79);

-- The stand-in's own data: each service's OAuth client, its first tokens (the ones the branch rows hold), and the company.
INSERT INTO accountingstandin.client (Service, ClientID, ClientSecret, Company) VALUES
  ('qb', 'qb-client-outlet1', 'qb-secret-outlet1', '9130350000000001'),
  ('zoho', 'zoho-client-outlet1', 'zoho-secret-outlet1', '60000000001'),
  ('xero', 'xero-client-outlet1', 'xero-secret-outlet1', '7c1a0f3e-1300-4a00-9000-000000000001'),
  ('qb', 'qb-client-hq', 'qb-secret-hq', '9130350000000001'),
  ('zoho', 'zoho-client-hq', 'zoho-secret-hq', '60000000001'),
  ('xero', 'xero-client-hq', 'xero-secret-hq', '7c1a0f3e-1300-4a00-9000-000000000001');
INSERT INTO accountingstandin.token (Service, ClientID, AccessToken, RefreshToken, IssuedAt) VALUES
  ('qb', 'qb-client-outlet1', 'qb-access-seed-outlet1', 'qb-refresh-seed-outlet1', NOW()),
  ('zoho', 'zoho-client-outlet1', '', 'zoho-refresh-seed-outlet1', NOW()),
  ('xero', 'xero-client-outlet1', '', 'xero-refresh-seed-outlet1', NOW()),
  ('qb', 'qb-client-hq', 'qb-access-seed-hq', 'qb-refresh-seed-hq', NOW()),
  ('zoho', 'zoho-client-hq', '', 'zoho-refresh-seed-hq', NOW()),
  ('xero', 'xero-client-hq', '', 'xero-refresh-seed-hq', NOW());
INSERT INTO accountingstandin.qb_customer (Company, Id, DisplayName) VALUES ('9130350000000001', 1, 'POS');
INSERT INTO accountingstandin.qb_item (Company, Id, Name, Sku, UnitPrice) VALUES
  ('9130350000000001', 11, 'Kopi O', 'B1001', 2.50), ('9130350000000001', 12, 'Teh Tarik', 'B1002', 3.00),
  ('9130350000000001', 13, 'Iced Lemon Tea', 'B1003', 3.50), ('9130350000000001', 21, 'Nasi Lemak', 'B2001', 6.50),
  ('9130350000000001', 22, 'Chicken Rice', 'B2002', 7.00);
INSERT INTO accountingstandin.qb_paymentmethod (Company, Id, Name, Type) VALUES
  ('9130350000000001', 1, 'CASH', 'NON_CREDIT_CARD'), ('9130350000000001', 3, 'VISA', 'CREDIT_CARD');
INSERT INTO accountingstandin.zoho_contact (Company, ContactID, ContactName) VALUES ('60000000001', '4600000000001', 'POS Walk-in');
INSERT INTO accountingstandin.xero_contact (Company, ContactID, Name) VALUES ('7c1a0f3e-1300-4a00-9000-000000000001', '5d2b8e10-1300-4a00-9000-000000000001', 'MILALIX Outlet 1 POS'),
  ('7c1a0f3e-1300-4a00-9000-000000000001', '5d2b8e10-1300-4a00-9000-000000000002', 'MILALIX HQ POS');
INSERT INTO accountingstandin.xero_account (Company, Code, Name, Type) VALUES
  ('7c1a0f3e-1300-4a00-9000-000000000001', '200', 'Sales', 'REVENUE'), ('7c1a0f3e-1300-4a00-9000-000000000001', '210', 'Service Charge', 'REVENUE'),
  ('7c1a0f3e-1300-4a00-9000-000000000001', '820', 'GST', 'CURRLIAB'), ('7c1a0f3e-1300-4a00-9000-000000000001', '860', 'Rounding', 'EXPENSE'),
  ('7c1a0f3e-1300-4a00-9000-000000000001', '1010', 'Cash on Hand', 'BANK'), ('7c1a0f3e-1300-4a00-9000-000000000001', '1020', 'Card Clearing', 'BANK');
