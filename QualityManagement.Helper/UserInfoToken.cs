namespace QualityManagement.Helper
{
    /// <summary>The caller, read from the bearer token once a request is authenticated (scoped).</summary>
    public class UserInfoToken
    {
        public Guid Id { get; set; }
        public string Email { get; set; }
        public bool IsSuperAdmin { get; set; }
    }
}
