/*
 * Runs the e-mail queue once. The command carries no data. Its handler reads the default SMTP
 * setting, sends the unsent SendEmail rows oldest first, flags each success and saves once at the
 * end.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>Sends the queued e-mails (SendEmail rows) not yet sent (sent by a hosted service).</summary>
    public class SendEmailSchedulerCommand : IRequest<bool>
    {
    }

    /// <summary>
    /// Sends each queued e-mail through the default SMTP setting and marks it sent. Without a default
    /// setting nothing is sent; an e-mail that fails stays in the queue for the next run.
    /// </summary>
    public class SendEmailSchedulerCommandHandler : IRequestHandler<SendEmailSchedulerCommand, bool>
    {
        private readonly ISendEmailRepository _sendEmailRepository;
        private readonly IEmailSMTPSettingRepository _emailSMTPSettingRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly EmailHelper _emailHelper;
        private readonly ILogger<SendEmailSchedulerCommandHandler> _logger;

        public SendEmailSchedulerCommandHandler(ISendEmailRepository _sendEmailRepository, IEmailSMTPSettingRepository _emailSMTPSettingRepository, IUnitOfWork<QMSDbContext> _uow, EmailHelper _emailHelper, ILogger<SendEmailSchedulerCommandHandler> _logger)
        {
            this._sendEmailRepository = _sendEmailRepository;
            this._emailSMTPSettingRepository = _emailSMTPSettingRepository;
            this._uow = _uow;
            this._emailHelper = _emailHelper;
            this._logger = _logger;
        }

        public async Task<bool> Handle(SendEmailSchedulerCommand request, CancellationToken cancellationToken)
        {
            // If more than one setting has IsDefault set, the unordered FirstOrDefault picks one
            // of them. With none, the method returns false before reading the queue.
            var emailSMTPSetting = await _emailSMTPSettingRepository.FindBy(c => c.IsDefault).FirstOrDefaultAsync(cancellationToken);
            if (emailSMTPSetting == null)
            {
                return false;
            }
            // Sorting by CreatedDate sends older e-mails first. The IsSend flags set on these rows
            // are written only by the single SaveAsync after the loop.
            var emails = await _sendEmailRepository.FindBy(c => !c.IsSend).OrderBy(c => c.CreatedDate).ToListAsync(cancellationToken);
            foreach (var email in emails)
            {
                try
                {
                    // The sender address falls back from the row's FromEmail to the setting's
                    // FromEmail and then to the SMTP user name. FromName falls back only to the
                    // setting's FromName.
                    await _emailHelper.SendEmail(new SendEmailSpecification
                    {
                        UserName = emailSMTPSetting.EmailServerUserName,
                        Password = emailSMTPSetting.EmailServerPassword,
                        FromAddress = email.FromEmail ?? emailSMTPSetting.FromEmail ?? emailSMTPSetting.EmailServerUserName,
                        FromName = email.FromName ?? emailSMTPSetting.FromName,
                        ToAddress = email.Email,
                        Subject = email.Subject,
                        Body = email.Message,
                        Host = emailSMTPSetting.Host,
                        Port = emailSMTPSetting.Port,
                        EncryptionType = emailSMTPSetting.EncryptionType
                    });
                    // This line runs only when the awaited send did not throw.
                    email.IsSend = true;
                }
                catch (Exception ex)
                {
                    // The loop continues after a failure, so one bad address does not stop the
                    // remaining e-mails.
                    _logger.LogError(ex, "Error while sending the e-mail {Id}", email.Id);
                }
            }
            // A count of zero, for example when every send failed, still returns true; only a
            // negative count gives false.
            return await _uow.SaveAsync(cancellationToken) >= 0;
        }
    }
}
