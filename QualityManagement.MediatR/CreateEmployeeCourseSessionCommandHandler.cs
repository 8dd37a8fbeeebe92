/*
 * Returns the employee's existing record for a course session or creates one, so a second call for
 * the same employee and session gives back the stored record instead of adding another. A new
 * record is linked to the employee's course assignment whose course contains the session, which is
 * found by a separate query, and it is saved through the unit of work. Any exception is logged and
 * answered with a 500 carrying a generic message.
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
    public class CreateEmployeeCourseSessionCommandHandler : IRequestHandler<CreateEmployeeCourseSessionCommand, ServiceResponse<EmployeeCourseSessionDto>>
    {


        private IEmployeeCourseSessionRepository employeeCourseSessionRepository;
        private IUnitOfWork<QMSDbContext> unitOfWork;
        private ILogger<CreateEmployeeCourseSessionCommandHandler> logger;
        private IMapper mapper;
        private IEmployeeCourseRepository employeeCourseRepository;

        public CreateEmployeeCourseSessionCommandHandler(IEmployeeCourseSessionRepository employeeCourseSessionRepository, IUnitOfWork<QMSDbContext> unitOfWork, ILogger<CreateEmployeeCourseSessionCommandHandler> logger, IMapper mapper, ICourseSessionQuizRepository courseSessionQuizRepository, IEmployeeCourseRepository employeeCourseRepository)
        {
            this.employeeCourseSessionRepository = employeeCourseSessionRepository;
            this.unitOfWork = unitOfWork;
            this.logger = logger;
            this.mapper = mapper;
            this.employeeCourseRepository = employeeCourseRepository;
        }

        public async Task<ServiceResponse<EmployeeCourseSessionDto>> Handle(CreateEmployeeCourseSessionCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The lookup is by the employee and session pair. When a record is found, it is
                // mapped and returned without changes.
                EmployeeCourseSession? employeeCourseSession = await employeeCourseSessionRepository.All.FirstOrDefaultAsync(x => x.EmployeeId == request.EmployeeId && x.CourseSessionId == request.CourseSessionId);
                if (employeeCourseSession != null)
                {
                    return ServiceResponse<EmployeeCourseSessionDto>.ReturnResultWith200(mapper.Map<EmployeeCourseSessionDto>(employeeCourseSession));
                }
                else
                {
                    // EmployeeCourseId is null when no assignment of this employee contains the
                    // session. The cast to Guid? makes FirstOrDefaultAsync yield null rather than
                    // an empty GUID.
                    employeeCourseSession = new EmployeeCourseSession()
                    {
                        EmployeeId = request.EmployeeId,
                        CourseSessionId = request.CourseSessionId,
                        EmployeeCourseId = await employeeCourseRepository.All.Where(c => c.EmployeeId == request.EmployeeId && c.Course.CourseSessions.Any(s => s.Id == request.CourseSessionId)).Select(c => (Guid?)c.Id).FirstOrDefaultAsync(cancellationToken)
                    };

                    employeeCourseSessionRepository.Add(employeeCourseSession);

                    // Only a negative save count is treated as failure here; a count of zero goes
                    // on to the success response.
                    if (await unitOfWork.SaveAsync(cancellationToken) < 0)
                    {
                        return ServiceResponse<EmployeeCourseSessionDto>.Return500("Failed to assign session to employee.");
                    }

                    // The response is filled by hand with Id, EmployeeId and CourseSessionId only,
                    // so EmployeeCourseId is not part of it.
                    return ServiceResponse<EmployeeCourseSessionDto>.ReturnResultWith200(new EmployeeCourseSessionDto()
                    {
                        Id = employeeCourseSession.Id,
                        EmployeeId = employeeCourseSession.EmployeeId,
                        CourseSessionId = employeeCourseSession.CourseSessionId
                    });
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error occurred while creating employee course session.");
                return ServiceResponse<EmployeeCourseSessionDto>.Return500("An error occurred while creating employee course session.");

            }
        }
    }
}
