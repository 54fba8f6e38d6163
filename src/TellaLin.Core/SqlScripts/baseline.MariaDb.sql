-- TellaLin baseline for MariaDb: the background user the initial setup and the services log on as.
-- It is the technical account: RIGHTS 7 (TellaLinAppUser) keeps it out of the user search (UserSearch), not out of the logon list, ACCOUNTTYPE 7 (TechnicalUser) out of licences.
INSERT INTO `TP_ANWENDER` (`Id`, `LOGON`, `CREATED_BY`, `CREATED`, `LASTUPDATE_BY`, `LASTUPDATE`, `RIGHTS`, `ACCOUNTTYPE`)
VALUES ('a7be4e74-71b2-4c09-9bed-6a84e4631ede', 'tp_background', 'a7be4e74-71b2-4c09-9bed-6a84e4631ede', NOW(3), 'a7be4e74-71b2-4c09-9bed-6a84e4631ede', NOW(3), 7, 7);
-- The support account (AdminService's IT_SUPPORT_ID): no login allowed until support access is opened.
INSERT INTO `TP_ANWENDER` (`Id`, `LOGON`, `RIGHTS`, `CREATED_BY`, `CREATED`, `LASTUPDATE_BY`, `LASTUPDATE`)
VALUES ('277b45d9-5df0-4c21-a57c-a29fa5fc7bb2', 'tp_support', -7, 'a7be4e74-71b2-4c09-9bed-6a84e4631ede', NOW(3), 'a7be4e74-71b2-4c09-9bed-6a84e4631ede', NOW(3));
-- The default project (Project.DEFAULT_PROJECT, "NN"): ProjectService.GetDefaultProjectId finds it by that name, the time entry import loads it.
INSERT INTO `TP_PROJECTS` (`Id`, `PROJECT`, `CREATED_BY`, `CREATED`, `LASTUPDATE_BY`, `LASTUPDATE`)
VALUES ('6f3d2c1e-8b4a-4e0f-9c7d-2a5b1e8f4c30', 'NN', 'a7be4e74-71b2-4c09-9bed-6a84e4631ede', NOW(3), 'a7be4e74-71b2-4c09-9bed-6a84e4631ede', NOW(3));
