/*
 * Creates a course session from an incoming command. It first rejects a title already used in the
 * same course, ignoring case, with 409. It then maps the command to a CourseSession entity, adds
 * it through the repository, commits through the unit of work and returns the saved entity as a
 * CourseSessionDto with 200.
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
    AddCourseSessionCommandHandler : IRequestHandler<AddCourseSessionCommand, ServiceResponse<CourseSessionDto>
    >
{
    private ICourseSessionRepository _courseSessionRepository;
    private IUnitOfWork<QMSDbContext> _unitOfWork;
    private ILogger<AddCourseSessionCommandHandler> _logger;
    private IMapper _mapper;

    public AddCourseSessionCommandHandler(ICourseSessionRepository courseSessionRepository,
        IUnitOfWork<QMSDbContext> unitOfWork,
        ILogger<AddCourseSessionCommandHandler> logger,
        IMapper mapper)
    {
        _courseSessionRepository = courseSessionRepository;
        _unitOfWork = unitOfWork;
        _logger = logger;
        _mapper = mapper;
    }

    public async Task<ServiceResponse<CourseSessionDto>> Handle(AddCourseSessionCommand request,
        CancellationToken cancellationToken)
    {
        try
        {
            // Titles are compared lower-cased and only within the same CourseId, so "Intro" and
            // "intro" clash in one course, but the same title may exist in another course.
            var courseCheck = await _courseSessionRepository.All.FirstOrDefaultAsync(
                d => d.CourseId == request.CourseId && d.Title.ToLower() == request.Title.ToLower());
            if (courseCheck != null)
            {
                return ServiceResponse<CourseSessionDto>.Return409("Course session with the same title already exists.");
            }

            var courseSession = _mapper.Map<CourseSession>(request);
            // Add only queues the entity; nothing is written until SaveAsync below commits the
            // unit of work.
            _courseSessionRepository.Add(courseSession);
            var result = await _unitOfWork.SaveAsync(cancellationToken);
            // Only a negative result counts as a failed save; zero or any positive count continues
            // to the 200 response.
            if (result < 0)
            {
                return ServiceResponse<CourseSessionDto>.Return500("Error while saving course session.");
            }

            return ServiceResponse<CourseSessionDto>.ReturnResultWith200(_mapper.Map<CourseSessionDto>(courseSession));
        }
        catch (Exception ex)
        {
            // Any exception in the lookup, mapping or save is logged and turned into the same 500
            // response, so the caller never sees the exception.
            _logger.LogError(ex,"Error while saving course session.");
            return ServiceResponse<CourseSessionDto>.Return500("Error while saving course session.");
        }
    }
}
