using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;

namespace QualityManagement.Repository
{
    /// <summary>
    /// Queues e-mails: each method fills the subject and body of the given e-mail and adds it; the
    /// caller's unit of work saves it.
    /// </summary>
    public interface ISendEmailRepository : IGenericRepository<SendEmail>
    {
        void AddAsignmentEmails(SendEmail sendEmail, string message, string subject, string title);
        void AddAuditEmails(SendEmail sendEmail, string message);
        void AddSharedFolderEmails(SendEmail sendEmail, string folderName);
    }
}
