/*
 * Holds one content extractor supplied at construction and forwards either raw bytes or an
 * uploaded file to it. The Tesseract data path and language pass through unchanged, and the
 * returned text is exactly what the extractor produces.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System.Linq;

namespace QualityManagement.MediatR
{
    public class DocumentProcessor
    {
        private readonly IContentExtractor _contentExtractor;

        public DocumentProcessor(IContentExtractor contentExtractor)
        {
            _contentExtractor = contentExtractor;
        }



        public string ProcessDocumentByBytes(byte[] documentBytes, string tessdataPath, string tessLang)
        {
            // Extract content directly using bytes
            return _contentExtractor.ExtractContentByBytes(documentBytes, tessdataPath, tessLang);
        }

        public string ProcessDocumentByIFile(IFormFile file, string tessdataPath, string tessLang)
        {
            // Directly extract content from IFormFile
            return _contentExtractor.ExtractContentByFile(file, tessdataPath, tessLang);
        }
    }
}
