/*
 * Composes the HTML of outgoing e-mails and queues them as SendEmail rows. Each public method
 * builds the body for one kind of message and passes it to Queue. Queue sets the subject, wraps
 * the body in a greeting to ToName and a closing FromName, and hands the entity to the generic
 * Add. The entity that callers pass in is changed in place.
 */
using System.Net;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class SendEmailRepository : GenericRepository<SendEmail, QMSDbContext>, ISendEmailRepository
    {
        public SendEmailRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>An assignment: message is HTML (the callers encode what they put in it).</summary>
        public void AddAsignmentEmails(SendEmail sendEmail, string message, string subject, string title)
        {
            Queue(sendEmail, subject, $"<h3>{WebUtility.HtmlEncode(title)}</h3><p>{message}</p>");
        }

        /// <summary>An audit notice: message is plain text.</summary>
        public void AddAuditEmails(SendEmail sendEmail, string message)
        {
            Queue(sendEmail, "Audit Notification", $"<p>{WebUtility.HtmlEncode(message)}</p>");
        }

        public void AddSharedFolderEmails(SendEmail sendEmail, string folderName)
        {
            // Both the sender's name and the folder name are HTML-encoded, so any markup in either
            // shows as text.
            Queue(sendEmail, "Folder Shared",
                $"<p>{WebUtility.HtmlEncode(sendEmail.FromName)} has shared the folder <b>{WebUtility.HtmlEncode(folderName)}</b> with you.</p>");
        }

        private void Queue(SendEmail sendEmail, string subject, string body)
        {
            sendEmail.Subject = subject;
            // The greeting and signature names are encoded here for every kind of message; only
            // the body arrives already built.
            sendEmail.Message = $"<p>Dear {WebUtility.HtmlEncode(sendEmail.ToName)},</p>{body}<p>{WebUtility.HtmlEncode(sendEmail.FromName)}</p>";
            Add(sendEmail);
        }
    }
}
