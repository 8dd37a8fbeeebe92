/*
 * MediatR request that carries one uploaded piece of a course session media file, with its
 * position among all the pieces, its size and its extension. Its handler answers with a
 * ServiceResponse that wraps a CourseSessionMediaChunkDto.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>One chunk (ChunkIndex of TotalChunks) of a course session media's file.</summary>
    public class UploadSessionMediaChunkCommand : IRequest<ServiceResponse<CourseSessionMediaChunkDto>>
    {
        public Guid CourseSessionMediaId { get; set; }
        public IFormFile File { get; set; }
        public int ChunkIndex { get; set; }
        public int TotalChunks { get; set; }
        public long Size { get; set; }
        public string Extension { get; set; }
    }
}
