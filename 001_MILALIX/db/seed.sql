-- Seed data: the plan, users, page rights of the company loaded by portaldb.sql (cm_id 1; HQ cd_id 1 'milalixhq',
-- outlet cd_id 2 'milalixoutlet1'), and in each branch database its branch list, a small catalogue and sales
-- of early December 2026. Runs after portaldb.sql and branch.sql (scripts/load-db.sh).

-- Plan 1 'BASIC' for both branches, every module flag off ('N', the column default).
INSERT INTO portaldb.portaltypeheader (PORTALTYPEID, PORTALTYPE, MAX_UserCnt) VALUES (1, 'BASIC', 10);
INSERT INTO portaldb.portaltypechild (PORTALTYPEID) VALUES (1);
INSERT INTO portaldb.invoicemaster (im_id, cm_id, im_invoiceno, im_invoicedate) VALUES (1, 1, 'INV-2026-0001', '2026-01-01');
INSERT INTO portaldb.invoicedetails (im_id, cm_id, cd_id, portaltypeid, id_conyear, id_conmonth, id_condays) VALUES
  (1, 1, 1, 1, 2, 0, 0),
  (1, 1, 2, 1, 2, 0, 0);

-- Users: superadmin / Admin@123 (super admin, both branches), cashier1 / User@123 (multi-branch user, the outlet only).
INSERT INTO portaldb.usermaster (Userid, UserName, Password, PortalTypeId, cm_id, cd_id, Datapath, cd_BranchAlias, IsMultiBranch, IssuperAdmin, Status, Active, UPTTIME, ActiveValue, IsLightReport, Is2FA) VALUES
  (1, 'superadmin', 'Admin@123', NULL, 1, 1, 'milalixhq', 'milalixhq', 1, 1, 'A', 0, '2026-12-01 00:00:00', '', 'N', 0),
  (2, 'cashier1', 'User@123', NULL, 1, 1, 'milalixhq', 'milalixhq', 1, 0, 'A', 0, '2026-12-01 00:00:00', '', 'N', 0);
INSERT INTO portaldb.subcompmaster (cm_id, cd_Branchid, userid, Multi_Access) VALUES
  (1, 1, 1, 'Y'),
  (1, 2, 1, 'Y'),
  (1, 2, 2, 'Y');

-- Google Authenticator key of superadmin (asked only when companymaster.Is2FA = 1 and usermaster.Is2FA = 1).
INSERT INTO portaldb.googleauthdetails (userid, googleauthLogic, CreatedDt) VALUES (1, 'MilalixSuperAdminKey', '2026-12-01 00:00:00');

INSERT INTO portaldb.notificationmaster (Notification, NotificationDate, Status) VALUES
  ('Welcome to the MILALIX back office.', '2026-12-01 00:00:00', 'A');

