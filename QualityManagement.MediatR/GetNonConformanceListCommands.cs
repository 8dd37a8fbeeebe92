/*
 * Hands the resource from the request straight to the non-conformance repository and returns its
 * list unchanged, so what the list contains is decided entirely by that repository call.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetNonConformanceListCommand : IRequest<NonConformanceList>
{
    /// <summary>
    /// Passed unchanged to the repository, so which of its fields matter is set by that query.
    /// </summary>
    public NonConformanceResource NonConformanceResource { get; set; }
}

public class GetNonConformanceListCommandHandler(INonConformanceRepository nonConformanceRepository) :
    IRequestHandler<GetNonConformanceListCommand, NonConformanceList>
{
    private INonConformanceRepository _nonConformanceRepository = nonConformanceRepository;

    public async Task<NonConformanceList> Handle(GetNonConformanceListCommand request,
        CancellationToken cancellationToken)
    {
        var nonConformanceList = await _nonConformanceRepository.GetNonConformances(request.NonConformanceResource);
        return nonConformanceList;
    }
}
