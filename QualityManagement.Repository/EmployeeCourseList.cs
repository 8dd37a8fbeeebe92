/*
 * Builds one page of users as UserDto rows. Create counts the whole query, then skips and takes a
 * slice without tracking and copies the name and contact fields. The PagedList base keeps the
 * items and paging figures.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;

namespace QualityManagement.Repository
{
    /// <summary>A page of the employees that courses can be assigned to.</summary>
    public class EmployeeCourseList : PagedList<UserDto>
    {
        public EmployeeCourseList(List<UserDto> items, int count, int skip, int pageSize) : base(items, count, skip, pageSize)
        {
        }

        public static async Task<EmployeeCourseList> Create(IQueryable<User> source, int skip, int pageSize)
        {
            var count = await source.AsNoTracking().CountAsync();
            // No ordering is added here, so the order of rows across pages is whatever the
            // caller's query sets.
            var items = await source.Skip(skip).Take(pageSize).AsNoTracking().Select(c => new UserDto
            {
                Id = c.Id,
                UserName = c.UserName,
                Email = c.Email,
                FirstName = c.FirstName,
                LastName = c.LastName,
                PhoneNumber = c.PhoneNumber
            }).ToListAsync();
            return new EmployeeCourseList(items, count, skip, pageSize);
        }
    }
}
