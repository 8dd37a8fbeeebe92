/*
 * Course lookup for dropdowns. It matches course titles containing the query text with SQL LIKE
 * and returns at most ten id and title pairs. Any exception is logged and answered with an empty
 * list.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;

using QualityManagement.Helper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace QualityManagement.MediatR
{
    public class GetCourseForDropdownCommandHandler : IRequestHandler<GetCourseForDropdownCommand, List<IdNameDto>>
    {

        ICourseRepository courseRepository;
        private readonly ILogger<GetCourseForDropdownCommandHandler> _logger;

        public GetCourseForDropdownCommandHandler(ICourseRepository courseRepository, ILogger<GetCourseForDropdownCommandHandler> logger)

        {
            this.courseRepository = courseRepository;
            _logger = logger;
        }

        public async Task<List<IdNameDto>> Handle(GetCourseForDropdownCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The query is wrapped as %query%, so % or _ typed by the user also act as
                // wildcards. A null or empty query formats to %% and matches any non-null title.
                // There is no ordering before Take(10), so which ten courses come back is not
                // fixed.
                var Courses = await this.courseRepository.All.Where(c => Microsoft.EntityFrameworkCore.EF.Functions.Like(c.Title, string.Format("%{0}%", request.Query)))
                    .Select(d => new IdNameDto
                    {
                        Id = d.Id,
                        Name = d.Title

                    })
                     .Take(10)
                   .ToListAsync();

                return Courses;

            }
            catch (Exception ex)
            {

                _logger.LogError(ex, "Error occurred while handling GetCourseForDropdownCommand");
                // A failure returns an empty list, which callers cannot tell apart from a search
                // with no matches.
                return new List<IdNameDto>();

            }



        }

    }
}
