using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>Closes a chunked upload: status is what IsAllChunkUploaded becomes when every chunk came.</summary>
    public class MarkMediaChunksUploadedCommand : IRequest<ServiceResponse<SessionMediaChunkStatus>>
    {
        public Guid CourseSessionMediaId { get; set; }
        public bool status { get; set; }
    }
}
