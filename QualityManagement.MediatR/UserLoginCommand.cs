/*
 * Handles sign-in. The command carries the credentials and the caller's IP. The handler looks the
 * user up through ASP.NET Core Identity and checks the password. On success it builds a JWT signed
 * with HMAC-SHA256 from the settings' issuer, audience, key and lifetime. Failed and successful
 * attempts are both logged together with the remote IP.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using MediatR;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class UserLoginCommand : IRequest<ServiceResponse<UserAuthDto>>
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Used only in the two log messages, and may be null.
        /// </summary>
        public string? RemoteIp { get; set; }
    }

    /// <summary>
    /// Checks the user name and password; on success answers 200 with a bearer token that carries
    /// the user's id, e-mail and claims, else 401 and no token.
    /// </summary>
    public class UserLoginCommandHandler : IRequestHandler<UserLoginCommand, ServiceResponse<UserAuthDto>>
    {
        private readonly UserManager<User> _userManager;
        private readonly JwtSettings _jwtSettings;
        private readonly ILogger<UserLoginCommandHandler> _logger;

        /// <summary>
        /// The parameters have the same names as the fields, so the this. qualifier is what sends
        /// each assignment to the field rather than back to the parameter.
        /// </summary>
        public UserLoginCommandHandler(UserManager<User> _userManager, JwtSettings _jwtSettings, ILogger<UserLoginCommandHandler> _logger)
        {
            this._userManager = _userManager;
            this._jwtSettings = _jwtSettings;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<UserAuthDto>> Handle(UserLoginCommand request, CancellationToken cancellationToken)
        {
            // A null user name or password is replaced by an empty string before it reaches
            // UserManager, instead of being passed on as null.
            var user = await _userManager.FindByNameAsync(request.UserName ?? string.Empty);
            // CheckPasswordAsync runs only when a user was found. An unknown name and a wrong
            // password get the same 401 answer.
            if (user == null || !await _userManager.CheckPasswordAsync(user, request.Password ?? string.Empty))
            {
                _logger.LogWarning("Failed login for {UserName} from {RemoteIp}", request.UserName, request.RemoteIp);
                return ServiceResponse<UserAuthDto>.ReturnFailed(401, "UserName Or Password is InCorrect.");
            }

            var userClaims = await _userManager.GetClaimsAsync(user);
            var claims = new List<Claim>
            {
                new Claim("Id", user.Id.ToString()),
                new Claim("Email", user.Email ?? string.Empty)
            };
            // The stored claims follow the Id and Email claims, so the token carries all of them.
            // The response's Claims list further down holds only the stored claims' types, without
            // Id or Email.
            claims.AddRange(userClaims);

            // Expiry is the current UTC time plus MinutesToExpiration. The settings' key string is
            // UTF-8 encoded into the symmetric signing key.
            var token = new JwtSecurityToken(
                issuer: _jwtSettings.Issuer,
                audience: _jwtSettings.Audience,
                claims: claims,
                expires: DateTime.UtcNow.AddMinutes(_jwtSettings.MinutesToExpiration),
                signingCredentials: new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_jwtSettings.Key)), SecurityAlgorithms.HmacSha256));

            _logger.LogInformation("{UserName} logged in from {RemoteIp}", user.UserName, request.RemoteIp);
            // IsAuthenticated can only be true here, because every failure returned earlier.
            // WriteToken turns the token into its compact string form.
            return ServiceResponse<UserAuthDto>.ReturnResultWith200(new UserAuthDto
            {
                Id = user.Id,
                UserName = user.UserName,
                Email = user.Email,
                FirstName = user.FirstName,
                LastName = user.LastName,
                IsAuthenticated = true,
                BearerToken = new JwtSecurityTokenHandler().WriteToken(token),
                Claims = userClaims.Select(c => c.Type).ToList()
            });
        }
    }
}
