/*
 * Counts users whose IsActive flag is set, using an empty request type and a handler that filters
 * the repository's All sequence.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.MediatR;

public class GetActiveUserCountQuery : IRequest<int>
{

}

public class GetActiveUserCountQueryHandler : IRequestHandler<GetActiveUserCountQuery, int>
{
    private IUserRepository _userRepository;

    public GetActiveUserCountQueryHandler(IUserRepository userRepository)
    {
        _userRepository = userRepository;
    }

    public async Task<int> Handle(GetActiveUserCountQuery request, CancellationToken cancellationToken)
    {
        // EF Core's CountAsync needs an asynchronous query provider behind All, and it receives
        // the caller's cancellation token.
        return await _userRepository.All.Where(c => c.IsActive).CountAsync(cancellationToken);
    }
}
