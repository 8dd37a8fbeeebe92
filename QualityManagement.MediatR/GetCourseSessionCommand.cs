/*
 * Answers a read request for one course session with a ServiceResponse: 404 when no session has
 * the requested Id, 200 with the mapped DTO when one does, and 500 when the query or mapping
 * throws. The handler reads only through the session repository and the mapper, with no unit of
 * work or save.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetCourseSessionCommand : IRequest<ServiceResponse<CourseSessionDto>>
    {
        public Guid Id { get; set; }
    }
    /// <summary>
    /// Looks up one course session by Id, with its course and quiz, and maps it to a DTO.
    /// </summary>
    public class GetCourseSessionCommandHandler :
 IRequestHandler<GetCourseSessionCommand, ServiceResponse<CourseSessionDto>>
    {
        private ICourseSessionRepository _courseSessionRepository;
        private ILogger<GetCourseSessionCommandHandler> logger;
        private IMapper _mapper;

        public GetCourseSessionCommandHandler(ICourseSessionRepository courseSessionRepository, ILogger<GetCourseSessionCommandHandler> logger, IMapper mapper)
        {
            _courseSessionRepository = courseSessionRepository;
            this.logger = logger;
            _mapper = mapper;
        }
        public async Task<ServiceResponse<CourseSessionDto>> Handle(GetCourseSessionCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Course and CourseSessionQuiz are included before filtering, so those navigation
                // properties are loaded on the entity the mapper receives.
                CourseSession? courseSession = await _courseSessionRepository.AllIncluding(c => c.Course, c => c.CourseSessionQuiz).FirstOrDefaultAsync(c => c.Id == request.Id);
                if (courseSession is null)
                {
                    return ServiceResponse<CourseSessionDto>.Return404("Course session not found");
                }
                return ServiceResponse<CourseSessionDto>.ReturnResultWith200(_mapper.Map<CourseSessionDto>(courseSession));
            }
            catch (Exception e)
            {
                logger.LogError(e, "error while getting course session");
            }

            // Reached only after the catch block logs an exception, since both paths inside the
            // try return.
            return ServiceResponse<CourseSessionDto>.Return500("error while getting course session");
        }
    }
}
