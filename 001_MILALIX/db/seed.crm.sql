-- Seed of CRM and loyalty (area crm). Own ids: members 1201.., memberships 1201/1202, loyalty scheme LP1201, expiry 1201.
-- Each branch's 32-byte AES key (BL_API.Get_AESKey): the company's one key, since the members live in the HQ database
-- (Session Branch_HQ) and the pages encrypt with the key of the branch picked. Member names, user names (mobile) and
-- passwords are stored AES-256-CBC (zero IV, as BL_SELECT.EncryptString).
INSERT INTO milalixhq.aeskey (aeskey) SELECT 'MilalixOutlet1AesKey0123456789AB' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM milalixhq.aeskey);
INSERT INTO milalixoutlet1.aeskey (aeskey) SELECT 'MilalixOutlet1AesKey0123456789AB' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM milalixoutlet1.aeskey);

-- Page rights of superadmin on both branches: member history 25, points history 26, customer master 24, consumer
-- behaviour 41, membership campaign 46, CRM customer master 47, campaign adjustment 51, campaign report 52.
INSERT INTO portaldb.pagedetails (Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access)
SELECT p.Pid, b.BranchId, 1, 'Y', 'Y', 'Y', 'Y'
FROM (SELECT 24 AS Pid UNION ALL SELECT 25 UNION ALL SELECT 26 UNION ALL SELECT 41 UNION ALL SELECT 46 UNION ALL SELECT 47 UNION ALL SELECT 51 UNION ALL SELECT 52) p
CROSS JOIN (SELECT 1 AS BranchId UNION ALL SELECT 2) b
WHERE NOT EXISTS (SELECT 1 FROM portaldb.pagedetails d WHERE d.Pid = p.Pid AND d.BranchId = b.BranchId AND d.Userid = 1);

-- The branches run the iCRM integration (IsCRM 2: campaign adjustments allowed).
UPDATE portaldb.companydetails SET IsCRM = 2 WHERE cd_branchalias IN ('milalixhq', 'milalixoutlet1');

INSERT IGNORE INTO milalixhq.iloyaltypoints (LPid, LPName, LPRate, RDRate, GenerateDate, Notes, CheckPoints) VALUES ('LP1201', 'Standard points', 1.00, 0.01, '2026-01-01 00:00:00', '', 100);
INSERT IGNORE INTO milalixhq.ipointexpirymonths (PeId, PeMonths) VALUES (1201, 12);
INSERT IGNORE INTO milalixhq.imembership (MembershipID, MID, MembershipName, CashBackRate, LpID, PeID, RegistrationDate) VALUES
  (1201, 'M1201', 'Classic', 1.00, 'LP1201', 1201, '2026-01-01 00:00:00'), (1202, 'M1202', 'Premium', 2.00, 'LP1201', 1201, '2026-01-01 00:00:00');
INSERT INTO milalixhq.icrmsetting (customer_data_retention_period) SELECT 3 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM milalixhq.icrmsetting);

-- Two members: Alice Tan (91201201, 40 points), Bob Lim (91201202, 15 points, 5.00 cashback).
INSERT IGNORE INTO milalixhq.icustomers (CustomerID, CID, CustomerName, Mobile, Email, Address, PostalCode, DOB, RegistrationDate, PDPA, AllowAdvertisement, Active, MembershipType, Notes, UserName, Password) VALUES
  (1201, 'crm-1201', 'm/50MfTaF2sEXVlNy4gRcA==', '1OVN1WYatXmgMvBIzg37jw==', 'alice@example.com', '1 Orchard Road', '238801', '1990-05-01', '2026-01-05 10:00:00', 1, 1, 1, '1201', '', '1OVN1WYatXmgMvBIzg37jw==', '8xhJwQxECQOUJTwTSsSVAw=='),
  (1202, 'crm-1202', '5tNEbTM7T5iqr9ZQAVwGqA==', 'NGfj/ccVdsnC27sT+EOMpw==', 'bob@example.com', '2 Orchard Road', '238802', '1988-03-02', '2026-01-06 10:00:00', 1, 1, 1, '1202', '', 'NGfj/ccVdsnC27sT+EOMpw==', 'Ng+k+gmKO0/GsaxB9yDsiw==');
INSERT IGNORE INTO milalixhq.icustomerspin (CID, PIN, GenerateDate) VALUES ('crm-1201', '120101', '2026-01-05'), ('crm-1202', '120202', '2026-01-06');
INSERT IGNORE INTO milalixhq.icurrentpoints (CID, CurrentPoint, UpdatedDate, PointExpiryOn) VALUES
  ('crm-1201', 40, '2026-11-01 10:00:00', '2027-11-01 00:00:00'), ('crm-1202', 15, '2026-11-02 10:00:00', '2027-11-02 00:00:00');
