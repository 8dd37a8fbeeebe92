using MediatR;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>An employee signs up: sets the password (when given) and the details of the user Id.</summary>
    public class RegisterEmployeeUserCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string? Password { get; set; }
        public string? PhoneNumber { get; set; }
        public string? Address { get; set; }
    }
}
