/*
 * Handles the employee search request by passing its EmployeeResource straight to the user
 * repository's GetCourseEmployees. The handler returns that list unchanged and does no mapping or
 * filtering of its own. Unlike other handlers, it does not wrap the result in a ServiceResponse.
 */
using MediatR;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR.EmployeeCourses
{
    public class SearchEmployeeListCommandHandler : IRequestHandler<SearchEmployeeListCommand, EmployeeCourseList>
    {
        private IUserRepository userRepository;
        public SearchEmployeeListCommandHandler(IUserRepository userRepository)
        {
            this.userRepository= userRepository;
        }
        public async Task<EmployeeCourseList> Handle(SearchEmployeeListCommand request, CancellationToken cancellationToken)
        {
            // A null EmployeeResource is passed on as is, since nothing here checks it.
            return await userRepository.GetCourseEmployees(request.EmployeeResource);
        }
    }  
}
