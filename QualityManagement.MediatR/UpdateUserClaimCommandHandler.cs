/*
 * Brings a user's stored claims in line with the list in the request. Claim types that are
 * requested but not stored are added, and stored types missing from the request are removed. Both
 * changes are committed in one unit-of-work save. After a successful save, a SignalR message is
 * sent to the user's recorded connection, if there is one, so that client can refresh its
 * permissions.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class UpdateUserClaimCommandHandler : IRequestHandler<UpdateUserClaimCommand, UserClaimDto>
    {
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        private readonly IUserClaimRepository _userClaimRepository;
        private readonly IHubContext<UserHub, IHubClient> _hubContext;
        private readonly IConnectionMappingRepository _connectionMappingRepository;

        public UpdateUserClaimCommandHandler(IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, IUserClaimRepository _userClaimRepository, IHubContext<UserHub, IHubClient> _hubContext,
            IConnectionMappingRepository _connectionMappingRepository)
        {
            this._uow = _uow;
            this._mapper = _mapper;
            this._userClaimRepository = _userClaimRepository; 
            this._hubContext = _hubContext;
            this._connectionMappingRepository = _connectionMappingRepository;
        }

        public async Task<UserClaimDto> Handle(UpdateUserClaimCommand request, CancellationToken cancellationToken)
        {
            var appUserClaims = await _userClaimRepository.All.Where(c => c.UserId == request.Id).ToListAsync();
            // Claims are matched by ClaimType alone. For example, stored {A, B} and requested {B,
            // C} inserts C, deletes A and leaves B as it is.
            var insertingClaims = request.UserClaims.Where(c => !appUserClaims.Select(a => a.ClaimType).Contains(c.ClaimType)).ToList();
            // Spaces become underscores only in the claims being inserted, and only after the
            // comparison above has been made.
            insertingClaims.ForEach(claim => claim.ClaimType = claim.ClaimType.Replace(" ", "_"));
            _userClaimRepository.AddRange(_mapper.Map<List<UserClaim>>(insertingClaims));

            var deletingClaims = appUserClaims.Where(c => !request.UserClaims.Select(cs => cs.ClaimType).Contains(c.ClaimType)).ToList();
            _userClaimRepository.RemoveRange(deletingClaims);

            // Only a negative SaveAsync result counts as failure. Zero changed rows, as when the
            // request matches what is stored, counts as success.
            if (await _uow.SaveAsync() <= -1)
            {
                return new UserClaimDto()
                {
                    StatusCode = StatusCodes.Status500InternalServerError,
                    Messages = new List<string>() { "An unexpected fault happened. Try again later." }
                };
            }

            // The notification is sent only when a connection is mapped to this user id.
            var connectedUser = _connectionMappingRepository.GetUserInfoById(request.Id);
            if (connectedUser != null)
            {
                await _hubContext.Clients.Client(connectedUser.ConnectionId).UpdateUserPermission(request.Id);
            }
            // An empty DTO means success, and no claim data is returned.
            return new UserClaimDto();

        }
    }
}
