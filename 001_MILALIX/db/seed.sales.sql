-- Seed of the sales, invoices, payments, kitchen and time reports (area sales). Runs after seed.sql. Own ids: 700000+.

-- Page rights of superadmin on both branches: SALES (64), SALESINVOICE (66), SALESINVOICELIST (68), TIMEINOUTREPORT (43), RETAILPAYMENT (19), ONLINEKDS (28), JOURNALREPORT (17), TIMEDURATIONREPORT (49).
INSERT INTO portaldb.pagedetails (Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access)
SELECT p.Pid, b.BranchId, 1, 'Y', 'Y', 'Y', 'Y'
FROM (SELECT 64 AS Pid UNION ALL SELECT 66 UNION ALL SELECT 68 UNION ALL SELECT 43 UNION ALL SELECT 19 UNION ALL SELECT 28 UNION ALL SELECT 17 UNION ALL SELECT 49) p
CROSS JOIN (SELECT 1 AS BranchId UNION ALL SELECT 2) b
WHERE NOT EXISTS (SELECT 1 FROM portaldb.pagedetails d WHERE d.Pid = p.Pid AND d.BranchId = b.BranchId AND d.Userid = 1);

-- Payment types of the invoice form.
INSERT IGNORE INTO milalixhq.paymenttype (PaymentTypeID, PaymentTypeName) VALUES (700001, 'CASH'), (700002, 'VISA'), (700003, 'NETS');
INSERT IGNORE INTO milalixoutlet1.paymenttype (PaymentTypeID, PaymentTypeName) VALUES (700001, 'CASH'), (700002, 'VISA'), (700003, 'NETS');

-- Time clock of OUTLET 1 on 2026-12-01: two employees, each in and out (8 h and 4 h 30).
INSERT IGNORE INTO milalixoutlet1.employees (EmployeeID, EmployeeNumber, EmployeeName) VALUES (700001, 'E700001', 'Aminah'), (700002, 'E700002', 'Ben Tan');
INSERT IGNORE INTO milalixoutlet1.timeinout (ID, EmployeeNumber, KeyTime, TimeType) VALUES
  (700001, 'E700001', '2026-12-01 09:00:00', 1), (700002, 'E700001', '2026-12-01 17:00:00', 2),
  (700003, 'E700002', '2026-12-01 10:00:00', 1), (700004, 'E700002', '2026-12-01 14:30:00', 2);

-- Retail payments of OUTLET 1 on 2026-10-12 and 03: three paid bills (TransStatus 2) paid CASH, NETS and by card through
-- NetsCC (a Visa card number), with an item discount and a VIP membership line; a paid out and a received amount;
-- an extra collection (VOUCHER).
INSERT IGNORE INTO milalixoutlet1.trans (TransID, TransNo, BusinessDate, TransDate, TransStatus, SubTotal, Total) VALUES
  (700001, 'OL1-700001', '2026-10-12', '2026-10-12 12:00:00', 2, 10.00, 10.00),
  (700002, 'OL1-700002', '2026-10-12', '2026-10-12 13:00:00', 2, 20.00, 20.00),
  (700003, 'OL1-700003', '2026-10-13', '2026-10-13 12:30:00', 2, 30.00, 30.00);
INSERT IGNORE INTO milalixoutlet1.transdetail (ItemID, TransID, Barcode, InventoryDesc, Name, Qty, Price, ActualPrice, PriceType, Amount, ManualDisc, ItemStatus) VALUES
  (700001, 700001, 'B1001', 'Kopi O', 'Kopi O', 5, 2.00, 2.00, 0, 10.00, 1.00, 0),
  (700002, 700002, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 4, 5.00, 5.00, 0, 20.00, 0, 0),
  (700003, 700003, 'VIP', 'VIP Membership', 'VIP Membership', 1, 30.00, 30.00, 0, 30.00, 0, 0);
INSERT IGNORE INTO milalixoutlet1.transpayment (PaymentID, TransID, BusinessDate, PayDate, PaymentType, PaymentAmount, CardNumber) VALUES
  (700001, 700001, '2026-10-12', '2026-10-12 12:00:00', 'CASH', 10.00, NULL),
  (700002, 700002, '2026-10-12', '2026-10-12 13:00:00', 'NetsCC', 20.00, '4111111111111111'),
  (700003, 700003, '2026-10-13', '2026-10-13 12:30:00', 'NETS', 30.00, NULL);
