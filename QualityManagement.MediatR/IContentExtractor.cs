/*
 * Contract for pulling text out of an uploaded file or raw bytes. Both methods take a Tesseract
 * data folder and language.
 */
using UglyToad.PdfPig;
using Tesseract;
using Microsoft.AspNetCore.Http;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using NPOI.XWPF.UserModel;
using QualityManagement.Helper;
using QualityManagement.Data.Entities;

namespace QualityManagement.MediatR
{
    public interface IContentExtractor
    {
        string ExtractContentByFile(IFormFile file, string tessdataPath, string tessLang);
        string ExtractContentByBytes(byte[] documentBytes, string tessdataPath, string tessLang);
    }
}
