using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace QualityManagement.Helper
{
    /// <summary>
    /// Paths and addresses that appsettings.json names in its "PathHelper" section.
    /// </summary>
    public class PathHelper
    {
        private readonly IConfiguration _configuration;
        private readonly IHostEnvironment _environment;

        public PathHelper(IConfiguration configuration, IHostEnvironment environment)
        {
            _configuration = configuration;
            _environment = environment;
        }

        /// <summary>Folder of the files on local storage, under the program's content root.</summary>
        public string DocumentPath => Path.Combine(_environment.ContentRootPath, _configuration["PathHelper:DocumentPath"]);

        /// <summary>The LibreOffice program that converts office files to PDF.</summary>
        public string libreOfficePath => _configuration["PathHelper:LibreOfficePath"];

        /// <summary>Tesseract's language data folder and language, for the text of scanned PDF pages.</summary>
        public string TessDataPath => _configuration["PathHelper:TessDataPath"];

        public string TessLang => _configuration["PathHelper:TessLang"];

        /// <summary>Address of the web client, for links in e-mails.</summary>
        public string WebUrl => _configuration["PathHelper:WebUrl"];
    }
}
