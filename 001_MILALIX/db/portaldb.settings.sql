-- Area settings: the database account `webadmin`@`%` that WebStockSetting names as the DEFINER of the web stock
-- procedures and event it creates in a branch database. Locked: nobody signs in with it; the routines run with
-- its rights (read and update the branch tables, run the procedures).
CREATE USER IF NOT EXISTS 'webadmin'@'%' ACCOUNT LOCK;
GRANT SELECT, UPDATE, EXECUTE, EVENT ON *.* TO 'webadmin'@'%';
