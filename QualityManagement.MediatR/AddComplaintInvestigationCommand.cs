/*
 * Request that records an investigation of a complaint. It carries the investigator, findings,
 * recommendations, the resulting status and an optional follow-up date, and MediatR routes it to a
 * handler returning the investigation DTO.
 */
using MediatR;
using QualityManagement.Data.Entities;
using System;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;


namespace QualityManagement.MediatR
{
    public class AddComplaintInvestigationCommand: IRequest<ServiceResponse<ComplaintInvestigationDto>>
    {
        public Guid ComplaintId { get; set; }
        public Guid InvestigatorId { get; set; }
        public string Findings { get; set; } = null!;
        public string Recommendations { get; set; } = null!;
        public ComplaintStatusEnum Status { get; set; }
        public DateTime? FollowUpDate { get; set; } = null!;
        public bool ActionRequired { get; set; } = false!;
    }
}
