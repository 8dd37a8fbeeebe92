namespace QualityManagement.Data.Dto
{
    /// <summary>A user; on failure StatusCode and Messages tell why.</summary>
    public class UserDto
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string? PhoneNumber { get; set; }
        public bool IsSuperAdmin { get; set; }
        public bool IsDeleted { get; set; }
        public int StatusCode { get; set; }
        public List<string> Messages { get; set; } = new();
    }

    public class UserRoleDto
    {
        public Guid UserId { get; set; }
        public Guid RoleId { get; set; }
    }

    /// <summary>A claim of a user; on failure StatusCode and Messages tell why.</summary>
    public class UserClaimDto
    {
        public Guid UserId { get; set; }
        public string ClaimType { get; set; }
        public int StatusCode { get; set; }
        public List<string> Messages { get; set; } = new();
    }
}
