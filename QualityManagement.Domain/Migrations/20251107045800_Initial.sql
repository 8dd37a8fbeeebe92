CREATE TABLE [AIPromptTemplates] (
    [Id] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AIPromptTemplates] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [AllowFileExtensions] (
    [Id] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AllowFileExtensions] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [ArchiveRetentions] (
    [Id] uniqueidentifier NOT NULL,
    [RetentionPeriodInDays] int NULL,
    [IsEnabled] bit NOT NULL,
    CONSTRAINT [PK_ArchiveRetentions] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [AspNetRoles] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(256) NULL,
    [NormalizedName] nvarchar(256) NULL,
    [ConcurrencyStamp] nvarchar(max) NULL,
    CONSTRAINT [PK_AspNetRoles] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [AspNetUsers] (
    [Id] uniqueidentifier NOT NULL,
    [FirstName] nvarchar(max) NOT NULL,
    [LastName] nvarchar(max) NOT NULL,
    [IsSuperAdmin] bit NOT NULL,
    [IsActive] bit NOT NULL,
    [IsDeleted] bit NOT NULL,
    [IsSignup] bit NOT NULL,
    [Address] nvarchar(max) NULL,
    [IsSystemUser] bit NOT NULL,
    [UserName] nvarchar(256) NULL,
    [NormalizedUserName] nvarchar(256) NULL,
    [Email] nvarchar(256) NULL,
    [NormalizedEmail] nvarchar(256) NULL,
    [EmailConfirmed] bit NOT NULL,
    [PasswordHash] nvarchar(max) NULL,
    [SecurityStamp] nvarchar(max) NULL,
    [ConcurrencyStamp] nvarchar(max) NULL,
    [PhoneNumber] nvarchar(max) NULL,
    [PhoneNumberConfirmed] bit NOT NULL,
    [TwoFactorEnabled] bit NOT NULL,
    [LockoutEnd] datetimeoffset NULL,
    [LockoutEnabled] bit NOT NULL,
    [AccessFailedCount] int NOT NULL,
    CONSTRAINT [PK_AspNetUsers] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [AuditResponseLogs] (
    [Id] uniqueidentifier NOT NULL,
    [AuditId] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NULL,
    [Status] int NOT NULL,
    [QuestionId] uniqueidentifier NULL,
    [Response] nvarchar(max) NULL,
    [Score] int NULL,
    [LogStatus] int NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_AuditResponseLogs] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [CapaAttachmentChunks] (
    [Id] uniqueidentifier NOT NULL,
    [CapaAttachmentId] uniqueidentifier NOT NULL,
    [ChunkIndex] int NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [Size] bigint NOT NULL,
    CONSTRAINT [PK_CapaAttachmentChunks] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [CapaRequestLogs] (
    [Id] uniqueidentifier NOT NULL,
    [CapaRequestId] uniqueidentifier NOT NULL,
    [ReferenceNo] nvarchar(max) NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [RaisedById] uniqueidentifier NULL,
    [NonConformanceId] uniqueidentifier NULL,
    [AuditId] uniqueidentifier NULL,
    [CapaRequestStatus] int NOT NULL,
    [Priority] int NOT NULL,
    [DueDate] datetime2 NULL,
    [LogStatus] int NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_CapaRequestLogs] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [CapaRootCauseMethodologies] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    CONSTRAINT [PK_CapaRootCauseMethodologies] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [Categories] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [ParentId] uniqueidentifier NULL,
    [IsArchive] bit NOT NULL,
    [ArchiveById] uniqueidentifier NULL,
    [ArchiveParentId] uniqueidentifier NULL,
    [IsDeleted] bit NOT NULL,
    [DeletedBy] uniqueidentifier NULL,
    [DeletedDate] datetime2 NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ModifiedDate] datetime2 NULL,
    CONSTRAINT [PK_Categories] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [CategoryRolePermissions] (
    [Id] uniqueidentifier NOT NULL,
    [CategoryId] uniqueidentifier NOT NULL,
    [RoleId] uniqueidentifier NOT NULL,
    [ParentId] uniqueidentifier NULL,
    [StartDate] datetime2 NULL,
    [EndDate] datetime2 NULL,
    [IsTimeBound] bit NOT NULL,
    [IsAllowDownload] bit NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_CategoryRolePermissions] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [CategoryUserPermissions] (
    [Id] uniqueidentifier NOT NULL,
    [CategoryId] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    [ParentId] uniqueidentifier NULL,
    [StartDate] datetime2 NULL,
    [EndDate] datetime2 NULL,
    [IsTimeBound] bit NOT NULL,
    [IsAllowDownload] bit NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_CategoryUserPermissions] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [Clients] (
    [Id] uniqueidentifier NOT NULL,
    [CompanyName] nvarchar(max) NOT NULL,
    [ContactPerson] nvarchar(max) NULL,
    [Email] nvarchar(max) NULL,
    [PhoneNo] nvarchar(max) NULL,
    [Address] nvarchar(max) NULL,
    CONSTRAINT [PK_Clients] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [CompanyProfiles] (
    [Id] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_CompanyProfiles] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [ComplaintAttachmentChunks] (
    [Id] uniqueidentifier NOT NULL,
    [ComplaintAttachmentId] uniqueidentifier NOT NULL,
    [ChunkIndex] int NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [Size] bigint NOT NULL,
    CONSTRAINT [PK_ComplaintAttachmentChunks] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [ComplaintAttachments] (
    [Id] uniqueidentifier NOT NULL,
    [ComplaintId] uniqueidentifier NOT NULL,
    [FileName] nvarchar(max) NULL,
    [FileSize] bigint NOT NULL,
    [Extension] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [TotalChunk] int NOT NULL,
    [IsAllChunkUploaded] bit NOT NULL,
    [StorageSettingId] uniqueidentifier NULL,
    [Key] varbinary(max) NULL,
    [IV] varbinary(max) NULL,
    [UploadedById] uniqueidentifier NOT NULL,
    [UploadedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_ComplaintAttachments] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [ComplaintInvestigations] (
    [Id] uniqueidentifier NOT NULL,
    [ComplaintId] uniqueidentifier NOT NULL,
    [InvestigatorId] uniqueidentifier NOT NULL,
    [Findings] nvarchar(max) NOT NULL,
    [Recommendations] nvarchar(max) NOT NULL,
    [Status] int NOT NULL,
    [FollowUpDate] datetime2 NULL,
    [ActionRequired] bit NOT NULL,
    CONSTRAINT [PK_ComplaintInvestigations] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [ComplaintTypes] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    CONSTRAINT [PK_ComplaintTypes] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [Courses] (
    [Id] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [AutoAssignToNewEmployee] bit NOT NULL,
    [CourseStatus] int NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_Courses] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [CourseSessionMediaChunks] (
    [Id] uniqueidentifier NOT NULL,
    [CourseSessionMediaId] uniqueidentifier NOT NULL,
    [ChunkIndex] int NOT NULL,
    [TotalChunk] int NOT NULL,
    [Size] bigint NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    CONSTRAINT [PK_CourseSessionMediaChunks] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [CourseSessionMedias] (
    [Id] uniqueidentifier NOT NULL,
    [CourseSessionId] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [MediaType] nvarchar(max) NULL,
    [IsChunk] bit NOT NULL,
    [IsAllChunkUploaded] bit NOT NULL,
    [StorageSettingId] uniqueidentifier NULL,
    [Key] varbinary(max) NULL,
    [IV] varbinary(max) NULL,
    CONSTRAINT [PK_CourseSessionMedias] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [CourseSessionMediaTokens] (
    [Id] uniqueidentifier NOT NULL,
    [CourseSessionMediaId] uniqueidentifier NOT NULL,
    [Token] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_CourseSessionMediaTokens] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [Departments] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    CONSTRAINT [PK_Departments] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [DocumentChunks] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentVersionId] uniqueidentifier NOT NULL,
    [ChunkIndex] int NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    CONSTRAINT [PK_DocumentChunks] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [DocumentIndexes] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentVersionId] uniqueidentifier NOT NULL,
    [Content] nvarchar(max) NULL,
    CONSTRAINT [PK_DocumentIndexes] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [DocumentMetaTags] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Type] int NOT NULL,
    [IsEditable] bit NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_DocumentMetaTags] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [DocumentSignatures] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [SignatureUrl] nvarchar(max) NOT NULL,
    [SignatureUserId] uniqueidentifier NOT NULL,
    [SignatureDate] datetime2 NOT NULL,
    CONSTRAINT [PK_DocumentSignatures] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [DocumentTokens] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [Token] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_DocumentTokens] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [DocumentVersions] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [Key] varbinary(max) NULL,
    [IV] varbinary(max) NULL,
    [IsCurrentVersion] bit NOT NULL,
    [VersionNumber] int NOT NULL,
    [IsChunk] bit NOT NULL,
    [IsAllChunkUploaded] bit NOT NULL,
    [SignById] uniqueidentifier NULL,
    [SignDate] datetime2 NULL,
    [Comment] nvarchar(max) NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ModifiedBy] uniqueidentifier NOT NULL,
    [ModifiedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_DocumentVersions] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [EmailSMTPSettings] (
    [Id] uniqueidentifier NOT NULL,
    [UseHttpsProtocol] bit NOT NULL,
    [EncryptionType] nvarchar(max) NULL,
    [Host] nvarchar(max) NOT NULL,
    [Port] int NOT NULL,
    [UseDefaultCredentials] bit NOT NULL,
    [FilterIpAddress] bit NOT NULL,
    [EmailServerUserName] nvarchar(max) NOT NULL,
    [EmailServerPassword] nvarchar(max) NOT NULL,
    [FromEmail] nvarchar(max) NULL,
    [FromName] nvarchar(max) NULL,
    [IsDefault] bit NOT NULL,
    [IsDeleted] bit NOT NULL,
    CONSTRAINT [PK_EmailSMTPSettings] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [EmployeeCourseSessionQuizzes] (
    [Id] uniqueidentifier NOT NULL,
    [EmployeeCourseSessionId] uniqueidentifier NOT NULL,
    [IsPassed] bit NOT NULL,
    [ScorePercentage] decimal(18,2) NOT NULL,
    [StartDate] datetime2 NOT NULL,
    [SubmittedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_EmployeeCourseSessionQuizzes] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [FileRequestDocuments] (
    [Id] uniqueidentifier NOT NULL,
    [FileRequestId] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [StorageSettingId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_FileRequestDocuments] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [MatTableSettings] (
    [Id] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    [ScreenName] nvarchar(max) NOT NULL,
    [Settings] nvarchar(max) NOT NULL,
    CONSTRAINT [PK_MatTableSettings] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [Modules] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Order] int NOT NULL,
    CONSTRAINT [PK_Modules] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [NLog] (
    [Id] uniqueidentifier NOT NULL,
    [Logged] datetime2 NOT NULL,
    [Level] nvarchar(max) NOT NULL,
    [Message] nvarchar(max) NULL,
    [Source] nvarchar(max) NULL,
    [Exception] nvarchar(max) NULL,
    CONSTRAINT [PK_NLog] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [NonConformanceLogs] (
    [Id] uniqueidentifier NOT NULL,
    [NonConformanceId] uniqueidentifier NOT NULL,
    [NCNumber] nvarchar(max) NOT NULL,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [ReportedById] uniqueidentifier NOT NULL,
    [DepartmentId] uniqueidentifier NULL,
    [Severity] int NOT NULL,
    [Status] int NOT NULL,
    [ClosedDate] datetime2 NULL,
    [AuditId] uniqueidentifier NULL,
    [LogStatus] int NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_NonConformanceLogs] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [NonConformanceRespAttachmentChunks] (
    [Id] uniqueidentifier NOT NULL,
    [NonConformanceRespAttachmentId] uniqueidentifier NOT NULL,
    [ChunkIndex] int NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [Size] bigint NOT NULL,
    CONSTRAINT [PK_NonConformanceRespAttachmentChunks] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [NonConformanceResponseTypes] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    CONSTRAINT [PK_NonConformanceResponseTypes] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [PageHelpers] (
    [Id] uniqueidentifier NOT NULL,
    [Code] nvarchar(max) NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    CONSTRAINT [PK_PageHelpers] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [Reminders] (
    [Id] uniqueidentifier NOT NULL,
    [Subject] nvarchar(max) NOT NULL,
    [Message] nvarchar(max) NOT NULL,
    [DocumentId] uniqueidentifier NULL,
    [Frequency] int NULL,
    [StartDate] datetime2 NOT NULL,
    [EndDate] datetime2 NULL,
    [DayOfWeek] int NULL,
    [IsRepeated] bit NOT NULL,
    [IsEmailNotification] bit NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [IsDeleted] bit NOT NULL,
    CONSTRAINT [PK_Reminders] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [RiskAttachmentChunks] (
    [Id] uniqueidentifier NOT NULL,
    [RiskAttachmentId] uniqueidentifier NOT NULL,
    [ChunkIndex] int NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    CONSTRAINT [PK_RiskAttachmentChunks] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [RiskCategories] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    CONSTRAINT [PK_RiskCategories] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [RiskMatrixLevels] (
    [Id] uniqueidentifier NOT NULL,
    [ScoreMin] int NOT NULL,
    [ScoreMax] int NOT NULL,
    [RiskLevel] nvarchar(max) NOT NULL,
    CONSTRAINT [PK_RiskMatrixLevels] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [SendEmails] (
    [Id] uniqueidentifier NOT NULL,
    [Subject] nvarchar(max) NOT NULL,
    [Message] nvarchar(max) NOT NULL,
    [FromEmail] nvarchar(max) NULL,
    [FromName] nvarchar(max) NULL,
    [Email] nvarchar(max) NOT NULL,
    [ToName] nvarchar(max) NULL,
    [IsSend] bit NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_SendEmails] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [StorageSettings] (
    [Id] uniqueidentifier NOT NULL,
    [StorageType] int NOT NULL,
    [JsonValue] nvarchar(max) NULL,
    [EnableEncryption] bit NOT NULL,
    CONSTRAINT [PK_StorageSettings] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [UserNotifications] (
    [Id] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    [ReferenceId] uniqueidentifier NULL,
    [NotificationsType] int NOT NULL,
    [Message] nvarchar(max) NOT NULL,
    [IsRead] bit NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_UserNotifications] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [Workflows] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [IsWorkflowSetup] bit NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_Workflows] PRIMARY KEY ([Id])
);
GO


CREATE TABLE [AspNetRoleClaims] (
    [Id] int NOT NULL IDENTITY,
    [RoleId] uniqueidentifier NOT NULL,
    [ClaimType] nvarchar(max) NULL,
    [ClaimValue] nvarchar(max) NULL,
    CONSTRAINT [PK_AspNetRoleClaims] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AspNetRoleClaims_AspNetRoles_RoleId] FOREIGN KEY ([RoleId]) REFERENCES [AspNetRoles] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AspNetUserClaims] (
    [Id] int NOT NULL IDENTITY,
    [UserId] uniqueidentifier NOT NULL,
    [ClaimType] nvarchar(max) NULL,
    [ClaimValue] nvarchar(max) NULL,
    CONSTRAINT [PK_AspNetUserClaims] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AspNetUserClaims_AspNetUsers_UserId] FOREIGN KEY ([UserId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AspNetUserLogins] (
    [LoginProvider] nvarchar(450) NOT NULL,
    [ProviderKey] nvarchar(450) NOT NULL,
    [ProviderDisplayName] nvarchar(max) NULL,
    [UserId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AspNetUserLogins] PRIMARY KEY ([LoginProvider], [ProviderKey]),
    CONSTRAINT [FK_AspNetUserLogins_AspNetUsers_UserId] FOREIGN KEY ([UserId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AspNetUserRoles] (
    [UserId] uniqueidentifier NOT NULL,
    [RoleId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AspNetUserRoles] PRIMARY KEY ([UserId], [RoleId]),
    CONSTRAINT [FK_AspNetUserRoles_AspNetRoles_RoleId] FOREIGN KEY ([RoleId]) REFERENCES [AspNetRoles] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_AspNetUserRoles_AspNetUsers_UserId] FOREIGN KEY ([UserId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AspNetUserTokens] (
    [UserId] uniqueidentifier NOT NULL,
    [LoginProvider] nvarchar(450) NOT NULL,
    [Name] nvarchar(450) NOT NULL,
    [Value] nvarchar(max) NULL,
    CONSTRAINT [PK_AspNetUserTokens] PRIMARY KEY ([UserId], [LoginProvider], [Name]),
    CONSTRAINT [FK_AspNetUserTokens_AspNetUsers_UserId] FOREIGN KEY ([UserId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [ComplaintActions] (
    [Id] uniqueidentifier NOT NULL,
    [ComplaintId] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [ResponsibleId] uniqueidentifier NULL,
    [DueDate] datetime2 NULL,
    [Status] int NOT NULL,
    [CompletedDate] datetime2 NULL,
    CONSTRAINT [PK_ComplaintActions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_ComplaintActions_AspNetUsers_ResponsibleId] FOREIGN KEY ([ResponsibleId]) REFERENCES [AspNetUsers] ([Id])
);
GO


CREATE TABLE [ComplaintComments] (
    [Id] uniqueidentifier NOT NULL,
    [ComplaintId] uniqueidentifier NOT NULL,
    [CommentText] nvarchar(max) NOT NULL,
    [CommentedAt] datetime2 NOT NULL,
    [CommentedById] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ComplaintComments] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_ComplaintComments_AspNetUsers_CommentedById] FOREIGN KEY ([CommentedById]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [ComplaintRootCauses] (
    [Id] uniqueidentifier NOT NULL,
    [ComplaintId] uniqueidentifier NOT NULL,
    [Description] nvarchar(max) NULL,
    [CreatedById] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_ComplaintRootCauses] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_ComplaintRootCauses_AspNetUsers_CreatedById] FOREIGN KEY ([CreatedById]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [DocumentComments] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [Comment] nvarchar(max) NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_DocumentComments] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_DocumentComments_AspNetUsers_CreatedBy] FOREIGN KEY ([CreatedBy]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [Documents] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [DocumentNumber] nvarchar(max) NOT NULL,
    [CategoryId] uniqueidentifier NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [StorageSettingId] uniqueidentifier NULL,
    [StorageType] int NOT NULL,
    [Key] varbinary(max) NULL,
    [IV] varbinary(max) NULL,
    [IsChunk] bit NOT NULL,
    [IsAllChunkUploaded] bit NOT NULL,
    [IsAddedPageIndxing] bit NOT NULL,
    [IsShared] bit NOT NULL,
    [IsArchive] bit NOT NULL,
    [SignById] uniqueidentifier NULL,
    [SignDate] datetime2 NULL,
    [Comment] nvarchar(max) NULL,
    [RetentionDate] date NULL,
    [RetentionPeriodInDays] int NULL,
    [OnExpiryAction] int NULL,
    [IsDeleted] bit NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ModifiedDate] datetime2 NULL,
    CONSTRAINT [PK_Documents] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_Documents_Categories_CategoryId] FOREIGN KEY ([CategoryId]) REFERENCES [Categories] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [ComplaintLogs] (
    [Id] uniqueidentifier NOT NULL,
    [ComplaintId] uniqueidentifier NOT NULL,
    [LogStatus] int NOT NULL,
    [ComplaintNo] nvarchar(max) NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NOT NULL,
    [ComplaintDate] datetime2 NOT NULL,
    [ReportedBy] int NOT NULL,
    [AssignedToId] uniqueidentifier NULL,
    [ComplaintTypeId] uniqueidentifier NOT NULL,
    [Priority] int NOT NULL,
    [Status] int NOT NULL,
    [ResolutionSummary] nvarchar(max) NULL,
    [CreatedDate] datetime2 NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ComplaintLogs] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_ComplaintLogs_AspNetUsers_AssignedToId] FOREIGN KEY ([AssignedToId]) REFERENCES [AspNetUsers] ([Id]),
    CONSTRAINT [FK_ComplaintLogs_ComplaintTypes_ComplaintTypeId] FOREIGN KEY ([ComplaintTypeId]) REFERENCES [ComplaintTypes] ([Id]) ON DELETE NO ACTION
);
GO


CREATE TABLE [Complaints] (
    [Id] uniqueidentifier NOT NULL,
    [ComplaintNo] nvarchar(max) NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NOT NULL,
    [ComplaintDate] datetime2 NOT NULL,
    [ReportedBy] int NOT NULL,
    [AssignedToId] uniqueidentifier NULL,
    [ComplaintTypeId] uniqueidentifier NOT NULL,
    [Priority] int NOT NULL,
    [Status] int NOT NULL,
    [ResolutionSummary] nvarchar(max) NULL,
    CONSTRAINT [PK_Complaints] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_Complaints_AspNetUsers_AssignedToId] FOREIGN KEY ([AssignedToId]) REFERENCES [AspNetUsers] ([Id]),
    CONSTRAINT [FK_Complaints_ComplaintTypes_ComplaintTypeId] FOREIGN KEY ([ComplaintTypeId]) REFERENCES [ComplaintTypes] ([Id]) ON DELETE NO ACTION
);
GO


CREATE TABLE [CourseSessions] (
    [Id] uniqueidentifier NOT NULL,
    [CourseId] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    CONSTRAINT [PK_CourseSessions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_CourseSessions_Courses_CourseId] FOREIGN KEY ([CourseId]) REFERENCES [Courses] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [EmployeeCourses] (
    [Id] uniqueidentifier NOT NULL,
    [EmployeeId] uniqueidentifier NOT NULL,
    [CourseId] uniqueidentifier NOT NULL,
    [Status] int NOT NULL,
    [EmailStatus] int NOT NULL,
    [Link] nvarchar(max) NOT NULL,
    [CompletedDate] datetime2 NULL,
    CONSTRAINT [PK_EmployeeCourses] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_EmployeeCourses_AspNetUsers_EmployeeId] FOREIGN KEY ([EmployeeId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_EmployeeCourses_Courses_CourseId] FOREIGN KEY ([CourseId]) REFERENCES [Courses] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AuditTemplates] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [IconName] nvarchar(max) NULL,
    [AuditType] int NOT NULL,
    [DepartmentId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_AuditTemplates] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AuditTemplates_Departments_DepartmentId] FOREIGN KEY ([DepartmentId]) REFERENCES [Departments] ([Id])
);
GO


CREATE TABLE [EmployeeCourseSessionQuizAnswers] (
    [Id] uniqueidentifier NOT NULL,
    [EmployeeCourseSessionQuizId] uniqueidentifier NOT NULL,
    [QuestionId] uniqueidentifier NOT NULL,
    [IsCorrect] bit NOT NULL,
    CONSTRAINT [PK_EmployeeCourseSessionQuizAnswers] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_EmployeeCourseSessionQuizAnswers_EmployeeCourseSessionQuizzes_EmployeeCourseSessionQuizId] FOREIGN KEY ([EmployeeCourseSessionQuizId]) REFERENCES [EmployeeCourseSessionQuizzes] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [Pages] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Order] int NOT NULL,
    [ModuleId] uniqueidentifier NULL,
    CONSTRAINT [PK_Pages] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_Pages_Modules_ModuleId] FOREIGN KEY ([ModuleId]) REFERENCES [Modules] ([Id])
);
GO


CREATE TABLE [DailyReminders] (
    [Id] uniqueidentifier NOT NULL,
    [ReminderId] uniqueidentifier NOT NULL,
    [DayOfWeek] int NOT NULL,
    CONSTRAINT [PK_DailyReminders] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_DailyReminders_Reminders_ReminderId] FOREIGN KEY ([ReminderId]) REFERENCES [Reminders] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [HalfYearlyReminders] (
    [Id] uniqueidentifier NOT NULL,
    [ReminderId] uniqueidentifier NOT NULL,
    [Month] int NOT NULL,
    [Day] int NOT NULL,
    CONSTRAINT [PK_HalfYearlyReminders] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_HalfYearlyReminders_Reminders_ReminderId] FOREIGN KEY ([ReminderId]) REFERENCES [Reminders] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [QuarterlyReminders] (
    [Id] uniqueidentifier NOT NULL,
    [ReminderId] uniqueidentifier NOT NULL,
    [Month] int NOT NULL,
    [Day] int NOT NULL,
    CONSTRAINT [PK_QuarterlyReminders] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_QuarterlyReminders_Reminders_ReminderId] FOREIGN KEY ([ReminderId]) REFERENCES [Reminders] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [ReminderSchedulers] (
    [Id] uniqueidentifier NOT NULL,
    [ReminderId] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    [Subject] nvarchar(max) NOT NULL,
    [Message] nvarchar(max) NOT NULL,
    [IsRead] bit NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_ReminderSchedulers] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_ReminderSchedulers_Reminders_ReminderId] FOREIGN KEY ([ReminderId]) REFERENCES [Reminders] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [ReminderUsers] (
    [Id] uniqueidentifier NOT NULL,
    [ReminderId] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ReminderUsers] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_ReminderUsers_AspNetUsers_UserId] FOREIGN KEY ([UserId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_ReminderUsers_Reminders_ReminderId] FOREIGN KEY ([ReminderId]) REFERENCES [Reminders] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [RiskLogs] (
    [Id] uniqueidentifier NOT NULL,
    [RiskId] uniqueidentifier NOT NULL,
    [LogStatus] int NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [Status] int NOT NULL,
    [Likelihood] int NOT NULL,
    [Severity] int NOT NULL,
    [RiskScore] int NOT NULL,
    [RiskLevel] nvarchar(max) NULL,
    [RiskCategoryId] uniqueidentifier NOT NULL,
    [AssignedToId] uniqueidentifier NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_RiskLogs] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_RiskLogs_AspNetUsers_AssignedToId] FOREIGN KEY ([AssignedToId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE NO ACTION,
    CONSTRAINT [FK_RiskLogs_AspNetUsers_CreatedBy] FOREIGN KEY ([CreatedBy]) REFERENCES [AspNetUsers] ([Id]) ON DELETE NO ACTION,
    CONSTRAINT [FK_RiskLogs_RiskCategories_RiskCategoryId] FOREIGN KEY ([RiskCategoryId]) REFERENCES [RiskCategories] ([Id]) ON DELETE NO ACTION
);
GO


CREATE TABLE [Risks] (
    [Id] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [Status] int NOT NULL,
    [Likelihood] int NOT NULL,
    [Severity] int NOT NULL,
    [RiskScore] int NOT NULL,
    [RiskLevel] nvarchar(max) NULL,
    [RiskCategoryId] uniqueidentifier NOT NULL,
    [AssignedToId] uniqueidentifier NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_Risks] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_Risks_AspNetUsers_AssignedToId] FOREIGN KEY ([AssignedToId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE NO ACTION,
    CONSTRAINT [FK_Risks_AspNetUsers_CreatedBy] FOREIGN KEY ([CreatedBy]) REFERENCES [AspNetUsers] ([Id]) ON DELETE NO ACTION,
    CONSTRAINT [FK_Risks_RiskCategories_RiskCategoryId] FOREIGN KEY ([RiskCategoryId]) REFERENCES [RiskCategories] ([Id]) ON DELETE NO ACTION
);
GO


CREATE TABLE [WorkflowSteps] (
    [Id] uniqueidentifier NOT NULL,
    [WorkflowId] uniqueidentifier NOT NULL,
    [StepName] nvarchar(max) NOT NULL,
    [CreatedAt] datetime2 NOT NULL,
    [UpdatedAt] datetime2 NOT NULL,
    CONSTRAINT [PK_WorkflowSteps] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_WorkflowSteps_Workflows_WorkflowId] FOREIGN KEY ([WorkflowId]) REFERENCES [Workflows] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [WorkflowTransitions] (
    [Id] uniqueidentifier NOT NULL,
    [WorkflowId] uniqueidentifier NOT NULL,
    [IsFirstTransaction] bit NOT NULL,
    [IsUploadDocumentVersion] bit NOT NULL,
    CONSTRAINT [PK_WorkflowTransitions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_WorkflowTransitions_Workflows_WorkflowId] FOREIGN KEY ([WorkflowId]) REFERENCES [Workflows] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [DocumentAuditTrails] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NULL,
    [CategoryId] uniqueidentifier NULL,
    [OperationName] int NOT NULL,
    [AssignToUserId] uniqueidentifier NULL,
    [AssignToRoleId] uniqueidentifier NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_DocumentAuditTrails] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_DocumentAuditTrails_Categories_CategoryId] FOREIGN KEY ([CategoryId]) REFERENCES [Categories] ([Id]),
    CONSTRAINT [FK_DocumentAuditTrails_Documents_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Documents] ([Id])
);
GO


CREATE TABLE [DocumentMetaDatas] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [DocumentMetaTagId] uniqueidentifier NULL,
    [Metatag] nvarchar(max) NULL,
    [MetaTagDate] datetime2 NULL,
    CONSTRAINT [PK_DocumentMetaDatas] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_DocumentMetaDatas_DocumentMetaTags_DocumentMetaTagId] FOREIGN KEY ([DocumentMetaTagId]) REFERENCES [DocumentMetaTags] ([Id]),
    CONSTRAINT [FK_DocumentMetaDatas_Documents_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Documents] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [DocumentRolePermissions] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [RoleId] uniqueidentifier NOT NULL,
    [IsTimeBound] bit NOT NULL,
    [StartDate] datetime2 NULL,
    [EndDate] datetime2 NULL,
    [IsAllowDownload] bit NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_DocumentRolePermissions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_DocumentRolePermissions_Documents_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Documents] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [DocumentShareableLinks] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [LinkCode] nvarchar(max) NOT NULL,
    [LinkExpiryTime] datetime2 NULL,
    [Password] nvarchar(max) NULL,
    [IsAllowDownload] bit NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_DocumentShareableLinks] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_DocumentShareableLinks_Documents_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Documents] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [DocumentUserPermissions] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    [IsTimeBound] bit NOT NULL,
    [StartDate] datetime2 NULL,
    [EndDate] datetime2 NULL,
    [IsAllowDownload] bit NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_DocumentUserPermissions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_DocumentUserPermissions_Documents_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Documents] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [WorkflowInstances] (
    [Id] uniqueidentifier NOT NULL,
    [WorkflowId] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [Status] int NOT NULL,
    [UpdatedAt] datetime2 NULL,
    CONSTRAINT [PK_WorkflowInstances] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_WorkflowInstances_Documents_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Documents] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [CourseSessionQuizzes] (
    [Id] uniqueidentifier NOT NULL,
    [CourseSessionId] uniqueidentifier NOT NULL,
    [PassingScore] decimal(18,2) NOT NULL,
    CONSTRAINT [PK_CourseSessionQuizzes] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_CourseSessionQuizzes_CourseSessions_CourseSessionId] FOREIGN KEY ([CourseSessionId]) REFERENCES [CourseSessions] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [EmployeeCourseSessions] (
    [Id] uniqueidentifier NOT NULL,
    [EmployeeId] uniqueidentifier NOT NULL,
    [EmployeeCourseId] uniqueidentifier NULL,
    [CourseSessionId] uniqueidentifier NOT NULL,
    [IsPassed] bit NOT NULL,
    [CompletedDate] datetime2 NULL,
    CONSTRAINT [PK_EmployeeCourseSessions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_EmployeeCourseSessions_CourseSessions_CourseSessionId] FOREIGN KEY ([CourseSessionId]) REFERENCES [CourseSessions] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_EmployeeCourseSessions_EmployeeCourses_EmployeeCourseId] FOREIGN KEY ([EmployeeCourseId]) REFERENCES [EmployeeCourses] ([Id])
);
GO


