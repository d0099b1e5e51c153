-- Seed of the web ordering, kiosk and outlet settings pages (area settings): page rights of superadmin (Userid 1)
-- on both branches for each page, and in each branch database the rows the pages show and change.

-- Page rights: TakeAwaySetting 35, PriceCaptionSetting 37, Iorderlasetting 38, LayoutSetting and BulkImagePostToS3 39,
-- OperatingHours 48, PDPAContends 60, BannerSchedule 61, PriceSwitch 63, KioskLandingpage 69, KioskBanner 70,
-- WebStockSetting 71, WhatsappIntegration 34.
INSERT INTO portaldb.pagedetails (Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access)
SELECT p.Pid, b.BranchId, 1, 'Y', 'Y', 'Y', 'Y'
FROM (SELECT 34 AS Pid UNION ALL SELECT 35 UNION ALL SELECT 37 UNION ALL SELECT 38 UNION ALL SELECT 39 UNION ALL SELECT 48
      UNION ALL SELECT 60 UNION ALL SELECT 61 UNION ALL SELECT 63 UNION ALL SELECT 69 UNION ALL SELECT 70 UNION ALL SELECT 71) p
CROSS JOIN (SELECT 1 AS BranchId UNION ALL SELECT 2) b
WHERE NOT EXISTS (SELECT 1 FROM portaldb.pagedetails d WHERE d.Pid = p.Pid AND d.BranchId = b.BranchId AND d.Userid = 1);

-- ---- Web ordering settings (the same in both branches; a row another area seeded first keeps its value
-- and gets the caption and page it lacks) ----
INSERT INTO milalixoutlet1.weborderinginisetting (ID, IniName, IniValue, Page) VALUES
  (1, 'Product caption', '0', 'Product'),
  (2, 'Landing page image', '', 'Index'),
  (3, 'View cart promotion count', '0', 'ViewCart'),
  (4, 'Show product price', '1', 'Product'),
  (5, 'View cart promotion', '1', 'ViewCart'),
  (6, 'View cart upselling', '0', 'ViewCart'),
  (7, 'View cart promotion order', '0', 'ViewCart'),
  (8, 'Minimum order amount', '10', 'ViewCart'),
  (9, 'Service charge (%)', '10', 'Charge'),
  (10, 'Service charge', '1', 'Charge'),
  (11, 'GST', '1', 'Charge'),
  (12, 'GST (%)', '9', 'Charge'),
  (13, 'Company logo', '', 'Email'),
  (14, 'Sender e-mail', 'orders@milalix.test', 'Email'),
  (15, 'Sender e-mail password', 'mailpass', 'Email'),
  (16, 'Order number', '0', 'Charge'),
  (17, 'Welcome text', 'Welcome to MILALIX', 'Index'),
  (18, 'Delivery lead time (min)', '30', 'ViewCart'),
  (19, 'CRM member prefix', 'ML', 'CRM'),
  (20, 'CRM welcome points', '100', 'CRM'),
  (21, 'CRM points a dollar', '1', 'CRM'),
  (22, 'Delivery charge', '5.00', 'Charge'),
  (23, 'Show product image', '1', 'Product'),
  (24, 'CRM birthday points', '50', 'CRM'),
  (25, 'CRM referral points', '20', 'CRM'),
  (26, 'CRM points expiry (months)', '12', 'CRM'),
  (27, 'CRM minimum redeem points', '100', 'CRM'),
  (28, 'CRM redeem value', '1.00', 'CRM'),
  (29, 'CRM contact', '+65 6000 0000', 'CRM'),
  (30, 'SMS sender id', 'MILALIX', 'SMS'),
  (31, 'SMS user', 'milalixsms', 'SMS'),
  (32, 'SMS password', 'smspass', 'SMS'),
  (33, 'SMS url', 'http://127.0.0.1:8091/sms', 'SMS'),
  (34, 'FOMO user', 'milalixfomo', 'FOMO'),
  (35, 'FOMO key', 'fomokey', 'FOMO'),
  (36, 'FOMO secret', 'fomosecret', 'FOMO'),
  (37, 'Product list caption', '0', 'Product'),
  (38, 'View cart remarks', '1', 'ViewCart'),
  (39, 'View cart takeaway', '1', 'ViewCart'),
  (40, 'View cart promo code', '0', 'ViewCart'),
  (41, 'Product search', '0', 'Product'),
  (42, 'View cart delivery', '0', 'ViewCart'),
  (43, 'Product condiments', '1', 'Product'),
  (44, 'Product quantity', '0', 'Product'),
  (45, 'iCRM sign-up', '1', 'ICRM'),
  (46, 'iCRM cashback', '0', 'ICRM'),
  (47, 'iCRM points', '1', 'ICRM'),
  (48, 'Post orders to POS', '1', 'Post'),
  (49, 'iCRM default membership', '701', 'ICRM'),
  (50, 'iCRM points rounding', '0', 'ICRM'),
  (51, 'FOMO token', 'fomotoken', 'FOMO'),
  (52, 'Index banner', '1', 'Index'),
  (55, 'iCRM company name', 'MILALIX DEMO', 'ICRM'),
  (56, 'iCRM contact', '+65 6000 0000', 'ICRM'),
  (57, 'iCRM e-mail', 'crm@milalix.test', 'ICRM'),
  (58, 'CRM sign-up', '1', 'CRM'),
  (59, 'CRM points', '0', 'CRM'),
  (60, 'CRM terms', 'Terms apply', 'CRM'),
  (63, 'Shift operating hours', '0', 'Index'),
  (64, 'Shift ends next day', '0', 'Index'),
  (65, 'Product recommend', '0', 'Product'),
  (66, 'Advertisement image', '', 'Product'),
  (67, 'Product upselling', '0', 'Product'),
  (68, 'iCRM address', '2 Demo Road, Singapore', 'ICRM'),
  (69, 'Product takeaway', '1', 'Product'),
  (70, 'View cart table number', '0', 'ViewCart'),
  (71, 'iCRM company logo', '', 'ICRM'),
  (72, 'iCRM website', 'http://127.0.0.1:8080/', 'ICRM'),
  (73, 'iCRM facebook', 'milalix', 'ICRM'),
  (74, 'Product allergens', '0', 'Product'),
  (75, 'Product calories', '0', 'Product'),
  (76, 'Product caption 1', 'New', 'Product'),
  (77, 'Product caption 2', 'Hot', 'Product'),
  (78, 'Product caption 3', 'Spicy', 'Product'),
  (79, 'Product caption 4', 'Vegetarian', 'Product'),
  (80, 'Product page note', 'Prices include GST', 'Product'),
  (81, 'Product out of stock', '1', 'Product'),
  (82, 'Web portal', '0', 'Portal'),
  (83, 'Web stock', '1', 'Product'),
  (84, 'iCRM background image', '', 'ICRM')
