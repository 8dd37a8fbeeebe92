/*
 * Reads the single archive retention settings record and returns it as a DTO. Id, IsEnabled and
 * RetentionPeriodInDays are copied from the first row, and null is returned when the table is
 * empty.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetArchiveRetentionCommandHandler : IRequestHandler<GetArchiveRetentionCommand, ArchiveRetentionDto>
{
    private readonly IArchiveRetentionRepository _archiveRetentionRepository;
    public GetArchiveRetentionCommandHandler(
       IArchiveRetentionRepository archiveRetentionRepository
       )
    {
        _archiveRetentionRepository = archiveRetentionRepository;
    }

    public async Task<ArchiveRetentionDto> Handle(GetArchiveRetentionCommand request, CancellationToken cancellationToken)
    {
        // The query is synchronous and the method awaits nothing, so the returned task is already
        // complete.
        var archiveRetention = _archiveRetentionRepository.All.FirstOrDefault();
        if (archiveRetention != null)
        {
            return new ArchiveRetentionDto()
            {
                RetentionPeriodInDays = archiveRetention.RetentionPeriodInDays,
                Id = archiveRetention.Id,
                IsEnabled = archiveRetention.IsEnabled
            };
        }
        return null;
    }
}
/// <summary>
/// The request carries no parameters because there is only one settings record to fetch.
/// </summary>
public class GetArchiveRetentionCommand : IRequest<ArchiveRetentionDto>
{

}
