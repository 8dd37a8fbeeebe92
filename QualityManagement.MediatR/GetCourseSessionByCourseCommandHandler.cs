/*
 * Returns the sessions of one course, with their course and quiz loaded, mapped to
 * CourseSessionDto. The result is a plain list rather than a ServiceResponse.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetCourseSessionByCourseCommandHandler : IRequestHandler<GetCourseSessionByCourseCommand,
    List<CourseSessionDto>>
{
    private ICourseSessionRepository _courseSessionRepository;
    private IMapper _mapper;

    public GetCourseSessionByCourseCommandHandler(ICourseSessionRepository courseSessionRepository, IMapper mapper)
    {
        _courseSessionRepository = courseSessionRepository;
        _mapper = mapper;
    }

    public async Task<List<CourseSessionDto>> Handle(GetCourseSessionByCourseCommand request,
        CancellationToken cancellationToken)
    {
        // The Include of Course and CourseSessionQuiz lets the mapper fill fields from them. There
        // is no ordering, and an unknown course yields an empty list.
        var courseSessions = await _courseSessionRepository.AllIncluding(d => d.Course, d => d.CourseSessionQuiz).Where(d => d.CourseId == request.CourseId).ToListAsync();
        return _mapper.Map<List<CourseSessionDto>>(courseSessions);
    }
}
