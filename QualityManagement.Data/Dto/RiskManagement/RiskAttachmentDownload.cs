namespace QualityManagement.Data.Dto.RiskManagement
{
    /// <summary>
    /// One downloaded chunk of a risk attachment.
    /// </summary>
    public class RiskAttachmentDownload : DocumentChunkDownload
    {
    }
}
