/*
 * Runs Tesseract OCR on one image, given either as a file path or as bytes, and returns its text.
 * Each call builds and disposes its own engine, and any exception is logged when a logger is
 * passed and yields an empty string.
 */
using Microsoft.Extensions.Logging;
using System.Text;
using Tesseract;
namespace QualityManagement.MediatR.ContentExtractorStategies;

public static class ContentExtractorText
{
    public static string ExtractTextPath(string tessdataPath, string tessLang, string imagePath, ILogger<object>? logger = null)
    {
        try
        {
            StringBuilder sb = new();
            // All three Tesseract objects are disposed when the block exits, even when an
            // exception is thrown.
            using (var engine = new TesseractEngine(tessdataPath, tessLang, EngineMode.Default))
            using (var img = Pix.LoadFromFile(imagePath))
            using (var page = engine.Process(img))
            {
                sb.Append(page.GetText());
            }
            // Delete the image file after processing
            if (File.Exists(imagePath))
                File.Delete(imagePath);
            // Deletion only runs after OCR succeeds, so an exception leaves the image file on
            // disk.
            return sb.ToString();
        }
        catch (Exception ex)
        {
            logger?.LogError(ex, ex.Message);
            // An empty result can mean either a failure or an image with no text.
            return "";
        }
    }

    public static string ExtractTextBytes(string tessdataPath, string tessLang, byte[] imageBytes, ILogger<object>? logger = null)
    {
        try
        {
            StringBuilder sb = new();
            using (var engine = new TesseractEngine(tessdataPath, tessLang, EngineMode.Default))
            using (var img = Pix.LoadFromMemory(imageBytes))
            using (var page = engine.Process(img))
            {
                sb.Append(page.GetText());
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            logger?.LogError(ex, ex.Message);
            return "";
        }
    }
}
