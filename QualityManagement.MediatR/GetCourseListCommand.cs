/*
 * Passes course list requests straight to the repository's GetCourses with the supplied
 * CourseResource and returns the CourseList it produces unchanged.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetCourseListCommand : IRequest<CourseList>
{
    /// <summary>
    /// This has no initializer, so it stays null unless the caller sets it, and it goes to
    /// GetCourses as is.
    /// </summary>
    public CourseResource CourseResource { get; set; }
}

public class GetCourseListCommandHandler : IRequestHandler<GetCourseListCommand, CourseList>
{
    private ICourseRepository _courseRepository;

    public GetCourseListCommandHandler(ICourseRepository courseRepository)
    {
        _courseRepository = courseRepository;
    }
    public async Task<CourseList> Handle(GetCourseListCommand request, CancellationToken cancellationToken)
    {
        return await _courseRepository.GetCourses(request.CourseResource);
    }
}
