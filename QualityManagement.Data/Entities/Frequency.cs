namespace QualityManagement.Data
{
    /// <summary>
    /// How often a reminder repeats. A reminder that does not repeat is one of Once, the same value as
    /// CustomDate: it fires on its start date.
    /// </summary>
    public enum Frequency
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2,
        Quarterly = 3,
        HalfYearly = 4,
        Yearly = 5,
        CustomDate = 6,
        Once = CustomDate
    }
}
