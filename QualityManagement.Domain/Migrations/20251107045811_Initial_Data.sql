-- Seed of a fresh database: the administrator (admin@qms.local / Admin@123; also the system user as
-- whom the retention jobs run) and the claims that
-- the ClaimCheck attributes of the controllers name, all granted to the administrator.
INSERT INTO [AspNetUsers] ([Id], [FirstName], [LastName], [IsSuperAdmin], [IsActive], [IsDeleted], [IsSignup], [IsSystemUser], [UserName], [NormalizedUserName], [Email], [NormalizedEmail], [EmailConfirmed], [PasswordHash], [SecurityStamp], [ConcurrencyStamp], [PhoneNumberConfirmed], [TwoFactorEnabled], [LockoutEnabled], [AccessFailedCount])
VALUES ('487ae7c1-387c-47a5-a817-5ccea61d0906', N'Admin', N'Admin', 1, 1, 0, 0, 1, N'admin@qms.local', N'ADMIN@QMS.LOCAL', N'admin@qms.local', N'ADMIN@QMS.LOCAL', 1, N'AQAAAAIAAYagAAAAEIOW6p1yi7XT+w0uwVPHR74XFSOpEEG82syiI2QpnvaySIdIc1XxRC63etMkgfP7fg==', N'49a6b2c8-66b0-4ba8-b8cf-99c18e2e63a8', N'1c771e31-b698-4e5c-b661-daa063d91f8c', 0, 0, 0, 0);

INSERT INTO [AspNetUserClaims] ([UserId], [ClaimType], [ClaimValue]) VALUES
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_CAPA_ACTION', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_CAPA_ATTACHMENT', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_CAPA_REQUEST', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_CAPA_REVIEW', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_CAPA_ROOT_CAUSE', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_CAPA_ROOT_CAUSE_METHODOLOGY', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_CLIENTS', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_COMPLAINT_ATTACHMENT', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_COMPLAINT_COMMENT', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_COMPLAINT_INVESTIGATION', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_COMPLAINT_ROOT_CAUSE', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_COMPLAINT_TYPES', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'ADD_NON_CONFORMANCE', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_CAPA_ACTION', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_CAPA_ATTACHMENT', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_CAPA_REQUEST', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_CAPA_ROOT_CAUSE_METHODOLOGY', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_CLIENTS', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_COMPLAINT_ATTACHMENT', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_COMPLAINT_COMMENT', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_COMPLAINT_INVESTIGATION', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_COMPLAINT_TYPES', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'DELETE_NON_CONFORMANCE', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'EDIT_CAPA_REQUEST', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'EDIT_CAPA_ROOT_CAUSE_METHODOLOGY', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'EDIT_CLIENTS', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'EDIT_COMPLAINT_TYPES', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'EDIT_NON_CONFORMANCE', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'MANAGE_CAPA_ACTION', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'MANAGE_CAPA_REQUEST_LOGS', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'MANAGE_CAPA_REVIEW', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'MANAGE_CAPA_ROOT_CAUSE', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'MANAGE_COMPLAINT_LOGS', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'MANAGE_NON_CONFORMANCE_LOGS', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_CAPA_ACTIONS', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_CAPA_ATTACHMENT', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_CAPA_REQUEST', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_CAPA_REVIEW', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_CAPA_ROOT_CAUSE', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_CAPA_ROOT_CAUSE_METHODOLOGY', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_COMPLAINT_ATTACHMENT', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_COMPLAINT_COMMENT', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_COMPLAINT_INVESTIGATION', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_COMPLAINT_ROOT_CAUSE', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_COMPLAINT_TYPES', N''),
('487ae7c1-387c-47a5-a817-5ccea61d0906', N'VIEW_NON_CONFORMANCE', N'');

-- The local storage setting: files go to the folder that PathHelper:DocumentPath names.
INSERT INTO [StorageSettings] ([Id], [StorageType], [JsonValue], [EnableEncryption])
VALUES ('0b3f4a2e-6f1d-4c7a-9e58-2d1c3b4a5f60', 0, NULL, 0);

-- The role of the employees, which RegisterEmployeeUserCommand gives a user who signs up.
INSERT INTO [AspNetRoles] ([Id], [Name], [NormalizedName], [ConcurrencyStamp])
VALUES ('5d0c8a3e-2b7f-4e19-9a64-7c3e1f2d8b90', N'Employee', N'EMPLOYEE', N'8f1e2d3c-4b5a-4978-8e6d-5c4b3a291807');

-- The risk matrix: the level of a score (likelihood times severity or impact, 1 to 25) that risks and reviews take.
INSERT INTO [RiskMatrixLevels] ([Id], [ScoreMin], [ScoreMax], [RiskLevel])
VALUES ('5d1e8a40-1c2b-4f3a-9a01-6b7c8d9e0a11', 1, 4, N'Low'),
('5d1e8a40-1c2b-4f3a-9a01-6b7c8d9e0a12', 5, 9, N'Medium'),
('5d1e8a40-1c2b-4f3a-9a01-6b7c8d9e0a13', 10, 16, N'High'),
('5d1e8a40-1c2b-4f3a-9a01-6b7c8d9e0a14', 17, 25, N'Critical');
