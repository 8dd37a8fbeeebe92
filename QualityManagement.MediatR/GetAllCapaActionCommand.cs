/*
 * Two MediatR queries over CAPA actions. Each loads actions together with their assignee and
 * creator, maps them to CapaActionDto through AutoMapper and returns a 200 response. One lists the
 * actions of a given CAPA request, oldest first. The other lists the actions assigned to the user
 * described by the injected UserInfoToken, earliest due date first.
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

/// <summary>The actions of one CAPA request.</summary>
public class GetAllCapaActionCommand : IRequest<ServiceResponse<List<CapaActionDto>>>
{
    public Guid CapaRequestId { get; set; }
}

public class GetAllCapaActionCommandHandler(ICapaActionRepository _capaActionRepository, IMapper _mapper) : IRequestHandler<GetAllCapaActionCommand, ServiceResponse<List<CapaActionDto>>>
{
    public async Task<ServiceResponse<List<CapaActionDto>>> Handle(GetAllCapaActionCommand request, CancellationToken cancellationToken)
    {
        // The assignee and creator are loaded along with each action so the mapper can read them.
        // An unknown CapaRequestId yields an empty list with 200, not a 404.
        var actions = await _capaActionRepository.AllIncluding(c => c.AssignTo, c => c.CreatedByUser)
            .Where(c => c.CapaRequestId == request.CapaRequestId).OrderBy(c => c.CreatedDate).ToListAsync(cancellationToken);
        return ServiceResponse<List<CapaActionDto>>.ReturnResultWith200(_mapper.Map<List<CapaActionDto>>(actions));
    }
}

/// <summary>The CAPA actions assigned to the caller.</summary>
public class GetAllAsignCapaActionsCommand : IRequest<ServiceResponse<List<CapaActionDto>>>
{
}

public class GetAllAsignCapaActionsCommandHandler(ICapaActionRepository _capaActionRepository, UserInfoToken _userInfoToken, IMapper _mapper) : IRequestHandler<GetAllAsignCapaActionsCommand, ServiceResponse<List<CapaActionDto>>>
{
    public async Task<ServiceResponse<List<CapaActionDto>>> Handle(GetAllAsignCapaActionsCommand request, CancellationToken cancellationToken)
    {
        // The filter uses the id from the injected UserInfoToken, so the result depends only on
        // who that token describes; the request itself carries no parameters.
        var actions = await _capaActionRepository.AllIncluding(c => c.AssignTo, c => c.CreatedByUser)
            .Where(c => c.AssignToId == _userInfoToken.Id).OrderBy(c => c.DueDate).ToListAsync(cancellationToken);
        return ServiceResponse<List<CapaActionDto>>.ReturnResultWith200(_mapper.Map<List<CapaActionDto>>(actions));
    }
}
