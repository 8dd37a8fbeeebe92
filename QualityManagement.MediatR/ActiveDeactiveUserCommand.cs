using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    /// <summary>Deactivates an active user, or brings a deactivated one back.</summary>
    public class ActiveDeactiveUserCommand : IRequest<UserDto>
    {
        public Guid Id { get; set; }
    }
}
