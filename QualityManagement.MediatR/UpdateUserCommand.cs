/*
 * Request message carrying a user's edited names, phone number, super-admin flag and role list.
 * Its MediatR handler answers with a UserDto.
 */
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    public class UpdateUserCommand : IRequest<UserDto>
    {
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string? PhoneNumber { get; set; }
        public bool IsSuperAdmin { get; set; }
        public List<UserRoleDto> UserRoles { get; set; } = new();
    }
}
