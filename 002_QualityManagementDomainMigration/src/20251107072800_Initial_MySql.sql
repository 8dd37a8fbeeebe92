ALTER DATABASE CHARACTER SET utf8mb4;


CREATE TABLE `AIPromptTemplates` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_AIPromptTemplates` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `AllowFileExtensions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_AllowFileExtensions` PRIMARY KEY (`Id`)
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


CREATE TABLE `ComplaintAttachmentChunks` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ComplaintAttachmentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ChunkIndex` int NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Size` bigint NOT NULL,
    CONSTRAINT `PK_ComplaintAttachmentChunks` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `ComplaintAttachments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ComplaintId` char(36) COLLATE ascii_general_ci NOT NULL,
    `FileName` longtext CHARACTER SET utf8mb4 NULL,
    `FileSize` bigint NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `TotalChunk` int NOT NULL,
    `IsAllChunkUploaded` tinyint(1) NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    `UploadedById` char(36) COLLATE ascii_general_ci NOT NULL,
    `UploadedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_ComplaintAttachments` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `ComplaintInvestigations` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ComplaintId` char(36) COLLATE ascii_general_ci NOT NULL,
    `InvestigatorId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Findings` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Recommendations` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Status` int NOT NULL,
    `FollowUpDate` datetime(6) NULL,
    `ActionRequired` tinyint(1) NOT NULL,
    CONSTRAINT `PK_ComplaintInvestigations` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `ComplaintTypes` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_ComplaintTypes` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `Departments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Departments` PRIMARY KEY (`Id`)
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
    `RetentionDate` datetime(6) NULL,
    `RetentionPeriodInDays` int NULL,
    `IsDeleted` tinyint(1) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    `ModifiedDate` datetime(6) NULL,
    CONSTRAINT `PK_Documents` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentTokens` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Token` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_DocumentTokens` PRIMARY KEY (`Id`)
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


CREATE TABLE `RiskCategories` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_RiskCategories` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `RiskMatrixLevels` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ScoreMin` int NOT NULL,
    `ScoreMax` int NOT NULL,
    `RiskLevel` longtext CHARACTER SET utf8mb4 NOT NULL,
    CONSTRAINT `PK_RiskMatrixLevels` PRIMARY KEY (`Id`)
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


