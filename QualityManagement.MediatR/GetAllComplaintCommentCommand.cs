/*
 * Request naming the complaint whose comments should be listed; it only reads data.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;
using System.Collections.Generic;


namespace QualityManagement.MediatR
{
    public class GetAllComplaintCommentCommand : IRequest<ServiceResponse<List<ComplaintCommentDto>>>
    {
        public Guid ComplaintId { get; set; }
    }
}
