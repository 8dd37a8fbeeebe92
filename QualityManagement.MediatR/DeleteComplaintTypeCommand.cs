/*
 * MediatR request to delete one complaint type; `required` forces callers to set Id when they
 * construct it.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;

namespace QualityManagement.MediatR
{
    public class DeleteComplaintTypeCommand:IRequest<ServiceResponse<bool>>
    {
        public required Guid Id { get; set; }
    }
}