CREATE TABLE `Workflows` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `IsWorkflowSetup` tinyint(1) NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_Workflows` PRIMARY KEY (`Id`)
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


CREATE TABLE `ComplaintActions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ComplaintId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `ResponsibleId` char(36) COLLATE ascii_general_ci NULL,
    `DueDate` datetime(6) NULL,
    `Status` int NOT NULL,
    `CompletedDate` datetime(6) NULL,
    CONSTRAINT `PK_ComplaintActions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_ComplaintActions_AspNetUsers_ResponsibleId` FOREIGN KEY (`ResponsibleId`) REFERENCES `AspNetUsers` (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `ComplaintComments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ComplaintId` char(36) COLLATE ascii_general_ci NOT NULL,
    `CommentText` longtext CHARACTER SET utf8mb4 NOT NULL,
    `CommentedAt` datetime(6) NOT NULL,
    `CommentedById` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_ComplaintComments` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_ComplaintComments_AspNetUsers_CommentedById` FOREIGN KEY (`CommentedById`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `ComplaintRootCauses` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ComplaintId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `CreatedById` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_ComplaintRootCauses` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_ComplaintRootCauses_AspNetUsers_CreatedById` FOREIGN KEY (`CreatedById`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `ComplaintLogs` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ComplaintId` char(36) COLLATE ascii_general_ci NOT NULL,
    `LogStatus` int NOT NULL,
    `ComplaintNo` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NOT NULL,
    `ComplaintDate` datetime(6) NOT NULL,
    `ReportedBy` int NOT NULL,
    `AssignedToId` char(36) COLLATE ascii_general_ci NULL,
    `ComplaintTypeId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Priority` int NOT NULL,
    `Status` int NOT NULL,
    `ResolutionSummary` longtext CHARACTER SET utf8mb4 NULL,
    `CreatedDate` datetime(6) NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_ComplaintLogs` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_ComplaintLogs_AspNetUsers_AssignedToId` FOREIGN KEY (`AssignedToId`) REFERENCES `AspNetUsers` (`Id`),
    CONSTRAINT `FK_ComplaintLogs_ComplaintTypes_ComplaintTypeId` FOREIGN KEY (`ComplaintTypeId`) REFERENCES `ComplaintTypes` (`Id`) ON DELETE RESTRICT
) CHARACTER SET=utf8mb4;


CREATE TABLE `Complaints` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ComplaintNo` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NOT NULL,
    `ComplaintDate` datetime(6) NOT NULL,
    `ReportedBy` int NOT NULL,
    `AssignedToId` char(36) COLLATE ascii_general_ci NULL,
    `ComplaintTypeId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Priority` int NOT NULL,
    `Status` int NOT NULL,
    `ResolutionSummary` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Complaints` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_Complaints_AspNetUsers_AssignedToId` FOREIGN KEY (`AssignedToId`) REFERENCES `AspNetUsers` (`Id`),
    CONSTRAINT `FK_Complaints_ComplaintTypes_ComplaintTypeId` FOREIGN KEY (`ComplaintTypeId`) REFERENCES `ComplaintTypes` (`Id`) ON DELETE RESTRICT
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentMetaDatas` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentMetaTagId` char(36) COLLATE ascii_general_ci NULL,
    `Metatag` longtext CHARACTER SET utf8mb4 NULL,
    `MetaTagDate` datetime(6) NULL,
    CONSTRAINT `PK_DocumentMetaDatas` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_DocumentMetaDatas_Documents_DocumentId` FOREIGN KEY (`DocumentId`) REFERENCES `Documents` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentRolePermissions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `RoleId` char(36) COLLATE ascii_general_ci NOT NULL,
    `IsTimeBound` tinyint(1) NOT NULL,
    `EndDate` datetime(6) NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_DocumentRolePermissions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_DocumentRolePermissions_Documents_DocumentId` FOREIGN KEY (`DocumentId`) REFERENCES `Documents` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `DocumentUserPermissions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `DocumentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `UserId` char(36) COLLATE ascii_general_ci NOT NULL,
    `IsTimeBound` tinyint(1) NOT NULL,
    `EndDate` datetime(6) NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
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


CREATE TABLE `RiskLogs` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `RiskId` char(36) COLLATE ascii_general_ci NOT NULL,
    `LogStatus` int NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Status` int NOT NULL,
    `Likelihood` int NOT NULL,
    `Severity` int NOT NULL,
    `RiskScore` int NOT NULL,
    `RiskLevel` longtext CHARACTER SET utf8mb4 NULL,
    `RiskCategoryId` char(36) COLLATE ascii_general_ci NOT NULL,
    `AssignedToId` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_RiskLogs` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_RiskLogs_AspNetUsers_AssignedToId` FOREIGN KEY (`AssignedToId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE RESTRICT,
    CONSTRAINT `FK_RiskLogs_AspNetUsers_CreatedBy` FOREIGN KEY (`CreatedBy`) REFERENCES `AspNetUsers` (`Id`) ON DELETE RESTRICT,
    CONSTRAINT `FK_RiskLogs_RiskCategories_RiskCategoryId` FOREIGN KEY (`RiskCategoryId`) REFERENCES `RiskCategories` (`Id`) ON DELETE RESTRICT
) CHARACTER SET=utf8mb4;


CREATE TABLE `Risks` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Status` int NOT NULL,
    `Likelihood` int NOT NULL,
    `Severity` int NOT NULL,
    `RiskScore` int NOT NULL,
    `RiskLevel` longtext CHARACTER SET utf8mb4 NULL,
    `RiskCategoryId` char(36) COLLATE ascii_general_ci NOT NULL,
    `AssignedToId` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_Risks` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_Risks_AspNetUsers_AssignedToId` FOREIGN KEY (`AssignedToId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE RESTRICT,
    CONSTRAINT `FK_Risks_AspNetUsers_CreatedBy` FOREIGN KEY (`CreatedBy`) REFERENCES `AspNetUsers` (`Id`) ON DELETE RESTRICT,
    CONSTRAINT `FK_Risks_RiskCategories_RiskCategoryId` FOREIGN KEY (`RiskCategoryId`) REFERENCES `RiskCategories` (`Id`) ON DELETE RESTRICT
) CHARACTER SET=utf8mb4;


CREATE TABLE `WorkflowSteps` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `WorkflowId` char(36) COLLATE ascii_general_ci NOT NULL,
    `StepName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `CreatedAt` datetime(6) NOT NULL,
    `UpdatedAt` datetime(6) NOT NULL,
    CONSTRAINT `PK_WorkflowSteps` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_WorkflowSteps_Workflows_WorkflowId` FOREIGN KEY (`WorkflowId`) REFERENCES `Workflows` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `WorkflowTransitions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `WorkflowId` char(36) COLLATE ascii_general_ci NOT NULL,
    `IsFirstTransaction` tinyint(1) NOT NULL,
    `IsUploadDocumentVersion` tinyint(1) NOT NULL,
    CONSTRAINT `PK_WorkflowTransitions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_WorkflowTransitions_Workflows_WorkflowId` FOREIGN KEY (`WorkflowId`) REFERENCES `Workflows` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `Actions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Order` int NOT NULL,
    `PageId` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_Actions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_Actions_Pages_PageId` FOREIGN KEY (`PageId`) REFERENCES `Pages` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `RiskAttachments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    `RiskId` char(36) COLLATE ascii_general_ci NULL,
    CONSTRAINT `PK_RiskAttachments` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_RiskAttachments_Risks_RiskId` FOREIGN KEY (`RiskId`) REFERENCES `Risks` (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `RiskControls` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `RiskId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `ControlType` int NOT NULL,
    `ImplementationDate` datetime(6) NOT NULL,
    `ReviewDate` datetime(6) NULL,
    `Status` int NOT NULL,
    `Effectiveness` int NOT NULL,
    `ResponsibleId` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_RiskControls` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_RiskControls_AspNetUsers_ResponsibleId` FOREIGN KEY (`ResponsibleId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE RESTRICT,
    CONSTRAINT `FK_RiskControls_Risks_RiskId` FOREIGN KEY (`RiskId`) REFERENCES `Risks` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `RiskReviews` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `RiskId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReviewerId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Likelihood` int NOT NULL,
    `Impact` int NOT NULL,
    `RiskScore` int NOT NULL,
    `RiskLevel` longtext CHARACTER SET utf8mb4 NULL,
    `ReviewDate` datetime(6) NOT NULL,
    `Comments` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_RiskReviews` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_RiskReviews_AspNetUsers_ReviewerId` FOREIGN KEY (`ReviewerId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE RESTRICT,
    CONSTRAINT `FK_RiskReviews_Risks_RiskId` FOREIGN KEY (`RiskId`) REFERENCES `Risks` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE INDEX `IX_Actions_PageId` ON `Actions` (`PageId`);


CREATE INDEX `IX_AspNetRoleClaims_RoleId` ON `AspNetRoleClaims` (`RoleId`);


CREATE UNIQUE INDEX `RoleNameIndex` ON `AspNetRoles` (`NormalizedName`);


CREATE INDEX `IX_AspNetUserClaims_UserId` ON `AspNetUserClaims` (`UserId`);


CREATE INDEX `IX_AspNetUserLogins_UserId` ON `AspNetUserLogins` (`UserId`);


CREATE INDEX `IX_AspNetUserRoles_RoleId` ON `AspNetUserRoles` (`RoleId`);


CREATE INDEX `EmailIndex` ON `AspNetUsers` (`NormalizedEmail`);


CREATE UNIQUE INDEX `UserNameIndex` ON `AspNetUsers` (`NormalizedUserName`);


CREATE INDEX `IX_ComplaintActions_ResponsibleId` ON `ComplaintActions` (`ResponsibleId`);


CREATE INDEX `IX_ComplaintComments_CommentedById` ON `ComplaintComments` (`CommentedById`);


CREATE INDEX `IX_ComplaintLogs_AssignedToId` ON `ComplaintLogs` (`AssignedToId`);


CREATE INDEX `IX_ComplaintLogs_ComplaintTypeId` ON `ComplaintLogs` (`ComplaintTypeId`);


CREATE INDEX `IX_ComplaintRootCauses_CreatedById` ON `ComplaintRootCauses` (`CreatedById`);


CREATE INDEX `IX_Complaints_AssignedToId` ON `Complaints` (`AssignedToId`);


CREATE INDEX `IX_Complaints_ComplaintTypeId` ON `Complaints` (`ComplaintTypeId`);


CREATE INDEX `IX_DailyReminders_ReminderId` ON `DailyReminders` (`ReminderId`);


CREATE INDEX `IX_DocumentMetaDatas_DocumentId` ON `DocumentMetaDatas` (`DocumentId`);


CREATE INDEX `IX_DocumentRolePermissions_DocumentId` ON `DocumentRolePermissions` (`DocumentId`);


CREATE INDEX `IX_DocumentUserPermissions_DocumentId` ON `DocumentUserPermissions` (`DocumentId`);


CREATE INDEX `IX_HalfYearlyReminders_ReminderId` ON `HalfYearlyReminders` (`ReminderId`);


CREATE INDEX `IX_Pages_ModuleId` ON `Pages` (`ModuleId`);


CREATE INDEX `IX_QuarterlyReminders_ReminderId` ON `QuarterlyReminders` (`ReminderId`);


CREATE INDEX `IX_ReminderSchedulers_ReminderId` ON `ReminderSchedulers` (`ReminderId`);


CREATE INDEX `IX_ReminderUsers_ReminderId` ON `ReminderUsers` (`ReminderId`);


CREATE INDEX `IX_ReminderUsers_UserId` ON `ReminderUsers` (`UserId`);


CREATE INDEX `IX_RiskAttachments_RiskId` ON `RiskAttachments` (`RiskId`);


CREATE INDEX `IX_RiskControls_ResponsibleId` ON `RiskControls` (`ResponsibleId`);


CREATE INDEX `IX_RiskControls_RiskId` ON `RiskControls` (`RiskId`);


CREATE INDEX `IX_RiskLogs_AssignedToId` ON `RiskLogs` (`AssignedToId`);


CREATE INDEX `IX_RiskLogs_CreatedBy` ON `RiskLogs` (`CreatedBy`);


CREATE INDEX `IX_RiskLogs_RiskCategoryId` ON `RiskLogs` (`RiskCategoryId`);


CREATE INDEX `IX_RiskReviews_ReviewerId` ON `RiskReviews` (`ReviewerId`);


CREATE INDEX `IX_RiskReviews_RiskId` ON `RiskReviews` (`RiskId`);


CREATE INDEX `IX_Risks_AssignedToId` ON `Risks` (`AssignedToId`);


CREATE INDEX `IX_Risks_CreatedBy` ON `Risks` (`CreatedBy`);


CREATE INDEX `IX_Risks_RiskCategoryId` ON `Risks` (`RiskCategoryId`);


CREATE INDEX `IX_WorkflowInstances_DocumentId` ON `WorkflowInstances` (`DocumentId`);


CREATE INDEX `IX_WorkflowSteps_WorkflowId` ON `WorkflowSteps` (`WorkflowId`);


CREATE INDEX `IX_WorkflowTransitions_WorkflowId` ON `WorkflowTransitions` (`WorkflowId`);