CREATE TABLE [Audits] (
    [Id] uniqueidentifier NOT NULL,
    [AuditNumber] nvarchar(max) NOT NULL,
    [Title] nvarchar(max) NULL,
    [AuditTemplateId] uniqueidentifier NOT NULL,
    [AuditorId] uniqueidentifier NOT NULL,
    [Status] int NOT NULL,
    [TotalScore] decimal(18,2) NOT NULL,
    [EffectiveScore] decimal(18,2) NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_Audits] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_Audits_AspNetUsers_AuditorId] FOREIGN KEY ([AuditorId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_Audits_AuditTemplates_AuditTemplateId] FOREIGN KEY ([AuditTemplateId]) REFERENCES [AuditTemplates] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AuditTemplateQuestions] (
    [Id] uniqueidentifier NOT NULL,
    [AuditTemplateId] uniqueidentifier NOT NULL,
    [Question] nvarchar(max) NOT NULL,
    [InputType] int NOT NULL,
    [MaxScore] int NOT NULL,
    [OrderNo] int NOT NULL,
    CONSTRAINT [PK_AuditTemplateQuestions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AuditTemplateQuestions_AuditTemplates_AuditTemplateId] FOREIGN KEY ([AuditTemplateId]) REFERENCES [AuditTemplates] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [EmployeeCourseSessionQuizAnswerOptions] (
    [Id] uniqueidentifier NOT NULL,
    [EmployeeCourseSessionQuizAnswerId] uniqueidentifier NOT NULL,
    [OptionId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_EmployeeCourseSessionQuizAnswerOptions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_EmployeeCourseSessionQuizAnswerOptions_EmployeeCourseSessionQuizAnswers_EmployeeCourseSessionQuizAnswerId] FOREIGN KEY ([EmployeeCourseSessionQuizAnswerId]) REFERENCES [EmployeeCourseSessionQuizAnswers] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [Actions] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Order] int NOT NULL,
    [PageId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Actions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_Actions_Pages_PageId] FOREIGN KEY ([PageId]) REFERENCES [Pages] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [RiskAttachments] (
    [Id] uniqueidentifier NOT NULL,
    [StorageSettingId] uniqueidentifier NULL,
    [Key] varbinary(max) NULL,
    [IV] varbinary(max) NULL,
    [RiskId] uniqueidentifier NULL,
    CONSTRAINT [PK_RiskAttachments] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_RiskAttachments_Risks_RiskId] FOREIGN KEY ([RiskId]) REFERENCES [Risks] ([Id])
);
GO


