/*
 * MediatR request that looks up a shareable document link by its Guid, answered with a
 * ServiceResponse wrapping DocumentShareableLinkDto.
 */
using MediatR;
using QualityManagement.Data.Dto;
using System;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using QualityManagement.Repository;
using QualityManagement.Data;
using QualityManagement.Helper;
using AutoMapper.QueryableExtensions;

namespace QualityManagement.MediatR
{
    public class GetDocumenetByLinkIdQuery : IRequest<ServiceResponse<DocumentShareableLinkDto>>
    {
        public Guid Id { get; set; }
    }
}
