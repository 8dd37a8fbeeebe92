namespace QualityManagement.Data
{
    /// <summary>
    /// Where files are stored: the kind of store and its settings as JSON (for local storage the
    /// folder under the program's content root; empty for the default one).
    /// </summary>
    public class StorageSetting
    {
        public Guid Id { get; set; }
        public StorageType StorageType { get; set; }
        public string? JsonValue { get; set; }
        public bool EnableEncryption { get; set; }
    }

    public enum StorageType
    {
        LocalStorage = 0
    }
}
