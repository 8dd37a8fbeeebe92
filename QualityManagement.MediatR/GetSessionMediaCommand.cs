using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>The media of a course session.</summary>
    public class GetSessionMediaCommand : IRequest<List<CourseSessionMediaDto>>
    {
        public Guid CourseSessionId { get; set; }
    }

    /// <summary>The chunks of a media, in order.</summary>
    public class GetSessionMediaChunksCommand : IRequest<ServiceResponse<List<CourseSessionMediaChunkDto>>>
    {
        public Guid SessionMediaId { get; set; }
    }
}
