/*
 * Carries the data for registering an audit response attachment before a chunked upload: the
 * owning audit and response ids, file name, extension, size in bytes and expected chunk count,
 * answered with an AuditResponseAttachmentDto.
 */
using FluentValidation;
using MediatR;
using Microsoft.AspNetCore.Http;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using Microsoft.EntityFrameworkCore;
using System;

namespace QualityManagement.MediatR;

public class SaveAuditResponseAttachmentCommand : IRequest<ServiceResponse<AuditResponseAttachmentDto>>
{
    public Guid AuditId { get; set; }
    public Guid AuditResponseId { get; set; }
    public string FileName { get; set; }
    public string Extension { get; set; }
    public long FileSize { get; set; }
    public int TotalChunk { get; set; }
}