ON DUPLICATE KEY UPDATE IniName = COALESCE(IniName, VALUES(IniName)), Page = COALESCE(Page, VALUES(Page));
INSERT INTO milalixhq.weborderinginisetting (ID, IniName, IniValue, Page)
SELECT ID, IniName, IniValue, Page FROM milalixoutlet1.weborderinginisetting o
ON DUPLICATE KEY UPDATE IniName = COALESCE(milalixhq.weborderinginisetting.IniName, o.IniName), Page = COALESCE(milalixhq.weborderinginisetting.Page, o.Page);

-- ---- Operating hours: one row a day, and the two-shift schedule ----
INSERT IGNORE INTO milalixoutlet1.operatinghours (id, Days, StartTm, EndTm, Active, Special_EndTm, IsSpecialHours) VALUES
  (1, 'Monday', '2026-12-01 08:00:00', '2026-12-01 21:00:00', 1, '2026-12-01 23:00:00', 0),
  (2, 'Tuesday', '2026-12-01 08:00:00', '2026-12-01 21:00:00', 1, '2026-12-01 23:00:00', 0),
  (3, 'Wednesday', '2026-12-01 08:00:00', '2026-12-01 21:00:00', 1, '2026-12-01 23:00:00', 0),
  (4, 'Thursday', '2026-12-01 08:00:00', '2026-12-01 21:00:00', 1, '2026-12-01 23:00:00', 0),
  (5, 'Friday', '2026-12-01 08:00:00', '2026-12-01 22:00:00', 1, '2026-12-01 23:30:00', 1),
  (6, 'Saturday', '2026-12-01 09:00:00', '2026-12-01 22:00:00', 1, '2026-12-01 23:30:00', 0),
  (7, 'Sunday', '2026-12-01 09:00:00', '2026-12-01 18:00:00', 0, '2026-12-01 20:00:00', 0);
