/*
 * Looks up one session media record by id and returns its IsChunk flag, or a 404 failure when no
 * record has that id.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class CheckMideaStoreAsChunkCommandHandler(
    ICourseSessionMediaRepository courseSessionMediaRepository)
    : IRequestHandler< CheckMideaStoreAsChunkCommand, ServiceResponse<bool>>
{
    private readonly ICourseSessionMediaRepository _courseSessionMediaRepository = courseSessionMediaRepository;

    public async Task<ServiceResponse<bool>> Handle(CheckMideaStoreAsChunkCommand request,
        CancellationToken cancellationToken)
    {
        var media = await _courseSessionMediaRepository.All.Where(c => c.Id == request.SessionMediaId)
            .FirstOrDefaultAsync();
        if (media == null)
            return ServiceResponse<bool>.ReturnFailed(404, "Document version is not found");

        // Only the stored flag is read and storage is never touched, so a true result does not
        // confirm that any chunk files or chunk rows exist.
        return ServiceResponse<bool>.ReturnResultWith200(media.IsChunk);
    }
}
