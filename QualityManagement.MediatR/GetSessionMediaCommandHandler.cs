/*
 * Two read-only query handlers for session media. The first returns the chunk rows of one media
 * item, ordered by ChunkIndex ascending and mapped to DTOs. The second projects every media record
 * of a course session into DTOs, copying only the id, session, URL, name, extension, chunk flag
 * and media type. Neither handler writes to the database.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetSessionMediaChunksCommandHandler(
    ICourseSessionMediaChunkRepository sessionMediaChunkRepository,
    IMapper mapper) : IRequestHandler<GetSessionMediaChunksCommand, ServiceResponse<List<CourseSessionMediaChunkDto>>>
{
    private readonly ICourseSessionMediaChunkRepository _sessionMediaChunkRepository = sessionMediaChunkRepository;
    private readonly IMapper _mapper = mapper;

    public async Task<ServiceResponse<List<CourseSessionMediaChunkDto>>> Handle(GetSessionMediaChunksCommand request, CancellationToken cancellationToken)
    {
        // An unknown media id yields an empty list with a 200 result, not a 404. Ascending index
        // order is the same order in which the download handler concatenates chunk bytes.
        var chunks = await _sessionMediaChunkRepository.All.Where(c => c.CourseSessionMediaId == request.SessionMediaId)
            .OrderBy(r => r.ChunkIndex).ToListAsync();

        var res = _mapper.Map<List<CourseSessionMediaChunkDto>>(chunks);
        return ServiceResponse<List<CourseSessionMediaChunkDto>>.ReturnResultWith200(res);
    }
}

public class GetSessionMediaCommandHandler(
    ICourseSessionMediaRepository courseSessionMediaRepository,
    ILogger<GetSessionMediaCommandHandler> logger)
    : IRequestHandler< GetSessionMediaCommand, List<CourseSessionMediaDto>>
{
    private readonly ICourseSessionMediaRepository _courseSessionMediaRepository = courseSessionMediaRepository;
    private readonly ILogger<GetSessionMediaCommandHandler> _logger = logger;

    public async Task<List<CourseSessionMediaDto>> Handle(GetSessionMediaCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Projecting inside the query lets EF Core select only these columns. An unknown
            // session id returns an empty list.
            var sessionMedia = await _courseSessionMediaRepository.All.Where(c => c.CourseSessionId == request.CourseSessionId)
                .Select(d => new CourseSessionMediaDto()
                {
                    Id = d.Id,
                    CourseSessionId = d.CourseSessionId,
                    Url = d.Url,
                    Name = d.Name,
                    Extension = d.Extension,
                    IsChunk = d.IsChunk,
                    MediaType = d.MediaType,
                })
                .ToListAsync();
        
            return sessionMedia;
        }
        catch (Exception e)
        {
            // The exception is logged and rethrown, so the caller still receives it rather than a
            // failed ServiceResponse.
            _logger.LogError(e,"Error while getting session media");
            throw;
        }
    }
}
