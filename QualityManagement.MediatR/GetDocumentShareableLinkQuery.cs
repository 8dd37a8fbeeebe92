/*
 * MediatR request for a document's shareable link by Guid; unlike the by-link-id query, its result
 * is the bare DocumentShareableLinkDto, not a ServiceResponse.
 */
using MediatR;
using QualityManagement.Data.Dto;
using System;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using QualityManagement.Repository;
using QualityManagement.Data;
using AutoMapper.QueryableExtensions;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class GetDocumentShareableLinkQuery : IRequest<DocumentShareableLinkDto>
    {
        public Guid Id { get; set; }
    }
}