INSERT IGNORE INTO milalixoutlet1.rapo (RapoID, Transtype, Amount, Businessdate) VALUES (700001, 1, 5.00, '2026-10-12'), (700002, 0, 50.00, '2026-10-13');
INSERT IGNORE INTO milalixoutlet1.paymenttypeextra (PaymentTypeID, PaymentType) VALUES (700001, 'VOUCHER');
INSERT IGNORE INTO milalixoutlet1.extracollections (ID, PaymentTypeID, BusinessDate, Amount) VALUES (700001, 700001, '2026-10-12', 15.00);

-- Online orders of OUTLET 1 paid on 2026-10-20: two pending for that day, one booked ahead for 2026-10-25; two web users.
INSERT IGNORE INTO milalixoutlet1.olusermaster (Userid, UserName, MobileNo, Email, Address1, Address2) VALUES
  (700001, 'Siti Rahman', '91234567', 'siti@example.com', '10 Orchard Road, #01-01', 'Singapore 238800'),
  (700002, 'David Lim', '98765432', 'david@example.com', '5 Jurong West St 41', 'Singapore 640005');
INSERT IGNORE INTO milalixoutlet1.trans (TransID, TransNo, BusinessDate, TransDate, TransStatus, UserID, SubTotal, TaxAmount2, Total, DeliveryDate, OLStatus) VALUES
  (700011, 'OL-700011', '2026-10-20', '2026-10-20 11:00:00', 2, 700001, 9.00, 0.81, 9.81, '2026-10-20 12:00:00', NULL),
  (700012, 'OL-700012', '2026-10-20', '2026-10-20 11:30:00', 2, 700002, 5.00, 0.45, 5.45, '2026-10-20 12:30:00', NULL),
  (700013, 'OL-700013', '2026-10-20', '2026-10-20 15:00:00', 2, 700001, 10.00, 0.90, 10.90, '2026-10-25 12:00:00', NULL);
INSERT IGNORE INTO milalixoutlet1.transdetail (ItemID, TransID, Barcode, InventoryDesc, Name, Qty, Price, Amount, TaxableAmount, ItemStatus) VALUES
  (700011, 700011, 'B1001', 'Kopi O', 'Kopi O', 2, 2.00, 4.00, 4.00, 0),
  (700012, 700011, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 1, 5.00, 5.00, 5.00, 0),
  (700013, 700012, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 1, 5.00, 5.00, 5.00, 0),
  (700014, 700013, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 5.00, 10.00, 10.00, 0);
INSERT IGNORE INTO milalixoutlet1.transpayment (PaymentID, TransID, BusinessDate, PayDate, PaymentType, PaymentAmount) VALUES
  (700011, 700011, '2026-10-20', '2026-10-20 11:00:00', 'PAYNOW', 9.81),
  (700012, 700012, '2026-10-20', '2026-10-20 11:30:00', 'PAYNOW', 5.45),
  (700013, 700013, '2026-10-20', '2026-10-20 15:00:00', 'VISA', 10.90);

-- Kitchen times of OUTLET 1 on 2026-10-20: three orders done in 10, 25 and 40 minutes; orders may take 20 minutes.
INSERT IGNORE INTO milalixoutlet1.webkdssetting (id, Name, Value) VALUES (2, 'TimeDuration', '00:20:00');
INSERT IGNORE INTO milalixoutlet1.webkdstrans (webkdstransid, webkdstransmanualkey, webkdstransdatetime, webkdstranslastdatetime, webkdstransstatus, webtransstatus) VALUES
  (700001, 'K700001', '2026-10-20 11:00:00', '2026-10-20 11:10:00', 1, 0),
  (700002, 'K700002', '2026-10-20 11:30:00', '2026-10-20 11:55:00', 1, 0),
  (700003, 'K700003', '2026-10-20 12:00:00', '2026-10-20 12:40:00', 1, 0);
