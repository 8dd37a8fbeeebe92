/*
 * MediatR request to create a complaint type; its validator requires Name to be non-empty.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class AddComplaintTypeCommand:IRequest<ServiceResponse<ComplaintTypeDto>>
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
