namespace QualityManagement.Repository
{
    /// <summary>What UserHub can call on its clients.</summary>
    public interface IHubClient
    {
        Task UpdateUserPermission(Guid id);
        // The user has new notifications to show.
        Task SendNotification(Guid id);
        Task RefreshWorkflowSettings();
        // Folder (category) changes: the clients reload the folder tree under the given parent.
        Task AddEditFolder(Guid? parentId);
        Task AddedNewFolder(Guid id);
        Task DeleteFolder(Guid id);
        Task ArchieveRestoreFolder(Guid? parentId);
        Task SharedFolder(Guid? parentId);
        Task SendNotificationFolderChange(Guid? id);
    }
}
