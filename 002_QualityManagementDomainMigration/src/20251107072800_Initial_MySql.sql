ALTER DATABASE CHARACTER SET utf8mb4;


CREATE TABLE `AIPromptTemplates` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_AIPromptTemplates` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `AllowFileExtensions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_AllowFileExtensions` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `ArchiveRetentions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `RetentionPeriodInDays` int NULL,
    `IsEnabled` tinyint(1) NOT NULL,
    CONSTRAINT `PK_ArchiveRetentions` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `AspNetRoles` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` varchar(256) CHARACTER SET utf8mb4 NULL,
    `NormalizedName` varchar(256) CHARACTER SET utf8mb4 NULL,
    `ConcurrencyStamp` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_AspNetRoles` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `AspNetUsers` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `FirstName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `LastName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `IsSuperAdmin` tinyint(1) NOT NULL,
    `IsActive` tinyint(1) NOT NULL,
    `IsDeleted` tinyint(1) NOT NULL,
    `IsSystemUser` tinyint(1) NOT NULL,
    `UserName` varchar(256) CHARACTER SET utf8mb4 NULL,
    `NormalizedUserName` varchar(256) CHARACTER SET utf8mb4 NULL,
    `Email` varchar(256) CHARACTER SET utf8mb4 NULL,
    `NormalizedEmail` varchar(256) CHARACTER SET utf8mb4 NULL,
    `EmailConfirmed` tinyint(1) NOT NULL,
    `PasswordHash` longtext CHARACTER SET utf8mb4 NULL,
    `SecurityStamp` longtext CHARACTER SET utf8mb4 NULL,
    `ConcurrencyStamp` longtext CHARACTER SET utf8mb4 NULL,
    `PhoneNumber` longtext CHARACTER SET utf8mb4 NULL,
    `PhoneNumberConfirmed` tinyint(1) NOT NULL,
    `TwoFactorEnabled` tinyint(1) NOT NULL,
    `LockoutEnd` datetime(6) NULL,
    `LockoutEnabled` tinyint(1) NOT NULL,
    `AccessFailedCount` int NOT NULL,
    CONSTRAINT `PK_AspNetUsers` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `Categories` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `ParentId` char(36) COLLATE ascii_general_ci NULL,
    `IsArchive` tinyint(1) NOT NULL,
    `ArchiveById` char(36) COLLATE ascii_general_ci NULL,
    `ArchiveParentId` char(36) COLLATE ascii_general_ci NULL,
    `IsDeleted` tinyint(1) NOT NULL,
    `DeletedBy` char(36) COLLATE ascii_general_ci NULL,
    `DeletedDate` datetime(6) NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    `ModifiedDate` datetime(6) NULL,
    CONSTRAINT `PK_Categories` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `CategoryRolePermissions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CategoryId` char(36) COLLATE ascii_general_ci NOT NULL,
    `RoleId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ParentId` char(36) COLLATE ascii_general_ci NULL,
    `StartDate` datetime(6) NULL,
    `EndDate` datetime(6) NULL,
    `IsTimeBound` tinyint(1) NOT NULL,
    `IsAllowDownload` tinyint(1) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_CategoryRolePermissions` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `CategoryUserPermissions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CategoryId` char(36) COLLATE ascii_general_ci NOT NULL,
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ParentId` char(36) COLLATE ascii_general_ci NULL,
    `StartDate` datetime(6) NULL,
    `EndDate` datetime(6) NULL,
    `IsTimeBound` tinyint(1) NOT NULL,
    `IsAllowDownload` tinyint(1) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_CategoryUserPermissions` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `Clients` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CompanyName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `ContactPerson` longtext CHARACTER SET utf8mb4 NULL,
    `Email` longtext CHARACTER SET utf8mb4 NULL,
    `PhoneNo` longtext CHARACTER SET utf8mb4 NULL,
    `Address` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Clients` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `CompanyProfiles` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_CompanyProfiles` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `Departments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Departments` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentChunks` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentVersionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ChunkIndex` int NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    CONSTRAINT `PK_DocumentChunks` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentIndexes` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentVersionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Content` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_DocumentIndexes` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentMetaTags` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Type` int NOT NULL,
    `IsEditable` tinyint(1) NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentMetaTags` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentSignatures` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `SignatureUrl` longtext CHARACTER SET utf8mb4 NOT NULL,
    `SignatureUserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `SignatureDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentSignatures` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentTokens` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Token` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentTokens` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentVersions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    `IsCurrentVersion` tinyint(1) NOT NULL,
    `VersionNumber` int NOT NULL,
    `IsChunk` tinyint(1) NOT NULL,
    `IsAllChunkUploaded` tinyint(1) NOT NULL,
    `SignById` char(36) COLLATE ascii_general_ci NULL,
    `SignDate` datetime(6) NULL,
    `Comment` longtext CHARACTER SET utf8mb4 NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    `ModifiedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `ModifiedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentVersions` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `EmailSMTPSettings` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `UseHttpsProtocol` tinyint(1) NOT NULL,
    `Host` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Port` int NOT NULL,
    `UseDefaultCredentials` tinyint(1) NOT NULL,
    `FilterIpAddress` tinyint(1) NOT NULL,
    `EmailServerUserName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `EmailServerPassword` longtext CHARACTER SET utf8mb4 NOT NULL,
    `FromEmail` longtext CHARACTER SET utf8mb4 NULL,
    `FromName` longtext CHARACTER SET utf8mb4 NULL,
    `IsDefault` tinyint(1) NOT NULL,
    `IsDeleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_EmailSMTPSettings` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `MatTableSettings` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ScreenName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Settings` longtext CHARACTER SET utf8mb4 NOT NULL,
    CONSTRAINT `PK_MatTableSettings` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `Modules` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Order` int NOT NULL,
    CONSTRAINT `PK_Modules` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `NLog` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Logged` datetime(6) NOT NULL,
    `Level` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Message` longtext CHARACTER SET utf8mb4 NULL,
    `Source` longtext CHARACTER SET utf8mb4 NULL,
    `Exception` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_NLog` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `NonConformanceRespAttachmentChunks` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `NonConformanceRespAttachmentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ChunkIndex` int NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Size` bigint NOT NULL,
    CONSTRAINT `PK_NonConformanceRespAttachmentChunks` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `NonConformanceRespAttachments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `FileName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    `TotalChunk` int NOT NULL,
    `IsAllChunkUploaded` tinyint(1) NOT NULL,
    CONSTRAINT `PK_NonConformanceRespAttachments` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `PageHelpers` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Code` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_PageHelpers` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `Reminders` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Subject` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Message` longtext CHARACTER SET utf8mb4 NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NULL,
    `Frequency` int NULL,
    `StartDate` datetime(6) NOT NULL,
    `EndDate` datetime(6) NULL,
    `DayOfWeek` int NULL,
    `IsRepeated` tinyint(1) NOT NULL,
    `IsEmailNotification` tinyint(1) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `IsDeleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Reminders` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `RiskAttachmentChunks` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `RiskAttachmentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ChunkIndex` int NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    CONSTRAINT `PK_RiskAttachmentChunks` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `RiskAttachments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    CONSTRAINT `PK_RiskAttachments` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `SendEmails` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Subject` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Message` longtext CHARACTER SET utf8mb4 NOT NULL,
    `FromEmail` longtext CHARACTER SET utf8mb4 NULL,
    `FromName` longtext CHARACTER SET utf8mb4 NULL,
    `Email` longtext CHARACTER SET utf8mb4 NOT NULL,
    `ToName` longtext CHARACTER SET utf8mb4 NULL,
    `IsSend` tinyint(1) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_SendEmails` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `StorageSettings` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `StorageType` int NOT NULL,
    `JsonValue` longtext CHARACTER SET utf8mb4 NULL,
    `EnableEncryption` tinyint(1) NOT NULL,
    CONSTRAINT `PK_StorageSettings` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `UserNotifications` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReferenceId` char(36) COLLATE ascii_general_ci NULL,
    `NotificationsType` int NOT NULL,
    `Message` longtext CHARACTER SET utf8mb4 NOT NULL,
    `IsRead` tinyint(1) NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_UserNotifications` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `AspNetRoleClaims` (
    `Id` int NOT NULL AUTO_INCREMENT,
    `RoleId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ClaimType` longtext CHARACTER SET utf8mb4 NULL,
    `ClaimValue` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_AspNetRoleClaims` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_AspNetRoleClaims_AspNetRoles_RoleId` FOREIGN KEY (`RoleId`) REFERENCES `AspNetRoles` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AspNetUserClaims` (
    `Id` int NOT NULL AUTO_INCREMENT,
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ClaimType` longtext CHARACTER SET utf8mb4 NULL,
    `ClaimValue` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_AspNetUserClaims` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_AspNetUserClaims_AspNetUsers_UserId` FOREIGN KEY (`UserId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AspNetUserLogins` (
    `LoginProvider` varchar(255) CHARACTER SET utf8mb4 NOT NULL,
    `ProviderKey` varchar(255) CHARACTER SET utf8mb4 NOT NULL,
    `ProviderDisplayName` longtext CHARACTER SET utf8mb4 NULL,
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_AspNetUserLogins` PRIMARY KEY (`LoginProvider`, `ProviderKey`),
    CONSTRAINT `FK_AspNetUserLogins_AspNetUsers_UserId` FOREIGN KEY (`UserId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AspNetUserRoles` (
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `RoleId` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_AspNetUserRoles` PRIMARY KEY (`UserId`, `RoleId`),
    CONSTRAINT `FK_AspNetUserRoles_AspNetRoles_RoleId` FOREIGN KEY (`RoleId`) REFERENCES `AspNetRoles` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_AspNetUserRoles_AspNetUsers_UserId` FOREIGN KEY (`UserId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AspNetUserTokens` (
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `LoginProvider` varchar(255) CHARACTER SET utf8mb4 NOT NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NOT NULL,
    `Value` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_AspNetUserTokens` PRIMARY KEY (`UserId`, `LoginProvider`, `Name`),
    CONSTRAINT `FK_AspNetUserTokens_AspNetUsers_UserId` FOREIGN KEY (`UserId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentComments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Comment` longtext CHARACTER SET utf8mb4 NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentComments` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_DocumentComments_AspNetUsers_CreatedBy` FOREIGN KEY (`CreatedBy`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `Documents` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `DocumentNumber` longtext CHARACTER SET utf8mb4 NOT NULL,
    `CategoryId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `StorageType` int NOT NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    `IsChunk` tinyint(1) NOT NULL,
    `IsAllChunkUploaded` tinyint(1) NOT NULL,
    `IsAddedPageIndxing` tinyint(1) NOT NULL,
    `IsShared` tinyint(1) NOT NULL,
    `IsArchive` tinyint(1) NOT NULL,
    `SignById` char(36) COLLATE ascii_general_ci NULL,
    `SignDate` datetime(6) NULL,
    `Comment` longtext CHARACTER SET utf8mb4 NULL,
    `RetentionDate` date NULL,
    `RetentionPeriodInDays` int NULL,
    `OnExpiryAction` int NULL,
    `IsDeleted` tinyint(1) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    `ModifiedDate` datetime(6) NULL,
    CONSTRAINT `PK_Documents` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_Documents_Categories_CategoryId` FOREIGN KEY (`CategoryId`) REFERENCES `Categories` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `Pages` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Order` int NOT NULL,
    `ModuleId` char(36) COLLATE ascii_general_ci NULL,
    CONSTRAINT `PK_Pages` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_Pages_Modules_ModuleId` FOREIGN KEY (`ModuleId`) REFERENCES `Modules` (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `DailyReminders` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReminderId` char(36) COLLATE ascii_general_ci NOT NULL,
    `DayOfWeek` int NOT NULL,
    CONSTRAINT `PK_DailyReminders` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_DailyReminders_Reminders_ReminderId` FOREIGN KEY (`ReminderId`) REFERENCES `Reminders` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `HalfYearlyReminders` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReminderId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Month` int NOT NULL,
    `Day` int NOT NULL,
    CONSTRAINT `PK_HalfYearlyReminders` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_HalfYearlyReminders_Reminders_ReminderId` FOREIGN KEY (`ReminderId`) REFERENCES `Reminders` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `QuarterlyReminders` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReminderId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Month` int NOT NULL,
    `Day` int NOT NULL,
    CONSTRAINT `PK_QuarterlyReminders` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_QuarterlyReminders_Reminders_ReminderId` FOREIGN KEY (`ReminderId`) REFERENCES `Reminders` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `ReminderSchedulers` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReminderId` char(36) COLLATE ascii_general_ci NOT NULL,
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Subject` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Message` longtext CHARACTER SET utf8mb4 NOT NULL,
    `IsRead` tinyint(1) NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_ReminderSchedulers` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_ReminderSchedulers_Reminders_ReminderId` FOREIGN KEY (`ReminderId`) REFERENCES `Reminders` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `ReminderUsers` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReminderId` char(36) COLLATE ascii_general_ci NOT NULL,
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_ReminderUsers` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_ReminderUsers_AspNetUsers_UserId` FOREIGN KEY (`UserId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_ReminderUsers_Reminders_ReminderId` FOREIGN KEY (`ReminderId`) REFERENCES `Reminders` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentAuditTrails` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NULL,
    `CategoryId` char(36) COLLATE ascii_general_ci NULL,
    `OperationName` int NOT NULL,
    `AssignToUserId` char(36) COLLATE ascii_general_ci NULL,
    `AssignToRoleId` char(36) COLLATE ascii_general_ci NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentAuditTrails` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_DocumentAuditTrails_Categories_CategoryId` FOREIGN KEY (`CategoryId`) REFERENCES `Categories` (`Id`),
    CONSTRAINT `FK_DocumentAuditTrails_Documents_DocumentId` FOREIGN KEY (`DocumentId`) REFERENCES `Documents` (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentMetaDatas` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentMetaTagId` char(36) COLLATE ascii_general_ci NULL,
    `Metatag` longtext CHARACTER SET utf8mb4 NULL,
    `MetaTagDate` datetime(6) NULL,
    CONSTRAINT `PK_DocumentMetaDatas` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_DocumentMetaDatas_DocumentMetaTags_DocumentMetaTagId` FOREIGN KEY (`DocumentMetaTagId`) REFERENCES `DocumentMetaTags` (`Id`),
    CONSTRAINT `FK_DocumentMetaDatas_Documents_DocumentId` FOREIGN KEY (`DocumentId`) REFERENCES `Documents` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentRolePermissions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `RoleId` char(36) COLLATE ascii_general_ci NOT NULL,
    `IsTimeBound` tinyint(1) NOT NULL,
    `StartDate` datetime(6) NULL,
    `EndDate` datetime(6) NULL,
    `IsAllowDownload` tinyint(1) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentRolePermissions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_DocumentRolePermissions_Documents_DocumentId` FOREIGN KEY (`DocumentId`) REFERENCES `Documents` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentShareableLinks` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `LinkCode` longtext CHARACTER SET utf8mb4 NOT NULL,
    `LinkExpiryTime` datetime(6) NULL,
    `Password` longtext CHARACTER SET utf8mb4 NULL,
    `IsAllowDownload` tinyint(1) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentShareableLinks` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_DocumentShareableLinks_Documents_DocumentId` FOREIGN KEY (`DocumentId`) REFERENCES `Documents` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentUserPermissions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `IsTimeBound` tinyint(1) NOT NULL,
    `StartDate` datetime(6) NULL,
    `EndDate` datetime(6) NULL,
    `IsAllowDownload` tinyint(1) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentUserPermissions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_DocumentUserPermissions_Documents_DocumentId` FOREIGN KEY (`DocumentId`) REFERENCES `Documents` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `WorkflowInstances` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `WorkflowId` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Status` int NOT NULL,
    `UpdatedAt` datetime(6) NULL,
    CONSTRAINT `PK_WorkflowInstances` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_WorkflowInstances_Documents_DocumentId` FOREIGN KEY (`DocumentId`) REFERENCES `Documents` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `Actions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Order` int NOT NULL,
    `PageId` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_Actions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_Actions_Pages_PageId` FOREIGN KEY (`PageId`) REFERENCES `Pages` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE INDEX `IX_Actions_PageId` ON `Actions` (`PageId`);


CREATE INDEX `IX_AspNetRoleClaims_RoleId` ON `AspNetRoleClaims` (`RoleId`);


CREATE UNIQUE INDEX `RoleNameIndex` ON `AspNetRoles` (`NormalizedName`);


CREATE INDEX `IX_AspNetUserClaims_UserId` ON `AspNetUserClaims` (`UserId`);


CREATE INDEX `IX_AspNetUserLogins_UserId` ON `AspNetUserLogins` (`UserId`);


CREATE INDEX `IX_AspNetUserRoles_RoleId` ON `AspNetUserRoles` (`RoleId`);


CREATE INDEX `EmailIndex` ON `AspNetUsers` (`NormalizedEmail`);


CREATE UNIQUE INDEX `UserNameIndex` ON `AspNetUsers` (`NormalizedUserName`);


CREATE INDEX `IX_DailyReminders_ReminderId` ON `DailyReminders` (`ReminderId`);


CREATE INDEX `IX_DocumentAuditTrails_CategoryId` ON `DocumentAuditTrails` (`CategoryId`);


CREATE INDEX `IX_DocumentAuditTrails_DocumentId` ON `DocumentAuditTrails` (`DocumentId`);


CREATE INDEX `IX_DocumentComments_CreatedBy` ON `DocumentComments` (`CreatedBy`);


CREATE INDEX `IX_DocumentMetaDatas_DocumentId` ON `DocumentMetaDatas` (`DocumentId`);


CREATE INDEX `IX_DocumentMetaDatas_DocumentMetaTagId` ON `DocumentMetaDatas` (`DocumentMetaTagId`);


CREATE INDEX `IX_DocumentRolePermissions_DocumentId` ON `DocumentRolePermissions` (`DocumentId`);


CREATE INDEX `IX_Documents_CategoryId` ON `Documents` (`CategoryId`);


CREATE INDEX `IX_DocumentShareableLinks_DocumentId` ON `DocumentShareableLinks` (`DocumentId`);


CREATE INDEX `IX_DocumentUserPermissions_DocumentId` ON `DocumentUserPermissions` (`DocumentId`);


CREATE INDEX `IX_HalfYearlyReminders_ReminderId` ON `HalfYearlyReminders` (`ReminderId`);


CREATE INDEX `IX_Pages_ModuleId` ON `Pages` (`ModuleId`);


CREATE INDEX `IX_QuarterlyReminders_ReminderId` ON `QuarterlyReminders` (`ReminderId`);


CREATE INDEX `IX_ReminderSchedulers_ReminderId` ON `ReminderSchedulers` (`ReminderId`);


CREATE INDEX `IX_ReminderUsers_ReminderId` ON `ReminderUsers` (`ReminderId`);


CREATE INDEX `IX_ReminderUsers_UserId` ON `ReminderUsers` (`UserId`);


CREATE INDEX `IX_WorkflowInstances_DocumentId` ON `WorkflowInstances` (`DocumentId`);


