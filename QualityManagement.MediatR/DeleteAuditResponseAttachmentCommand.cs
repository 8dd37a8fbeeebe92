/*
 * Names the attachment to remove from an audit response by its id.
 */
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using MediatR;
using System;

namespace QualityManagement.MediatR;
public class DeleteAuditResponseAttachmentCommand : IRequest<ServiceResponse<AuditResponseAttachmentDto>>
{
    public Guid Id { get; set; }

}
