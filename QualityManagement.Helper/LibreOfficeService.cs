using System.Diagnostics;

namespace QualityManagement.Helper
{
    /// <summary>
    /// Converts office files (Word, Excel, PowerPoint) to PDF with LibreOffice run headless, in a
    /// folder of its own under the temporary path that is removed afterwards.
    /// </summary>
    public class LibreOfficeService
    {
        /// <summary>The PDF's bytes; null when LibreOffice fails or makes no PDF.</summary>
        public async Task<byte[]> ConvertDocToPdfAsync(byte[] fileBytes, string fileName, string libreOfficePath)
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                var inputPath = Path.Combine(folder, Path.GetFileName(fileName));
                await File.WriteAllBytesAsync(inputPath, fileBytes);
                var startInfo = new ProcessStartInfo(libreOfficePath)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                // A profile of its own, so that a LibreOffice already running elsewhere does not take the job.
                startInfo.ArgumentList.Add($"-env:UserInstallation=file://{Path.Combine(folder, "profile")}");
                startInfo.ArgumentList.Add("--headless");
                startInfo.ArgumentList.Add("--convert-to");
                startInfo.ArgumentList.Add("pdf");
                startInfo.ArgumentList.Add("--outdir");
                startInfo.ArgumentList.Add(folder);
                startInfo.ArgumentList.Add(inputPath);
                using var process = Process.Start(startInfo);
                await process.StandardOutput.ReadToEndAsync();
                await process.StandardError.ReadToEndAsync();
                await process.WaitForExitAsync();
                var pdfPath = Path.Combine(folder, Path.GetFileNameWithoutExtension(inputPath) + ".pdf");
                return File.Exists(pdfPath) ? await File.ReadAllBytesAsync(pdfPath) : null;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
