/*
 * MediatR request naming one session media by id and expecting an optional download DTO wrapped in
 * a service response.
 */
using MediatR;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>A media's whole file.</summary>
    public class DownloadSessionMediaCommand : IRequest<ServiceResponse<SessionMediaDownloadDto?>>
    {
        public Guid SessionMediaId { get; set; }
    }
}
