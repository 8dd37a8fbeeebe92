namespace QualityManagement.Data.Entities
{
    /// <summary>What happened to a record that a log row keeps a copy of.</summary>
    public enum LogStatus
    {
        New,
        Created,
        NewRecord,
        Draft,
        Edit,
        Update,
        Updated,
        LogCreated,
        AssignedReviewer,
        ReviewAudit
    }
}