-- Pages with rights (Pid as in each page's code; WhatsappIntegration uses Pid 34).
INSERT INTO portaldb.pagemaster (Pid, PageName) VALUES
  (1, 'DASHBOARD'),
  (3, 'ITEMSALE'),
  (4, 'TAXANALYSIS'),
  (5, 'TOPSALE'),
  (6, 'MONTHLYSALE'),
  (7, 'HOURLYSALE'),
  (8, 'GROUPSALE'),
  (9, 'USERCREATION'),
  (10, 'USERRIGHTS'),
  (12, 'STOCK'),
  (13, 'INVENTORY'),
  (14, 'CONDIMENTREPORT'),
  (15, 'UPDATEBRANCH'),
  (16, 'STOCKMOVEMENT'),
  (17, 'JOURNALREPORT'),
  (18, 'RAPOREPORT'),
  (19, 'RETAILPAYMENT'),
  (20, 'DETAILSTOCKREPORT'),
  (22, 'STOCKCOLLECTOR'),
  (24, 'CUSTOMERMASTER'),
  (25, 'MEMBERHISTORY'),
  (26, 'POINTSHISTORY'),
  (27, 'INVENTORYPROMOTIONS'),
  (28, 'ONLINEKDS'),
  (29, 'CONDIMENT'),
  (30, 'CONDIMENTGROUP'),
  (31, 'MODIFIER'),
  (32, 'CATEGORYCUSTOMIZE'),
  (34, 'OUTLETCLOSURE'),
  (35, 'TAKEAWAYSETTING'),
  (36, 'SPECIALDISCOUNT'),
  (37, 'PRICECAPTIONSETTING'),
  (38, 'IORDERLAPRODUCTTIMING'),
  (39, 'LAYOUTSETTING'),
  (40, 'UPSELLINGSETTING'),
  (41, 'CONSUMERBEHAVIOURANALYSIS'),
  (42, 'REORDERREPORT'),
  (43, 'TIMEINOUTREPORT'),
  (44, 'PROMOCODE'),
  (46, 'CRMMEMBERSHIPCAMPAIGN'),
  (47, 'CRMCUSTOMERMASTER'),
  (48, 'OPERATINGHOURS'),
  (49, 'TIMEDURATIONREPORT'),
  (50, 'INVENTORYPACKAGE'),
  (51, 'CAMPAIGNADJUSTMENT'),
  (52, 'CAMPAIGNREPORT'),
  (53, 'MENUGROUPCREATION'),
  (54, 'ZEROINTEGRATION'),
  (55, 'SUPPLIERWISECOSTANDCOLLECTIONREPORT'),
  (56, 'INTERACTIVEDASHBOARD'),
  (57, 'ZOHO'),
  (58, 'ONETIMEPROMOCODE'),
  (59, 'INVENTORYBATCHADJUST'),
  (60, 'PDPACONTEND'),
  (61, 'BANNERTIMESCHEDULE'),
  (62, 'MOBILEINVENTORYBATCHADJUST'),
  (63, 'PRICESWITCH'),
  (64, 'SALES'),
  (65, 'STKMOVEMENT'),
  (66, 'SALESINVOICE'),
  (68, 'SALESINVOICELIST'),
  (69, 'KIOSKLANDINGPAGE'),
  (70, 'KIOSKBANNER'),
  (71, 'WEBSTOCKPRESET'),
  (73, 'QUICKBOOK'),
  (75, 'TAXANALYSIS_LIGHT'),
  (76, 'PRODUCTSALE_LIGHT');

-- Dashboard (Pid 1) for superadmin on both branches and for cashier1 on the outlet.
INSERT INTO portaldb.pagedetails (Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access) VALUES
  (1, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (1, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (1, 2, 2, 'Y', 'Y', 'Y', 'Y');

-- ---- milalixhq ----
INSERT INTO milalixhq.branches (BranchID, BranchName, BranchFullName, DataPath, BranchPrefix, Active, UpdateBranch) VALUES
  (1, 'milalixhq', 'MILALIX HQ', 'milalixhq', 'HQ', 1, 1),
  (2, 'milalixoutlet1', 'MILALIX OUTLET 1', 'milalixoutlet1', 'OL1', 1, 1);
INSERT INTO milalixhq.inventorycategories (CategoryID, CategoryNumber, CategoryName, Description, DateCreated, Active) VALUES
  (1, 1, 'BEVERAGES', 'BEVERAGES', '2026-11-01 09:00:00', 1),
  (2, 2, 'FOOD', 'FOOD', '2026-11-01 09:00:00', 1);
INSERT INTO milalixhq.inventory (InventoryID, BarCode, InventoryName, Description, CategoryID, Unit, Price, Price2, Price3, Price4, DateCreated, Active, ReorderLevel) VALUES
  (1001, 'B1001', 'Kopi O', 'Kopi O', 1, 'PCS', 2.50, 2.50, 2.50, 2.50, '2026-11-01 09:00:00', 1, 0),
  (1002, 'B1002', 'Teh Tarik', 'Teh Tarik', 1, 'PCS', 3.00, 3.00, 3.00, 3.00, '2026-11-01 09:00:00', 1, 0),
  (1003, 'B1003', 'Iced Lemon Tea', 'Iced Lemon Tea', 1, 'PCS', 3.50, 3.50, 3.50, 3.50, '2026-11-01 09:00:00', 1, 10),
  (2001, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 'PCS', 6.50, 6.50, 6.50, 6.50, '2026-11-01 09:00:00', 1, 0),
  (2002, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 'PCS', 7.00, 7.00, 7.00, 7.00, '2026-11-01 09:00:00', 1, 0);
INSERT INTO milalixhq.inventorycostaverage (InventoryID, PQuantity, PAmount, CutQuantity, CutAmount, UnitCost, RetailQty, RetailAmount) VALUES
  (1001, 100, 60.00, 0, 0, 0.6000, 5, 12.50),
  (1002, 100, 80.00, 0, 0, 0.8000, 1, 3.00),
  (1003, 12, 10.80, 0, 0, 0.9000, 2, 7.00),
  (2001, 100, 240.00, 0, 0, 2.4000, 3, 19.50),
  (2002, 100, 280.00, 0, 0, 2.8000, 3, 21.00);
INSERT INTO milalixhq.trans (TransID, TransNo, BusinessDate, TransDate, TransTime, TransStatus, UserID, CashierName, SubTotal, Total, LastDate) VALUES
  (1, 'HQ000001', '2026-12-01', '2026-12-01 10:05:00', '2026-12-01 10:05:00', 2, 1, 'CASHIER1', 18.00, 18.00, '2026-12-01 10:05:00'),
  (2, 'HQ000002', '2026-12-03', '2026-12-03 12:30:00', '2026-12-03 12:30:00', 2, 1, 'CASHIER1', 10.00, 10.00, '2026-12-03 12:30:00'),
  (3, 'HQ000003', '2026-12-08', '2026-12-08 09:45:00', '2026-12-08 09:45:00', 2, 1, 'CASHIER1', 14.00, 14.00, '2026-12-08 09:45:00'),
  (4, 'HQ000004', '2026-12-10', '2026-12-10 13:15:00', '2026-12-10 13:15:00', 2, 1, 'CASHIER1', 21.00, 21.00, '2026-12-10 13:15:00');
INSERT INTO milalixhq.transdetail (TransID, Barcode, InventoryDesc, Name, CategoryNumber, Qty, Price, ActualPrice, PriceType, Amount, UnitCost, TaxableAmount, ItemStatus) VALUES
  (1, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 2, 6.50, 6.50, 1, 13.00, 2.4000, 13.00, 0),
  (1, 'B1001', 'Kopi O', 'Kopi O', 1, 2, 2.50, 2.50, 1, 5.00, 0.6000, 5.00, 0),
  (2, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 1, 7.00, 7.00, 1, 7.00, 2.8000, 7.00, 0),
  (2, 'B1002', 'Teh Tarik', 'Teh Tarik', 1, 1, 3.00, 3.00, 1, 3.00, 0.8000, 3.00, 0),
  (3, 'B1001', 'Kopi O', 'Kopi O', 1, 3, 2.50, 2.50, 1, 7.50, 0.6000, 7.50, 0),
  (3, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 1, 6.50, 6.50, 1, 6.50, 2.4000, 6.50, 0),
  (4, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 2, 7.00, 7.00, 1, 14.00, 2.8000, 14.00, 0),
  (4, 'B1003', 'Iced Lemon Tea', 'Iced Lemon Tea', 1, 2, 3.50, 3.50, 1, 7.00, 0.9000, 7.00, 0);
INSERT INTO milalixhq.transpayment (TransID, BusinessDate, PayDate, PaymentType, PaymentAmount) VALUES
  (1, '2026-12-01', '2026-12-01 10:05:00', 'Cash', 18.00),
  (2, '2026-12-03', '2026-12-03 12:30:00', 'Visa', 10.00),
  (3, '2026-12-08', '2026-12-08 09:45:00', 'Cash', 14.00),
  (4, '2026-12-10', '2026-12-10 13:15:00', 'NetsCC', 21.00);
-- milalixhq: 4 bills, total 63.00

-- ---- milalixoutlet1 ----
INSERT INTO milalixoutlet1.branches SELECT * FROM milalixhq.branches;
INSERT INTO milalixoutlet1.inventorycategories SELECT * FROM milalixhq.inventorycategories;
INSERT INTO milalixoutlet1.inventory SELECT * FROM milalixhq.inventory;
INSERT INTO milalixoutlet1.inventorycostaverage (InventoryID, PQuantity, PAmount, CutQuantity, CutAmount, UnitCost, RetailQty, RetailAmount) VALUES
  (1001, 100, 60.00, 0, 0, 0.6000, 5, 12.50),
  (1002, 100, 80.00, 0, 0, 0.8000, 9, 27.00),
  (1003, 12, 10.80, 0, 0, 0.9000, 3, 10.50),
  (2001, 100, 240.00, 0, 0, 2.4000, 9, 58.50),
  (2002, 100, 280.00, 0, 0, 2.8000, 6, 42.00);
INSERT INTO milalixoutlet1.trans (TransID, TransNo, BusinessDate, TransDate, TransTime, TransStatus, UserID, CashierName, SubTotal, Total, LastDate) VALUES
  (1, 'OL1000001', '2026-12-01', '2026-12-01 09:15:00', '2026-12-01 09:15:00', 2, 1, 'CASHIER1', 11.50, 11.50, '2026-12-01 09:15:00'),
  (2, 'OL1000002', '2026-12-01', '2026-12-01 12:40:00', '2026-12-01 12:40:00', 2, 1, 'CASHIER1', 10.00, 10.00, '2026-12-01 12:40:00'),
  (3, 'OL1000003', '2026-12-02', '2026-12-02 13:05:00', '2026-12-02 13:05:00', 2, 1, 'CASHIER1', 22.00, 22.00, '2026-12-02 13:05:00'),
  (4, 'OL1000004', '2026-12-04', '2026-12-04 11:20:00', '2026-12-04 11:20:00', 2, 1, 'CASHIER1', 10.50, 10.50, '2026-12-04 11:20:00'),
  (5, 'OL1000005', '2026-12-04', '2026-12-04 18:45:00', '2026-12-04 18:45:00', 2, 1, 'CASHIER1', 19.00, 19.00, '2026-12-04 18:45:00'),
  (6, 'OL1000006', '2026-12-07', '2026-12-07 12:10:00', '2026-12-07 12:10:00', 2, 1, 'CASHIER1', 38.00, 38.00, '2026-12-07 12:10:00'),
  (7, 'OL1000007', '2026-12-09', '2026-12-09 08:30:00', '2026-12-09 08:30:00', 2, 1, 'CASHIER1', 9.50, 9.50, '2026-12-09 08:30:00'),
  (8, 'OL1000008', '2026-12-10', '2026-12-10 10:00:00', '2026-12-10 10:00:00', 2, 1, 'CASHIER1', 20.00, 20.00, '2026-12-10 10:00:00'),
  (9, 'OL1000009', '2026-12-10', '2026-12-10 14:25:00', '2026-12-10 14:25:00', 2, 1, 'CASHIER1', 10.00, 10.00, '2026-12-10 14:25:00');
INSERT INTO milalixoutlet1.transdetail (TransID, Barcode, InventoryDesc, Name, CategoryNumber, Qty, Price, ActualPrice, PriceType, Amount, UnitCost, TaxableAmount, ItemStatus) VALUES
  (1, 'B1001', 'Kopi O', 'Kopi O', 1, 2, 2.50, 2.50, 1, 5.00, 0.6000, 5.00, 0),
  (1, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 1, 6.50, 6.50, 1, 6.50, 2.4000, 6.50, 0),
  (2, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 1, 7.00, 7.00, 1, 7.00, 2.8000, 7.00, 0),
  (2, 'B1002', 'Teh Tarik', 'Teh Tarik', 1, 1, 3.00, 3.00, 1, 3.00, 0.8000, 3.00, 0),
  (3, 'B1002', 'Teh Tarik', 'Teh Tarik', 1, 3, 3.00, 3.00, 1, 9.00, 0.8000, 9.00, 0),
  (3, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 2, 6.50, 6.50, 1, 13.00, 2.4000, 13.00, 0),
  (4, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 1, 7.00, 7.00, 1, 7.00, 2.8000, 7.00, 0),
  (4, 'B1003', 'Iced Lemon Tea', 'Iced Lemon Tea', 1, 1, 3.50, 3.50, 1, 3.50, 0.9000, 3.50, 0),
  (5, 'B1001', 'Kopi O', 'Kopi O', 1, 2, 2.50, 2.50, 1, 5.00, 0.6000, 5.00, 0),
  (5, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 2, 7.00, 7.00, 1, 14.00, 2.8000, 14.00, 0),
  (6, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 4, 6.50, 6.50, 1, 26.00, 2.4000, 26.00, 0),
  (6, 'B1002', 'Teh Tarik', 'Teh Tarik', 1, 4, 3.00, 3.00, 1, 12.00, 0.8000, 12.00, 0),
  (7, 'B1001', 'Kopi O', 'Kopi O', 1, 1, 2.50, 2.50, 1, 2.50, 0.6000, 2.50, 0),
  (7, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 1, 7.00, 7.00, 1, 7.00, 2.8000, 7.00, 0),
  (8, 'B1003', 'Iced Lemon Tea', 'Iced Lemon Tea', 1, 2, 3.50, 3.50, 1, 7.00, 0.9000, 7.00, 0),
  (8, 'B2001', 'Nasi Lemak', 'Nasi Lemak', 2, 2, 6.50, 6.50, 1, 13.00, 2.4000, 13.00, 0),
  (9, 'B1002', 'Teh Tarik', 'Teh Tarik', 1, 1, 3.00, 3.00, 1, 3.00, 0.8000, 3.00, 0),
  (9, 'B2002', 'Chicken Rice', 'Chicken Rice', 2, 1, 7.00, 7.00, 1, 7.00, 2.8000, 7.00, 0);
INSERT INTO milalixoutlet1.transpayment (TransID, BusinessDate, PayDate, PaymentType, PaymentAmount) VALUES
  (1, '2026-12-01', '2026-12-01 09:15:00', 'Cash', 11.50),
  (2, '2026-12-01', '2026-12-01 12:40:00', 'NetsCC', 10.00),
  (3, '2026-12-02', '2026-12-02 13:05:00', 'Cash', 22.00),
  (4, '2026-12-04', '2026-12-04 11:20:00', 'Visa', 10.50),
  (5, '2026-12-04', '2026-12-04 18:45:00', 'Cash', 10.00),
  (5, '2026-12-04', '2026-12-04 18:45:00', 'NetsCC', 9.00),
  (6, '2026-12-07', '2026-12-07 12:10:00', 'Cash', 38.00),
  (7, '2026-12-09', '2026-12-09 08:30:00', 'Cash', 9.50),
  (8, '2026-12-10', '2026-12-10 10:00:00', 'NetsCC', 20.00),
  (9, '2026-12-10', '2026-12-10 14:25:00', 'Cash', 10.00);
-- milalixoutlet1: 9 bills, total 150.50


-- Dashboard figures kept in the HQ database, from the sales above (today's and this month's).
INSERT INTO milalixhq.dashboardcount (Branchid, BranchNames, DailySales, MonthlySale, UPDATEDTIME)
SELECT 1, 'milalixhq',
  IFNULL((SELECT SUM(tp.PaymentAmount) FROM milalixhq.transpayment tp JOIN milalixhq.trans t ON tp.TransID = t.TransID
          WHERE t.TransStatus IN (2,3,4) AND tp.BusinessDate = CURDATE()), 0),
  IFNULL((SELECT SUM(tp.PaymentAmount) FROM milalixhq.transpayment tp JOIN milalixhq.trans t ON tp.TransID = t.TransID
          WHERE t.TransStatus IN (2,3,4) AND YEAR(tp.BusinessDate) = YEAR(CURDATE()) AND MONTH(tp.BusinessDate) = MONTH(CURDATE())), 0),
  NOW()
UNION ALL
SELECT 2, 'milalixoutlet1',
  IFNULL((SELECT SUM(tp.PaymentAmount) FROM milalixoutlet1.transpayment tp JOIN milalixoutlet1.trans t ON tp.TransID = t.TransID
          WHERE t.TransStatus IN (2,3,4) AND tp.BusinessDate = CURDATE()), 0),
  IFNULL((SELECT SUM(tp.PaymentAmount) FROM milalixoutlet1.transpayment tp JOIN milalixoutlet1.trans t ON tp.TransID = t.TransID
          WHERE t.TransStatus IN (2,3,4) AND YEAR(tp.BusinessDate) = YEAR(CURDATE()) AND MONTH(tp.BusinessDate) = MONTH(CURDATE())), 0),
  NOW();
