/*
 * Updates a user's profile fields through UserManager and brings their role assignments in line
 * with the request, then returns the user mapped to a DTO. The role changes are staged in the
 * user-role repository and committed by one unit-of-work save. If either that save or the Identity
 * update fails, the response is 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class UpdateUserCommandHandler : IRequestHandler<UpdateUserCommand, UserDto>
    {
        private readonly UserManager<User> _userManager;
        private readonly IUserRoleRepository _userRoleRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;

        public UpdateUserCommandHandler(UserManager<User> _userManager
            , IUserRoleRepository _userRoleRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper)
        {
            this._userManager = _userManager;
            this._userRoleRepository= _userRoleRepository;
            this._uow = _uow;
            this._mapper = _mapper;
        }

        public async Task<UserDto> Handle(UpdateUserCommand request, CancellationToken cancellationToken)
        {
            var appUser = await _userManager.FindByIdAsync(request.Id.ToString());
            // An unknown id returns a DTO carrying 409 instead of throwing.
            if (appUser == null)
            {
                return new UserDto
                {
                    StatusCode = StatusCodes.Status409Conflict,
                    Messages = new List<string>() { "User does not exist." }
                };
            }
            appUser.FirstName = request.FirstName;
            appUser.LastName = request.LastName;
            appUser.PhoneNumber = request.PhoneNumber;
            appUser.IsSuperAdmin = request.IsSuperAdmin;

            // The result is kept and checked only after the role save, so role changes are
            // committed even when this Identity update fails.
            var result = await _userManager.UpdateAsync(appUser);
            var userRoles = _userRoleRepository.All.Where(c => c.UserId == appUser.Id).ToList();
            // Roles are matched by RoleId. For example, stored {1, 2} and requested {2, 3} adds 3,
            // removes 1 and keeps 2.
            var insertingRoles = request.UserRoles.Where(c => !userRoles.Select(a => a.RoleId).Contains(c.RoleId)).ToList();           
            _userRoleRepository.AddRange(_mapper.Map<List<UserRole>>(insertingRoles));
            var deletingRoles = userRoles.Where(c => !request.UserRoles.Select(cs => cs.RoleId).Contains(c.RoleId)).ToList();
            _userRoleRepository.RemoveRange(deletingRoles);

            // A negative SaveAsync result or a failed UpdateAsync gives 500. Zero saved rows still
            // counts as success.
            if (await _uow.SaveAsync() <= -1 || !result.Succeeded)
            {
                return new UserDto
                {
                    StatusCode = StatusCodes.Status500InternalServerError,
                    Messages = new List<string>() { "An unexpected fault happened. Try again later." }
                };
            }

            // The DTO is mapped from the user entity as updated above.
            return _mapper.Map<QualityManagement.Data.Dto.UserDto>(appUser);
        }
    }
}
