/*
 * Defines the request for deleting a course by Id and its handler. The handler looks the course up
 * and returns 404 when it is missing. Otherwise it hands the entity to the repository's Delete and
 * saves through the unit of work. A negative save result or any exception produces a 500, and
 * success returns 204.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Domain;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class DeleteCourseCommand : IRequest<ServiceResponse<bool>>
{
    public Guid Id { get; set; }
}

public class DeleteCourseCommandHandler : IRequestHandler<DeleteCourseCommand, ServiceResponse<bool>>
{
    private ICourseRepository _courseRepository;
    private ILogger<DeleteCourseCommandHandler> _logger;
    private IUnitOfWork<QMSDbContext> _unitOfWork;

    public DeleteCourseCommandHandler(ICourseRepository courseRepository, ILogger<DeleteCourseCommandHandler> logger,
        IUnitOfWork<QMSDbContext> unitOfWork)
    {
        _courseRepository = courseRepository;
        _logger = logger;
        _unitOfWork = unitOfWork;
    }

    public async Task<ServiceResponse<bool>> Handle(DeleteCourseCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var findCourse = await _courseRepository.FindAsync(request.Id);
            if (findCourse == null)
            {
                return ServiceResponse<bool>.Return404();
            }

            _courseRepository.Delete(findCourse);
            var result = await _unitOfWork.SaveAsync(cancellationToken);
            // Zero affected rows is not treated as an error here; only a negative count leads to
            // the 500 branch.
            if (result < 0)
            {
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnResultWith204();
        }
        catch (Exception ex)
        {
            // The raw exception stays in the log, and the caller only receives the fixed message.
            _logger.LogError(ex, "Error while deleting course");
            return ServiceResponse<bool>.Return500("Error while deleting course");
        }
    }
}
