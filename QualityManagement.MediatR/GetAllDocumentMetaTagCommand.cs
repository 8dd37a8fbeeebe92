/*
 * Parameterless MediatR request asking for the document meta tags as a wrapped list of DTOs.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllDocumentMetaTagCommand: IRequest<ServiceResponse<List<DocumentMetaTagDto>>>
    {
    }
}
