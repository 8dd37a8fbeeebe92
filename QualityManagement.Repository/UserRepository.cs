/*
 * Reads users from QMSDbContext: either a batch by id, or a searched and sorted page for course
 * assignment.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class UserRepository : GenericRepository<User, QMSDbContext>,
    IUserRepository
{
    public UserRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }

    public async Task<List<User>> GetUsersByIds(List<Guid> ids)
    {
        // Contains becomes an SQL IN. Ids with no matching user are simply absent, and an empty
        // list gives an empty result.
        return await All.Where(c => ids.Contains(c.Id)).ToListAsync();
    }

    /// <summary>A page of the users, by first name, whose name or e-mail holds the search text.</summary>
    public async Task<EmployeeCourseList> GetCourseEmployees(EmployeeResource employeeResource)
    {
        var collection = All;
        if (!string.IsNullOrWhiteSpace(employeeResource.SearchQuery))
        {
            // The trimmed text is wrapped in % wildcards, so "  ann " becomes %ann%. That pattern
            // matches a full name such as Joann Smith or any e-mail containing ann.
            var search = $"%{employeeResource.SearchQuery.Trim()}%";
            collection = collection.Where(c => EF.Functions.Like(c.FirstName + " " + c.LastName, search) || EF.Functions.Like(c.Email, search));
        }
        // Ordering by last name after first name gives paging a fixed order when first names tie.
        return await EmployeeCourseList.Create(collection.OrderBy(c => c.FirstName).ThenBy(c => c.LastName), employeeResource.Skip, employeeResource.PageSize);
    }
}
