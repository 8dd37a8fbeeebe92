/*
 * Lists courses one page at a time. CourseRepository filters and sorts the course query.
 * CourseList then counts every match and reads just one page, projected to CourseDto, and keeps
 * the totals needed for paging.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    /// <summary>
    /// Holds one page of course DTOs together with the paging totals for the whole filtered result.
    /// </summary>
    public class CourseList : List<CourseDto>
    {
        /// <summary>
        /// The repository creates an empty instance only to call Create, which returns a separate,
        /// filled list.
        /// </summary>
        public CourseList()
        { }
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        /// <summary>
        /// Constructor referenced by method Create
        /// </summary>
        /// <param name="items"></param>
        /// <param name="count"></param>
        /// <param name="skip"></param>
        /// <param name="pageSize"></param>
        public CourseList(List<CourseDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;

            // Worked example: 45 matches with a page size of 10 give 4.5, which rounds up to 5
            // pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            this.AddRange(items);
        }

        /// <summary>
        /// Two database queries run here. The count covers the whole filtered query before Skip and
        /// Take, so TotalCount reflects all matches, not just this page.
        /// </summary>
        public async Task<CourseList> Create(IQueryable<Course> source, int skip, int pageSize)
        {
            var count = await GetCount(source);
            var items = await GetDtos(source, skip, pageSize);

            return new CourseList(items, count, skip, pageSize);
        }

        public async Task<int> GetCount(IQueryable<Course> source)
        {
            return await source.AsNoTracking().CountAsync();
        }

        public async Task<List<CourseDto>> GetDtos(IQueryable<Course> source, int skip, int pageSize)
        {
            // Skip counts rows, not pages. With skip 20 and page size 10, rows 21 to 30 are
            // returned. The projection reads only the columns CourseDto needs.
            return await source.Skip(skip).Take(pageSize).AsNoTracking().Select(c => new CourseDto
            {
                Id = c.Id,
                CourseStatus = c.CourseStatus,
                Description = c.Description,
                AutoAssignToNewEmployee = c.AutoAssignToNewEmployee,
                Title = c.Title,
                CreatedDate = c.CreatedDate
            }).ToListAsync();
        }
    }

    public class CourseRepository : GenericRepository<Course, QMSDbContext>, ICourseRepository
    {
        private IPropertyMappingService _propertyMappingService;

        public CourseRepository(IPropertyMappingService _propertyMappingService, IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
            this._propertyMappingService = _propertyMappingService;
        }

        public async Task<CourseList> GetCourses(CourseResource courseResource)
        {
            var collection = All;

            // Sorting is applied first, through the CourseDto-to-Course mapping, and the filters
            // are added afterwards.
            collection = collection.ApplySort(courseResource.OrderBy, _propertyMappingService.GetPropertyMapping<CourseDto, Course>());

            if (courseResource.CourseStatus != null)
            {
                collection = collection.Where(c => c.CourseStatus == courseResource.CourseStatus);
            }
            if (!string.IsNullOrWhiteSpace(courseResource.Title))
            {
                // LIKE with % on both sides matches the text anywhere in the field. Any % or _
                // typed by the user also acts as a wildcard.
                collection = collection.Where(c => EF.Functions.Like(c.Title, $"%{courseResource.Title}%"));
            }
            if (!string.IsNullOrWhiteSpace(courseResource.Description))
            {
                collection = collection.Where(c => EF.Functions.Like(c.Description, $"%{courseResource.Description}%"));
            }

            return await new CourseList().Create(collection, courseResource.Skip, courseResource.PageSize);
        }
    }
}
