/*
 * Builds a query for one page of complaint logs. It loads the assignee and complaint type, sorts
 * by the caller's OrderBy, then narrows the results with the optional filters in
 * ComplaintLogResource. Text filters match a substring and apply only when the value is not blank.
 * Id, status, priority and reporter filters match exactly and apply only when not null. A date
 * range applies only when both ends are given. The query is then handed to ComplaintLogList with
 * the requested Skip and PageSize.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using System.Security.Cryptography;

namespace QualityManagement.Repository
{
    public class ComplaintLogRepository :
          GenericRepository<ComplaintLog, QMSDbContext>, IComplaintLogRepository
    {
        /// <summary>
        /// Maps the sort field names of ComplaintLogDto to ComplaintLog properties, for use by
        /// ApplySort.
        /// </summary>
        private IPropertyMappingService _propertyMappingService;
        public ComplaintLogRepository(IUnitOfWork<QMSDbContext> _uow,
            IPropertyMappingService _propertyMappingService) :
            base(_uow)
        {
            this._propertyMappingService = _propertyMappingService;
        }

        public async Task<ComplaintLogList> GetComplaintLog(ComplaintLogResource complaintLogResource)
        {
            // The assignee and complaint type are loaded here so that later projections can read
            // their names.
            var compLog = AllIncluding(c=>c.AssignedTo,c=>c.ComplaintType);
            // Sorting function
            compLog = compLog.ApplySort(complaintLogResource.OrderBy,
                 _propertyMappingService.GetPropertyMapping<ComplaintLogDto, ComplaintLog>());

            if (!string.IsNullOrWhiteSpace(complaintLogResource.Title))
            {
                // Contains becomes a substring match in the query, so a Title of "leak" also finds
                // "leakage".
                compLog = compLog.Where(c => c.Title.Contains(complaintLogResource.Title));
            }
            if (!string.IsNullOrWhiteSpace(complaintLogResource.ComplaintNo))
            {
                compLog = compLog.Where(c => c.ComplaintNo.Contains(complaintLogResource.ComplaintNo));
            }
            if (!string.IsNullOrWhiteSpace(complaintLogResource.Description))
            {
                compLog = compLog.Where(c => c.Description.Contains(complaintLogResource.Description));
            }
            if (!string.IsNullOrWhiteSpace(complaintLogResource.ResolutionSummary))
            {
                compLog = compLog.Where(c => c.ResolutionSummary.Contains(complaintLogResource.ResolutionSummary));
            }
            // Each null-checked filter is skipped when its value is null, so leaving a field empty
            // means no restriction on it.
            if (complaintLogResource.AssignedToId != null)
            {
                compLog = compLog.Where(c => c.AssignedToId == complaintLogResource.AssignedToId);
            }
            if (complaintLogResource.ComplaintTypeId != null)
            {
                compLog = compLog.Where(c => c.ComplaintTypeId == complaintLogResource.ComplaintTypeId);
            }
            if (complaintLogResource.LogStatus !=null)
            {
                compLog = compLog.Where(c => c.LogStatus == complaintLogResource.LogStatus);
            }
            if (complaintLogResource.Priority!=null)
            {
                compLog = compLog.Where(c => c.Priority == complaintLogResource.Priority);
            }
            if (complaintLogResource.ReportedBy!=null)
            {
                compLog = compLog.Where(c => c.ReportedBy == complaintLogResource.ReportedBy);
            }
            if (complaintLogResource.Status !=null)
            {
                compLog = compLog.Where(c => c.Status == complaintLogResource.Status);
            }

            // If only one of the two dates is given, no date filter is applied at all.
            if (complaintLogResource.ComplaintStartDate != null && complaintLogResource.ComplaintEndDate != null)
            {
                // The time of day is dropped, and the range is widened to whole days. A start and
                // end on the same day cover that day from 00:00:00 to 23:59:59.
                var minDate = new DateTime(complaintLogResource.ComplaintStartDate.Value.Year,
                         complaintLogResource.ComplaintStartDate.Value.Month, complaintLogResource.ComplaintStartDate.Value.Day,
                         00, 00, 00);

                var maxDate = new DateTime(complaintLogResource.ComplaintEndDate.Value.Year,
                     complaintLogResource.ComplaintEndDate.Value.Month, complaintLogResource.ComplaintEndDate.Value.Day,
                     23, 59, 59);


                compLog = compLog.Where(c => c.ComplaintDate >= minDate
               && c.ComplaintDate <= maxDate);

            }

            // Skip and PageSize are passed on unchanged; no paging happens in this repository.
            return await new ComplaintLogList().Create(compLog
                , complaintLogResource.Skip,
                complaintLogResource.PageSize);
        }
    }
}
