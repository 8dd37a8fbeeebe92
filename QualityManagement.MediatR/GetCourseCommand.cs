/*
 * Fetches one course by Id and returns it mapped to CourseDto in a 200 response, or returns a 404
 * when the repository finds nothing.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetCourseCommand : IRequest<ServiceResponse<CourseDto>>
{
    public Guid Id { get; set; }
}

public class GetCourseCommandHandler : IRequestHandler<GetCourseCommand, ServiceResponse<CourseDto>>
{
    private ICourseRepository _courseRepository;
    private IMapper _mapper;

    public GetCourseCommandHandler(ICourseRepository courseRepository, IMapper mapper)
    {
        _courseRepository = courseRepository;
        _mapper = mapper;
    }

    public async Task<ServiceResponse<CourseDto>> Handle(GetCourseCommand request, CancellationToken cancellationToken)
    {
        // Unlike the write handlers, this one has no try/catch, so exceptions from the lookup or
        // mapping reach the caller.
        var findCourse = await _courseRepository.FindAsync(request.Id);

        if (findCourse == null)
        {
            return ServiceResponse<CourseDto>.Return404();

        }

        // Mapping runs only after the null check, so AutoMapper is never given a missing course.
        return ServiceResponse<CourseDto>.ReturnResultWith200(_mapper.Map<CourseDto>(findCourse));
    }

}