CREATE TABLE [RiskControls] (
    [Id] uniqueidentifier NOT NULL,
    [RiskId] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [ControlType] int NOT NULL,
    [ImplementationDate] datetime2 NOT NULL,
    [ReviewDate] datetime2 NULL,
    [Status] int NOT NULL,
    [Effectiveness] int NOT NULL,
    [ResponsibleId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_RiskControls] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_RiskControls_AspNetUsers_ResponsibleId] FOREIGN KEY ([ResponsibleId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE NO ACTION,
    CONSTRAINT [FK_RiskControls_Risks_RiskId] FOREIGN KEY ([RiskId]) REFERENCES [Risks] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [RiskReviews] (
    [Id] uniqueidentifier NOT NULL,
    [RiskId] uniqueidentifier NOT NULL,
    [ReviewerId] uniqueidentifier NOT NULL,
    [Likelihood] int NOT NULL,
    [Impact] int NOT NULL,
    [RiskScore] int NOT NULL,
    [RiskLevel] nvarchar(max) NULL,
    [ReviewDate] datetime2 NOT NULL,
    [Comments] nvarchar(max) NULL,
    CONSTRAINT [PK_RiskReviews] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_RiskReviews_AspNetUsers_ReviewerId] FOREIGN KEY ([ReviewerId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE NO ACTION,
    CONSTRAINT [FK_RiskReviews_Risks_RiskId] FOREIGN KEY ([RiskId]) REFERENCES [Risks] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [QuizQuestions] (
    [Id] uniqueidentifier NOT NULL,
    [CourseSessionQuizId] uniqueidentifier NOT NULL,
    [QuestionText] nvarchar(max) NOT NULL,
    [QuestionType] int NOT NULL,
    [OrderNo] int NOT NULL,
    CONSTRAINT [PK_QuizQuestions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_QuizQuestions_CourseSessionQuizzes_CourseSessionQuizId] FOREIGN KEY ([CourseSessionQuizId]) REFERENCES [CourseSessionQuizzes] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [EmployeeCourseSessionMedias] (
    [Id] uniqueidentifier NOT NULL,
    [EmployeeCourseSessionId] uniqueidentifier NOT NULL,
    [CourseSessionMediaId] uniqueidentifier NOT NULL,
    [ModifiedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_EmployeeCourseSessionMedias] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_EmployeeCourseSessionMedias_EmployeeCourseSessions_EmployeeCourseSessionId] FOREIGN KEY ([EmployeeCourseSessionId]) REFERENCES [EmployeeCourseSessions] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AuditResponses] (
    [Id] uniqueidentifier NOT NULL,
    [AuditId] uniqueidentifier NOT NULL,
    [QuestionId] uniqueidentifier NOT NULL,
    [Response] nvarchar(max) NULL,
    [Score] int NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_AuditResponses] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AuditResponses_Audits_AuditId] FOREIGN KEY ([AuditId]) REFERENCES [Audits] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AuditReviewers] (
    [Id] uniqueidentifier NOT NULL,
    [AuditId] uniqueidentifier NOT NULL,
    [ReviewerId] uniqueidentifier NULL,
    [SubmitterId] uniqueidentifier NOT NULL,
    [Comments] nvarchar(max) NULL,
    [AuditStatus] int NOT NULL,
    [ReviewedOn] datetime2 NOT NULL,
    CONSTRAINT [PK_AuditReviewers] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AuditReviewers_AspNetUsers_ReviewerId] FOREIGN KEY ([ReviewerId]) REFERENCES [AspNetUsers] ([Id]),
    CONSTRAINT [FK_AuditReviewers_AspNetUsers_SubmitterId] FOREIGN KEY ([SubmitterId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE NO ACTION,
    CONSTRAINT [FK_AuditReviewers_Audits_AuditId] FOREIGN KEY ([AuditId]) REFERENCES [Audits] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AuditTemplateQuestionOptions] (
    [Id] uniqueidentifier NOT NULL,
    [AuditTemplateQuestionId] uniqueidentifier NOT NULL,
    [OptionText] nvarchar(max) NOT NULL,
    [OrderNo] int NOT NULL,
    CONSTRAINT [PK_AuditTemplateQuestionOptions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AuditTemplateQuestionOptions_AuditTemplateQuestions_AuditTemplateQuestionId] FOREIGN KEY ([AuditTemplateQuestionId]) REFERENCES [AuditTemplateQuestions] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [QuizQuestionOptions] (
    [Id] uniqueidentifier NOT NULL,
    [QuizQuestionId] uniqueidentifier NOT NULL,
    [OptionText] nvarchar(max) NOT NULL,
    [IsCorrect] bit NOT NULL,
    [IsDeleted] bit NOT NULL,
    [DeletedBy] uniqueidentifier NULL,
    CONSTRAINT [PK_QuizQuestionOptions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_QuizQuestionOptions_QuizQuestions_QuizQuestionId] FOREIGN KEY ([QuizQuestionId]) REFERENCES [QuizQuestions] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [AuditResponseAttachments] (
    [Id] uniqueidentifier NOT NULL,
    [AuditResponseId] uniqueidentifier NOT NULL,
    [FileName] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [FileSize] bigint NOT NULL,
    [TotalChunk] int NOT NULL,
    [IsAllChunkUploaded] bit NOT NULL,
    [StorageSettingId] uniqueidentifier NULL,
    [Key] varbinary(max) NULL,
    [IV] varbinary(max) NULL,
    [IsDeleted] bit NOT NULL,
    [ModifiedBy] uniqueidentifier NULL,
    CONSTRAINT [PK_AuditResponseAttachments] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AuditResponseAttachments_AuditResponses_AuditResponseId] FOREIGN KEY ([AuditResponseId]) REFERENCES [AuditResponses] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [NonConformances] (
    [Id] uniqueidentifier NOT NULL,
    [NCNumber] nvarchar(max) NOT NULL,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [ReportedById] uniqueidentifier NOT NULL,
    [DepartmentId] uniqueidentifier NULL,
    [Severity] int NOT NULL,
    [Status] int NOT NULL,
    [ClosedDate] datetime2 NULL,
    [AuditId] uniqueidentifier NULL,
    [AuditResponseId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [IsDeleted] bit NOT NULL,
    CONSTRAINT [PK_NonConformances] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_NonConformances_AspNetUsers_ReportedById] FOREIGN KEY ([ReportedById]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_NonConformances_AuditResponses_AuditResponseId] FOREIGN KEY ([AuditResponseId]) REFERENCES [AuditResponses] ([Id]),
    CONSTRAINT [FK_NonConformances_Audits_AuditId] FOREIGN KEY ([AuditId]) REFERENCES [Audits] ([Id]),
    CONSTRAINT [FK_NonConformances_Departments_DepartmentId] FOREIGN KEY ([DepartmentId]) REFERENCES [Departments] ([Id])
);
GO


CREATE TABLE [AuditResponseAttachmentChunks] (
    [Id] uniqueidentifier NOT NULL,
    [AuditResponseAttachmentId] uniqueidentifier NOT NULL,
    [ChunkIndex] int NOT NULL,
    [Url] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [Size] bigint NOT NULL,
    CONSTRAINT [PK_AuditResponseAttachmentChunks] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AuditResponseAttachmentChunks_AuditResponseAttachments_AuditResponseAttachmentId] FOREIGN KEY ([AuditResponseAttachmentId]) REFERENCES [AuditResponseAttachments] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [CapaRequests] (
    [Id] uniqueidentifier NOT NULL,
    [ReferenceNo] nvarchar(max) NOT NULL,
    [Title] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [RaisedById] uniqueidentifier NULL,
    [NonConformanceId] uniqueidentifier NULL,
    [AuditId] uniqueidentifier NULL,
    [AuditResponseId] uniqueidentifier NULL,
    [CapaRequestStatus] int NOT NULL,
    [Priority] int NOT NULL,
    [DueDate] datetime2 NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ModifiedDate] datetime2 NULL,
    CONSTRAINT [PK_CapaRequests] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_CapaRequests_AspNetUsers_RaisedById] FOREIGN KEY ([RaisedById]) REFERENCES [AspNetUsers] ([Id]),
    CONSTRAINT [FK_CapaRequests_AuditResponses_AuditResponseId] FOREIGN KEY ([AuditResponseId]) REFERENCES [AuditResponses] ([Id]),
    CONSTRAINT [FK_CapaRequests_Audits_AuditId] FOREIGN KEY ([AuditId]) REFERENCES [Audits] ([Id]),
    CONSTRAINT [FK_CapaRequests_NonConformances_NonConformanceId] FOREIGN KEY ([NonConformanceId]) REFERENCES [NonConformances] ([Id])
);
GO


CREATE TABLE [NonConformanceResponses] (
    [Id] uniqueidentifier NOT NULL,
    [NonConformanceId] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NULL,
    [NonConformanceResponseTypeId] uniqueidentifier NULL,
    [ResponseDescription] nvarchar(max) NULL,
    [ResponsiblePersonId] uniqueidentifier NULL,
    [DueDate] datetime2 NULL,
    [CompletionDate] datetime2 NULL,
    [IsEffective] bit NOT NULL,
    [VerifiedById] uniqueidentifier NULL,
    [VerificationDate] datetime2 NULL,
    CONSTRAINT [PK_NonConformanceResponses] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_NonConformanceResponses_AspNetUsers_ResponsiblePersonId] FOREIGN KEY ([ResponsiblePersonId]) REFERENCES [AspNetUsers] ([Id]),
    CONSTRAINT [FK_NonConformanceResponses_AspNetUsers_VerifiedById] FOREIGN KEY ([VerifiedById]) REFERENCES [AspNetUsers] ([Id]),
    CONSTRAINT [FK_NonConformanceResponses_NonConformanceResponseTypes_NonConformanceResponseTypeId] FOREIGN KEY ([NonConformanceResponseTypeId]) REFERENCES [NonConformanceResponseTypes] ([Id]),
    CONSTRAINT [FK_NonConformanceResponses_NonConformances_NonConformanceId] FOREIGN KEY ([NonConformanceId]) REFERENCES [NonConformances] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [CapaActions] (
    [Id] uniqueidentifier NOT NULL,
    [CapaRequestId] uniqueidentifier NOT NULL,
    [ActionDescription] nvarchar(max) NULL,
    [AssignToId] uniqueidentifier NULL,
    [DueDate] datetime2 NULL,
    [Status] int NOT NULL,
    [CompletedDate] datetime2 NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_CapaActions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_CapaActions_AspNetUsers_AssignToId] FOREIGN KEY ([AssignToId]) REFERENCES [AspNetUsers] ([Id]),
    CONSTRAINT [FK_CapaActions_AspNetUsers_CreatedBy] FOREIGN KEY ([CreatedBy]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_CapaActions_CapaRequests_CapaRequestId] FOREIGN KEY ([CapaRequestId]) REFERENCES [CapaRequests] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [CapaAttachments] (
    [Id] uniqueidentifier NOT NULL,
    [CapaRequestId] uniqueidentifier NOT NULL,
    [FileName] nvarchar(max) NOT NULL,
    [FileSize] bigint NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    [IsChunk] bit NOT NULL,
    [TotalChunk] int NOT NULL,
    [IsAllChunkUploaded] bit NOT NULL,
    [StorageSettingId] uniqueidentifier NULL,
    [Key] varbinary(max) NULL,
    [IV] varbinary(max) NULL,
    CONSTRAINT [PK_CapaAttachments] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_CapaAttachments_CapaRequests_CapaRequestId] FOREIGN KEY ([CapaRequestId]) REFERENCES [CapaRequests] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [CapaReviews] (
    [Id] uniqueidentifier NOT NULL,
    [CapaRequestId] uniqueidentifier NOT NULL,
    [ReviewedById] uniqueidentifier NOT NULL,
    [ReviewComment] nvarchar(max) NULL,
    [Status] int NOT NULL,
    [ReviewedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_CapaReviews] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_CapaReviews_AspNetUsers_ReviewedById] FOREIGN KEY ([ReviewedById]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_CapaReviews_CapaRequests_CapaRequestId] FOREIGN KEY ([CapaRequestId]) REFERENCES [CapaRequests] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [CapaRootCauses] (
    [Id] uniqueidentifier NOT NULL,
    [CapaRequestId] uniqueidentifier NOT NULL,
    [MethodologyId] uniqueidentifier NULL,
    [Description] nvarchar(max) NULL,
    [CreatedById] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_CapaRootCauses] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_CapaRootCauses_AspNetUsers_CreatedById] FOREIGN KEY ([CreatedById]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_CapaRootCauses_CapaRequests_CapaRequestId] FOREIGN KEY ([CapaRequestId]) REFERENCES [CapaRequests] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_CapaRootCauses_CapaRootCauseMethodologies_MethodologyId] FOREIGN KEY ([MethodologyId]) REFERENCES [CapaRootCauseMethodologies] ([Id])
);
GO


