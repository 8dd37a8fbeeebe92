/*
 * Implements IContentExtractor for PDF, Word, PowerPoint and plain-text content, each returning
 * the document's text as one string. Every extractor does its work in ExtractContentByBytes.
 * ExtractContentByFile copies the upload into a byte array with ContentExtractorBytes.Read and
 * passes it on. Only the PDF extractor uses the tessdata path and language, handing the image
 * bytes of text-less pages to ContentExtractorText.ExtractTextBytes for OCR; the other extractors
 * ignore those arguments.
 */
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.AspNetCore.Http;
using QualityManagement.MediatR.ContentExtractorStategies;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// The text of a PDF, page by page; a page without text (a scan) is read from its images with
    /// OCR. wwwRootPath is where the page images may be written; they are read from memory here.
    /// </summary>
    public class PdfContentExtractor : IContentExtractor
    {
        private readonly string _wwwRootPath;

        public PdfContentExtractor(string wwwRootPath)
        {
            _wwwRootPath = wwwRootPath;
        }

        public string ExtractContentByBytes(byte[] documentBytes, string tessdataPath, string tessLang)
        {
            var result = new StringBuilder();
            using var pdf = PdfDocument.Open(documentBytes);
            foreach (var page in pdf.GetPages())
            {
                // ContentOrderTextExtractor returns the page's letters in reading order. An empty
                // or whitespace-only result is what sends the page to OCR.
                var text = ContentOrderTextExtractor.GetText(page);
                if (string.IsNullOrWhiteSpace(text))
                {
                    // Each image on the page is read separately and appended as its own line, so a
                    // page holding two scanned images gives two lines of text.
                    foreach (var image in page.GetImages())
                    {
                        // No PNG of a JPEG-compressed scan: its own bytes are an image that Tesseract reads.
                        result.AppendLine(ContentExtractorText.ExtractTextBytes(tessdataPath, tessLang, image.TryGetPng(out var png) ? png : image.RawBytes.ToArray()));
                    }
                }
                else
                {
                    result.AppendLine(text);
                }
            }
            return result.ToString();
        }

        public string ExtractContentByFile(IFormFile file, string tessdataPath, string tessLang) =>
            ExtractContentByBytes(ContentExtractorBytes.Read(file), tessdataPath, tessLang);
    }

    /// <summary>The text of a Word (.docx) file's body.</summary>
    public class WordContentExtractor : IContentExtractor
    {
        public string ExtractContentByBytes(byte[] documentBytes, string tessdataPath, string tessLang)
        {
            using var stream = new MemoryStream(documentBytes);
            using var document = WordprocessingDocument.Open(stream, false);
            // A missing main part, document or body gives an empty string rather than an
            // exception. InnerText joins the body's text without paragraph breaks.
            return document.MainDocumentPart?.Document?.Body?.InnerText ?? "";
        }

        public string ExtractContentByFile(IFormFile file, string tessdataPath, string tessLang) =>
            ExtractContentByBytes(ContentExtractorBytes.Read(file), tessdataPath, tessLang);
    }

    /// <summary>The text of a PowerPoint (.pptx) file, slide by slide.</summary>
    public class PptContentExtractor : IContentExtractor
    {
        public string ExtractContentByBytes(byte[] documentBytes, string tessdataPath, string tessLang)
        {
            using var stream = new MemoryStream(documentBytes);
            using var presentation = PresentationDocument.Open(stream, false);
            var result = new StringBuilder();
            // A package without a presentation part yields no slides and so an empty string.
            foreach (var slide in presentation.PresentationPart?.SlideParts ?? [])
            {
                // The text runs of one slide are joined with spaces on a single line, so slides
                // come out one per line in the order SlideParts enumerates them.
                result.AppendLine(string.Join(" ", slide.Slide.Descendants<DocumentFormat.OpenXml.Drawing.Text>().Select(t => t.Text)));
            }
            return result.ToString();
        }

        public string ExtractContentByFile(IFormFile file, string tessdataPath, string tessLang) =>
            ExtractContentByBytes(ContentExtractorBytes.Read(file), tessdataPath, tessLang);
    }

    /// <summary>A text file's text (UTF-8).</summary>
    public class TextContentExtractor : IContentExtractor
    {
        /// <summary>
        /// The bytes are decoded as UTF-8 whatever the file's actual encoding is.
        /// </summary>
        public string ExtractContentByBytes(byte[] documentBytes, string tessdataPath, string tessLang) => Encoding.UTF8.GetString(documentBytes);

        public string ExtractContentByFile(IFormFile file, string tessdataPath, string tessLang) =>
            ExtractContentByBytes(ContentExtractorBytes.Read(file), tessdataPath, tessLang);
    }

    /// <summary>
    /// Used by every extractor to turn an upload into bytes; the whole file is buffered in memory
    /// first.
    /// </summary>
    internal static class ContentExtractorBytes
    {
        public static byte[] Read(IFormFile file)
        {
            using var stream = new MemoryStream();
            file.CopyTo(stream);
            return stream.ToArray();
        }
    }
}
