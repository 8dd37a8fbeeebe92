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
    `IsSignup` tinyint(1) NOT NULL,
    `Address` longtext CHARACTER SET utf8mb4 NULL,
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


CREATE TABLE `AuditResponseLogs` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `AuditId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NULL,
    `Status` int NOT NULL,
    `QuestionId` char(36) COLLATE ascii_general_ci NULL,
    `Response` longtext CHARACTER SET utf8mb4 NULL,
    `Score` int NULL,
    `LogStatus` int NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_AuditResponseLogs` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `CapaAttachmentChunks` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CapaAttachmentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ChunkIndex` int NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Size` bigint NOT NULL,
    CONSTRAINT `PK_CapaAttachmentChunks` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `CapaRequestLogs` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CapaRequestId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReferenceNo` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `RaisedById` char(36) COLLATE ascii_general_ci NULL,
    `NonConformanceId` char(36) COLLATE ascii_general_ci NULL,
    `AuditId` char(36) COLLATE ascii_general_ci NULL,
    `CapaRequestStatus` int NOT NULL,
    `Priority` int NOT NULL,
    `DueDate` datetime(6) NULL,
    `LogStatus` int NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_CapaRequestLogs` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `CapaRootCauseMethodologies` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_CapaRootCauseMethodologies` PRIMARY KEY (`Id`)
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


CREATE TABLE `Courses` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `AutoAssignToNewEmployee` tinyint(1) NOT NULL,
    `CourseStatus` int NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_Courses` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `CourseSessionMediaChunks` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CourseSessionMediaId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ChunkIndex` int NOT NULL,
    `TotalChunk` int NOT NULL,
    `Size` bigint NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    CONSTRAINT `PK_CourseSessionMediaChunks` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `CourseSessionMedias` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CourseSessionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `MediaType` longtext CHARACTER SET utf8mb4 NULL,
    `IsChunk` tinyint(1) NOT NULL,
    `IsAllChunkUploaded` tinyint(1) NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    CONSTRAINT `PK_CourseSessionMedias` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `CourseSessionMediaTokens` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CourseSessionMediaId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Token` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_CourseSessionMediaTokens` PRIMARY KEY (`Id`)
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
    `EncryptionType` longtext CHARACTER SET utf8mb4 NULL,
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


CREATE TABLE `EmployeeCourseSessionQuizzes` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `EmployeeCourseSessionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `IsPassed` tinyint(1) NOT NULL,
    `ScorePercentage` decimal(65,30) NOT NULL,
    `StartDate` datetime(6) NOT NULL,
    `SubmittedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_EmployeeCourseSessionQuizzes` PRIMARY KEY (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `FileRequestDocuments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `FileRequestId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_FileRequestDocuments` PRIMARY KEY (`Id`)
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


CREATE TABLE `NonConformanceLogs` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `NonConformanceId` char(36) COLLATE ascii_general_ci NOT NULL,
    `NCNumber` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `ReportedById` char(36) COLLATE ascii_general_ci NOT NULL,
    `DepartmentId` char(36) COLLATE ascii_general_ci NULL,
    `Severity` int NOT NULL,
    `Status` int NOT NULL,
    `ClosedDate` datetime(6) NULL,
    `AuditId` char(36) COLLATE ascii_general_ci NULL,
    `LogStatus` int NOT NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_NonConformanceLogs` PRIMARY KEY (`Id`)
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


CREATE TABLE `NonConformanceResponseTypes` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_NonConformanceResponseTypes` PRIMARY KEY (`Id`)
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


CREATE TABLE `CourseSessions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CourseId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_CourseSessions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_CourseSessions_Courses_CourseId` FOREIGN KEY (`CourseId`) REFERENCES `Courses` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `EmployeeCourses` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `EmployeeId` char(36) COLLATE ascii_general_ci NOT NULL,
    `CourseId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Status` int NOT NULL,
    `EmailStatus` int NOT NULL,
    `Link` longtext CHARACTER SET utf8mb4 NOT NULL,
    `CompletedDate` datetime(6) NULL,
    CONSTRAINT `PK_EmployeeCourses` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_EmployeeCourses_AspNetUsers_EmployeeId` FOREIGN KEY (`EmployeeId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_EmployeeCourses_Courses_CourseId` FOREIGN KEY (`CourseId`) REFERENCES `Courses` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AuditTemplates` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `IconName` longtext CHARACTER SET utf8mb4 NULL,
    `AuditType` int NOT NULL,
    `DepartmentId` char(36) COLLATE ascii_general_ci NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_AuditTemplates` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_AuditTemplates_Departments_DepartmentId` FOREIGN KEY (`DepartmentId`) REFERENCES `Departments` (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `EmployeeCourseSessionQuizAnswers` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `EmployeeCourseSessionQuizId` char(36) COLLATE ascii_general_ci NOT NULL,
    `QuestionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `IsCorrect` tinyint(1) NOT NULL,
    CONSTRAINT `PK_EmployeeCourseSessionQuizAnswers` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_EmployeeCourseSessionQuizAnswers_EmployeeCourseSessionQuizze~` FOREIGN KEY (`EmployeeCourseSessionQuizId`) REFERENCES `EmployeeCourseSessionQuizzes` (`Id`) ON DELETE CASCADE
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


CREATE TABLE `CourseSessionQuizzes` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CourseSessionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `PassingScore` decimal(65,30) NOT NULL,
    CONSTRAINT `PK_CourseSessionQuizzes` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_CourseSessionQuizzes_CourseSessions_CourseSessionId` FOREIGN KEY (`CourseSessionId`) REFERENCES `CourseSessions` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `EmployeeCourseSessions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `EmployeeId` char(36) COLLATE ascii_general_ci NOT NULL,
    `EmployeeCourseId` char(36) COLLATE ascii_general_ci NULL,
    `CourseSessionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `IsPassed` tinyint(1) NOT NULL,
    `CompletedDate` datetime(6) NULL,
    CONSTRAINT `PK_EmployeeCourseSessions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_EmployeeCourseSessions_CourseSessions_CourseSessionId` FOREIGN KEY (`CourseSessionId`) REFERENCES `CourseSessions` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_EmployeeCourseSessions_EmployeeCourses_EmployeeCourseId` FOREIGN KEY (`EmployeeCourseId`) REFERENCES `EmployeeCourses` (`Id`) ON DELETE SET NULL
) CHARACTER SET=utf8mb4;


CREATE TABLE `Audits` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `AuditNumber` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NULL,
    `AuditTemplateId` char(36) COLLATE ascii_general_ci NOT NULL,
    `AuditorId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Status` int NOT NULL,
    `TotalScore` decimal(65,30) NOT NULL,
    `EffectiveScore` decimal(65,30) NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_Audits` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_Audits_AspNetUsers_AuditorId` FOREIGN KEY (`AuditorId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_Audits_AuditTemplates_AuditTemplateId` FOREIGN KEY (`AuditTemplateId`) REFERENCES `AuditTemplates` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AuditTemplateQuestions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `AuditTemplateId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Question` longtext CHARACTER SET utf8mb4 NOT NULL,
    `InputType` int NOT NULL,
    `MaxScore` int NOT NULL,
    `OrderNo` int NOT NULL,
    CONSTRAINT `PK_AuditTemplateQuestions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_AuditTemplateQuestions_AuditTemplates_AuditTemplateId` FOREIGN KEY (`AuditTemplateId`) REFERENCES `AuditTemplates` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `EmployeeCourseSessionQuizAnswerOptions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `EmployeeCourseSessionQuizAnswerId` char(36) COLLATE ascii_general_ci NOT NULL,
    `OptionId` char(36) COLLATE ascii_general_ci NOT NULL,
    CONSTRAINT `PK_EmployeeCourseSessionQuizAnswerOptions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_EmployeeCourseSessionQuizAnswerOptions_EmployeeCourseSession~` FOREIGN KEY (`EmployeeCourseSessionQuizAnswerId`) REFERENCES `EmployeeCourseSessionQuizAnswers` (`Id`) ON DELETE CASCADE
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


CREATE TABLE `QuizQuestions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CourseSessionQuizId` char(36) COLLATE ascii_general_ci NOT NULL,
    `QuestionText` longtext CHARACTER SET utf8mb4 NOT NULL,
    `QuestionType` int NOT NULL,
    `OrderNo` int NOT NULL,
    CONSTRAINT `PK_QuizQuestions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_QuizQuestions_CourseSessionQuizzes_CourseSessionQuizId` FOREIGN KEY (`CourseSessionQuizId`) REFERENCES `CourseSessionQuizzes` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `EmployeeCourseSessionMedias` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `EmployeeCourseSessionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `CourseSessionMediaId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ModifiedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_EmployeeCourseSessionMedias` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_EmployeeCourseSessionMedias_EmployeeCourseSessions_EmployeeC~` FOREIGN KEY (`EmployeeCourseSessionId`) REFERENCES `EmployeeCourseSessions` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AuditResponses` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `AuditId` char(36) COLLATE ascii_general_ci NOT NULL,
    `QuestionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Response` longtext CHARACTER SET utf8mb4 NULL,
    `Score` int NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_AuditResponses` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_AuditResponses_Audits_AuditId` FOREIGN KEY (`AuditId`) REFERENCES `Audits` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AuditReviewers` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `AuditId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReviewerId` char(36) COLLATE ascii_general_ci NULL,
    `SubmitterId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Comments` longtext CHARACTER SET utf8mb4 NULL,
    `AuditStatus` int NOT NULL,
    `ReviewedOn` datetime(6) NOT NULL,
    CONSTRAINT `PK_AuditReviewers` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_AuditReviewers_AspNetUsers_ReviewerId` FOREIGN KEY (`ReviewerId`) REFERENCES `AspNetUsers` (`Id`),
    CONSTRAINT `FK_AuditReviewers_AspNetUsers_SubmitterId` FOREIGN KEY (`SubmitterId`) REFERENCES `AspNetUsers` (`Id`) ON DELETE RESTRICT,
    CONSTRAINT `FK_AuditReviewers_Audits_AuditId` FOREIGN KEY (`AuditId`) REFERENCES `Audits` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AuditTemplateQuestionOptions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `AuditTemplateQuestionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `OptionText` longtext CHARACTER SET utf8mb4 NOT NULL,
    `OrderNo` int NOT NULL,
    CONSTRAINT `PK_AuditTemplateQuestionOptions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_AuditTemplateQuestionOptions_AuditTemplateQuestions_AuditTem~` FOREIGN KEY (`AuditTemplateQuestionId`) REFERENCES `AuditTemplateQuestions` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `QuizQuestionOptions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `QuizQuestionId` char(36) COLLATE ascii_general_ci NOT NULL,
    `OptionText` longtext CHARACTER SET utf8mb4 NOT NULL,
    `IsCorrect` tinyint(1) NOT NULL,
    `IsDeleted` tinyint(1) NOT NULL,
    `DeletedBy` char(36) COLLATE ascii_general_ci NULL,
    CONSTRAINT `PK_QuizQuestionOptions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_QuizQuestionOptions_QuizQuestions_QuizQuestionId` FOREIGN KEY (`QuizQuestionId`) REFERENCES `QuizQuestions` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `AuditResponseAttachments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `AuditResponseId` char(36) COLLATE ascii_general_ci NOT NULL,
    `FileName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `FileSize` bigint NOT NULL,
    `TotalChunk` int NOT NULL,
    `IsAllChunkUploaded` tinyint(1) NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    `IsDeleted` tinyint(1) NOT NULL,
    `ModifiedBy` char(36) COLLATE ascii_general_ci NULL,
    CONSTRAINT `PK_AuditResponseAttachments` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_AuditResponseAttachments_AuditResponses_AuditResponseId` FOREIGN KEY (`AuditResponseId`) REFERENCES `AuditResponses` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `NonConformances` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `NCNumber` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `ReportedById` char(36) COLLATE ascii_general_ci NOT NULL,
    `DepartmentId` char(36) COLLATE ascii_general_ci NULL,
    `Severity` int NOT NULL,
    `Status` int NOT NULL,
    `ClosedDate` datetime(6) NULL,
    `AuditId` char(36) COLLATE ascii_general_ci NULL,
    `AuditResponseId` char(36) COLLATE ascii_general_ci NULL,
    `CreatedDate` datetime(6) NOT NULL,
    `IsDeleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_NonConformances` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_NonConformances_AspNetUsers_ReportedById` FOREIGN KEY (`ReportedById`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_NonConformances_AuditResponses_AuditResponseId` FOREIGN KEY (`AuditResponseId`) REFERENCES `AuditResponses` (`Id`),
    CONSTRAINT `FK_NonConformances_Audits_AuditId` FOREIGN KEY (`AuditId`) REFERENCES `Audits` (`Id`),
    CONSTRAINT `FK_NonConformances_Departments_DepartmentId` FOREIGN KEY (`DepartmentId`) REFERENCES `Departments` (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `AuditResponseAttachmentChunks` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `AuditResponseAttachmentId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ChunkIndex` int NOT NULL,
    `Url` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Size` bigint NOT NULL,
    CONSTRAINT `PK_AuditResponseAttachmentChunks` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_AuditResponseAttachmentChunks_AuditResponseAttachments_Audit~` FOREIGN KEY (`AuditResponseAttachmentId`) REFERENCES `AuditResponseAttachments` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `CapaRequests` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReferenceNo` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `RaisedById` char(36) COLLATE ascii_general_ci NULL,
    `NonConformanceId` char(36) COLLATE ascii_general_ci NULL,
    `AuditId` char(36) COLLATE ascii_general_ci NULL,
    `AuditResponseId` char(36) COLLATE ascii_general_ci NULL,
    `CapaRequestStatus` int NOT NULL,
    `Priority` int NOT NULL,
    `DueDate` datetime(6) NULL,
    `CreatedDate` datetime(6) NOT NULL,
    `ModifiedDate` datetime(6) NULL,
    CONSTRAINT `PK_CapaRequests` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_CapaRequests_AspNetUsers_RaisedById` FOREIGN KEY (`RaisedById`) REFERENCES `AspNetUsers` (`Id`),
    CONSTRAINT `FK_CapaRequests_AuditResponses_AuditResponseId` FOREIGN KEY (`AuditResponseId`) REFERENCES `AuditResponses` (`Id`),
    CONSTRAINT `FK_CapaRequests_Audits_AuditId` FOREIGN KEY (`AuditId`) REFERENCES `Audits` (`Id`),
    CONSTRAINT `FK_CapaRequests_NonConformances_NonConformanceId` FOREIGN KEY (`NonConformanceId`) REFERENCES `NonConformances` (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `NonConformanceResponses` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `NonConformanceId` char(36) COLLATE ascii_general_ci NOT NULL,
    `Title` longtext CHARACTER SET utf8mb4 NULL,
    `NonConformanceResponseTypeId` char(36) COLLATE ascii_general_ci NULL,
    `ResponseDescription` longtext CHARACTER SET utf8mb4 NULL,
    `ResponsiblePersonId` char(36) COLLATE ascii_general_ci NULL,
    `DueDate` datetime(6) NULL,
    `CompletionDate` datetime(6) NULL,
    `IsEffective` tinyint(1) NOT NULL,
    `VerifiedById` char(36) COLLATE ascii_general_ci NULL,
    `VerificationDate` datetime(6) NULL,
    CONSTRAINT `PK_NonConformanceResponses` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_NonConformanceResponses_AspNetUsers_ResponsiblePersonId` FOREIGN KEY (`ResponsiblePersonId`) REFERENCES `AspNetUsers` (`Id`),
    CONSTRAINT `FK_NonConformanceResponses_AspNetUsers_VerifiedById` FOREIGN KEY (`VerifiedById`) REFERENCES `AspNetUsers` (`Id`),
    CONSTRAINT `FK_NonConformanceResponses_NonConformanceResponseTypes_NonConfo~` FOREIGN KEY (`NonConformanceResponseTypeId`) REFERENCES `NonConformanceResponseTypes` (`Id`),
    CONSTRAINT `FK_NonConformanceResponses_NonConformances_NonConformanceId` FOREIGN KEY (`NonConformanceId`) REFERENCES `NonConformances` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `CapaActions` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CapaRequestId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ActionDescription` longtext CHARACTER SET utf8mb4 NULL,
    `AssignToId` char(36) COLLATE ascii_general_ci NULL,
    `DueDate` datetime(6) NULL,
    `Status` int NOT NULL,
    `CompletedDate` datetime(6) NULL,
    `CreatedBy` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_CapaActions` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_CapaActions_AspNetUsers_AssignToId` FOREIGN KEY (`AssignToId`) REFERENCES `AspNetUsers` (`Id`),
    CONSTRAINT `FK_CapaActions_AspNetUsers_CreatedBy` FOREIGN KEY (`CreatedBy`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_CapaActions_CapaRequests_CapaRequestId` FOREIGN KEY (`CapaRequestId`) REFERENCES `CapaRequests` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `CapaAttachments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CapaRequestId` char(36) COLLATE ascii_general_ci NOT NULL,
    `FileName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `FileSize` bigint NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `IsChunk` tinyint(1) NOT NULL,
    `TotalChunk` int NOT NULL,
    `IsAllChunkUploaded` tinyint(1) NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    CONSTRAINT `PK_CapaAttachments` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_CapaAttachments_CapaRequests_CapaRequestId` FOREIGN KEY (`CapaRequestId`) REFERENCES `CapaRequests` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `CapaReviews` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CapaRequestId` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReviewedById` char(36) COLLATE ascii_general_ci NOT NULL,
    `ReviewComment` longtext CHARACTER SET utf8mb4 NULL,
    `Status` int NOT NULL,
    `ReviewedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_CapaReviews` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_CapaReviews_AspNetUsers_ReviewedById` FOREIGN KEY (`ReviewedById`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_CapaReviews_CapaRequests_CapaRequestId` FOREIGN KEY (`CapaRequestId`) REFERENCES `CapaRequests` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE TABLE `CapaRootCauses` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `CapaRequestId` char(36) COLLATE ascii_general_ci NOT NULL,
    `MethodologyId` char(36) COLLATE ascii_general_ci NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `CreatedById` char(36) COLLATE ascii_general_ci NOT NULL,
    `CreatedDate` datetime(6) NOT NULL,
    CONSTRAINT `PK_CapaRootCauses` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_CapaRootCauses_AspNetUsers_CreatedById` FOREIGN KEY (`CreatedById`) REFERENCES `AspNetUsers` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_CapaRootCauses_CapaRequests_CapaRequestId` FOREIGN KEY (`CapaRequestId`) REFERENCES `CapaRequests` (`Id`) ON DELETE CASCADE,
    CONSTRAINT `FK_CapaRootCauses_CapaRootCauseMethodologies_MethodologyId` FOREIGN KEY (`MethodologyId`) REFERENCES `CapaRootCauseMethodologies` (`Id`)
) CHARACTER SET=utf8mb4;


CREATE TABLE `NonConformanceRespAttachments` (
    `Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `NonConformanceResponseId` char(36) COLLATE ascii_general_ci NOT NULL,
    `FileName` longtext CHARACTER SET utf8mb4 NOT NULL,
    `Extension` longtext CHARACTER SET utf8mb4 NOT NULL,
    `StorageSettingId` char(36) COLLATE ascii_general_ci NULL,
    `Key` longblob NULL,
    `IV` longblob NULL,
    `TotalChunk` int NOT NULL,
    `IsAllChunkUploaded` tinyint(1) NOT NULL,
    CONSTRAINT `PK_NonConformanceRespAttachments` PRIMARY KEY (`Id`),
    CONSTRAINT `FK_NonConformanceRespAttachments_NonConformanceResponses_NonCon~` FOREIGN KEY (`NonConformanceResponseId`) REFERENCES `NonConformanceResponses` (`Id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb4;


CREATE INDEX `IX_Actions_PageId` ON `Actions` (`PageId`);


CREATE INDEX `IX_AspNetRoleClaims_RoleId` ON `AspNetRoleClaims` (`RoleId`);


CREATE UNIQUE INDEX `RoleNameIndex` ON `AspNetRoles` (`NormalizedName`);


CREATE INDEX `IX_AspNetUserClaims_UserId` ON `AspNetUserClaims` (`UserId`);


CREATE INDEX `IX_AspNetUserLogins_UserId` ON `AspNetUserLogins` (`UserId`);


CREATE INDEX `IX_AspNetUserRoles_RoleId` ON `AspNetUserRoles` (`RoleId`);


CREATE INDEX `EmailIndex` ON `AspNetUsers` (`NormalizedEmail`);


CREATE UNIQUE INDEX `UserNameIndex` ON `AspNetUsers` (`NormalizedUserName`);


CREATE INDEX `IX_AuditResponseAttachmentChunks_AuditResponseAttachmentId` ON `AuditResponseAttachmentChunks` (`AuditResponseAttachmentId`);


CREATE INDEX `IX_AuditResponseAttachments_AuditResponseId` ON `AuditResponseAttachments` (`AuditResponseId`);


CREATE INDEX `IX_AuditResponses_AuditId` ON `AuditResponses` (`AuditId`);


CREATE INDEX `IX_AuditReviewers_AuditId` ON `AuditReviewers` (`AuditId`);


CREATE INDEX `IX_AuditReviewers_ReviewerId` ON `AuditReviewers` (`ReviewerId`);


CREATE INDEX `IX_AuditReviewers_SubmitterId` ON `AuditReviewers` (`SubmitterId`);


CREATE INDEX `IX_Audits_AuditorId` ON `Audits` (`AuditorId`);


CREATE INDEX `IX_Audits_AuditTemplateId` ON `Audits` (`AuditTemplateId`);


CREATE INDEX `IX_AuditTemplateQuestionOptions_AuditTemplateQuestionId` ON `AuditTemplateQuestionOptions` (`AuditTemplateQuestionId`);


CREATE INDEX `IX_AuditTemplateQuestions_AuditTemplateId` ON `AuditTemplateQuestions` (`AuditTemplateId`);


CREATE INDEX `IX_AuditTemplates_DepartmentId` ON `AuditTemplates` (`DepartmentId`);


CREATE INDEX `IX_CapaActions_AssignToId` ON `CapaActions` (`AssignToId`);


CREATE INDEX `IX_CapaActions_CapaRequestId` ON `CapaActions` (`CapaRequestId`);


CREATE INDEX `IX_CapaActions_CreatedBy` ON `CapaActions` (`CreatedBy`);


CREATE INDEX `IX_CapaAttachments_CapaRequestId` ON `CapaAttachments` (`CapaRequestId`);


CREATE INDEX `IX_CapaRequests_AuditId` ON `CapaRequests` (`AuditId`);


CREATE INDEX `IX_CapaRequests_AuditResponseId` ON `CapaRequests` (`AuditResponseId`);


CREATE INDEX `IX_CapaRequests_NonConformanceId` ON `CapaRequests` (`NonConformanceId`);


CREATE INDEX `IX_CapaRequests_RaisedById` ON `CapaRequests` (`RaisedById`);


CREATE INDEX `IX_CapaReviews_CapaRequestId` ON `CapaReviews` (`CapaRequestId`);


CREATE INDEX `IX_CapaReviews_ReviewedById` ON `CapaReviews` (`ReviewedById`);


CREATE INDEX `IX_CapaRootCauses_CapaRequestId` ON `CapaRootCauses` (`CapaRequestId`);


CREATE INDEX `IX_CapaRootCauses_CreatedById` ON `CapaRootCauses` (`CreatedById`);


CREATE INDEX `IX_CapaRootCauses_MethodologyId` ON `CapaRootCauses` (`MethodologyId`);


CREATE INDEX `IX_ComplaintActions_ResponsibleId` ON `ComplaintActions` (`ResponsibleId`);


CREATE INDEX `IX_ComplaintComments_CommentedById` ON `ComplaintComments` (`CommentedById`);


CREATE INDEX `IX_ComplaintLogs_AssignedToId` ON `ComplaintLogs` (`AssignedToId`);


CREATE INDEX `IX_ComplaintLogs_ComplaintTypeId` ON `ComplaintLogs` (`ComplaintTypeId`);


CREATE INDEX `IX_ComplaintRootCauses_CreatedById` ON `ComplaintRootCauses` (`CreatedById`);


CREATE INDEX `IX_Complaints_AssignedToId` ON `Complaints` (`AssignedToId`);


CREATE INDEX `IX_Complaints_ComplaintTypeId` ON `Complaints` (`ComplaintTypeId`);


CREATE UNIQUE INDEX `IX_CourseSessionQuizzes_CourseSessionId` ON `CourseSessionQuizzes` (`CourseSessionId`);


CREATE INDEX `IX_CourseSessions_CourseId` ON `CourseSessions` (`CourseId`);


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


CREATE INDEX `IX_EmployeeCourses_CourseId` ON `EmployeeCourses` (`CourseId`);


CREATE INDEX `IX_EmployeeCourses_EmployeeId` ON `EmployeeCourses` (`EmployeeId`);


CREATE INDEX `IX_EmployeeCourseSessionMedias_EmployeeCourseSessionId` ON `EmployeeCourseSessionMedias` (`EmployeeCourseSessionId`);


CREATE INDEX `IX_EmployeeCourseSessionQuizAnswerOptions_EmployeeCourseSession~` ON `EmployeeCourseSessionQuizAnswerOptions` (`EmployeeCourseSessionQuizAnswerId`);


CREATE INDEX `IX_EmployeeCourseSessionQuizAnswers_EmployeeCourseSessionQuizId` ON `EmployeeCourseSessionQuizAnswers` (`EmployeeCourseSessionQuizId`);


CREATE INDEX `IX_EmployeeCourseSessions_CourseSessionId` ON `EmployeeCourseSessions` (`CourseSessionId`);


CREATE INDEX `IX_EmployeeCourseSessions_EmployeeCourseId` ON `EmployeeCourseSessions` (`EmployeeCourseId`);


CREATE INDEX `IX_HalfYearlyReminders_ReminderId` ON `HalfYearlyReminders` (`ReminderId`);


CREATE INDEX `IX_NonConformanceRespAttachments_NonConformanceResponseId` ON `NonConformanceRespAttachments` (`NonConformanceResponseId`);


CREATE INDEX `IX_NonConformanceResponses_NonConformanceId` ON `NonConformanceResponses` (`NonConformanceId`);


CREATE INDEX `IX_NonConformanceResponses_NonConformanceResponseTypeId` ON `NonConformanceResponses` (`NonConformanceResponseTypeId`);


CREATE INDEX `IX_NonConformanceResponses_ResponsiblePersonId` ON `NonConformanceResponses` (`ResponsiblePersonId`);


CREATE INDEX `IX_NonConformanceResponses_VerifiedById` ON `NonConformanceResponses` (`VerifiedById`);


CREATE INDEX `IX_NonConformances_AuditId` ON `NonConformances` (`AuditId`);


CREATE INDEX `IX_NonConformances_AuditResponseId` ON `NonConformances` (`AuditResponseId`);


CREATE INDEX `IX_NonConformances_DepartmentId` ON `NonConformances` (`DepartmentId`);


CREATE INDEX `IX_NonConformances_ReportedById` ON `NonConformances` (`ReportedById`);


CREATE INDEX `IX_Pages_ModuleId` ON `Pages` (`ModuleId`);


CREATE INDEX `IX_QuarterlyReminders_ReminderId` ON `QuarterlyReminders` (`ReminderId`);


CREATE INDEX `IX_QuizQuestionOptions_QuizQuestionId` ON `QuizQuestionOptions` (`QuizQuestionId`);


CREATE INDEX `IX_QuizQuestions_CourseSessionQuizId` ON `QuizQuestions` (`CourseSessionQuizId`);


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


