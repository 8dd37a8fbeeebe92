/*
 * MediatR request for one numbered chunk of a course session media item, answered with a
 * DocumentChunkDownload.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR.CourseSessionMedias.DownloadSessionMedia
{
    public class GetCourseSessionMediaChunkCommand : IRequest<ServiceResponse<DocumentChunkDownload>>
    {
        public Guid CourseSessionMediaId { get; set; }
        public int ChunkIndex { get; set; }
    }
}