INSERT IGNORE INTO milalixoutlet1.shiftschedule (id, Days, Shift1, TriggerTime_S1, TriggerTime_E1, Shift2, TriggerTime_S2, TriggerTime_E2) VALUES
  (1, 'Monday', 1, '2026-12-01 06:00:00', '2026-12-01 12:00:00', 1, '2026-12-01 14:00:00', '2026-12-01 21:30:00'),
  (2, 'Tuesday', 1, '2026-12-01 06:00:00', '2026-12-01 12:00:00', 1, '2026-12-01 14:00:00', '2026-12-01 21:30:00'),
  (3, 'Wednesday', 1, '2026-12-01 06:00:00', '2026-12-01 12:00:00', 1, '2026-12-01 14:00:00', '2026-12-01 21:30:00'),
  (4, 'Thursday', 1, '2026-12-01 06:00:00', '2026-12-01 12:00:00', 1, '2026-12-01 14:00:00', '2026-12-01 21:30:00'),
  (5, 'Friday', 1, '2026-12-01 06:00:00', '2026-12-01 12:00:00', 1, '2026-12-01 14:00:00', '2026-12-01 22:30:00'),
  (6, 'Saturday', 1, '2026-12-01 07:00:00', '2026-12-01 13:00:00', 0, '2026-12-01 15:00:00', '2026-12-01 22:30:00'),
  (7, 'Sunday', 1, '2026-12-01 07:00:00', '2026-12-01 13:00:00', 0, '2026-12-01 15:00:00', '2026-12-01 20:00:00');
INSERT IGNORE INTO milalixhq.operatinghours (id, Days, StartTm, EndTm, Active, Special_EndTm, IsSpecialHours)
SELECT id, Days, StartTm, EndTm, Active, Special_EndTm, IsSpecialHours FROM milalixoutlet1.operatinghours;
INSERT IGNORE INTO milalixhq.shiftschedule (id, Days, Shift1, TriggerTime_S1, TriggerTime_E1, Shift2, TriggerTime_S2, TriggerTime_E2)
SELECT id, Days, Shift1, TriggerTime_S1, TriggerTime_E1, Shift2, TriggerTime_S2, TriggerTime_E2 FROM milalixoutlet1.shiftschedule;

-- ---- Web price captions ----
INSERT IGNORE INTO milalixoutlet1.webpricecaption (ID, PriceCaptionName) VALUES (701, 'Drinks'), (702, 'Meals');
INSERT IGNORE INTO milalixoutlet1.webpricecaptiondetail (ID, PriceCaptionID, PriceID, PriceCaption) VALUES
  (701, 701, 1, 'Hot'), (702, 701, 2, 'Cold'), (703, 701, 3, 'Large'), (704, 701, 4, ''),
  (705, 702, 1, 'Regular'), (706, 702, 2, 'Upsize'), (707, 702, 3, ''), (708, 702, 4, '');
INSERT IGNORE INTO milalixhq.webpricecaption (ID, PriceCaptionName) SELECT ID, PriceCaptionName FROM milalixoutlet1.webpricecaption WHERE ID BETWEEN 700 AND 799;
INSERT IGNORE INTO milalixhq.webpricecaptiondetail (ID, PriceCaptionID, PriceID, PriceCaption)
SELECT ID, PriceCaptionID, PriceID, PriceCaption FROM milalixoutlet1.webpricecaptiondetail WHERE ID BETWEEN 700 AND 799;

-- ---- Kiosk banners, landing images (blank.png: the blank image the file-service stand-in holds from its start), PDPA text ----
INSERT IGNORE INTO milalixoutlet1.kioskbannerimage (ID, BannerName, ImagePath, SeqNo, Active, StartTime, EndTime, CreatedDate) VALUES
  (1, 'Breakfast set', 'blank.png', 1, 1, '07:00', '11:00', '2026-12-01 09:00:00'),
  (2, 'Teh Tarik promo', 'blank.png', 2, 1, '11:00', '22:00', '2026-12-01 09:00:00');