CREATE TABLE [NonConformanceRespAttachments] (
    [Id] uniqueidentifier NOT NULL,
    [NonConformanceResponseId] uniqueidentifier NOT NULL,
    [FileName] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [StorageSettingId] uniqueidentifier NULL,
    [Key] varbinary(max) NULL,
    [IV] varbinary(max) NULL,
    [TotalChunk] int NOT NULL,
    [IsAllChunkUploaded] bit NOT NULL,
    CONSTRAINT [PK_NonConformanceRespAttachments] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_NonConformanceRespAttachments_NonConformanceResponses_NonConformanceResponseId] FOREIGN KEY ([NonConformanceResponseId]) REFERENCES [NonConformanceResponses] ([Id]) ON DELETE CASCADE
);
GO


CREATE INDEX [IX_Actions_PageId] ON [Actions] ([PageId]);
GO


CREATE INDEX [IX_AspNetRoleClaims_RoleId] ON [AspNetRoleClaims] ([RoleId]);
GO


CREATE UNIQUE INDEX [RoleNameIndex] ON [AspNetRoles] ([NormalizedName]) WHERE [NormalizedName] IS NOT NULL;
GO


CREATE INDEX [IX_AspNetUserClaims_UserId] ON [AspNetUserClaims] ([UserId]);
GO


