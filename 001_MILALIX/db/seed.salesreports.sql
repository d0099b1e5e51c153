-- Seed of the sales reports. Ids of this area: pagedetails 1001..1099, trans / transdetail 1001..1099,
-- customers C1001.., groups 101.., condiment lines 1001... The sales of seed.sql (1-10 December 2026) stay as they are;
-- the bills here are of November 2026 and carry groups, taxes, a discount, customers and condiments.
-- Runs after seed.sql (scripts/load-db.sh).

-- Page rights of superadmin on both branches: ItemSale 3, TaxAnalysis 4, TopsaleNew 5, MonthlySale 6, HourlySale 7,
-- GroupSale 8, CondimentReport 14, InteractiveDashboard 56, Taxanalysis_Light 75, ProductSale_Light 76.
INSERT IGNORE INTO portaldb.pagedetails (Pd_id, Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access) VALUES
  (1001, 3, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1002, 3, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1003, 4, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1004, 4, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1005, 5, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1006, 5, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1007, 6, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1008, 6, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1009, 7, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1010, 7, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1011, 8, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1012, 8, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1013, 14, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1014, 14, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1015, 56, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1016, 56, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1017, 75, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1018, 75, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1019, 76, 1, 1, 'Y', 'Y', 'Y', 'Y'), (1020, 76, 2, 1, 'Y', 'Y', 'Y', 'Y');

-- The outlet keeps "light" report summaries (ProductSale_Light, Taxanalysis_Light list such branches).
UPDATE portaldb.companydetails SET IsLightReport = 'Y' WHERE cd_branchalias = 'milalixoutlet1';

-- ---- milalixhq ----
INSERT IGNORE INTO milalixhq.tax (TaxID, TaxName, Tax, AddOn, TaxOnTax) VALUES
  (1, 'SVC', 0.1000, 1, 0), (2, 'GST', 0.0900, 1, 1), (3, 'TAX3', 0.0000, 0, 0);
INSERT IGNORE INTO milalixhq.customers (CustomerNumber, CustomerName, Address) VALUES
  ('C1001', 'LIM BEE LING', '10 Orchard Road, Singapore'),
  ('C1002', 'RAJESH KUMAR', '22 Bedok North, Singapore');
INSERT IGNORE INTO milalixhq.group1 (GroupID, GroupName, Description) VALUES
  (101, 'HOT DRINKS', 'Hot drinks'), (102, 'COLD DRINKS', 'Cold drinks'), (103, 'MEALS', 'Meals');
INSERT IGNORE INTO milalixhq.group2 (GroupID, GroupName, Description) VALUES
  (101, 'MORNING', 'Morning sets'), (102, 'LUNCH', 'Lunch sets'), (103, 'DINNER', 'Dinner sets');
INSERT IGNORE INTO milalixhq.trans (TransID, TransNo, BusinessDate, TransDate, TransTime, TransStatus, UserID, CashierName, CustomerNumber, SubTotal, TaxAmount1, TaxAmount2, Total, LastDate) VALUES
  (1001, 'HQ001001', '2026-11-20', '2026-11-20 11:00:00', '2026-11-20 11:00:00', 2, 1, 'CASHIER1', 'C1001', 12.00, 1.20, 1.19, 14.39, '2026-11-20 11:00:00');
INSERT IGNORE INTO milalixhq.transdetail (ItemID, TransID, Barcode, InventoryDesc, Name, CategoryNumber, Group1, Group2, Qty, Price, ActualPrice, PriceType, Amount, UnitCost, TaxableAmount, TaxAmount1, TaxAmount2, ItemStatus) VALUES
  (1001, 1001, 'B1001', 'Kopi O', 'Kopi O', 1, 'HOT DRINKS', 'LUNCH', 2, 2.50, 2.50, 0, 5.00, 0.6000, 5.00, 0.50, 0.50, 0),
  (1002, 1001, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 'MEALS', 'LUNCH', 1, 7.00, 7.00, 0, 7.00, 2.8000, 7.00, 0.70, 0.69, 0);
INSERT IGNORE INTO milalixhq.transpayment (PaymentID, TransID, BusinessDate, PayDate, PaymentType, PaymentAmount) VALUES
  (1001, 1001, '2026-11-20', '2026-11-20 11:00:00', 'Cash', 14.39);

