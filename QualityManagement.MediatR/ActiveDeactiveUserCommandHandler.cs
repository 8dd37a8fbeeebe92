/*
 * Toggles a user's soft-delete flag through a MediatR request. The handler loads the user with
 * query filters bypassed and refuses to deactivate when at most one user is counted. It then flips
 * IsDeleted, saves through UserManager and maps the user to a UserDto. Failures come back as a
 * UserDto carrying a status code and messages rather than as exceptions.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{

    public class ActiveDeactiveUserCommandHandler : IRequestHandler<ActiveDeactiveUserCommand, UserDto>
    {
        private UserManager<User> _userManager;
        private IMapper _mapper;
        public ActiveDeactiveUserCommandHandler(UserManager<User> _userManager, IMapper _mapper)
        {
            this._userManager = _userManager;
            this._mapper = _mapper;
        }
        public async Task<UserDto> Handle(ActiveDeactiveUserCommand request, CancellationToken cancellationToken)
        {
            // Query filters are ignored so that an already deleted user can still be found and
            // reactivated.
            var appUser =
          await _userManager.Users.IgnoreQueryFilters().FirstOrDefaultAsync(c => c.Id == request.Id);
            if (appUser == null)
            {
                return new UserDto()
                {
                    StatusCode = 409,
                    Messages = new List<string>() { "User does not exist." }
                };
            }

            // Unlike the lookup above, this count keeps the model's query filters.
            var result = await _userManager.Users.CountAsync();
            // Only deactivation is guarded: with a count of 1 and an active user the request is
            // refused, while reactivation always passes this check.
            if (!appUser.IsDeleted && result <= 1)
            {
                return new UserDto()
                {
                    StatusCode = 409,
                    Messages = new List<string>() { "Last remaining user cannot be deleted." }
                };
            }
            appUser.IsDeleted = !appUser.IsDeleted;
            var identityResult = await _userManager.UpdateAsync(appUser);
            if (!identityResult.Succeeded)
            {
                return new UserDto()
                {
                    StatusCode = 500,
                    Messages = new List<string>() { "An unexpected fault happened. Try again later." }
                };
            }
            var userDto = _mapper.Map<UserDto>(appUser);
            return userDto;
        }
    }
}
