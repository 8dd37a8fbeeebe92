/*
 * Pulls cell text out of .xls and .xlsx workbooks through NPOI's WorkbookFactory, which opens
 * either format from a stream. The byte path reads one sheet and puts a space after each cell. The
 * upload path walks every sheet, writes each sheet's name first and appends cells with no
 * separator. The two paths therefore give differently shaped text for the same workbook, and
 * neither uses the Tesseract arguments.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.AspNetCore.Http;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.IO;
using System.Linq;
using System.Text;

namespace QualityManagement.MediatR
{
    public class ExcelContentExtractor : IContentExtractor
    {

        /// <summary>
        /// Reads only the first sheet and joins non-empty cells with a space. Both .xls and .xlsx
        /// reach here, and both formats are opened.
        /// </summary>
        public string ExtractContentByBytes(byte[] documentBytes , string tessdataPath, string tessLang)
        {
            using (var stream = new MemoryStream(documentBytes))
            {
                var workbook = WorkbookFactory.Create(stream, false);  // Open XLS or XLSX
                var sheet = workbook.GetSheetAt(0);
                string result = string.Empty;
                // LastRowNum is the zero-based index of the last row, hence the <= bound; rows
                // that were never written come back null from GetRow and are skipped.
                for (int row = 0; row <= sheet.LastRowNum; row++)
                {
                    var currentRow = sheet.GetRow(row);
                    if (currentRow != null)
                    {
                        // LastCellNum is one past the last cell index, hence the < bound; gaps
                        // inside a row return null cells, which are skipped.
                        for (int col = 0; col < currentRow.LastCellNum; col++)
                        {
                            var cell = currentRow.GetCell(col);
                            if (cell != null)
                            {
                                // Every cell is followed by one space, so cells "A" and "B" yield
                                // "A B " with a trailing space.
                                result += cell + " ";
                            }
                        }
                    }
                }
                if (result.Length > 0)
                {
                    return result;
                }
                return "";
            }
        }
        public string ExtractContentByFile(IFormFile file, string tessdataPath, string tessLang)
        {
            // A null or zero-length upload returns this message instead of throwing, and callers
            // receive it in place of extracted text.
            if (file == null || file.Length == 0)
            {
                return "No file uploaded or file is empty.";
            }

            var result = new StringBuilder();

            using (var stream = file.OpenReadStream())
            {
                // Load the workbook using NPOI
                IWorkbook workbook = WorkbookFactory.Create(stream, false);  // Use the IFormFile stream

                // Unlike the byte path, every sheet is read here, in index order.
                for (int sheetIndex = 0; sheetIndex < workbook.NumberOfSheets; sheetIndex++)
                {
                    var sheet = workbook.GetSheetAt(sheetIndex);
                    // The sheet name runs straight into the cell text with no separator. For
                    // example, sheet "Q1" with cells "A" and "B" gives "Q1AB".
                    result.Append(sheet.SheetName);

                    for (int row = 0; row <= sheet.LastRowNum; row++)
                    {
                        var currentRow = sheet.GetRow(row);
                        if (currentRow != null)
                        {
                            for (int col = 0; col < currentRow.LastCellNum; col++)
                            {
                                var cell = currentRow.GetCell(col);
                                if (cell != null)
                                {
                                    result.Append(cell.ToString());
                                   
                                }
                            }
                        }
                    }
                }
            }
            return result.ToString();
        }



    }
}
