/*
 * Parameterless MediatR request whose declared reply is a ServiceResponse wrapping a list of
 * AuditReviewNotification items.
 */
using System.Collections.Generic;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Model;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class GetAuditReviewersForNorificationCommand : IRequest<ServiceResponse<List<AuditReviewNotification>>>
    {
        public GetAuditReviewersForNorificationCommand()
        {

        }

    }
}
