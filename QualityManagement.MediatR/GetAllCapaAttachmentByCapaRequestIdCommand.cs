/*
 * Lists every attachment recorded for one CAPA request, mapped to DTOs and returned with a 200
 * result. The query filters by CapaRequestId alone and never checks that the request exists, so an
 * unknown or empty id yields an empty list rather than a 404. Any exception during the query or
 * mapping is logged with the request id and returned as a 500 with a generic message.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetAllCapaAttachmentByCapaRequestIdCommand : IRequest<ServiceResponse<List<CapaAttachmentDto>>>
{
    public Guid CapaRequestId { get; set; }
}
public class GetAllCapaAttachmentByCapaRequestIdCommandHandler(ICapaAttachmentRepository capaAttachmentRepository, IMapper _mapper, ILogger<GetAllCapaAttachmentByCapaRequestIdCommandHandler> _logger) : IRequestHandler<GetAllCapaAttachmentByCapaRequestIdCommand, ServiceResponse<List<CapaAttachmentDto>>>
{
    private readonly ICapaAttachmentRepository _capaAttachmentRepository = capaAttachmentRepository;
    private readonly IMapper mapper = _mapper;
    private readonly ILogger<GetAllCapaAttachmentByCapaRequestIdCommandHandler> logger = _logger;

    public async Task<ServiceResponse<List<CapaAttachmentDto>>> Handle(GetAllCapaAttachmentByCapaRequestIdCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // No ordering is applied, so the list comes back in whatever order the database
            // returns the rows.
            var capaAttachmentList = await _capaAttachmentRepository.All
                       .Where(d => d.CapaRequestId == request.CapaRequestId).ToListAsync();
            return ServiceResponse<List<CapaAttachmentDto>>.ReturnResultWith200(mapper.Map<List<CapaAttachmentDto>>(capaAttachmentList));
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error occurred while getting capa attachment by capa request ID: {CapaRequestId}", request.CapaRequestId);
            return ServiceResponse<List<CapaAttachmentDto>>.Return500("An error occurred while processing the request.");
        }
    }
}
