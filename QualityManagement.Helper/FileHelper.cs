using Microsoft.AspNetCore.StaticFiles;

namespace QualityManagement.Helper
{
    public static class FileHelper
    {
        /// <summary>The MIME type of a file extension such as ".pdf"; application/octet-stream if unknown.</summary>
        public static string GetMimeTypeByExtension(this string extension) =>
            new FileExtensionContentTypeProvider().TryGetContentType("file" + extension, out var contentType) ? contentType : "application/octet-stream";
    }
}
