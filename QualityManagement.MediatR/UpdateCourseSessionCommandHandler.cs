/*
 * Applies an update command to an existing course session. It loads the session by Id and returns
 * 404 if none exists. It then returns 409 if another session in the command's course already uses
 * the new title, ignoring case. Otherwise it copies the command onto the loaded entity, saves it
 * through the unit of work and returns the result as a CourseSessionDto.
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

namespace QualityManagement.MediatR;

public class
    UpdateCourseSessionCommandHandler : IRequestHandler<UpdateCourseSessionCommand, ServiceResponse<CourseSessionDto>>
{
    private ICourseSessionRepository _courseSessionRepository;
    private ILogger<UpdateCourseSessionCommandHandler> _logger;
    private IUnitOfWork<QMSDbContext> _unitOfWork;
    private IMapper _mapper;

    public UpdateCourseSessionCommandHandler(ICourseSessionRepository courseSessionRepository,
        IUnitOfWork<QMSDbContext> unitOfWork,
        ILogger<UpdateCourseSessionCommandHandler> logger,
        IMapper mapper)
    {
        _courseSessionRepository = courseSessionRepository;
        _logger = logger;
        _unitOfWork = unitOfWork;
        _mapper = mapper;
    }

    public async Task<ServiceResponse<CourseSessionDto>> Handle(UpdateCourseSessionCommand request,
        CancellationToken cancellationToken)
    {
        try
        {
            var courseSession = await _courseSessionRepository.FindAsync(request.Id);
            if (courseSession == null)
            {
                return ServiceResponse<CourseSessionDto>.Return404("Course session does not exits");
            }
            // The d.Id != request.Id term leaves out the session being edited, so saving it with
            // its own title is not a duplicate. The check uses request.CourseId, so a session
            // moved to another course is checked against that course's titles.
            var courseCheck = await _courseSessionRepository.All.FirstOrDefaultAsync(
                d => d.CourseId == request.CourseId && d.Title.ToLower() == request.Title.ToLower()
                                                    && d.Id != request.Id);
            if (courseCheck != null)
            {
                return ServiceResponse<CourseSessionDto>.Return409("Course session with the same title already exists.");
            }

            // Mapping into the existing instance overwrites its properties in place, so the object
            // that was loaded is the one passed to Update.
            _mapper.Map(request, courseSession);

            _courseSessionRepository.Update(courseSession);
            var result = await _unitOfWork.SaveAsync();
            if (result < 0)
            {
                return ServiceResponse<CourseSessionDto>.Return500("Error while saving course session");
            }
            return ServiceResponse<CourseSessionDto>.ReturnResultWith200(_mapper.Map<CourseSessionDto>(courseSession));
        }
        catch (Exception ex)
        {
            // Exceptions are logged and returned as 500 with the same message as a failed save.
            _logger.LogError(ex,"Error while saving course session");
            return ServiceResponse<CourseSessionDto>.Return500("Error while saving course session");
        }
    }
}
