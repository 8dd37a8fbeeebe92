using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Entities;

namespace QualityManagement.Domain
{
    public class QMSDbContext : IdentityDbContext<User, Role, Guid, UserClaim, UserRole, UserLogin, RoleClaim, UserToken>
    {
        public QMSDbContext(DbContextOptions<QMSDbContext> options) : base(options)
        {
        }

        public DbSet<Department> Departments { get; set; }
        public DbSet<Client> Clients { get; set; }
        public DbSet<Module> Modules { get; set; }
        public DbSet<Page> Pages { get; set; }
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
        public DbSet<RiskAttachment> RiskAttachments { get; set; }
        public DbSet<RiskAttachmentChunk> RiskAttachmentChunks { get; set; }
        public DbSet<SendEmail> SendEmails { get; set; }
        public DbSet<UserNotification> UserNotifications { get; set; }
        public DbSet<DocumentVersion> DocumentVersions { get; set; }
        public DbSet<DocumentChunk> DocumentChunks { get; set; }
        public DbSet<DocumentIndex> DocumentIndexes { get; set; }
        public DbSet<DocumentComment> DocumentComments { get; set; }
        public DbSet<DocumentMetaTag> DocumentMetaTags { get; set; }
        public DbSet<DocumentAuditTrail> DocumentAuditTrails { get; set; }
        public DbSet<DocumentShareableLink> DocumentShareableLinks { get; set; }
        public DbSet<DocumentSignature> DocumentSignatures { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<CategoryUserPermission> CategoryUserPermissions { get; set; }
        public DbSet<CategoryRolePermission> CategoryRolePermissions { get; set; }
        public DbSet<ArchiveRetention> ArchiveRetentions { get; set; }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            base.OnModelCreating(builder);
            // A deactivated user is left out of every query but those that ignore the filter.
            builder.Entity<User>().HasQueryFilter(c => !c.IsDeleted);
            // Deleted reminders and SMTP settings are kept with IsDeleted set and left out of every query.
            builder.Entity<Reminder>().HasQueryFilter(c => !c.IsDeleted);
            builder.Entity<EmailSMTPSetting>().HasQueryFilter(c => !c.IsDeleted);
        }
    }
}
