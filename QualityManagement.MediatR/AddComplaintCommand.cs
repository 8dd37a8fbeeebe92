/*
 * MediatR request carrying the fields for a new complaint; its handler maps it onto a Complaint
 * entity and replies with a ServiceResponse wrapping a ComplaintDto.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using System;

namespace QualityManagement.MediatR
{
    public class AddComplaintCommand : IRequest<ServiceResponse<ComplaintDto>>
    {
        public string Title { get; set; }
        public string Description {get;set;}
        public DateTime ComplaintDate { get; set; }
        public ReportedByEnum ReportedBy { get; set; }
        public Guid AssignedToId { get; set; }
        public Guid ComplaintTypeId { get; set; }
        public ComplaintPriorityEnum Priority { get; set; }
        public ComplaintStatusEnum  Status { get; set; }
        /// <summary>
        /// The only property declared nullable, so a complaint can be created without a resolution
        /// summary.
        /// </summary>
        public string? ResolutionSummary { get; set; }
    }
}
