-- TellaLin baseline for Sqlite: the background user the initial setup and the services log on as.
-- It is the technical account: RIGHTS 7 (TellaLinAppUser) keeps it out of user lists, ACCOUNTTYPE 7 (TechnicalUser) out of licences.
INSERT INTO "TP_ANWENDER" ("Id", "LOGON", "CREATED_BY", "CREATED", "LASTUPDATE_BY", "LASTUPDATE", "RIGHTS", "ACCOUNTTYPE")
VALUES ('6f1c2b7e-0b1d-4c3a-9a52-3d7e8b0c1a01', 'tp_background', '6f1c2b7e-0b1d-4c3a-9a52-3d7e8b0c1a01', datetime('now'), '6f1c2b7e-0b1d-4c3a-9a52-3d7e8b0c1a01', datetime('now'), 7, 7);
