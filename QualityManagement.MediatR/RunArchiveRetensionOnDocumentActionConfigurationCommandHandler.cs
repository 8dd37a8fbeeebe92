/*
 * Applies each document's expiry action once its retention date has arrived. Documents that are
 * not deleted, have a positive retention period and a retention date on or before today's UTC date
 * are read as small projections. If there are any, the handler takes on the identity of a system
 * user by overwriting the shared UserInfoToken. It then sends an archive or delete command for
 * each document, one after another, each marked as a retention action. The result is always true,
 * including when nothing is found or no system user exists.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;
using QualityManagement.Helper;
using MediatR;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR;

public class RunArchiveRetensionOnDocumentActionConfigurationCommandHandler : IRequestHandler<RunArchiveRetensionOnDocumentActionConfigurationCommand, bool>
{
    private readonly IDocumentRepository _documentRepository;
    private readonly IUserRepository _userRepository;
    private readonly IMediator _mediator;
    private readonly UserInfoToken _userInfoToken;

    public RunArchiveRetensionOnDocumentActionConfigurationCommandHandler(
        IDocumentRepository documentRepository,
        IUserRepository userRepository,
        IMediator mediator,
        UserInfoToken userInfoToken)
    {
        _documentRepository = documentRepository;
        _userRepository = userRepository;
        _mediator = mediator;
        _userInfoToken = userInfoToken;
    }
    public async Task<bool> Handle(RunArchiveRetensionOnDocumentActionConfigurationCommand request, CancellationToken cancellationToken)
    {
        var today = DateTime.UtcNow.Date;
        // The date is taken in UTC, so a document whose retention date is today qualifies at once
        // because the filter uses less-than-or-equal.
        var targetDate = new DateOnly(today.Year, today.Month, today.Day);

        var documentsToProcess = await _documentRepository.FindBy(d =>
            d.RetentionDate != null &&
            d.RetentionPeriodInDays > 0 &&
            d.RetentionDate <= targetDate &&
            !d.IsDeleted
        )
        .Select(d => new
        {
            d.Id,
            d.RetentionPeriodInDays,
            d.RetentionDate,
            d.OnExpiryAction
        })
        .ToListAsync(cancellationToken);


        if (documentsToProcess.Any())
        {
            // Without a system user no actions run at all, and the handler still reports success.
            var defauluser = _userRepository.FindBy(u => u.IsSystemUser == true && !u.IsDeleted).FirstOrDefault();
            if (defauluser == null)
            {
                return true;
            }
            // The archive and delete commands sent below run with this same UserInfoToken, so
            // their changes are attributed to the system user instead of the caller.
            _userInfoToken.Id = defauluser.Id;
            _userInfoToken.Email = defauluser.Email;
            _userInfoToken.IsSuperAdmin = defauluser.IsSuperAdmin;

            foreach (var doc in documentsToProcess)
            {
                // Only Archive and Delete are acted on; any other expiry action leaves the
                // document untouched on this run.
                if (doc.OnExpiryAction == RETENTION_ACTION_ENUM.Archive)
                {
                    var archiveRequest = new ArchiveDocumentCommand { DocumentId = doc.Id, IsRetention = true };
                    await _mediator.Send(archiveRequest, cancellationToken);

                }
                else if (doc.OnExpiryAction == RETENTION_ACTION_ENUM.Delete)
                {
                    var deleteRequest = new DeleteDocumentCommand { Id = doc.Id, IsRetention = true };
                    await _mediator.Send(deleteRequest, cancellationToken);
                }
            }


        }
        return true;
    }
}
