/*
 * Builds a completion certificate for one employee course as a single-page PDF in memory and
 * returns its bytes. The employee course is loaded with its Employee and Course so the name and
 * title can be written, and nothing is stored.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace QualityManagement.MediatR
{
    /// <summary>The certificate of a completed employee course (Id of the employee course), as PDF.</summary>
    public class DownloadEmployeeCourseCertificateCommand : IRequest<ServiceResponse<SessionMediaDownloadDto>>
    {
        public Guid Id { get; set; }
    }

    public class DownloadEmployeeCourseCertificateCommandHandler(IEmployeeCourseRepository employeeCourseRepository)
        : IRequestHandler<DownloadEmployeeCourseCertificateCommand, ServiceResponse<SessionMediaDownloadDto>>
    {
        public async Task<ServiceResponse<SessionMediaDownloadDto>> Handle(DownloadEmployeeCourseCertificateCommand request, CancellationToken cancellationToken)
        {
            // Both navigations are included because the page text reads the employee's names and
            // the course title.
            var employeeCourse = await employeeCourseRepository.All.Include(c => c.Employee).Include(c => c.Course)
                .FirstOrDefaultAsync(c => c.Id == request.Id, cancellationToken);
            if (employeeCourse == null)
            {
                return ServiceResponse<SessionMediaDownloadDto>.Return404("Employee course not found.");
            }
            // Any status other than Completed yields 409, so courses still in progress get no
            // certificate.
            if (employeeCourse.Status != EmployeeCourseStatus.Completed)
            {
                return ServiceResponse<SessionMediaDownloadDto>.Return409("The course is not completed yet.");
            }

            var builder = new PdfDocumentBuilder();
            // The false argument sets the A4 page to landscape, 842 by 595 points, with the origin
            // at the bottom left.
            var page = builder.AddPage(PageSize.A4, false);
            // Standard 14 fonts are built into PDF readers, so no font file is embedded.
            var regular = builder.AddStandard14Font(Standard14Font.Helvetica);
            var bold = builder.AddStandard14Font(Standard14Font.HelveticaBold);
            // All lines start at x 80 and step down from y 470 to 250; the title sits 60 points
            // above the next line, and the other lines are 40 points apart.
            page.AddText("Certificate of Completion", 32, new PdfPoint(80, 470), bold);
            page.AddText("This certifies that", 16, new PdfPoint(80, 410), regular);
            page.AddText($"{employeeCourse.Employee.FirstName} {employeeCourse.Employee.LastName}", 24, new PdfPoint(80, 370), bold);
            page.AddText("has completed the course", 16, new PdfPoint(80, 330), regular);
            page.AddText(employeeCourse.Course.Title, 24, new PdfPoint(80, 290), bold);
            // Without a CompletedDate the current UTC date is printed, as day, full month name and
            // year in the current culture.
            page.AddText($"on {employeeCourse.CompletedDate ?? DateTime.UtcNow:dd MMMM yyyy}.", 16, new PdfPoint(80, 250), regular);

            // Build serialises the PDF, and the course title also names the file.
            return ServiceResponse<SessionMediaDownloadDto>.ReturnResultWith200(new SessionMediaDownloadDto
            {
                Data = builder.Build(),
                ContentType = "application/pdf",
                FileName = $"{employeeCourse.Course.Title} certificate.pdf"
            });
        }
    }
}
