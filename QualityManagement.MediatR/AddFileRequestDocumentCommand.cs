/*
 * Carries uploaded files, bound from form data, together with the file request they belong to and
 * an optional list of names, through MediatR to a handler that returns document DTOs.
 */
using MediatR;
using QualityManagement.Data.Dto;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Repository;
using QualityManagement.Helper;
using QualityManagement.Data;
using QualityManagement.Common;

namespace QualityManagement.MediatR;

public class AddFileRequestDocumentCommand : IRequest<ServiceResponse<List<FileRequestDocumentDto>>>
{
    [FromForm]
    public List<IFormFile> Files { get; set; }

    public Guid FileRequestId { get; set; }

    public List<string> ? Names { get; set; }
}