CREATE INDEX [IX_AspNetUserLogins_UserId] ON [AspNetUserLogins] ([UserId]);
GO


CREATE INDEX [IX_AspNetUserRoles_RoleId] ON [AspNetUserRoles] ([RoleId]);
GO


CREATE INDEX [EmailIndex] ON [AspNetUsers] ([NormalizedEmail]);
GO


CREATE UNIQUE INDEX [UserNameIndex] ON [AspNetUsers] ([NormalizedUserName]) WHERE [NormalizedUserName] IS NOT NULL;
GO


CREATE INDEX [IX_AuditResponseAttachmentChunks_AuditResponseAttachmentId] ON [AuditResponseAttachmentChunks] ([AuditResponseAttachmentId]);
GO


CREATE INDEX [IX_AuditResponseAttachments_AuditResponseId] ON [AuditResponseAttachments] ([AuditResponseId]);
GO


CREATE INDEX [IX_AuditResponses_AuditId] ON [AuditResponses] ([AuditId]);
GO


CREATE INDEX [IX_AuditReviewers_AuditId] ON [AuditReviewers] ([AuditId]);
GO


CREATE INDEX [IX_AuditReviewers_ReviewerId] ON [AuditReviewers] ([ReviewerId]);
GO


CREATE INDEX [IX_AuditReviewers_SubmitterId] ON [AuditReviewers] ([SubmitterId]);
GO


