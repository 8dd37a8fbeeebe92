/*
 * Creates a course from a title, optional description and auto-assign flag, and refuses titles
 * already in use. The handler first queries the course repository for a title match that ignores
 * case. It then maps the request onto a new Course entity, marks it active, adds it to the
 * repository and commits through the unit of work. Each outcome comes back as a ServiceResponse
 * rather than an exception: 409 for a duplicate title, 500 for a negative save result or any
 * exception, and 201 with the mapped CourseDto on success.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class AddCourseCommand : IRequest<ServiceResponse<CourseDto>>
    {
        public required string Title { get; set; }
        public string? Description { get; set; }
        public bool AutoAssignToNewEmployee { get; set; }
    }

    public class AddCourseCommandHandler : IRequestHandler<AddCourseCommand, ServiceResponse<CourseDto>>
    {
        private ICourseRepository _courseRepository;
        private IMapper _mapper;
        private ILogger<AddCourseCommandHandler> _logger;
        private IUnitOfWork<QMSDbContext> _unitOfWork;
        public AddCourseCommandHandler(ICourseRepository courseRepository, IMapper mapper, ILogger<AddCourseCommandHandler> logger, IUnitOfWork<QMSDbContext> unitOfWork)
        {
            _courseRepository = courseRepository;
            _mapper = mapper;
            _logger = logger;
            _unitOfWork = unitOfWork;
        }

        public async Task<ServiceResponse<CourseDto>> Handle(AddCourseCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Both titles are lowercased before comparing, so "Safety" and "SAFETY" count as
                // the same title and the second is rejected.
                var existingCourse = await _courseRepository.All.Where(c => c.Title.ToLower() == request.Title.ToLower()).FirstOrDefaultAsync();
                if (existingCourse is not null)
                {
                    return ServiceResponse<CourseDto>.Return409("Course with the same title already exists.");
                }

                var course = _mapper.Map<Course>(request);
                // Status is assigned after mapping, so any status the mapper produced is replaced
                // and each new course starts Active.
                course.CourseStatus = CourseStatus.Active;
                _courseRepository.Add(course);

                var result = await _unitOfWork.SaveAsync(cancellationToken);
                // A negative count from SaveAsync is treated as a failed commit.
                if (result < 0)
                {
                    return ServiceResponse<CourseDto>.Return500();
                }
                return ServiceResponse<CourseDto>.ReturnResultWith201(_mapper.Map<CourseDto>(course));
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while saving course");
                return ServiceResponse<CourseDto>.Return500("Error while saving course");
            }
        }
    }
}
