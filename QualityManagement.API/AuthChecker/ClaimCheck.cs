/*
 * Checks claim types, never values, before an action runs; setting a Result stops the action
 * there. Given no names, Any is false and every caller is refused.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace AuthChecker
{
    /// <summary>Refuses (403) a caller whose token carries none of the named claims.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class ClaimCheck : Attribute, IAuthorizationFilter
    {
        private readonly string[] _claimNames;

        public ClaimCheck(params string[] claimNames)
        {
            _claimNames = claimNames;
        }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            // Several of these attributes on one target must each pass, since the first to set a
            // Result ends the request.
            if (!_claimNames.Any(name => context.HttpContext.User.HasClaim(c => c.Type == name)))
            {
                context.Result = new ForbidResult();
            }
        }
    }
}
