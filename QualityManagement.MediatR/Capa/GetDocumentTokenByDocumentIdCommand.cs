/*
 * MediatR request carrying one Guid, answered with a string wrapped in ServiceResponse.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR.Capa
{
    public class GetDocumentTokenByDocumentIdCommand: IRequest<ServiceResponse<string>>
    {
        public Guid Id { get; set; }
    }
}
