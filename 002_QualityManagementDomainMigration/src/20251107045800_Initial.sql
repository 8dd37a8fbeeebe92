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


CREATE TABLE [Departments] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NOT NULL,
    [Description] nvarchar(max) NULL,
    CONSTRAINT [PK_Departments] PRIMARY KEY ([Id])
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
    [RetentionDate] datetime2 NULL,
    [RetentionPeriodInDays] int NULL,
    [IsDeleted] bit NOT NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ModifiedDate] datetime2 NULL,
    CONSTRAINT [PK_Documents] PRIMARY KEY ([Id])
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


CREATE TABLE [EmailSMTPSettings] (
    [Id] uniqueidentifier NOT NULL,
    [UseHttpsProtocol] bit NOT NULL,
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


CREATE TABLE [NonConformanceRespAttachments] (
    [Id] uniqueidentifier NOT NULL,
    [FileName] nvarchar(max) NOT NULL,
    [Extension] nvarchar(max) NOT NULL,
    [StorageSettingId] uniqueidentifier NULL,
    [Key] varbinary(max) NULL,
    [IV] varbinary(max) NULL,
    [TotalChunk] int NOT NULL,
    [IsAllChunkUploaded] bit NOT NULL,
    CONSTRAINT [PK_NonConformanceRespAttachments] PRIMARY KEY ([Id])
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


CREATE TABLE [DocumentMetaDatas] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [DocumentMetaTagId] uniqueidentifier NULL,
    [Metatag] nvarchar(max) NULL,
    [MetaTagDate] datetime2 NULL,
    CONSTRAINT [PK_DocumentMetaDatas] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_DocumentMetaDatas_Documents_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Documents] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [DocumentRolePermissions] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [RoleId] uniqueidentifier NOT NULL,
    [IsTimeBound] bit NOT NULL,
    [EndDate] datetime2 NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DocumentRolePermissions] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_DocumentRolePermissions_Documents_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Documents] ([Id]) ON DELETE CASCADE
);
GO


CREATE TABLE [DocumentUserPermissions] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    [IsTimeBound] bit NOT NULL,
    [EndDate] datetime2 NULL,
    [CreatedBy] uniqueidentifier NOT NULL,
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


CREATE INDEX [IX_DailyReminders_ReminderId] ON [DailyReminders] ([ReminderId]);
GO


CREATE INDEX [IX_DocumentMetaDatas_DocumentId] ON [DocumentMetaDatas] ([DocumentId]);
GO


CREATE INDEX [IX_DocumentRolePermissions_DocumentId] ON [DocumentRolePermissions] ([DocumentId]);
GO


CREATE INDEX [IX_DocumentUserPermissions_DocumentId] ON [DocumentUserPermissions] ([DocumentId]);
GO


CREATE INDEX [IX_HalfYearlyReminders_ReminderId] ON [HalfYearlyReminders] ([ReminderId]);
GO


CREATE INDEX [IX_Pages_ModuleId] ON [Pages] ([ModuleId]);
GO


CREATE INDEX [IX_QuarterlyReminders_ReminderId] ON [QuarterlyReminders] ([ReminderId]);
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


