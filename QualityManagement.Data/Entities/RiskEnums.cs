namespace QualityManagement.Data.Entities.RiskManagment
{
    /// <summary>The state of a risk or of one of its controls.</summary>
    public enum RiskStatusEnum
    {
        Open,
        Inprogress,
        UnderReiview,
        Review,
        Accepted,
        Closed
    }

    public enum ControlTypeEnum
    {
        Preventive,
        Detective,
        Corrective
    }

    public enum EffectivenessEnum
    {
        Effective,
        PartiallyEffective,
        Ineffective
    }
}
