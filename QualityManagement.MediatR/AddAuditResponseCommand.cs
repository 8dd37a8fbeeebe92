/*
 * Describes a request to record one answer to an audit question, with its text, score and optional
 * links to a nonconformance and a corrective-action request.
 */
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using MediatR;
using System;

namespace QualityManagement.MediatR;
public class AddAuditResponseCommand : IRequest<ServiceResponse<AuditResponseDto>>
{
    public Guid AuditId { get; set; }
    public Guid QuestionId { get; set; }
    public string Response { get; set; }
    public int Score { get; set; }
    public Guid? NonConformanceId { get; set; }
    public Guid? CapaRequestId { get; set; }

}
