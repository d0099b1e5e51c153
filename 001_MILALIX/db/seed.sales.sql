-- Seed of the sales, invoices, payments, kitchen and time reports (area sales). Runs after seed.sql. Own ids: 700000+.

-- Page rights of superadmin on both branches: SALES (64), SALESINVOICE (66), SALESINVOICELIST (68), TIMEINOUTREPORT (43).
INSERT INTO portaldb.pagedetails (Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access)
SELECT p.Pid, b.BranchId, 1, 'Y', 'Y', 'Y', 'Y'
FROM (SELECT 64 AS Pid UNION ALL SELECT 66 UNION ALL SELECT 68 UNION ALL SELECT 43) p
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
