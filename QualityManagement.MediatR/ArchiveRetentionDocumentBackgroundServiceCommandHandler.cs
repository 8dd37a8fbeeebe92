/*
 * Deletes archived documents and archive-root categories that are older than the configured
 * retention window. Handle reads the first retention settings row and stops at once unless it is
 * enabled and has a positive day count. It then collects the IDs of matching documents and
 * categories and loads a non-deleted system user. That user's identity is written into the
 * injected UserInfoToken before one delete command per item is sent through the mediator.
 * Documents are always sent before categories.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class ArchiveRetentionDocumentBackgroundServiceCommandHandler : IRequestHandler<ArchiveRetentionDocumentBackgroundServiceCommand, bool>
{
    private readonly IDocumentRepository _documentRepository;
    private readonly IArchiveRetentionRepository _archiveRetentionRepository;
    private readonly ICategoryRepository _categoryRepository;
    private readonly IMediator _mediator;
    private readonly IUserRepository _userRepository;
    private readonly UserInfoToken _userInfoToken;

    public ArchiveRetentionDocumentBackgroundServiceCommandHandler(IDocumentRepository documentRepository,
        IArchiveRetentionRepository archiveRetentionRepository,
        ICategoryRepository categoryRepository,
        IMediator mediator,
        IUserRepository userRepository,
        UserInfoToken userInfoToken)
    {
        _documentRepository = documentRepository;
        _archiveRetentionRepository = archiveRetentionRepository;
        _categoryRepository = categoryRepository;
        _mediator = mediator;
        _userRepository = userRepository;
        _userInfoToken = userInfoToken;
    }

    public async Task<bool> Handle(ArchiveRetentionDocumentBackgroundServiceCommand request, CancellationToken cancellationToken)
    {
        // Only the first settings row is read. If there is no row, nothing is deleted and the
        // method still returns true.
        var config = await _archiveRetentionRepository.All.FirstOrDefaultAsync();
        // A null RetentionPeriodInDays makes the lifted comparison false, so the .Value below is
        // reached only with a positive value.
        if (config != null && config.IsEnabled && config.RetentionPeriodInDays > 0)
        {
            // Example: a 30-day period sets the cutoff 30 days before now. An item modified 31
            // days ago qualifies, and one modified 29 days ago does not.
            var retentionDate = DateTime.UtcNow.AddDays(-config.RetentionPeriodInDays.Value);
            var oldDocuments = await _documentRepository.All
                .Where(d => d.ModifiedDate < retentionDate && d.IsArchive && !d.IsDeleted)
                .Select(d => new { Id = d.Id })
                .ToListAsync(cancellationToken);

            // Only top-level archived categories, with no ArchiveParentId, are selected here.
            var allCategory = await _categoryRepository.All.Where(a => a.IsArchive && a.ArchiveParentId == null && a.ModifiedDate < retentionDate)
                 .Select(a => new { Id = a.Id })
                 .ToListAsync(cancellationToken);


            if (oldDocuments.Any() || allCategory.Any())
            {
                var systemUser = _userRepository.FindBy(u => u.IsSystemUser && !u.IsDeleted).FirstOrDefault();
                // If no system user exists, nothing is deleted and the method still reports
                // success.
                if (systemUser == default)
                {
                    return true;
                }

                // The shared token is overwritten so that the delete commands sent below carry the
                // system user's identity.
                _userInfoToken.Id = systemUser.Id;
                _userInfoToken.Email = systemUser.Email;
                _userInfoToken.IsSuperAdmin = systemUser.IsSuperAdmin;

                if (oldDocuments.Any())
                {
                    foreach (var doc in oldDocuments)
                    {
                        var deleteCommand = new DeleteDocumentCommand() { Id = doc.Id, IsRetention = true };
                        await _mediator.Send(deleteCommand, cancellationToken);
                    }
                }

                if (allCategory.Any())
                {
                    foreach (var cat in allCategory)
                    {
                        var deleteCommand = new DeleteCategoryFromBackgroundServiceCommand() { CategoryId = cat.Id };
                        await _mediator.Send(deleteCommand, cancellationToken);

                    }
                }
            }
        }
        // Every path returns true, whether or not anything was deleted.
        return true;
    }
}