CREATE INDEX [IX_Audits_AuditorId] ON [Audits] ([AuditorId]);
GO


CREATE INDEX [IX_Audits_AuditTemplateId] ON [Audits] ([AuditTemplateId]);
GO


CREATE INDEX [IX_AuditTemplateQuestionOptions_AuditTemplateQuestionId] ON [AuditTemplateQuestionOptions] ([AuditTemplateQuestionId]);
GO


CREATE INDEX [IX_AuditTemplateQuestions_AuditTemplateId] ON [AuditTemplateQuestions] ([AuditTemplateId]);
GO


CREATE INDEX [IX_AuditTemplates_DepartmentId] ON [AuditTemplates] ([DepartmentId]);
GO


CREATE INDEX [IX_CapaActions_AssignToId] ON [CapaActions] ([AssignToId]);
GO


CREATE INDEX [IX_CapaActions_CapaRequestId] ON [CapaActions] ([CapaRequestId]);
GO


CREATE INDEX [IX_CapaActions_CreatedBy] ON [CapaActions] ([CreatedBy]);
GO


CREATE INDEX [IX_CapaAttachments_CapaRequestId] ON [CapaAttachments] ([CapaRequestId]);
GO


CREATE INDEX [IX_CapaRequests_AuditId] ON [CapaRequests] ([AuditId]);
GO


