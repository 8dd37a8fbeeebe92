-- Seed of a fresh database: the administrator (admin@qms.local / Admin@123; also the system user as
-- whom the retention jobs run) and the claims that
-- the ClaimCheck attributes of the controllers name, all granted to the administrator.
INSERT INTO `AspNetUsers` (`Id`, `FirstName`, `LastName`, `IsSuperAdmin`, `IsActive`, `IsDeleted`, `IsSignup`, `IsSystemUser`, `UserName`, `NormalizedUserName`, `Email`, `NormalizedEmail`, `EmailConfirmed`, `PasswordHash`, `SecurityStamp`, `ConcurrencyStamp`, `PhoneNumberConfirmed`, `TwoFactorEnabled`, `LockoutEnabled`, `AccessFailedCount`)
VALUES ('487ae7c1-387c-47a5-a817-5ccea61d0906', 'Admin', 'Admin', 1, 1, 0, 0, 1, 'admin@qms.local', 'ADMIN@QMS.LOCAL', 'admin@qms.local', 'ADMIN@QMS.LOCAL', 1, 'AQAAAAIAAYagAAAAEIOW6p1yi7XT+w0uwVPHR74XFSOpEEG82syiI2QpnvaySIdIc1XxRC63etMkgfP7fg==', '49a6b2c8-66b0-4ba8-b8cf-99c18e2e63a8', '1c771e31-b698-4e5c-b661-daa063d91f8c', 0, 0, 0, 0);

INSERT INTO `AspNetUserClaims` (`UserId`, `ClaimType`, `ClaimValue`) VALUES
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_CAPA_ACTION', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_CAPA_ATTACHMENT', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_CAPA_REQUEST', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_CAPA_REVIEW', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_CAPA_ROOT_CAUSE', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_CAPA_ROOT_CAUSE_METHODOLOGY', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_CLIENTS', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_COMPLAINT_ATTACHMENT', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_COMPLAINT_COMMENT', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_COMPLAINT_INVESTIGATION', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_COMPLAINT_ROOT_CAUSE', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_COMPLAINT_TYPES', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'ADD_NON_CONFORMANCE', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_CAPA_ACTION', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_CAPA_ATTACHMENT', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_CAPA_REQUEST', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_CAPA_ROOT_CAUSE_METHODOLOGY', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_CLIENTS', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_COMPLAINT_ATTACHMENT', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_COMPLAINT_COMMENT', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_COMPLAINT_INVESTIGATION', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_COMPLAINT_TYPES', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'DELETE_NON_CONFORMANCE', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'EDIT_CAPA_REQUEST', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'EDIT_CAPA_ROOT_CAUSE_METHODOLOGY', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'EDIT_CLIENTS', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'EDIT_COMPLAINT_TYPES', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'EDIT_NON_CONFORMANCE', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'MANAGE_CAPA_ACTION', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'MANAGE_CAPA_REQUEST_LOGS', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'MANAGE_CAPA_REVIEW', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'MANAGE_CAPA_ROOT_CAUSE', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'MANAGE_COMPLAINT_LOGS', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'MANAGE_NON_CONFORMANCE_LOGS', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_CAPA_ACTIONS', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_CAPA_ATTACHMENT', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_CAPA_REQUEST', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_CAPA_REVIEW', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_CAPA_ROOT_CAUSE', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_CAPA_ROOT_CAUSE_METHODOLOGY', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_COMPLAINT_ATTACHMENT', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_COMPLAINT_COMMENT', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_COMPLAINT_INVESTIGATION', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_COMPLAINT_ROOT_CAUSE', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_COMPLAINT_TYPES', ''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', 'VIEW_NON_CONFORMANCE', '');

-- The local storage setting: files go to the folder that PathHelper:DocumentPath names.
INSERT INTO `StorageSettings` (`Id`, `StorageType`, `JsonValue`, `EnableEncryption`)
VALUES ('0b3f4a2e-6f1d-4c7a-9e58-2d1c3b4a5f60', 0, NULL, 0);

-- The role of the employees, which RegisterEmployeeUserCommand gives a user who signs up.
INSERT INTO `AspNetRoles` (`Id`, `Name`, `NormalizedName`, `ConcurrencyStamp`)
VALUES ('5d0c8a3e-2b7f-4e19-9a64-7c3e1f2d8b90', 'Employee', 'EMPLOYEE', '8f1e2d3c-4b5a-4978-8e6d-5c4b3a291807');

-- The risk matrix: the level of a score (likelihood times severity or impact, 1 to 25) that risks and reviews take.
INSERT INTO `RiskMatrixLevels` (`Id`, `ScoreMin`, `ScoreMax`, `RiskLevel`)
VALUES ('5d1e8a40-1c2b-4f3a-9a01-6b7c8d9e0a11', 1, 4, 'Low'),
('5d1e8a40-1c2b-4f3a-9a01-6b7c8d9e0a12', 5, 9, 'Medium'),
('5d1e8a40-1c2b-4f3a-9a01-6b7c8d9e0a13', 10, 16, 'High'),
('5d1e8a40-1c2b-4f3a-9a01-6b7c8d9e0a14', 17, 25, 'Critical');
