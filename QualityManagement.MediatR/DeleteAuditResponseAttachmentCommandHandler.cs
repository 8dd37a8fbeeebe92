/*
 * Soft-deletes an attachment of an audit response and removes its file name from the parent
 * response's stored text. The attachment is loaded together with its AuditResponse, flagged as
 * deleted and stamped with the current user. One save then writes both changes. A missing
 * attachment returns 404, and a save that reports no changed rows returns 500.
 */
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR;
public class DeleteAuditResponseAttachmentCommandHandler : IRequestHandler<DeleteAuditResponseAttachmentCommand, ServiceResponse<AuditResponseAttachmentDto>>
{
    private readonly IAuditResponseAttachmentRepository _auditResponseAttachmentRepository;
    private readonly UserInfoToken _userInfoToken;
    private readonly IUnitOfWork<QMSDbContext> _uow;
    private readonly ILogger<DeleteAuditResponseAttachmentCommandHandler> _logger;


    public DeleteAuditResponseAttachmentCommandHandler(IAuditResponseAttachmentRepository auditResponseAttachmentRepository,
        UserInfoToken userInfoToken, IUnitOfWork<QMSDbContext> uow, ILogger<DeleteAuditResponseAttachmentCommandHandler> logger)
    {
        _auditResponseAttachmentRepository = auditResponseAttachmentRepository;
        _userInfoToken = userInfoToken;
        _uow = uow;
        _logger = logger;
    }
    public async Task<ServiceResponse<AuditResponseAttachmentDto>> Handle(DeleteAuditResponseAttachmentCommand request, CancellationToken cancellationToken)
    {
        // The Include is needed because the parent response's Response text is edited below
        // through this navigation.
        var entityExist = await _auditResponseAttachmentRepository.All.Include(c => c.AuditResponse)
             .Where(c => c.Id == request.Id).FirstOrDefaultAsync();
        if (entityExist == null)
        {
            _logger.LogError("Not found");
            return ServiceResponse<AuditResponseAttachmentDto>.Return404();
        }

        entityExist.IsDeleted = true;
        entityExist.ModifiedBy = this._userInfoToken.Id;
        // The response holds file names separated by commas; each entry that exactly equals this
        // file name is removed, so "a.pdf,b.pdf,c.pdf" with b.pdf deleted becomes "a.pdf,c.pdf".
        entityExist.AuditResponse.Response = string.Join(",", entityExist.AuditResponse.Response.Split(',').Where(file => file != entityExist.FileName));
        _auditResponseAttachmentRepository.Update(entityExist);

        // A save that reports no changed rows counts as a failure here, not as success.
        if (await _uow.SaveAsync(cancellationToken) <= 0)
        {
            return ServiceResponse<AuditResponseAttachmentDto>.Return500();
        }

        return ServiceResponse<AuditResponseAttachmentDto>.ReturnSuccess();
    }
}
