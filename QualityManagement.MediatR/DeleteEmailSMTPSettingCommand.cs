using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System.ComponentModel.DataAnnotations;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Represents a command to delete an email SMTP setting.
    /// </summary>
    public class DeleteEmailSMTPSettingCommand : IRequest<ServiceResponse<EmailSMTPSettingDto>>
    {
        /// <summary>
        /// Gets or sets the ID of the email SMTP setting to be deleted.
        /// </summary>
        public Guid Id { get; set; }
    }

    /// <summary>
    /// Handles the deletion of email SMTP settings.
    /// </summary>
    public class DeleteEmailSMTPSettingCommandHandler : IRequestHandler<DeleteEmailSMTPSettingCommand, ServiceResponse<EmailSMTPSettingDto>>
    {
        private readonly IEmailSMTPSettingRepository _emailSMTPSettingRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<DeleteEmailSMTPSettingCommandHandler> _logger;

        public DeleteEmailSMTPSettingCommandHandler(IEmailSMTPSettingRepository _emailSMTPSettingRepository, IUnitOfWork<QMSDbContext> _uow, ILogger<DeleteEmailSMTPSettingCommandHandler> _logger)
        {
            this._emailSMTPSettingRepository = _emailSMTPSettingRepository;
            this._uow = _uow;
            this._logger = _logger;

        }


        /// <summary>
        /// Handles the deletion of an email SMTP setting.
        /// </summary>
        /// <param name="request">The delete email SMTP setting command.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A service response containing the result of the deletion operation.</returns>
        public async Task<ServiceResponse<EmailSMTPSettingDto>> Handle(DeleteEmailSMTPSettingCommand request, CancellationToken cancellationToken)
        {
            // Retrieve the email SMTP setting by ID
            var entity = await _emailSMTPSettingRepository.FindAsync(request.Id);

            // An unknown id gives 404 and nothing is written.
            if (entity == null)
            {
                this._logger.LogError("Not found");
                return ServiceResponse<EmailSMTPSettingDto>.Return404();
            }

            // Check if the entity is the default setting

            if (entity.IsDefault)
            {
                // The default setting is never removed here, so once a default exists this handler
                // cannot leave the system without one.
                return ServiceResponse<EmailSMTPSettingDto>.Return422("You can not delete default Setting.");
            }

            // Mark the entity as deleted and update the repository
            entity.IsDeleted = true;
            // Soft delete: the row is kept with IsDeleted set instead of being removed.
            _emailSMTPSettingRepository.Update(entity);

            // Save the changes to the database
            var saveResult = await _uow.SaveAsync();
            // Only a negative save result counts as failure and gives 500; zero affected rows
            // still reports success.
            if (saveResult <= -1)
            {
                return ServiceResponse<EmailSMTPSettingDto>.Return500();
            }

            // Success returns 204 with no setting in the body.
            return ServiceResponse<EmailSMTPSettingDto>.ReturnResultWith204();
        }
    }
}
