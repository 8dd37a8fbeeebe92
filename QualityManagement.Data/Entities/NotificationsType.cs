/*
 * Lists what a user notification can be about. Values are numbered from 0 in declaration order, so
 * AuditRelated is 0.
 */
namespace QualityManagement.Data
{
    /// <summary>What a user's notification is about.</summary>
    public enum NotificationsType
    {
        AuditRelated,
        Assign_Reviewer,
        ReviewRejected,
        ReworkRequested,
        AzoneAssignComplient,
        Complaint,
        AssignedNonConformanceResponse,
        RiskAssigned,
        RiskAssignment,
        ReviewAssigment,
        CourseAssignment,
        SharedFolder
    }
}
