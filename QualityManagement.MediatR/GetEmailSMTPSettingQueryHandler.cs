/*
 * Looks up one SMTP setting by key and wraps it in a ServiceResponse. A found row is mapped to a
 * DTO with AutoMapper and returned as 200; a missing key gives a 404 response.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetEmailSMTPSettingQueryHandler : IRequestHandler<GetEmailSMTPSettingQuery, ServiceResponse<EmailSMTPSettingDto>>
    {
        private readonly IEmailSMTPSettingRepository _emailSMTPSettingRepository;
        private readonly IMapper _mapper;

        public GetEmailSMTPSettingQueryHandler(IEmailSMTPSettingRepository _emailSMTPSettingRepository, IMapper _mapper)
        {
            this._emailSMTPSettingRepository = _emailSMTPSettingRepository;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<EmailSMTPSettingDto>> Handle(GetEmailSMTPSettingQuery request, CancellationToken cancellationToken)
        {
            var entity = await _emailSMTPSettingRepository.FindAsync(request.Id);
            if (entity == null)
            {
                // A missing row becomes a 404 result rather than an exception, so callers must
                // check the response status.
                return ServiceResponse<EmailSMTPSettingDto>.Return404();
            }
            return ServiceResponse<EmailSMTPSettingDto>.ReturnResultWith200(_mapper.Map<EmailSMTPSettingDto>(entity));
        }
    }
}
