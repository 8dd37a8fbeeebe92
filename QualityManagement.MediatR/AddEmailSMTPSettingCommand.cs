using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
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
    /// Carries the values for a new SMTP setting. It has no default flag; the handler decides
    /// whether the new setting becomes the default.
    /// </summary>
    public class AddEmailSMTPSettingCommand : IRequest<ServiceResponse<EmailSMTPSettingDto>>
    {
        /// <summary>
        /// Gets or sets a value indicating whether to use the HTTPS protocol.
        /// </summary>
        [Required(ErrorMessage = ErrorMessages.useHttpsProtocolRequirErrKey)]
        public bool UseHttpsProtocol { get; set; } = false;

        /// <summary>
        /// Gets or sets the host for the email service.
        /// </summary>
        [Required(ErrorMessage = ErrorMessages.emailHostRequireErrKey)]
        public string? Host { get; set; }

        /// <summary>
        /// Gets or sets the port for the email service.
        /// </summary>
        [Required(ErrorMessage = ErrorMessages.emialPortRequireErrKey)]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the default credentials.
        /// </summary>
        [Required(ErrorMessage = ErrorMessages.useDefaultCredentialsRequiredErrKey)]
        public bool UseDefaultCredentials { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether the IP address should be filtered.
        /// </summary>
        [Required(ErrorMessage = ErrorMessages.filterIpAddressRequiredErrKey)]
        public bool FilterIpAddress { get; set; } = false;

        /// <summary>
        /// Gets or sets the email server user name.
        /// </summary>
        [Required(ErrorMessage = ErrorMessages.emailServerUserNameRequiredErrKey)]
        public string EmailServerUserName { get; set; } = null!;

        /// <summary>
        /// Gets or sets the email server password.
        /// </summary>
        [Required(ErrorMessage = ErrorMessages.emailServerPasswordRequiredErrKey)]
        public string EmailServerPassword { get; set; } = null!;
    }

    /// <summary>
    /// Handles the AddEmailSMTPSettingCommand request.
    /// </summary>
    public class AddEmailSMTPSettingCommandHandler : IRequestHandler<AddEmailSMTPSettingCommand, ServiceResponse<EmailSMTPSettingDto>>
    {
        private readonly IEmailSMTPSettingRepository _emailSMTPSettingRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        private readonly ILogger<AddEmailSMTPSettingCommand> _logger;


        public AddEmailSMTPSettingCommandHandler(IEmailSMTPSettingRepository _emailSMTPSettingRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, ILogger<AddEmailSMTPSettingCommand> _logger)
        {
            this._emailSMTPSettingRepository = _emailSMTPSettingRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            this._logger = _logger;

        }


        /// <summary>
        /// Handles the AddEmailSMTPSettingCommand request asynchronously.
        /// </summary>
        /// <param name="request">The AddEmailSMTPSettingCommand request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A Task representing the ServiceResponse of type EmailSMTPSettingDto.</returns>
        public async Task<ServiceResponse<EmailSMTPSettingDto>> Handle(AddEmailSMTPSettingCommand request, CancellationToken cancellationToken)
        {
            // Mapped before the lookup so the default flag can be set on the new entity before it
            // is added.
            var entity = _mapper.Map<EmailSMTPSetting>(request);
            // Loaded as a list, not just counted, so these rows can be changed and passed to
            // UpdateRange in the same save as the new one.
            var existingDefaultEmailSetting = await _emailSMTPSettingRepository.All
                .Where(c => c.IsDefault)
                .ToListAsync();

            // Only when no default exists does the new setting become the default, so the first
            // setting added is always the default; otherwise the flag stays as mapped.
            if (existingDefaultEmailSetting.Count <= 0)
            {
                entity.IsDefault = true;
            }

            // Add the entity to the repository
            _emailSMTPSettingRepository.Add(entity);

            // If the entity is the default setting, update the existing default setting
            if (entity.IsDefault)
            {
                // Runs only for a default entity and clears the flag on earlier defaults, so after
                // the save one setting at most is marked default.
                existingDefaultEmailSetting.ForEach(c => c.IsDefault = false);
                _emailSMTPSettingRepository.UpdateRange(existingDefaultEmailSetting);
            }

            // Save the changes to the database
            var saveResult = await _uow.SaveAsync();
            // Only a negative save result counts as failure, reported as 409; zero affected rows
            // still returns 200.
            if (saveResult <= -1)
            {
                _logger.LogError("Failed to save email SMTP settings.");
                return ServiceResponse<EmailSMTPSettingDto>.Return409("Failed to save email SMTP settings.");
            }

            // Mapped from the entity after saving, so the result carries the default flag set
            // above.
            return ServiceResponse<EmailSMTPSettingDto>.ReturnResultWith200(_mapper.Map<EmailSMTPSettingDto>(entity));
        }
    }
}
