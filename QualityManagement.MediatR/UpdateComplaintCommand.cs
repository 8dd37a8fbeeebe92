/*
 * Carries the full set of editable complaint fields for the complaint with this Id. AssignedToId
 * and ComplaintTypeId are non-nullable, so a request that omits them holds Guid.Empty rather than
 * null.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Request to change a complaint; a new assignee gets the e-mail and notification.
    /// </summary>
    public class UpdateComplaintCommand : IRequest<ServiceResponse<ComplaintDto>>
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime ComplaintDate { get; set; }
        public ReportedByEnum ReportedBy { get; set; }
        public Guid AssignedToId { get; set; }
        public Guid ComplaintTypeId { get; set; }
        public ComplaintPriorityEnum Priority { get; set; }
        public ComplaintStatusEnum Status { get; set; }
        /// <summary>
        /// The only field declared optional.
        /// </summary>
        public string? ResolutionSummary { get; set; }
    }
}
