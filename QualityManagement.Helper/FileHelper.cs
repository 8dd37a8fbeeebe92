using Microsoft.AspNetCore.StaticFiles;

namespace QualityManagement.Helper
{
    public static class FileHelper
    {
        /// <summary>The MIME type of a file extension such as ".pdf" or "pdf"; application/octet-stream if unknown.</summary>
        public static string GetMimeTypeByExtension(this string extension) =>
            new FileExtensionContentTypeProvider().TryGetContentType("file." + extension.TrimStart('.'), out var contentType) ? contentType : "application/octet-stream";
    }
}
