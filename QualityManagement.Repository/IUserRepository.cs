/*
 * Declares the User repository contract, adding a bulk lookup by a list of ids and a paged query
 * of course employees shaped by an EmployeeResource.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface IUserRepository : IGenericRepository<User>
    {
        Task<List<User>> GetUsersByIds(List<Guid> ids);
        Task<EmployeeCourseList> GetCourseEmployees(EmployeeResource employeeResource);
    }
}
