/*
 * Completes sign-up for an existing employee account. It finds the user by id, sets a new password
 * if one is given, makes sure the user holds the role mapped to the Employee user type, then
 * writes the profile fields and marks the account as signed up. UserManager handles the password
 * and the user row. The role link goes through the user-role repository and is committed by the
 * unit of work before the profile update runs.
 */
using MediatR;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class RegisterEmployeeUserCommandHandler : IRequestHandler<RegisterEmployeeUserCommand, ServiceResponse<bool>>
    {
        private readonly UserManager<User> _userManager;
        private readonly ILogger<RegisterEmployeeUserCommandHandler> _logger;
        private readonly IRoleRepository _roleRepository;
        private readonly IUserRoleRepository _userRoleRepository;
        private readonly IUnitOfWork<QMSDbContext> _unitOfWork;

        public RegisterEmployeeUserCommandHandler(
            UserManager<User> userManager,
            ILogger<RegisterEmployeeUserCommandHandler> logger,
            IRoleRepository roleRepository,
            IUserRoleRepository userRoleRepository,
            IUnitOfWork<QMSDbContext> unitOfWork
           )
        {
            _userManager = userManager;
            _logger = logger;
            _roleRepository = roleRepository;
            _userRoleRepository = userRoleRepository;
            this._unitOfWork = unitOfWork;
        }

        public async Task<ServiceResponse<bool>> Handle(RegisterEmployeeUserCommand request, CancellationToken cancellationToken)
        {
            var appUser = await _userManager.FindByIdAsync(request.Id.ToString());
            // An unknown id is logged and answered with a 409 response and a generic message.
            if (appUser == null)
            {
                _logger.LogError("Employee Does not exists.");
                return ServiceResponse<bool>.Return409("Error while registration.");
            }

            // A null or empty password leaves the current one unchanged. Otherwise a reset token
            // is generated and used at once, which sets the new password without the old one. If
            // the new password is rejected, the handler returns 500 without saying why.
            if (!string.IsNullOrEmpty(request.Password))
            {
                //generate password reset token
                var token = await _userManager.GeneratePasswordResetTokenAsync(appUser);
                var resetPassResult = await _userManager.ResetPasswordAsync(appUser, token, request.Password);
                if (!resetPassResult.Succeeded)
                {
                    return ServiceResponse<bool>.Return500();
                }
            }

            // If no role is mapped to the Employee type, the role step is skipped and registration
            // goes on.
            var role = await _roleRepository.GetRoleByUserType(UserType.Employee);          
            if (role != null)
            {
                // Looking for an existing link first stops repeated calls from adding a duplicate
                // user-role row.
                var userRole = await _userRoleRepository.All.FirstOrDefaultAsync(d => d.UserId == appUser.Id && d.RoleId == role.Id);
                if (userRole == null)
                {
                    _userRoleRepository.Add(new UserRole
                    {
                        UserId = appUser.Id,
                        RoleId = role.Id
                    });
                    // This save commits only the role link, before UpdateAsync runs, so the role
                    // stays assigned even if the profile update below fails.
                    await this._unitOfWork.SaveAsync();
                }
            }            
            appUser.FirstName = request.FirstName;
            appUser.LastName = request.LastName;
            appUser.IsSignup = true;
            appUser.PhoneNumber = request.PhoneNumber;
            appUser.Address = request.Address;

            var result = await _userManager.UpdateAsync(appUser);

            // By this point the password reset above has already been applied, even when this
            // update fails.
            if (!result.Succeeded)
            {
                return ServiceResponse<bool>.Return500();
            }

            return ServiceResponse<bool>.ReturnSuccess();
        }
    }
}
