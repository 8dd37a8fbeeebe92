/*
 * A MediatR request with no parameters. Sending it returns a ServiceResponse wrapping a list of
 * CurrentWorkflowDataDto items from its handler.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System.Collections.Generic;

namespace QualityManagement.MediatR
{
    public class GetCurrentWorkflowsInstanceQuery : IRequest<ServiceResponse<List<CurrentWorkflowDataDto>>>
    {
        public GetCurrentWorkflowsInstanceQuery()
        {
        }
    }
}
