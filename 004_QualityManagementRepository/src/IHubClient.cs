namespace QualityManagement.Repository
{
    /// <summary>What UserHub can call on its clients.</summary>
    public interface IHubClient
    {
        Task UpdateUserPermission(Guid id);
    }
}
