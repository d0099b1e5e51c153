-- Users area (UserCreation, UserRights): log of the users created on UserCreation (Logid = the new usermaster.Userid).
-- Dropped and created again with usermaster (portaldb.sql), whose ids it refers to.
USE portaldb;

DROP TABLE IF EXISTS usercreatedlog;
CREATE TABLE usercreatedlog (
  Logid INT NOT NULL,
  Cm_id INT NOT NULL,
  Details VARCHAR(500) NULL,
  CreatedDt DATETIME NULL,
  CreatedBy VARCHAR(100) NULL,
  KEY ix_usercreatedlog_logid (Logid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