INSERT IGNORE INTO milalixhq.iloyaltypointsdetails (ID, LpID, TransID, TransNo, BranchName, CID, Amount, Points, RDPoints, CurrentPoint, LPRate, TransDate, DateofExpiry, CashierID, TransStatus) VALUES
  (1201, 'LP1201', 'OL1-T1201', 'OL1-T1201', 'MILALIX OUTLET 1', 'crm-1201', 40.00, 40, 0, 40, 1.00, '2026-11-01 10:00:00', '2027-11-01 00:00:00', '1', 0),
  (1202, 'LP1201', 'OL1-T1202', 'OL1-T1202', 'MILALIX OUTLET 1', 'crm-1202', 15.00, 15, 0, 15, 1.00, '2026-11-02 10:00:00', '2027-11-02 00:00:00', '1', 0);
INSERT IGNORE INTO milalixhq.icashbacktrans (CashbackID, CBID, CID, Mobile, TransID, TransType, Amount, CashbackRate, BusinessDate, TransStatus, BranchID, Notes) VALUES
  (1202, 'cb-1202', 'crm-1202', '91201202', 'OL1-T1202', 0, 5.00, 2.00, '2026-11-02 10:00:00', 0, 2, '');
-- The memberships of the settings area (701 Silver, 702 Gold: 701 is the default of ini 49; seed.settings.sql runs after
-- this file and inserts them IGNORE) earn points of the same scheme.
INSERT IGNORE INTO milalixhq.imembership (MembershipID, MID, MembershipName, CashBackRate, LpID, PeID, RegistrationDate) VALUES
  (701, 'M701', 'Silver', 1.00, 'LP1201', 1201, '2026-01-01 00:00:00'), (702, 'M702', 'Gold', 2.00, 'LP1201', 1201, '2026-01-01 00:00:00');
UPDATE milalixhq.imembership SET LpID = 'LP1201', PeID = 1201 WHERE MembershipID IN (701, 702) AND IFNULL(LpID, '') = '';
-- The web order of Alice's earning OL1-T1201 at OUTLET 1: two Kopi O (1001) with less sugar.
INSERT IGNORE INTO milalixoutlet1.webtrans (WebTransID, OrderID, TransDate, CID, SubTotal, Total, Status) VALUES ('OL1-T1201', 'W1201', '2026-11-01 10:00:00', 'crm-1201', 40.00, 40.00, 'Closed');
INSERT IGNORE INTO milalixoutlet1.webtransdetail (ID, OrderID, ItemID, InventoryID, Qty, UnitPrice, Amount) VALUES (1201, 'W1201', 1, 1001, 2, 20.00, 40.00);
INSERT IGNORE INTO milalixoutlet1.webtransdetailcondiment (ID, OrderID, ItemID, CondimentName, Price) VALUES (1201, 'W1201', 1, 'Less sugar', 0.00);

-- POS customers with points (Points History): 120101 Alice Tan earned 30 + 12 and redeemed 10; 120102 Bob Lim earned 8.
INSERT IGNORE INTO milalixhq.customers (CustomerNumber, CustomerName, CurrentPoints, ID, OpenDate, LastDate, Birthday, ExpiryDate, Mobile, EmailAddress, CardType) VALUES
  ('120101', 'Alice Tan', 32, 'CUS01201', '2026-01-05', '2026-11-20', '1990-05-01', '2027-01-05', '91201201', 'alice@example.com', '0'),
  ('120102', 'Bob Lim', 8, 'CUS01202', '2026-01-06', '2026-11-05', '1988-03-02', '2027-01-06', '91201202', 'bob@example.com', '0');
INSERT IGNORE INTO milalixoutlet1.customers (CustomerNumber, CustomerName, CurrentPoints) VALUES ('120101', 'Alice Tan', 32), ('120102', 'Bob Lim', 8);
INSERT IGNORE INTO milalixoutlet1.customerpointsdetails (ID, TransNo, CustomerNumber, Transdate, Points, RDPoints, TransStatus) VALUES
  (1201, 'OL1-1201', '120101', '2026-11-03 12:00:00', 30, 0, 0), (1202, 'OL1-1202', '120101', '2026-11-10 12:00:00', 12, 0, 0),
  (1203, 'OL1-1203', '120101', '2026-11-20 12:00:00', 0, 10, 2), (1204, 'OL1-1204', '120102', '2026-11-05 12:00:00', 8, 0, 0);
