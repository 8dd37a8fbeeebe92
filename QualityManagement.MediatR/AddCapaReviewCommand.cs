/*
 * Holds three handlers for CAPA reviews: one adds a review to an existing request, one lists a
 * request's reviews, and one updates a review. Adding and updating both set ReviewedDate to the
 * current UTC time, so the date shows when a review was last written. Both save through the unit
 * of work and answer 500 when SaveAsync returns below zero. None of them catches exceptions, so an
 * exception leaves Handle.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class AddCapaReviewCommand : IRequest<ServiceResponse<CapaReviewDto>>
{
    public Guid CapaRequestId { get; set; }
    /// <summary>
    /// The reviewer is taken from the command, not from the caller's token.
    /// </summary>
    public Guid ReviewedById { get; set; }
    public string? ReviewComment { get; set; }
    public CapaReviewStatus Status { get; set; }
}

public class AddCapaReviewCommandHandler(ICapaRequestRepository _capaRequestRepository, ICapaReviewRepository _capaReviewRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow) : IRequestHandler<AddCapaReviewCommand, ServiceResponse<CapaReviewDto>>
{
    public async Task<ServiceResponse<CapaReviewDto>> Handle(AddCapaReviewCommand request, CancellationToken cancellationToken)
    {
        if (await _capaRequestRepository.FindAsync(request.CapaRequestId) == null)
            return ServiceResponse<CapaReviewDto>.Return404("CapaRequest not found");
        var entity = _mapper.Map<CapaReview>(request);
        entity.Id = Guid.NewGuid();
        entity.ReviewedDate = DateTime.UtcNow;
        _capaReviewRepository.Add(entity);
        if (await _uow.SaveAsync(cancellationToken) < 0)
            return ServiceResponse<CapaReviewDto>.Return500();
        return ServiceResponse<CapaReviewDto>.ReturnResultWith201(_mapper.Map<CapaReviewDto>(entity));
    }
}

/// <summary>The reviews of the CAPA request whose id is Id.</summary>
public class GetCapaReviewCommandHandler(ICapaReviewRepository _capaReviewRepository, IMapper _mapper) : IRequestHandler<GetCapaReviewCommand, ServiceResponse<List<CapaReviewDto>>>
{
    public async Task<ServiceResponse<List<CapaReviewDto>>> Handle(GetCapaReviewCommand request, CancellationToken cancellationToken)
    {
        // Loads each review's ReviewedBy user and sorts newest first. A request with no reviews,
        // or an unknown id, gives an empty list with 200, not 404.
        var reviews = await _capaReviewRepository.AllIncluding(c => c.ReviewedBy)
            .Where(c => c.CapaRequestId == request.Id).OrderByDescending(c => c.ReviewedDate).ToListAsync(cancellationToken);
        return ServiceResponse<List<CapaReviewDto>>.ReturnResultWith200(_mapper.Map<List<CapaReviewDto>>(reviews));
    }
}

public class UpdateCapaReviewCommandHandler(ICapaReviewRepository _capaReviewRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow) : IRequestHandler<UpdateCapaReviewCommand, ServiceResponse<CapaReviewDto>>
{
    public async Task<ServiceResponse<CapaReviewDto>> Handle(UpdateCapaReviewCommand request, CancellationToken cancellationToken)
    {
        var entity = await _capaReviewRepository.FindAsync(request.Id);
        if (entity == null)
            return ServiceResponse<CapaReviewDto>.Return404("CapaReview not found");
        // Copies the command's values onto the loaded entity. ReviewedDate is set afterwards, so
        // it overrides whatever the mapping wrote.
        _mapper.Map(request, entity);
        entity.ReviewedDate = DateTime.UtcNow;
        _capaReviewRepository.Update(entity);
        if (await _uow.SaveAsync(cancellationToken) < 0)
            return ServiceResponse<CapaReviewDto>.Return500();
        return ServiceResponse<CapaReviewDto>.ReturnResultWith200(_mapper.Map<CapaReviewDto>(entity));
    }
}