CREATE INDEX [IX_CapaRequests_AuditResponseId] ON [CapaRequests] ([AuditResponseId]);
GO


CREATE INDEX [IX_CapaRequests_NonConformanceId] ON [CapaRequests] ([NonConformanceId]);
GO


CREATE INDEX [IX_CapaRequests_RaisedById] ON [CapaRequests] ([RaisedById]);
GO


CREATE INDEX [IX_CapaReviews_CapaRequestId] ON [CapaReviews] ([CapaRequestId]);
GO


CREATE INDEX [IX_CapaReviews_ReviewedById] ON [CapaReviews] ([ReviewedById]);
GO


CREATE INDEX [IX_CapaRootCauses_CapaRequestId] ON [CapaRootCauses] ([CapaRequestId]);
GO


CREATE INDEX [IX_CapaRootCauses_CreatedById] ON [CapaRootCauses] ([CreatedById]);
GO


CREATE INDEX [IX_CapaRootCauses_MethodologyId] ON [CapaRootCauses] ([MethodologyId]);
GO


CREATE INDEX [IX_ComplaintActions_ResponsibleId] ON [ComplaintActions] ([ResponsibleId]);
GO


CREATE INDEX [IX_ComplaintComments_CommentedById] ON [ComplaintComments] ([CommentedById]);
GO


