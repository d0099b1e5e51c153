-- Seed of area `condiments` (after seed.sql): page rights of superadmin (Userid 1) on both branches for
-- Modifier (31), Condiment / NewGroupCondiment (29), Condimentgroup (30), UpsellingSetting (40),
-- InventoryPromotions (27), PromoCode (44), OnetimePromoCode (58) and SpecialDiscount (36); Pd_id 600..699.
-- The plan's module flags stay 'N'.
INSERT IGNORE INTO portaldb.pagedetails (Pd_id, Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access) VALUES
  (600, 27, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (601, 27, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (602, 29, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (603, 29, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (604, 30, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (605, 30, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (606, 31, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (607, 31, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (608, 36, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (609, 36, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (610, 40, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (611, 40, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (612, 44, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (613, 44, 2, 1, 'Y', 'Y', 'Y', 'Y'),
  (614, 58, 1, 1, 'Y', 'Y', 'Y', 'Y'),
  (615, 58, 2, 1, 'Y', 'Y', 'Y', 'Y');

-- ---- milalixhq ----
INSERT IGNORE INTO milalixhq.condimentgroup (CondimentGroupID, CondimentGroupName, CondimentGroupDefaultQty, CondimentGroupOptional) VALUES
  (1, 'SUGAR LEVEL', 1, 0),
  (2, 'ICE LEVEL', 1, 1);
INSERT IGNORE INTO milalixhq.condiment (CondimentID, CondimentName, CondimentDesc, CondimentDefaultQty) VALUES
  (1, 'Less Sugar', 'Less Sugar', 0),
  (2, 'No Sugar', 'No Sugar', 0),
  (3, 'Less Ice', 'Less Ice', 0),
  (4, 'No Ice', 'No Ice', 0);
INSERT INTO milalixhq.condimentgroupdetails (CondimentGroupID, CondimentID) VALUES (1, 1), (1, 2), (2, 3), (2, 4);
INSERT IGNORE INTO milalixhq.modifiercontrol (ControlID, ControlType, ControlCode, ControlName, ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1) VALUES
  (1, 1, 'B1001', 'Kopi O', 8, '1', 'SUGAR LEVEL', 0, 1);
INSERT IGNORE INTO milalixhq.printerlable (id, PrinterNo, PrinterName, Visible) VALUES
  (1, 1, 'KITCHEN', 1), (2, 2, 'BAR', 1), (3, 3, 'PRINTER 3', 0), (4, 4, 'PRINTER 4', 0), (5, 5, 'PRINTER 5', 0),
  (6, 6, 'PRINTER 6', 0), (7, 7, 'PRINTER 7', 0), (8, 8, 'PRINTER 8', 0), (9, 9, 'PRINTER 9', 0), (10, 10, 'PRINTER 10', 0),
  (11, 11, 'PRINTER 11', 0), (12, 12, 'PRINTER 12', 0), (13, 13, 'PRINTER 13', 0), (14, 14, 'PRINTER 14', 0), (15, 15, 'PRINTER 15', 0),
  (16, 16, 'PRINTER 16', 0), (17, 17, 'PRINTER 17', 0), (18, 18, 'PRINTER 18', 0), (19, 19, 'PRINTER 19', 0);
UPDATE milalixhq.inventory SET Promo = 1 WHERE InventoryID = 1003;
INSERT IGNORE INTO milalixhq.weborderpromo (InventoryID, Barcode, MainPosition, SubPosition) VALUES (1003, 'B1003', 1, 1);
INSERT IGNORE INTO milalixhq.inventorypromix (MixMatchID, Name, TimeType, FromTime, ToTime, PriceType, Mixed, QuantityShiftType, Quantity1, DiscValue1, Description, Active, NoDiscQty) VALUES
  (1, 'KOPI 2 FOR 10 PERCENT', 1, '2026-11-01 00:00:00', '2026-11-01 00:00:00', 1, 0, 1, 2, 10, 'Two Kopi O, 10% off', -1, 0);
INSERT IGNORE INTO milalixhq.inventorypromotiondetail (MixMatchID, BarCode) VALUES (1, 'B1001');
INSERT IGNORE INTO milalixhq.promocode (Promoid, PromocodeName, PromoCode, PromoTypeid, PromoValue, StartDate, EndDate, Status, CreatedDate, CreatedBy) VALUES
  (1, 'December Five Off', 'DEC5', 0, 5.00, '2026-12-01', '2026-12-31', 'A', '2026-11-25 09:00:00', '1'),
  (2, 'Year End Ten Percent', 'YEAREND10', 1, 10.00, '2026-12-20', '2026-12-31', 'A', '2026-11-25 09:00:00', '1');
INSERT IGNORE INTO milalixhq.onetimepromocode (Promoid, PromoName, PromoCode, FlatPercentage, Status, createdDate, CreatedBy) VALUES
  (1, 'Welcome Voucher', 'WELCOME15', 15.00, 'O', '2026-11-25 09:00:00', '1'),
  (2, 'Apology Voucher', 'SORRY20', 20.00, 'O', '2026-11-25 09:00:00', '1');
INSERT INTO milalixhq.officehoursetting (Shift1, Shift1E, Shift2, Shift2E, Shift3, Shift3E, Shift4, Shift4E) VALUES
  ('06:00:00', '10:59:59', '11:00:00', '14:59:59', '15:00:00', '18:59:59', '19:00:00', '05:59:59');
INSERT IGNORE INTO milalixhq.customers (CustomerNumber, CustomerName) VALUES ('M0001', 'TAN AH KOW'), ('M0002', 'SITI AMINAH');

-- ---- milalixoutlet1: the same as HQ ----
INSERT IGNORE INTO milalixoutlet1.condimentgroup SELECT * FROM milalixhq.condimentgroup;
INSERT IGNORE INTO milalixoutlet1.condiment SELECT * FROM milalixhq.condiment;
INSERT INTO milalixoutlet1.condimentgroupdetails SELECT * FROM milalixhq.condimentgroupdetails;
INSERT IGNORE INTO milalixoutlet1.modifiercontrol SELECT * FROM milalixhq.modifiercontrol;
INSERT IGNORE INTO milalixoutlet1.printerlable SELECT * FROM milalixhq.printerlable;
UPDATE milalixoutlet1.inventory SET Promo = 1 WHERE InventoryID = 1003;
INSERT IGNORE INTO milalixoutlet1.weborderpromo SELECT * FROM milalixhq.weborderpromo;
INSERT IGNORE INTO milalixoutlet1.inventorypromix SELECT * FROM milalixhq.inventorypromix;
INSERT IGNORE INTO milalixoutlet1.inventorypromotiondetail SELECT * FROM milalixhq.inventorypromotiondetail;
INSERT IGNORE INTO milalixoutlet1.promocode SELECT * FROM milalixhq.promocode;
INSERT IGNORE INTO milalixoutlet1.onetimepromocode SELECT * FROM milalixhq.onetimepromocode;
INSERT INTO milalixoutlet1.officehoursetting SELECT * FROM milalixhq.officehoursetting;
INSERT IGNORE INTO milalixoutlet1.customers SELECT * FROM milalixhq.customers;

-- Member (special) discounts of the outlet on 20 November 2026: morning and evening shifts (TransID 601..603).
INSERT IGNORE INTO milalixoutlet1.trans (TransID, TransNo, BusinessDate, TransDate, TransTime, TransStatus, UserID, CashierName, CustomerNumber, SubTotal, MemberDiscAmount, Total, LastDate) VALUES
  (601, 'OL1000601', '2026-11-20', '2026-11-20 09:10:00', '2026-11-20 09:10:00', 2, 1, 'CASHIER1', 'M0001', 10.00, 1.00, 9.00, '2026-11-20 09:10:00'),
  (602, 'OL1000602', '2026-11-20', '2026-11-20 20:30:00', '2026-11-20 20:30:00', 2, 1, 'CASHIER1', 'M0001', 13.00, 1.30, 11.70, '2026-11-20 20:30:00'),
  (603, 'OL1000603', '2026-11-20', '2026-11-20 12:15:00', '2026-11-20 12:15:00', 2, 1, 'CASHIER1', 'M0002', 7.00, 0.70, 6.30, '2026-11-20 12:15:00');
INSERT INTO milalixoutlet1.transpayment (TransID, BusinessDate, PayDate, PaymentType, PaymentAmount) VALUES
  (601, '2026-11-20', '2026-11-20 09:10:00', 'Cash', 9.00),
  (602, '2026-11-20', '2026-11-20 20:30:00', 'Cash', 11.70),
  (603, '2026-11-20', '2026-11-20 12:15:00', 'NetsCC', 6.30);
