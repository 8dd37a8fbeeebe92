namespace QualityManagement.Data
{
    /// <summary>A kind of user; each has a role of the same name.</summary>
    public enum UserType
    {
        Employee = 0
    }
}