-- ---- milalixoutlet1 ----
INSERT IGNORE INTO milalixoutlet1.tax SELECT * FROM milalixhq.tax;
INSERT IGNORE INTO milalixoutlet1.customers SELECT * FROM milalixhq.customers;
INSERT IGNORE INTO milalixoutlet1.group1 SELECT * FROM milalixhq.group1;
INSERT IGNORE INTO milalixoutlet1.group2 SELECT * FROM milalixhq.group2;
-- 3 bills: 20 Nov 09:10 (23.98, a manual discount of 3.00 on the Nasi Lemak), 20 Nov 13:40 (32.37, take-away),
-- 27 Nov 18:20 (16.18); SVC 10% and GST 9% on each line. November total 72.53.
INSERT IGNORE INTO milalixoutlet1.trans (TransID, TransNo, BusinessDate, TransDate, TransTime, TransStatus, UserID, CashierName, CustomerNumber, SubTotal, DiscAmount, TaxAmount1, TaxAmount2, Total, LastDate) VALUES
  (1001, 'OL1001001', '2026-11-20', '2026-11-20 09:10:00', '2026-11-20 09:10:00', 2, 1, 'CASHIER1', 'C1001', 23.00, 3.00, 2.00, 1.98, 23.98, '2026-11-20 09:10:00'),
  (1002, 'OL1001002', '2026-11-20', '2026-11-20 13:40:00', '2026-11-20 13:40:00', 2, 1, 'CASHIER1', 'C1002', 27.00, 0.00, 2.70, 2.67, 32.37, '2026-11-20 13:40:00'),
  (1003, 'OL1001003', '2026-11-27', '2026-11-27 18:20:00', '2026-11-27 18:20:00', 2, 1, 'CASHIER1', NULL, 13.50, 0.00, 1.35, 1.33, 16.18, '2026-11-27 18:20:00');
INSERT IGNORE INTO milalixoutlet1.transdetail (ItemID, TransID, Barcode, InventoryDesc, Name, CategoryNumber, Group1, Group2, Qty, Price, ActualPrice, PriceType, Amount, UnitCost, ManualDisc, TaxableAmount, TaxAmount1, TaxAmount2, TakeAway, ItemStatus) VALUES
  (1001, 1001, 'B1001', 'Kopi O', 'Kopi O', 1, 'HOT DRINKS', 'MORNING', 4, 2.50, 2.50, 0, 10.00, 0.6000, 0.00, 10.00, 1.00, 0.99, 0, 0),
  (1002, 1001, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 'MEALS', 'MORNING', 2, 6.50, 6.50, 0, 13.00, 2.4000, 3.00, 10.00, 1.00, 0.99, 0, 0),
  (1003, 1002, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 'MEALS', 'LUNCH', 3, 7.00, 7.00, 0, 21.00, 2.8000, 0.00, 21.00, 2.10, 2.08, -1, 0),
  (1004, 1002, 'B1002', 'Teh Tarik', 'Teh Tarik', 1, 'HOT DRINKS', 'LUNCH', 2, 3.00, 3.00, 0, 6.00, 0.8000, 0.00, 6.00, 0.60, 0.59, -1, 0),
  (1005, 1003, 'B1003', 'Iced Lemon Tea', 'Iced Lemon Tea', 1, 'COLD DRINKS', 'DINNER', 2, 3.50, 3.50, 0, 7.00, 0.9000, 0.00, 7.00, 0.70, 0.69, 0, 0),
  (1006, 1003, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 'MEALS', 'DINNER', 1, 6.50, 6.50, 0, 6.50, 2.4000, 0.00, 6.50, 0.65, 0.64, 0, 0);
INSERT IGNORE INTO milalixoutlet1.transpayment (PaymentID, TransID, BusinessDate, PayDate, PaymentType, PaymentAmount) VALUES
  (1001, 1001, '2026-11-20', '2026-11-20 09:10:00', 'Cash', 23.98),
  (1002, 1002, '2026-11-20', '2026-11-20 13:40:00', 'Visa', 32.37),
  (1003, 1003, '2026-11-27', '2026-11-27 18:20:00', 'NetsCC', 16.18);
-- Condiments: LESS SUGAR on Kopi O (4), Teh Tarik (2), Iced Lemon Tea (2); EXTRA SAMBAL on Nasi Lemak (2 + 1);
-- NO ICE on Iced Lemon Tea (2).
INSERT IGNORE INTO milalixoutlet1.transdetailcondiment (TDCID, TransID, ItemID, CondimentName) VALUES
  (1001, 1001, 1001, 'LESS SUGAR'),
  (1002, 1001, 1002, 'EXTRA SAMBAL'),
  (1003, 1002, 1004, 'LESS SUGAR'),
  (1004, 1003, 1005, 'LESS SUGAR'),
  (1005, 1003, 1005, 'NO ICE'),
  (1006, 1003, 1006, 'EXTRA SAMBAL');

