-- Catalogue area, portaldb: a second company whose HQ database is 'audhq', the alias for which CategoryMaster shows
-- its NAV (Business Central) brand and item import. Its branch is loaded here so that scripts/load-db.sh creates the
-- 'audhq' database; its user, plan and rights are in seed.catalogue.sql. Own ids: cm_id 2, cd_id / cd_branchid 3.
INSERT IGNORE INTO portaldb.companymaster (cm_id, cm_no, cm_name, cm_alias, cm_email, cm_contacnumber, IsHQ, DefaultBranch, Is2FA)
VALUES (2, 'CM0002', 'AUD NAV DEMO PTE LTD', 'aud', 'admin@aud.test', '+65 6000 0002', 0, 3, 0);

INSERT IGNORE INTO portaldb.companydetails (cd_id, cm_id, cd_branchid, cd_branchname, cd_branchalias, cd_branchaddr, cd_hq, cd_regdate, cd_expdate, cd_activate, status, IsWebOrderApp, IsLightReport, IISAppName, IsCRM)
VALUES (3, 2, 3, 'AUD HQ', 'audhq', '3 Demo Road, Singapore', 0, '2026-01-01', '2027-12-31', 1, 'A', 'N', 'N', 'audhq', 0);
