/*
 * Carries a free-text search query for a MediatR request whose response wraps a list of
 * DocumentDto.
 */
using System.Collections.Generic;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class DeepSearchCommand : IRequest<ServiceResponse<List<DocumentDto>>>
    {
        public string SearchQuery { get; set; }
    }
}
