/*
 * Updates a course after checking that it exists and that no other course has the same title,
 * ignoring case. The request is mapped onto the found course, saved, and returned as a DTO through
 * the 201 helper. Exceptions are logged and become 500.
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
    public class UpdateCourseCommandHandler : IRequestHandler<UpdateCourseCommand, ServiceResponse<CourseDto>>
    {

        ICourseRepository CourseRepository;
        IUnitOfWork<QMSDbContext> unitOfWork;
        private readonly ILogger<UpdateCourseCommandHandler> _logger;
        private IMapper mapper;

        public UpdateCourseCommandHandler(ICourseRepository courseRepository, IUnitOfWork<QMSDbContext> unitOfWork,
            ILogger<UpdateCourseCommandHandler> logger, IMapper mapper)
        {
            this.CourseRepository = courseRepository;
            this.unitOfWork = unitOfWork;
            this._logger = logger;
            this.mapper = mapper;
        }
        public async Task<ServiceResponse<CourseDto>> Handle(UpdateCourseCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var course = await CourseRepository.FindAsync(request.Id);

                // Existence is checked before the title check, so an unknown Id gives 404 even if
                // its title clashes.
                if (course == null)
                {
                    return ServiceResponse<CourseDto>.Return404($"Course not found.");
                }

                // Excludes the course itself, so keeping its own title is allowed; for example,
                // renaming to "SAFETY" while another course is "Safety" gives 409.
                var Courseexist = await CourseRepository.All.FirstOrDefaultAsync(c => c.Title.ToLower() == request.Title.ToLower() && c.Id != request.Id, cancellationToken);

                if (Courseexist != null)
                {
                    return ServiceResponse<CourseDto>.Return409($"Course with the same title already exists.");
                }

                // The two-argument Map writes into the existing course instance and returns it, so
                // the Update below acts on the found course.
                course = mapper.Map<UpdateCourseCommand, Course>(request, course);

                CourseRepository.Update(course);

                int result = await unitOfWork.SaveAsync(cancellationToken);

                // Only a negative result counts as failure; zero rows still proceeds to the
                // response.
                if (result < 0)
                {
                    return ServiceResponse<CourseDto>.Return500("Error while updating course.");
                }
                var courseDto = mapper.Map<CourseDto>(course);

                return ServiceResponse<CourseDto>.ReturnResultWith201(courseDto);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while updating course.");
                return ServiceResponse<CourseDto>.Return500("Error while updating course.");
            }
        }
    }
}
