/*
 * Carries the Id of the complaint type to change plus its new Name and Description; the handler
 * copies these onto the stored entity.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;

namespace QualityManagement.MediatR
{
    public class UpdateComplaintTypeCommand:IRequest<ServiceResponse<ComplaintTypeDto>>
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string  Description { get; set; }
    }
}
