using Microsoft.AspNetCore.Http;
using QualityManagement.Data;

namespace QualityManagement.Helper
{
    /// <summary>
    /// A file store. Url is the name under which a file is stored; jsonValue the storage setting's
    /// own settings; key and iv, when given, encrypt the stored bytes (AES).
    /// </summary>
    public interface IStorageService
    {
        Task<UploadFileResponse> UploadFileChunkAsync(IFormFile file, StorageSetting storageSetting, string extension, byte[] key, byte[] iv);
        Task<UploadFileResponse> UploadBytesAsync(byte[] bytes, StorageSetting storageSetting, string fileName);
        Task<DownloadFileResponse> DownloadFileAsync(string url, string jsonValue, byte[] key, byte[] iv);
        Task DeleteFileAsync(string url, string jsonValue);
    }

    public class UploadFileResponse
    {
        public string FileName { get; set; }
    }

    public class DownloadFileResponse
    {
        public byte[] FileBytes { get; set; }
        public string ErrorMessage { get; set; }
    }
}
