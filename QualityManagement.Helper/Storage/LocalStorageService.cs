/*
 * Keeps files as plain files under PathHelper.DocumentPath, where a file's stored name is also its
 * path relative to that folder. Uploads buffer the whole file in memory. When both a key and an IV
 * are given, the bytes are encrypted with AES in CBC mode before writing. Downloads read the bytes
 * and decrypt them with the key and IV they are given, so a file must be read back with the same
 * pair it was written with.
 */
using System.Security.Cryptography;
using Microsoft.AspNetCore.Http;
using QualityManagement.Data;

namespace QualityManagement.Helper
{
    /// <summary>
    /// Stores files on local disk, in PathHelper.DocumentPath; encrypts them with AES when a key and
    /// IV are given.
    /// </summary>
    public class LocalStorageService : IStorageService
    {
        private readonly PathHelper _pathHelper;

        public LocalStorageService(PathHelper pathHelper)
        {
            _pathHelper = pathHelper;
        }

        public async Task<UploadFileResponse> UploadFileChunkAsync(IFormFile file, StorageSetting storageSetting, string extension, byte[] key, byte[] iv)
        {
            // Normalises the extension so that "pdf" and ".pdf" both give names ending in ".pdf".
            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }
            using var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            // A fresh GUID name means two uploads of the same file are stored under different
            // names. This name is what callers keep as the file's url.
            var fileName = Guid.NewGuid() + extension;
            await WriteAsync(fileName, stream.ToArray(), key, iv);
            return new UploadFileResponse { FileName = fileName };
        }

        public async Task<UploadFileResponse> UploadBytesAsync(byte[] bytes, StorageSetting storageSetting, string fileName)
        {
            // Writes unencrypted under the caller's own name. WriteAllBytesAsync replaces any file
            // already stored under that name.
            await WriteAsync(fileName, bytes, null, null);
            return new UploadFileResponse { FileName = fileName };
        }

        public async Task<DownloadFileResponse> DownloadFileAsync(string url, string jsonValue, byte[] key, byte[] iv)
        {
            var path = GetPath(url);
            if (!File.Exists(path))
            {
                return new DownloadFileResponse { ErrorMessage = "File not found." };
            }
            var bytes = await File.ReadAllBytesAsync(path);
            // Decrypts only when both values are present. A file that was stored encrypted but is
            // read without a key comes back as its encrypted bytes.
            if (key != null && iv != null)
            {
                using var aes = Aes.Create();
                aes.Key = key;
                bytes = aes.DecryptCbc(bytes, iv);
            }
            return new DownloadFileResponse { FileBytes = bytes };
        }

        /// <summary>
        /// Deleting a file that does not exist is not an error; the method just completes.
        /// </summary>
        public Task DeleteFileAsync(string url, string jsonValue)
        {
            var path = GetPath(url);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            return Task.CompletedTask;
        }

        private async Task WriteAsync(string fileName, byte[] bytes, byte[] key, byte[] iv)
        {
            if (key != null && iv != null)
            {
                using var aes = Aes.Create();
                aes.Key = key;
                bytes = aes.EncryptCbc(bytes, iv);
            }
            var path = GetPath(fileName);
            // Creates the folder, and any subfolders named in fileName, so that the first write
            // into an empty storage location succeeds.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            await File.WriteAllBytesAsync(path, bytes);
        }

        private string GetPath(string url) => Path.Combine(_pathHelper.DocumentPath, url);
    }
}
