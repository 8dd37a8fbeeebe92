/*
 * Deletes a single course session by its Id. The handler loads the session through the repository
 * and returns 404 if none matches. Otherwise it removes the session, commits through the unit of
 * work and answers 200 with true. A negative save result and any exception both produce a 500 with
 * the same message, and the exception is logged first.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DeleteCourseSessionCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }


    public class DeleteCourseSessionCommandHandler : IRequestHandler<DeleteCourseSessionCommand, ServiceResponse<bool>>
    {
        private ICourseSessionRepository _courseSessionRepository;
        private IUnitOfWork<QMSDbContext> _unitOfWork;
        /// <summary>
        /// Declared as the non-generic ILogger but filled from the injected ILogger of this
        /// handler, so log entries still carry the handler's category.
        /// </summary>
        private ILogger logger;
        public DeleteCourseSessionCommandHandler(ICourseSessionRepository courseSessionRepository, IUnitOfWork<QMSDbContext> unitOfWork, ILogger<DeleteCourseSessionCommandHandler> logger)
        {
            this._courseSessionRepository = courseSessionRepository;
            this._unitOfWork = unitOfWork;
            this.logger = logger;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteCourseSessionCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var courseSession = await _courseSessionRepository.FindAsync(request.Id);

                if (courseSession is null)
                {
                    return ServiceResponse<bool>.Return404("Course session not found.");
                }

                // The removal is committed by the SaveAsync call that follows, and its result
                // decides between 200 and 500.
                _courseSessionRepository.Delete(courseSession);

                var result = await _unitOfWork.SaveAsync(cancellationToken);
                if (result < 0)
                {
                    return ServiceResponse<bool>.Return500("Error while deleting course session.");
                }

                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error while deleting course session.");
                return ServiceResponse<bool>.Return500("Error while deleting course session.");
            }
        }
    }
}
