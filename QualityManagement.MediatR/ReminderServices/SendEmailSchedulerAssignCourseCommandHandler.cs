/*
 * Sends the "course assigned" email for every employee-course row whose EmailStatus is still
 * Pending, then marks the handled rows as Sent. It loads the pending rows untracked, together with
 * their employee and course, and uses the default SMTP setting. For each row it fills an HTML
 * template and sends it through EmailHelper. A row whose send fails stays Pending, so a later run
 * tries it again. It returns true when there was nothing to do or the status update saved rows,
 * and false when no default SMTP setting exists or the save wrote nothing.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System.Threading;




using Microsoft.AspNetCore.Hosting;
using System.Threading.Tasks;
using System.IO;


namespace QualityManagement.MediatR.ReminderServices
{
    public class SendEmailSchedulerAssignCourseCommandHandler : IRequestHandler<SendEmailSchedulerAssignCourseCommand, bool>
    {
        private readonly IEmployeeCourseRepository _employeeCourseRepository;
        private readonly IEmailSMTPSettingRepository _emailSMTPSettingRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<SendEmailSchedulerAssignCourseCommandHandler> _logger;
        private readonly EmailHelper _emailHelper;
        private readonly IWebHostEnvironment _webHostEnvironment;
        private readonly PathHelper _pathHelper;

        public SendEmailSchedulerAssignCourseCommandHandler(
         IEmployeeCourseRepository _employeeCourseRepository,
         IEmailSMTPSettingRepository _emailSMTPSettingRepository,
         IUnitOfWork<QMSDbContext> _uow,
         ILogger<SendEmailSchedulerAssignCourseCommandHandler> _logger,
         EmailHelper _emailHelper,
          IWebHostEnvironment _webHostEnvironment,
          PathHelper _pathHelper)
        {
            this._employeeCourseRepository = _employeeCourseRepository;
            this._emailSMTPSettingRepository = _emailSMTPSettingRepository;
            this._uow = _uow;
            this._logger = _logger;
            this._emailHelper = _emailHelper;
            this._webHostEnvironment = _webHostEnvironment;
            this._pathHelper = _pathHelper;
        }
        public async Task<bool> Handle(SendEmailSchedulerAssignCourseCommand request, CancellationToken cancellationToken)
        {

            // AsNoTracking means changes made to these entities are not saved on their own; the
            // UpdateRange call further down is what makes the status change stick.
            var entities = await _employeeCourseRepository.All.AsNoTracking().Where(c=>c.EmailStatus == EmailStatus.Pending).Include(c => c.Employee).Include(c => c.Course).ToListAsync();
            var WebUrl = _pathHelper.WebUrl;

            // With no pending rows the SMTP lookup is skipped and the method returns true.
            if (entities.Count > 0)
            {
                var emailSMTPSetting = await _emailSMTPSettingRepository.FindBy(c => c.IsDefault == true).FirstOrDefaultAsync();
                if (emailSMTPSetting == null)
                {
                    // Without a default SMTP setting nothing is sent and every row stays Pending.
                    return false;
                }
                foreach (var entity in entities)
                {
                    // A row whose employee has no email address is skipped for sending but still
                    // falls through to be marked Sent, so it is not picked up again.
                    if (!string.IsNullOrEmpty(entity.Employee.Email))
                    {
                        // The template file is read from disk again for every recipient, so each
                        // placeholder replacement starts from a clean copy.
                        var template = File.ReadAllText(Path.Combine(_webHostEnvironment.WebRootPath, "EmailTemplates", "assign-course-to-employee-template.html"));
                         template = template.Replace("{{EmployeeFirstName}}", entity.Employee.FirstName)
                      .Replace("{{EmployeeLastName}}", entity.Employee.LastName)
                      .Replace("{{CourseTitle}}", entity.Course.Title)
                      .Replace("{{SessionLink}}", WebUrl + "/course/" + entity.Link);
                        try
                        {
                            SendEmailSpecification sendEmailSpecification = new SendEmailSpecification()
                            {
                                UserName = emailSMTPSetting.EmailServerUserName,
                                Password = emailSMTPSetting.EmailServerPassword, //Email Password
                                FromAddress = emailSMTPSetting.FromEmail ?? emailSMTPSetting.EmailServerUserName, //From email id
                                ToAddress = entity.Employee.Email,
                                Body = template,
                                Host = emailSMTPSetting.Host,
                                Port = emailSMTPSetting.Port,
                                Subject = "Training Assignment Notification",
                                CCAddress = "",
                                EncryptionType = emailSMTPSetting.EncryptionType,
                                FromName = emailSMTPSetting.FromName

                            };
                            await _emailHelper.SendEmail(sendEmailSpecification);
                        }
                        catch (Exception ex)
                        {
                            // Handle any errors during email sending
                            _logger.LogError(ex.Message, "error while sending Email Specification");
                            // After a failed send the loop goes on to the next row, so this row
                            // keeps EmailStatus Pending, is left out of the update, and is tried
                            // again on the next run.
                            continue;
                        }
                    }
                    // A row reaches this point either after a successful send or when it has no
                    // email address.
                    entity.EmailStatus = EmailStatus.Sent;

                    // The navigation properties are cleared so that UpdateRange only attaches the
                    // employee-course rows. Otherwise EF Core would also attach the loaded
                    // Employee and Course graphs and mark them modified.
                    entity.Course = null;
                    entity.Employee = null;
                }
                // Only rows marked Sent are saved. Failed rows are still Pending and are left out.
                _employeeCourseRepository.UpdateRange(entities.Where(c => c.EmailStatus == EmailStatus.Sent));
                // If no row was updated, for example because every send failed, the method returns
                // false even though the loop completed.
                if (await _uow.SaveAsync() <= 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
