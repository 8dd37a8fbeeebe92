/*
 * Parameterless request that, going by its reply type, returns complaint types rather than
 * complaints.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System.Collections.Generic;

namespace QualityManagement.MediatR
{
    public class GetAllComplaintsCommand : IRequest<ServiceResponse<List<ComplaintTypeDto>>>
    {

    }
}
