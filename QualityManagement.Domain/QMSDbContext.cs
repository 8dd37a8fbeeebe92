/*
 * EF Core context for the program's stored data: Identity's tables through the User and Role types
 * keyed by Guid, one DbSet per stored entity, and rules in OnModelCreating that conventions would
 * not give, namely soft-delete query filters that drop IsDeleted rows from queries unless
 * IgnoreQueryFilters is called, and delete behaviours that keep referenced categories, types and
 * users from going with their dependants or forming cascade paths SQL Server rejects.
 */
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Entities;

namespace QualityManagement.Domain
{
    /// <summary>
    /// The eight type arguments bind Identity's tables to the classes in User.cs with Guid keys;
    /// each must be the matching Identity subclass over Guid, so a key change touches all of them.
    /// </summary>
    public class QMSDbContext : IdentityDbContext<User, Role, Guid, UserClaim, UserRole, UserLogin, RoleClaim, UserToken>
    {
        /// <summary>
        /// The options carry the provider and connection; the MySQL project's migrations target
        /// this same context, and OnModelCreating asks which provider is in use.
        /// </summary>
        public QMSDbContext(DbContextOptions<QMSDbContext> options) : base(options)
        {
        }

        /// <summary>
        /// By EF Core's convention each DbSet's property name becomes its table name when nothing
        /// sets another, so renaming a property renames a table and needs a migration.
        /// </summary>
        public DbSet<Department> Departments { get; set; }
        public DbSet<Client> Clients { get; set; }
        public DbSet<Module> Modules { get; set; }
        public DbSet<Page> Pages { get; set; }
        /// <summary>
        /// Qualified because a bare Action would clash with System.Action, which is in scope here
        /// as the unqualified Guid shows.
        /// </summary>
        public DbSet<Data.Action> Actions { get; set; }
        public DbSet<PageHelper> PageHelpers { get; set; }
        public DbSet<MatTableSetting> MatTableSettings { get; set; }
        public DbSet<NLog> NLog { get; set; }
        public DbSet<AllowFileExtension> AllowFileExtensions { get; set; }
        public DbSet<AIPromptTemplate> AIPromptTemplates { get; set; }
        public DbSet<CompanyProfile> CompanyProfiles { get; set; }
        public DbSet<Reminder> Reminders { get; set; }
        public DbSet<ReminderUser> ReminderUsers { get; set; }
        public DbSet<DailyReminder> DailyReminders { get; set; }
        public DbSet<QuarterlyReminder> QuarterlyReminders { get; set; }
        public DbSet<HalfYearlyReminder> HalfYearlyReminders { get; set; }
        public DbSet<ReminderScheduler> ReminderSchedulers { get; set; }
        public DbSet<EmailSMTPSetting> EmailSMTPSettings { get; set; }
        public DbSet<StorageSetting> StorageSettings { get; set; }
        public DbSet<Document> Documents { get; set; }
        public DbSet<DocumentToken> DocumentTokens { get; set; }
        public DbSet<DocumentMetaData> DocumentMetaDatas { get; set; }
        public DbSet<DocumentUserPermission> DocumentUserPermissions { get; set; }
        public DbSet<DocumentRolePermission> DocumentRolePermissions { get; set; }
        public DbSet<WorkflowInstance> WorkflowInstances { get; set; }
        public DbSet<NonConformanceRespAttachment> NonConformanceRespAttachments { get; set; }
        public DbSet<NonConformanceRespAttachmentChunk> NonConformanceRespAttachmentChunks { get; set; }
        /// <summary>
        /// RiskAttachment has no key to its risk; Risk's RiskAttachments list makes EF Core add a
        /// shadow RiskId column to it by convention.
        /// </summary>
        public DbSet<RiskAttachment> RiskAttachments { get; set; }
        public DbSet<RiskAttachmentChunk> RiskAttachmentChunks { get; set; }
        public DbSet<SendEmail> SendEmails { get; set; }
        public DbSet<UserNotification> UserNotifications { get; set; }
        public DbSet<Complaint> Complaints { get; set; }
        public DbSet<ComplaintType> ComplaintTypes { get; set; }
        public DbSet<ComplaintLog> ComplaintLogs { get; set; }
        public DbSet<ComplaintAttachment> ComplaintAttachments { get; set; }
        public DbSet<ComplaintAttachmentChunk> ComplaintAttachmentChunks { get; set; }
        public DbSet<ComplaintComment> ComplaintComments { get; set; }
        public DbSet<ComplaintInvestigation> ComplaintInvestigations { get; set; }
        public DbSet<ComplaintRootCause> ComplaintRootCauses { get; set; }
        public DbSet<ComplaintAction> ComplaintActions { get; set; }
        public DbSet<Course> Courses { get; set; }
        public DbSet<CourseSession> CourseSessions { get; set; }
        public DbSet<CourseSessionMedia> CourseSessionMedias { get; set; }
        public DbSet<CourseSessionMediaChunk> CourseSessionMediaChunks { get; set; }
        public DbSet<CourseSessionMediaToken> CourseSessionMediaTokens { get; set; }
        public DbSet<CourseSessionQuiz> CourseSessionQuizzes { get; set; }
        public DbSet<QuizQuestion> QuizQuestions { get; set; }
        public DbSet<QuizQuestionOption> QuizQuestionOptions { get; set; }
        public DbSet<EmployeeCourse> EmployeeCourses { get; set; }
        public DbSet<EmployeeCourseSession> EmployeeCourseSessions { get; set; }
        public DbSet<EmployeeCourseSessionMedia> EmployeeCourseSessionMedias { get; set; }
        public DbSet<EmployeeCourseSessionQuiz> EmployeeCourseSessionQuizzes { get; set; }
        public DbSet<EmployeeCourseSessionQuizAnswer> EmployeeCourseSessionQuizAnswers { get; set; }
        public DbSet<EmployeeCourseSessionQuizAnswerOption> EmployeeCourseSessionQuizAnswerOptions { get; set; }
        public DbSet<NonConformance> NonConformances { get; set; }
        public DbSet<NonConformanceLog> NonConformanceLogs { get; set; }
        public DbSet<NonConformanceResponse> NonConformanceResponses { get; set; }
        public DbSet<NonConformanceResponseType> NonConformanceResponseTypes { get; set; }
        public DbSet<Audit> Audits { get; set; }
        public DbSet<AuditTemplate> AuditTemplates { get; set; }
        public DbSet<AuditTemplateQuestion> AuditTemplateQuestions { get; set; }
        public DbSet<AuditTemplateQuestionOption> AuditTemplateQuestionOptions { get; set; }
        public DbSet<AuditResponse> AuditResponses { get; set; }
        public DbSet<AuditResponseLog> AuditResponseLogs { get; set; }
        public DbSet<AuditReviewer> AuditReviewers { get; set; }
        public DbSet<AuditResponseAttachment> AuditResponseAttachments { get; set; }
        public DbSet<AuditResponseAttachmentChunk> AuditResponseAttachmentChunks { get; set; }
        public DbSet<CapaRequest> CapaRequests { get; set; }
        public DbSet<CapaRequestLog> CapaRequestLogs { get; set; }
        public DbSet<CapaAction> CapaActions { get; set; }
        public DbSet<CapaReview> CapaReviews { get; set; }
        public DbSet<CapaRootCause> CapaRootCauses { get; set; }
        public DbSet<CapaRootCauseMethodology> CapaRootCauseMethodologies { get; set; }
        public DbSet<CapaAttachment> CapaAttachments { get; set; }
        public DbSet<CapaAttachmentChunk> CapaAttachmentChunks { get; set; }
        public DbSet<DocumentVersion> DocumentVersions { get; set; }
        public DbSet<DocumentChunk> DocumentChunks { get; set; }
        public DbSet<DocumentIndex> DocumentIndexes { get; set; }
        public DbSet<DocumentComment> DocumentComments { get; set; }
        public DbSet<DocumentMetaTag> DocumentMetaTags { get; set; }
        public DbSet<DocumentAuditTrail> DocumentAuditTrails { get; set; }
        public DbSet<DocumentShareableLink> DocumentShareableLinks { get; set; }
        public DbSet<DocumentSignature> DocumentSignatures { get; set; }
        public DbSet<FileRequestDocument> FileRequestDocuments { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<CategoryUserPermission> CategoryUserPermissions { get; set; }
        public DbSet<CategoryRolePermission> CategoryRolePermissions { get; set; }
        public DbSet<ArchiveRetention> ArchiveRetentions { get; set; }
        public DbSet<Risk> Risks { get; set; }
        public DbSet<RiskCategory> RiskCategories { get; set; }
        public DbSet<RiskLog> RiskLogs { get; set; }
        /// <summary>
        /// RiskControl and RiskReview link to their risk through a non-nullable RiskId and Risk's
        /// lists, so by EF Core's default the relationship is required and deleting a risk deletes
        /// them too.
        /// </summary>
        public DbSet<RiskControl> RiskControls { get; set; }
        public DbSet<RiskReview> RiskReviews { get; set; }
        /// <summary>
        /// A score belongs to the level whose ScoreMin and ScoreMax enclose it: with levels 1–4,
        /// 5–9 and 10–25, Likelihood 3 times Severity 4 gives 12, the third level.
        /// </summary>
        public DbSet<RiskMatrixLevel> RiskMatrixLevels { get; set; }
        public DbSet<Workflow> Workflows { get; set; }
        public DbSet<WorkflowStep> WorkflowSteps { get; set; }
        public DbSet<WorkflowTransition> WorkflowTransitions { get; set; }

        /// <summary>
        /// EF Core builds this model once and caches it; any change here alters the schema and
        /// needs a new migration in each provider's project.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder builder)
        {
            // Must come first: Identity's base sets the keys of its entities, such as UserLogin's
            // composite key, and without it the model fails to build for lack of keys.
            base.OnModelCreating(builder);
            // A deactivated user is left out of every query but those that ignore the filter.
            builder.Entity<User>().HasQueryFilter(c => !c.IsDeleted);
            // Deleted reminders and SMTP settings are kept with IsDeleted set and left out of every query.
            builder.Entity<Reminder>().HasQueryFilter(c => !c.IsDeleted);
            builder.Entity<EmailSMTPSetting>().HasQueryFilter(c => !c.IsDeleted);
            // A complaint type in use by a complaint or a log row is not deleted.
            builder.Entity<Complaint>().HasOne(c => c.ComplaintType).WithMany().OnDelete(DeleteBehavior.Restrict);
            // Restrict makes the delete fail, in the database or in EF Core when referring rows
            // are tracked, instead of removing or nulling those rows.
            builder.Entity<ComplaintLog>().HasOne(c => c.ComplaintType).WithMany().OnDelete(DeleteBehavior.Restrict);
            // A quiz option taken off a question is kept with IsDeleted set and left out of every query.
            builder.Entity<QuizQuestionOption>().HasQueryFilter(c => !c.IsDeleted);
            // One-to-one with the key on the quiz: HasForeignKey names CourseSessionQuiz as the
            // dependent, which EF Core cannot infer for a one-to-one, and CourseSessionId gets a
            // unique index, so a session holds at most one quiz.
            builder.Entity<CourseSession>().HasOne(c => c.CourseSessionQuiz).WithOne().HasForeignKey<CourseSessionQuiz>(c => c.CourseSessionId);
            // Deleting a course reaches an employee's session through its course session and through the
            // employee course; SQL Server allows only one of the two paths to act in the database.
            builder.Entity<EmployeeCourse>().HasMany(c => c.EmployeeCourseSessions).WithOne().HasForeignKey(c => c.EmployeeCourseId)
                .OnDelete(Database.IsSqlServer() ? DeleteBehavior.ClientSetNull : DeleteBehavior.SetNull);
            // Deleted non-conformances are kept with IsDeleted set.
            builder.Entity<NonConformance>().HasQueryFilter(c => !c.IsDeleted);
            // The audit already removes its reviewer rows; a second cascade from the submitter is one SQL Server refuses.
            builder.Entity<AuditReviewer>().HasOne(c => c.Submitter).WithMany().HasForeignKey(c => c.SubmitterId).OnDelete(DeleteBehavior.Restrict);
            // A risk category in use by a risk is not deleted; users are never deleted (IsDeleted), and their
            // links to risks do not cascade, which SQL Server would refuse as multiple cascade paths.
            builder.Entity<Risk>().HasOne(c => c.RiskCategory).WithMany().OnDelete(DeleteBehavior.Restrict);
            // AssignedToId is found as the key by convention from the AssignedTo navigation, so it
            // needs no HasForeignKey.
            builder.Entity<Risk>().HasOne(c => c.AssignedTo).WithMany().OnDelete(DeleteBehavior.Restrict);
            // CreatedBy is not the conventional key name for the CreatedUser navigation, so it is
            // named here; without it EF Core would add a separate shadow column.
            builder.Entity<Risk>().HasOne(c => c.CreatedUser).WithMany().HasForeignKey(c => c.CreatedBy).OnDelete(DeleteBehavior.Restrict);
            // Log rows hold their own category and user keys, so a category or user in any past
            // log row cannot be deleted either.
            builder.Entity<RiskLog>().HasOne(c => c.RiskCategory).WithMany().OnDelete(DeleteBehavior.Restrict);
            builder.Entity<RiskLog>().HasOne(c => c.AssignedTo).WithMany().OnDelete(DeleteBehavior.Restrict);
            builder.Entity<RiskLog>().HasOne(c => c.CreatedByUser).WithMany().HasForeignKey(c => c.CreatedBy).OnDelete(DeleteBehavior.Restrict);
            // ResponsibleId does not match the ResponsibleBy navigation's conventional key name,
            // so it is named explicitly.
            builder.Entity<RiskControl>().HasOne(c => c.ResponsibleBy).WithMany().HasForeignKey(c => c.ResponsibleId).OnDelete(DeleteBehavior.Restrict);
            builder.Entity<RiskReview>().HasOne(c => c.Reviewer).WithMany().OnDelete(DeleteBehavior.Restrict);
        }
    }
}