-- ---- summaries, computed from the sales above and those of seed.sql ----
-- HQ keeps every branch's sales a day (summarytotal) and a day and item (summaryitem).
INSERT IGNORE INTO milalixhq.summarytotal (BranchID, BusinessDate, Total)
  SELECT 1, BusinessDate, SUM(Total) FROM milalixhq.trans WHERE TransStatus IN (2,3,4) GROUP BY BusinessDate
  UNION ALL
  SELECT 2, BusinessDate, SUM(Total) FROM milalixoutlet1.trans WHERE TransStatus IN (2,3,4) GROUP BY BusinessDate;
INSERT IGNORE INTO milalixhq.summaryitem (BranchID, BusinessDate, Barcode, Name, InventoryDesc, CategoryName, Amount, Qty)
  SELECT 1, t.BusinessDate, d.Barcode, MAX(d.Name), MAX(d.InventoryDesc), MAX(c.CategoryName),
         SUM(d.TaxableAmount + d.TaxAmount1 + d.TaxAmount2 + d.TaxAmount3 + d.TaxAmount4 + d.TaxAmount5 + d.TaxAmount6), SUM(d.Qty)
  FROM milalixhq.trans t JOIN milalixhq.transdetail d ON d.TransID = t.TransID
  LEFT JOIN milalixhq.inventorycategories c ON c.CategoryNumber = d.CategoryNumber
  WHERE t.TransStatus IN (2,3,4) AND d.ItemStatus = 0 GROUP BY t.BusinessDate, d.Barcode
  UNION ALL
  SELECT 2, t.BusinessDate, d.Barcode, MAX(d.Name), MAX(d.InventoryDesc), MAX(c.CategoryName),
         SUM(d.TaxableAmount + d.TaxAmount1 + d.TaxAmount2 + d.TaxAmount3 + d.TaxAmount4 + d.TaxAmount5 + d.TaxAmount6), SUM(d.Qty)
  FROM milalixoutlet1.trans t JOIN milalixoutlet1.transdetail d ON d.TransID = t.TransID
  LEFT JOIN milalixoutlet1.inventorycategories c ON c.CategoryNumber = d.CategoryNumber
  WHERE t.TransStatus IN (2,3,4) AND d.ItemStatus = 0 GROUP BY t.BusinessDate, d.Barcode;

-- The outlet's light summaries.
INSERT INTO milalixoutlet1.productsalesummary_light (BusinessDate, CategoryNumber, CategoryName, Qty, GrossAmt, FOCAMT, ManualDisc, TotalDisc,
    ActualPSDiscAmount, TotalMemberDisc, DiscAmt, DiscQty, SalesAmt, TaxAmount1, GST, TaxAmount3, TaxAmount4, TaxAmount5, TaxAmount6,
    TaxableAmount, TaxFlag, PL, LastUpdate)
  SELECT t.BusinessDate, d.CategoryNumber, MAX(c.CategoryName), SUM(d.Qty),
         SUM(d.TaxableAmount + d.TaxAmount1 + d.TaxAmount2 + d.TaxAmount3 + d.TaxAmount4 + d.TaxAmount5 + d.TaxAmount6 + d.TotalDisc + d.TotalMemberDisc + d.ActualPSDiscAmount + d.ManualDisc),
         SUM(IF(d.PriceType = 2, d.ActualPrice, 0)), SUM(d.ManualDisc), SUM(d.TotalDisc), SUM(d.ActualPSDiscAmount), SUM(d.MemberDisc),
         SUM(d.TotalDisc + d.TotalMemberDisc + d.ActualPSDiscAmount + d.ManualDisc),
         SUM(IF(d.TotalDisc + d.TotalMemberDisc + d.ManualDisc <> 0, d.Qty, IF(d.ActualPSDiscAmount <> 0, d.DiscQty, 0))),
         SUM(d.TaxableAmount + d.TaxAmount1 + d.TaxAmount2 + d.TaxAmount3 + d.TaxAmount4 + d.TaxAmount5 + d.TaxAmount6),
         SUM(d.TaxAmount1), SUM(d.TaxAmount2), SUM(d.TaxAmount3), SUM(d.TaxAmount4), SUM(d.TaxAmount5), SUM(d.TaxAmount6),
         SUM(d.TaxableAmount), MAX(d.TaxFlag),
         SUM(d.TaxableAmount + d.TaxAmount1 + d.TaxAmount2 + d.TaxAmount3 + d.TaxAmount4 + d.TaxAmount5 + d.TaxAmount6) - SUM(d.UnitCost * d.Qty),
         NOW()
  FROM milalixoutlet1.trans t JOIN milalixoutlet1.transdetail d ON d.TransID = t.TransID
  LEFT JOIN milalixoutlet1.inventorycategories c ON c.CategoryNumber = d.CategoryNumber
  WHERE t.TransStatus IN (2,3,4) AND d.ItemStatus = 0 GROUP BY t.BusinessDate, d.CategoryNumber;
