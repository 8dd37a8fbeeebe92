/*
 * MediatR request for a single complaint type by Id, answered with a ComplaintTypeDto wrapped in a
 * ServiceResponse.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;

namespace QualityManagement.MediatR
{
    public class GetComplaintTypeCommand:IRequest<ServiceResponse<ComplaintTypeDto>>
    {
        public Guid Id { get; set; }
    }
}
