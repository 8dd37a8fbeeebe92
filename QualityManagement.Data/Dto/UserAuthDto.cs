/*
 * A user's sign-in result: identity, whether authenticated, the bearer token and claims, with
 * Claims starting empty rather than null.
 */
namespace QualityManagement.Data.Dto
{
    public class UserAuthDto
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsAuthenticated { get; set; }
        public string BearerToken { get; set; }
        public List<string> Claims { get; set; } = new();
    }
}