CREATE INDEX [IX_ComplaintLogs_AssignedToId] ON [ComplaintLogs] ([AssignedToId]);
GO


CREATE INDEX [IX_ComplaintLogs_ComplaintTypeId] ON [ComplaintLogs] ([ComplaintTypeId]);
GO


CREATE INDEX [IX_ComplaintRootCauses_CreatedById] ON [ComplaintRootCauses] ([CreatedById]);
GO


CREATE INDEX [IX_Complaints_AssignedToId] ON [Complaints] ([AssignedToId]);
GO


CREATE INDEX [IX_Complaints_ComplaintTypeId] ON [Complaints] ([ComplaintTypeId]);
GO


CREATE UNIQUE INDEX [IX_CourseSessionQuizzes_CourseSessionId] ON [CourseSessionQuizzes] ([CourseSessionId]);
GO


CREATE INDEX [IX_CourseSessions_CourseId] ON [CourseSessions] ([CourseId]);
GO


CREATE INDEX [IX_DailyReminders_ReminderId] ON [DailyReminders] ([ReminderId]);
GO


CREATE INDEX [IX_DocumentAuditTrails_CategoryId] ON [DocumentAuditTrails] ([CategoryId]);
GO


CREATE INDEX [IX_DocumentAuditTrails_DocumentId] ON [DocumentAuditTrails] ([DocumentId]);
GO


CREATE INDEX [IX_DocumentComments_CreatedBy] ON [DocumentComments] ([CreatedBy]);
GO


CREATE INDEX [IX_DocumentMetaDatas_DocumentId] ON [DocumentMetaDatas] ([DocumentId]);
GO


CREATE INDEX [IX_DocumentMetaDatas_DocumentMetaTagId] ON [DocumentMetaDatas] ([DocumentMetaTagId]);
GO


CREATE INDEX [IX_DocumentRolePermissions_DocumentId] ON [DocumentRolePermissions] ([DocumentId]);
GO


CREATE INDEX [IX_Documents_CategoryId] ON [Documents] ([CategoryId]);
GO


CREATE INDEX [IX_DocumentShareableLinks_DocumentId] ON [DocumentShareableLinks] ([DocumentId]);
GO


CREATE INDEX [IX_DocumentUserPermissions_DocumentId] ON [DocumentUserPermissions] ([DocumentId]);
GO


CREATE INDEX [IX_EmployeeCourses_CourseId] ON [EmployeeCourses] ([CourseId]);
GO


CREATE INDEX [IX_EmployeeCourses_EmployeeId] ON [EmployeeCourses] ([EmployeeId]);
GO


CREATE INDEX [IX_EmployeeCourseSessionMedias_EmployeeCourseSessionId] ON [EmployeeCourseSessionMedias] ([EmployeeCourseSessionId]);
GO


CREATE INDEX [IX_EmployeeCourseSessionQuizAnswerOptions_EmployeeCourseSessionQuizAnswerId] ON [EmployeeCourseSessionQuizAnswerOptions] ([EmployeeCourseSessionQuizAnswerId]);
GO


CREATE INDEX [IX_EmployeeCourseSessionQuizAnswers_EmployeeCourseSessionQuizId] ON [EmployeeCourseSessionQuizAnswers] ([EmployeeCourseSessionQuizId]);
GO


CREATE INDEX [IX_EmployeeCourseSessions_CourseSessionId] ON [EmployeeCourseSessions] ([CourseSessionId]);
GO


CREATE INDEX [IX_EmployeeCourseSessions_EmployeeCourseId] ON [EmployeeCourseSessions] ([EmployeeCourseId]);
GO


CREATE INDEX [IX_HalfYearlyReminders_ReminderId] ON [HalfYearlyReminders] ([ReminderId]);
GO


CREATE INDEX [IX_NonConformanceRespAttachments_NonConformanceResponseId] ON [NonConformanceRespAttachments] ([NonConformanceResponseId]);
GO


CREATE INDEX [IX_NonConformanceResponses_NonConformanceId] ON [NonConformanceResponses] ([NonConformanceId]);
GO


CREATE INDEX [IX_NonConformanceResponses_NonConformanceResponseTypeId] ON [NonConformanceResponses] ([NonConformanceResponseTypeId]);
GO


CREATE INDEX [IX_NonConformanceResponses_ResponsiblePersonId] ON [NonConformanceResponses] ([ResponsiblePersonId]);
GO


CREATE INDEX [IX_NonConformanceResponses_VerifiedById] ON [NonConformanceResponses] ([VerifiedById]);
GO


CREATE INDEX [IX_NonConformances_AuditId] ON [NonConformances] ([AuditId]);
GO


CREATE INDEX [IX_NonConformances_AuditResponseId] ON [NonConformances] ([AuditResponseId]);
GO


CREATE INDEX [IX_NonConformances_DepartmentId] ON [NonConformances] ([DepartmentId]);
GO


CREATE INDEX [IX_NonConformances_ReportedById] ON [NonConformances] ([ReportedById]);
GO


CREATE INDEX [IX_Pages_ModuleId] ON [Pages] ([ModuleId]);
GO


CREATE INDEX [IX_QuarterlyReminders_ReminderId] ON [QuarterlyReminders] ([ReminderId]);
GO


CREATE INDEX [IX_QuizQuestionOptions_QuizQuestionId] ON [QuizQuestionOptions] ([QuizQuestionId]);
GO


CREATE INDEX [IX_QuizQuestions_CourseSessionQuizId] ON [QuizQuestions] ([CourseSessionQuizId]);
GO


CREATE INDEX [IX_ReminderSchedulers_ReminderId] ON [ReminderSchedulers] ([ReminderId]);
GO


CREATE INDEX [IX_ReminderUsers_ReminderId] ON [ReminderUsers] ([ReminderId]);
GO


CREATE INDEX [IX_ReminderUsers_UserId] ON [ReminderUsers] ([UserId]);
GO


CREATE INDEX [IX_RiskAttachments_RiskId] ON [RiskAttachments] ([RiskId]);
GO


CREATE INDEX [IX_RiskControls_ResponsibleId] ON [RiskControls] ([ResponsibleId]);
GO


CREATE INDEX [IX_RiskControls_RiskId] ON [RiskControls] ([RiskId]);
GO


CREATE INDEX [IX_RiskLogs_AssignedToId] ON [RiskLogs] ([AssignedToId]);
GO


CREATE INDEX [IX_RiskLogs_CreatedBy] ON [RiskLogs] ([CreatedBy]);
GO


CREATE INDEX [IX_RiskLogs_RiskCategoryId] ON [RiskLogs] ([RiskCategoryId]);
GO


CREATE INDEX [IX_RiskReviews_ReviewerId] ON [RiskReviews] ([ReviewerId]);
GO


CREATE INDEX [IX_RiskReviews_RiskId] ON [RiskReviews] ([RiskId]);
GO


CREATE INDEX [IX_Risks_AssignedToId] ON [Risks] ([AssignedToId]);
GO


CREATE INDEX [IX_Risks_CreatedBy] ON [Risks] ([CreatedBy]);
GO


CREATE INDEX [IX_Risks_RiskCategoryId] ON [Risks] ([RiskCategoryId]);
GO


CREATE INDEX [IX_WorkflowInstances_DocumentId] ON [WorkflowInstances] ([DocumentId]);
GO


CREATE INDEX [IX_WorkflowSteps_WorkflowId] ON [WorkflowSteps] ([WorkflowId]);
GO


CREATE INDEX [IX_WorkflowTransitions_WorkflowId] ON [WorkflowTransitions] ([WorkflowId]);
GO