INSERT IGNORE INTO milalixoutlet1.kiosklandingimage (ID, ImageName, ImagePath, SeqNo, Active, CreatedDate) VALUES
  (1, 'Welcome', 'blank.png', 1, 1, '2026-12-01 09:00:00'),
  (2, 'Order here', 'blank.png', 2, 1, '2026-12-01 09:00:00');
INSERT IGNORE INTO milalixoutlet1.pdpacontent (ID, PDPAContent, ModifiedDate) VALUES
  (1, 'We keep your name and mobile number only to process your orders and membership.', '2026-12-01 09:00:00');
INSERT IGNORE INTO milalixhq.pdpacontent (ID, PDPAContent, ModifiedDate) SELECT ID, PDPAContent, ModifiedDate FROM milalixoutlet1.pdpacontent;

-- ---- Web stock presets: 50 of every item of the outlet, reset at 06:00 ----
INSERT IGNORE INTO milalixoutlet1.webstockpreset (Inventoryid, Barcode, PreSetValue, PresetTime, TriggerDate)
SELECT InventoryID, BarCode, 50, '2026-12-01 06:00:00', '2026-12-01 06:00:00' FROM milalixoutlet1.inventory ORDER BY InventoryID;
UPDATE milalixoutlet1.inventory SET webstockcount = 50;

-- ---- Price switch: happy hour drinks and lunch meals of the outlet ----
INSERT IGNORE INTO milalixoutlet1.switchpricegroup (PSGID, PSGroupName) VALUES (701, 'Happy hour'), (702, 'Lunch');
INSERT IGNORE INTO milalixoutlet1.switchprice (ID, Inventoryid, PSGID, Barcode, SwitchPrice, Start_Tm, End_Tm, IsEnable, DefaultPrice) VALUES
  (701, 1001, 701, 'B1001', 'Price2', '2026-12-01 15:00:00', '2026-12-01 17:00:00', 1, 'Price'),
  (702, 1002, 701, 'B1002', 'Price3', '2026-12-01 15:00:00', '2026-12-01 17:00:00', 1, 'Price'),
  (703, 2001, 702, 'B2001', 'Price2', '2026-12-01 11:30:00', '2026-12-01 14:00:00', 0, 'Price');

-- ---- iOrderla base schedule (the same rows the inventory area seeds; whichever loads first stays) ----
INSERT IGNORE INTO milalixoutlet1.baseschedule (ID, Days, T1_StTm, T1_EndTm) VALUES
  (1, 'Monday', '08:00', '22:00'), (2, 'Tuesday', '08:00', '22:00'), (3, 'Wednesday', '08:00', '22:00'),
  (4, 'Thursday', '08:00', '22:00'), (5, 'Friday', '08:00', '22:00'), (6, 'Saturday', '08:00', '22:00'), (7, 'Sunday', '08:00', '22:00');
INSERT IGNORE INTO milalixhq.baseschedule (ID, Days, T1_StTm, T1_EndTm)
SELECT ID, Days, T1_StTm, T1_EndTm FROM milalixoutlet1.baseschedule;

-- ---- Layout setting: takeaway charges, iCRM memberships ----
INSERT IGNORE INTO milalixoutlet1.webtakeawaycharge (ID, TakeAwayCaption, Value, TaxFlag, IsEnable) VALUES (1, 'Takeaway charge', 0.300, 0, 1);
INSERT IGNORE INTO milalixhq.webtakeawaycharge (ID, TakeAwayCaption, Value, TaxFlag, IsEnable) VALUES (1, 'Takeaway charge', 0.300, 0, 1);
INSERT IGNORE INTO milalixoutlet1.webtakeawaychargeonly (ID, TakeAwayCaption, Value, TaxFlag, IsEnable) VALUES
  (701, 'Box', 0.300, 0, 0), (702, 'Cup', 0.200, 0, 0);
INSERT IGNORE INTO milalixhq.imembership (MembershipID, MID, MembershipName, CashBackRate, RegistrationDate) VALUES
  (701, 'M701', 'Silver', 1.00, '2026-01-01 00:00:00'), (702, 'M702', 'Gold', 2.00, '2026-01-01 00:00:00');
