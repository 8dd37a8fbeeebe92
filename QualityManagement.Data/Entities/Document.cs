namespace QualityManagement.Data
{
    /// <summary>
    /// A document of a folder (category); its file is stored, whole or in chunks, with the storage
    /// setting StorageSettingId, encrypted with Key and IV when these are set.
    /// </summary>
    public class Document
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DocumentNumber { get; set; }
        public Guid CategoryId { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public Guid? StorageSettingId { get; set; }
        public StorageType StorageType { get; set; }
        public byte[]? Key { get; set; }
        public byte[]? IV { get; set; }
        public bool IsChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
        public bool IsAddedPageIndxing { get; set; }
        public bool IsShared { get; set; }
        public bool IsArchive { get; set; }
        public Guid? SignById { get; set; }
        public DateTime? RetentionDate { get; set; }
        public int? RetentionPeriodInDays { get; set; }
        public bool IsDeleted { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public List<WorkflowInstance> WorkflowInstances { get; set; }
    }
}
