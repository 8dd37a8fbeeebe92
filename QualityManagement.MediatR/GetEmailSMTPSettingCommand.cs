using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System.ComponentModel.DataAnnotations;

namespace QualityManagement.MediatR
{

    /// <summary>
    /// Represents a command to get email SMTP settings.
    /// </summary>
    public class GetEmailSMTPSettingCommand : IRequest<ServiceResponse<bool>>
    {
    }

    /// <summary>
    /// Represents the handler for the GetEmailSMTPSettingCommand.
    /// </summary>
    public class GetEmailSMTPSettingCommandHandler : IRequestHandler<GetEmailSMTPSettingCommand, ServiceResponse<bool>>
    {
        private readonly IEmailSMTPSettingRepository _emailSMTPSettingRepository;
        private readonly ILogger<GetEmailSMTPSettingCommandHandler> _logger;


        public GetEmailSMTPSettingCommandHandler(IEmailSMTPSettingRepository _emailSMTPSettingRepository, ILogger<GetEmailSMTPSettingCommandHandler> _logger)
        {
            this._emailSMTPSettingRepository = _emailSMTPSettingRepository;
            this._logger = _logger;

        }


        /// <summary>
        /// Handles the GetEmailSMTPSettingCommand request.
        /// </summary>
        /// <param name="request">The GetEmailSMTPSettingCommand request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A Task representing the asynchronous operation.</returns>
        public async Task<ServiceResponse<bool>> Handle(GetEmailSMTPSettingCommand request, CancellationToken cancellationToken)
        {
            // Checks only whether any setting exists without loading a row, and passes the token
            // so the query can be cancelled.
            if (await _emailSMTPSettingRepository.All.AnyAsync(cancellationToken))
            {
                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            else
            {
                // No settings is reported as 404 rather than a false result, so the payload is
                // never false; callers must treat 404 as "nothing configured".
                _logger.LogWarning("No Email SMTP Settings found.");
                return ServiceResponse<bool>.Return404();
            }
        }
    }
}
