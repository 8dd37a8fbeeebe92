/*
 * This request changes the complaint action identified by Id. It carries the complaint id, a
 * non-nullable Title, an optional description, a responsible user and a due date, and a
 * ComplaintStatusEnum status.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class UpdateComplaintActionCommand : IRequest<ServiceResponse<ComplaintActionDto>>
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public Guid? ResponsibleId { get; set; }
        public DateTime? DueDate { get; set; }
        public ComplaintStatusEnum Status { get; set; }
    }
}
