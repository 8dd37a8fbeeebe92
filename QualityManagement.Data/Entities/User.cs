/*
 * Identity's user, role and link types bound to Guid keys, the types QMSDbContext names in its
 * Identity base; User adds names, an address and flags, and setting IsDeleted hides a user from
 * every query through that context's filter.
 */
using Microsoft.AspNetCore.Identity;

namespace QualityManagement.Data
{
    public class User : IdentityUser<Guid>
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsSuperAdmin { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsSignup { get; set; }
        public string? Address { get; set; }
        public bool IsSystemUser { get; set; }
    }

    public class Role : IdentityRole<Guid>
    {
    }

    public class UserClaim : IdentityUserClaim<Guid>
    {
    }

    public class UserRole : IdentityUserRole<Guid>
    {
    }

    public class UserLogin : IdentityUserLogin<Guid>
    {
    }

    public class RoleClaim : IdentityRoleClaim<Guid>
    {
    }

    public class UserToken : IdentityUserToken<Guid>
    {
    }
}
