/*
 * Creates complaint numbers and returns filtered, sorted, paged complaint lists.
 * GenerateCompalintNumberAsync finds the highest number for the current UTC year and adds one.
 * GetComplaint starts from complaints with their assignee and type loaded, applies the requested
 * sort, narrows the query with each filter the resource sets, and passes it to ComplaintList to
 * count and page.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class ComplaintRepository : GenericRepository<Complaint, QMSDbContext>, IComplaintRepository
    {
        private IPropertyMappingService _propertyMappingService;

        public ComplaintRepository(IUnitOfWork<QMSDbContext> _uow, IPropertyMappingService _propertyMappingService) : base(_uow)
        {
            this._propertyMappingService = _propertyMappingService;
        }

        /// <summary>
        /// Numbers have the form year, hyphen, five-digit count. For example, if the highest number
        /// this year ends in 00041, the next one ends in 00042. Zero-padding makes string order
        /// match numeric order, so the descending text sort finds the highest.
        /// </summary>
        public async Task<string> GenerateCompalintNumberAsync()
        {
            int year = DateTime.UtcNow.Year;
            var last = await All.Where(d => d.ComplaintNo.StartsWith($"{year}-")).OrderByDescending(d => d.ComplaintNo).Select(d => d.ComplaintNo).FirstOrDefaultAsync();
            // The result is null when no complaint exists yet this year, so counting starts at 1.
            // Substring(5) skips the four-digit year and the hyphen.
            int count = last == null ? 1 : int.Parse(last.Substring(5)) + 1;

            return $"{year}-{count:D5}";
        }

        public async Task<ComplaintList> GetComplaint(ComplaintResource complaintResource)
        {
            // AssignedTo and ComplaintType are loaded eagerly so each listed complaint carries
            // them.
            var collection = AllIncluding(c => c.AssignedTo, c => c.ComplaintType);
            // The OrderBy text is translated to entity properties through the
            // ComplaintDto-to-Complaint mapping before the filters are added.
            collection = collection.ApplySort(complaintResource.OrderBy, _propertyMappingService.GetPropertyMapping<ComplaintDto, Complaint>());
            // Text filters are substring matches, and a blank or whitespace-only value leaves the
            // query unfiltered.
            if (!string.IsNullOrWhiteSpace(complaintResource.Title))
            {
                collection = collection.Where(c => c.Title.Contains(complaintResource.Title));
            }
            if (!string.IsNullOrWhiteSpace(complaintResource.ComplaintNo))
            {
                collection = collection.Where(c => c.ComplaintNo.Contains(complaintResource.ComplaintNo));
            }
            if (!string.IsNullOrWhiteSpace(complaintResource.Description))
            {
                collection = collection.Where(c => c.Description.Contains(complaintResource.Description));
            }
            if (!string.IsNullOrWhiteSpace(complaintResource.ResolutionSummary))
            {
                collection = collection.Where(c => c.ResolutionSummary.Contains(complaintResource.ResolutionSummary));
            }
            if (complaintResource.AssignedToId.HasValue)
            {
                collection = collection.Where(c => c.AssignedToId == complaintResource.AssignedToId);
            }
            if (complaintResource.ComplaintTypeId.HasValue)
            {
                collection = collection.Where(c => c.ComplaintTypeId == complaintResource.ComplaintTypeId);
            }
            if (complaintResource.Priority.HasValue)
            {
                collection = collection.Where(c => c.Priority == complaintResource.Priority);
            }
            if (complaintResource.ReportedBy.HasValue)
            {
                collection = collection.Where(c => c.ReportedBy == complaintResource.ReportedBy);
            }
            if (complaintResource.Status.HasValue)
            {
                collection = collection.Where(c => c.Status == complaintResource.Status);
            }
            // The date filter applies only when both bounds are given. A start date alone, or an
            // end date alone, is ignored.
            if (complaintResource.ComplaintStartDate.HasValue && complaintResource.ComplaintEndDate.HasValue)
            {
                var minDate = complaintResource.ComplaintStartDate.Value;
                var maxDate = complaintResource.ComplaintEndDate.Value;

                // Both bounds are widened to whole days, from 00:00:00 on the start day to
                // 23:59:59 on the end day. This keeps the time part of the input from cutting off
                // complaints logged earlier or later on those days.
                var minDateStartOfDay = new DateTime(minDate.Year, minDate.Month, minDate.Day, 0, 0, 0);
                var maxDateEndOfDay = new DateTime(maxDate.Year, maxDate.Month, maxDate.Day, 23, 59, 59);

                collection = collection.Where(c => c.ComplaintDate >= minDateStartOfDay && c.ComplaintDate <= maxDateEndOfDay);
            }

            return await new ComplaintList().Create(collection, complaintResource.Skip, complaintResource.PageSize);
        }
    }
}
