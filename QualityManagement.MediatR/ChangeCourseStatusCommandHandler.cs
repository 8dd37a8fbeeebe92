/*
 * Handles a request to change a course's status. It loads the course by the request's Id and
 * answers 404 if none is found. Otherwise it copies the requested status onto the loaded entity,
 * passes it to the repository's Update and commits through the unit of work. A negative save count
 * or any thrown exception gives a 500 response, and success gives a 204 with no body.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;
using QualityManagement.Domain;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class ChangeCourseStatusCommandHandler : IRequestHandler<ChangeCourseStatusCommand, ServiceResponse<bool>>
{
    private ICourseRepository _courseRepository;
    private IUnitOfWork<QMSDbContext> _unitOfWork;
    private ILogger<ChangeCourseStatusCommandHandler> _logger;

    public ChangeCourseStatusCommandHandler(ICourseRepository courseRepository, IUnitOfWork<QMSDbContext> unitOfWork,
        ILogger<ChangeCourseStatusCommandHandler> logger)
    {
        _courseRepository = courseRepository;
        _unitOfWork = unitOfWork;
        _logger = logger;

    }

    public async Task<ServiceResponse<bool>> Handle(ChangeCourseStatusCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var findCourse = await _courseRepository.FindAsync(request.Id);
            if (findCourse == null)
            {
                return ServiceResponse<bool>.Return404();
            }

            findCourse.CourseStatus = request.CourseStatus;
            _courseRepository.Update(findCourse);

            var result = await _unitOfWork.SaveAsync(cancellationToken);
            // Only a negative count counts as failure, so a save that reports zero changed rows
            // still falls through to the 204 reply.
            if (result < 0)
            {
                return ServiceResponse<bool>.Return500();

            }
            return ServiceResponse<bool>.ReturnResultWith204();
        }
        catch (Exception ex)
        {
            // Every exception, including one raised by cancellation, is logged with its details
            // and mapped to a 500 with a fixed message instead of being rethrown.
            _logger.LogError(ex, "Error while updating course status");
            return ServiceResponse<bool>.Return500("Error while updating course status");
        }

    }
}
