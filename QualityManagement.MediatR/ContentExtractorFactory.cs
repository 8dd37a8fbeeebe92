/*
 * Picks a content extractor from a file extension. PDFs get an extractor built with the web root
 * path, and Word, Excel, PowerPoint and plain text formats each get their own extractor. Any other
 * extension yields null, so callers must check the result before using it.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Concurrent;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using UglyToad.PdfPig;
using Tesseract;
using UglyToad.PdfPig.Content;

namespace QualityManagement.MediatR
{
    public class ContentExtractorFactory
    {
        public static IContentExtractor? GetExtractor(string fileExtension, string wwwRootPath)
        {
            // ToLower makes the match case-insensitive, so ".PDF" and ".pdf" both select the PDF
            // extractor; a null extension throws here.
            return fileExtension.ToLower() switch
            {
                ".pdf" => new PdfContentExtractor(wwwRootPath),
                ".doc" or ".docx" => new WordContentExtractor(),
                ".xls" or ".xlsx" => new ExcelContentExtractor(),
                ".ppt" or ".pptx" => new PptContentExtractor(),
                ".txt" => new TextContentExtractor(),
                _ => null
            };
        }
    }
}
