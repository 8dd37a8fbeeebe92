using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    /// <summary>Sets the user's claims to UserClaims: adds the missing ones, removes the others.</summary>
    public class UpdateUserClaimCommand : IRequest<UserClaimDto>
    {
        public Guid Id { get; set; }
        public List<UserClaimDto> UserClaims { get; set; } = new();
    }
}