INSERT INTO milalixoutlet1.productsalesummary_detail_light (BusinessDate, CategoryNumber, CategoryName, Barcode, InventoryName, InventoryDesc,
    Price, Qty, GrossAmt, DiscAmt, SalesAmt, GST, TaxableAmount, PL, LastUpdate)
  SELECT t.BusinessDate, d.CategoryNumber, MAX(c.CategoryName), d.Barcode, MAX(d.Name), MAX(d.InventoryDesc), MAX(d.Price), SUM(d.Qty),
         SUM(d.TaxableAmount + d.TaxAmount1 + d.TaxAmount2 + d.TaxAmount3 + d.TaxAmount4 + d.TaxAmount5 + d.TaxAmount6 + d.TotalDisc + d.TotalMemberDisc + d.ActualPSDiscAmount + d.ManualDisc),
         SUM(d.TotalDisc + d.TotalMemberDisc + d.ActualPSDiscAmount + d.ManualDisc),
         SUM(d.TaxableAmount + d.TaxAmount1 + d.TaxAmount2 + d.TaxAmount3 + d.TaxAmount4 + d.TaxAmount5 + d.TaxAmount6),
         SUM(d.TaxAmount2), SUM(d.TaxableAmount),
         SUM(d.TaxableAmount + d.TaxAmount1 + d.TaxAmount2 + d.TaxAmount3 + d.TaxAmount4 + d.TaxAmount5 + d.TaxAmount6) - SUM(d.UnitCost * d.Qty),
         NOW()
  FROM milalixoutlet1.trans t JOIN milalixoutlet1.transdetail d ON d.TransID = t.TransID
  LEFT JOIN milalixoutlet1.inventorycategories c ON c.CategoryNumber = d.CategoryNumber
  WHERE t.TransStatus IN (2,3,4) AND d.ItemStatus = 0 GROUP BY t.BusinessDate, d.Barcode;
INSERT INTO milalixoutlet1.taxsummary_parent_light (BusinessDate, Paymenttype, Total, taxableamount, Tax1, Tax2, Tax3, TaxAmount)
  SELECT BusinessDate, '', SUM(Total), SUM(Total - TaxAmount1 - TaxAmount2), SUM(TaxAmount1), SUM(TaxAmount2), SUM(TaxAmount3),
         SUM(TaxAmount1 + TaxAmount2 + TaxAmount3 + TaxAmount4 + TaxAmount5)
  FROM milalixoutlet1.trans WHERE TransStatus IN (2,3,4) GROUP BY BusinessDate;
-- a bill paid by several types counts under its first payment type
INSERT INTO milalixoutlet1.taxsummary_child_light (BusinessDate, paymenttype, Total, Taxableamount, Tax1, TAX2, Tax3, TaxAmount)
  SELECT t.BusinessDate, p.PaymentType, SUM(t.Total), SUM(t.Total - t.TaxAmount1 - t.TaxAmount2), SUM(t.TaxAmount1), SUM(t.TaxAmount2), SUM(t.TaxAmount3),
         SUM(t.TaxAmount1 + t.TaxAmount2 + t.TaxAmount3 + t.TaxAmount4 + t.TaxAmount5)
  FROM milalixoutlet1.trans t
  JOIN (SELECT TransID, MIN(PaymentType) AS PaymentType FROM milalixoutlet1.transpayment GROUP BY TransID) p ON p.TransID = t.TransID
  WHERE t.TransStatus IN (2,3,4) GROUP BY t.BusinessDate, p.PaymentType;
