using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Represents a query to retrieve email SMTP settings.
    /// </summary>
    public class GetEmailSMTPSettingQuery : IRequest<ServiceResponse<EmailSMTPSettingDto>>
    {
        /// <summary>
        /// Gets or sets the ID of the email SMTP setting.
        /// </summary>
        public Guid Id { get; set; }
    }
}
