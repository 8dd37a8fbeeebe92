/*
 * Looks up one non-conformance response by id. The handler loads the row with its attachments,
 * response type, responsible person and verifier, maps it to a DTO and returns 200, or 404 when no
 * row matches. Any exception is logged and turned into a 500.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

/// <summary>
/// Fetches one non-conformance response by id together with its attachments.
/// </summary>
public class GetNonConformanceResponseCommand : IRequest<ServiceResponse<NonConformanceResponseDto>>
{
    /// <summary>
    /// Being required, Id must be set whenever the command is constructed, though this does not
    /// rule out Guid.Empty.
    /// </summary>
    public required Guid Id { get; set; }
}

public class GetNonConformanceResponseCommandHandler : IRequestHandler<GetNonConformanceResponseCommand, ServiceResponse<NonConformanceResponseDto>>
{
    private readonly INonConformanceResponseRepository _nonConformanceResponseRepository;
    private readonly IMapper _mapper;
    private readonly ILogger<GetNonConformanceResponseCommandHandler> _logger;
    public GetNonConformanceResponseCommandHandler(INonConformanceResponseRepository _nonConformanceResponseRepository, IMapper _mapper, ILogger<GetNonConformanceResponseCommandHandler> _logger)
    {
        // The parameters have the same names as the fields, so this. is required here; without it,
        // each line would assign the parameter to itself and leave the field null.
        this._nonConformanceResponseRepository = _nonConformanceResponseRepository;
        this._mapper = _mapper;
        this._logger = _logger;
    }
    public async Task<ServiceResponse<NonConformanceResponseDto>> Handle(GetNonConformanceResponseCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Attachments are eagerly included so the mapped DTO carries them; without the include
            // the attachment collection would not be loaded.
            var entity = await _nonConformanceResponseRepository.AllIncluding(c=>c.NonConformanceRespAttachments, c => c.ResponseType, c => c.ResponsiblePerson, c => c.VerifiedBy).Where(c => c.Id == request.Id).FirstOrDefaultAsync();
            if (entity == null)
            {
                // An unknown id returns 404 with no message.
                return ServiceResponse<NonConformanceResponseDto>.Return404();
            }
            return ServiceResponse<NonConformanceResponseDto>.ReturnResultWith200(_mapper.Map<NonConformanceResponseDto>(entity));
        }
        catch (Exception ex)
        {
            // The exception detail goes only to the log; the caller receives a bare 500.
            _logger.LogError(ex, "Error while Get NonConformanceResponse");
            return ServiceResponse<NonConformanceResponseDto>.Return500();
        }
    }
}
