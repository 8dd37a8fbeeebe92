/*
 * Repository contract for Complaint entities, adding the generation of a complaint number and a
 * paged query filtered by a ComplaintResource.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface IComplaintRepository : IGenericRepository<Complaint>
    {
        Task<string> GenerateCompalintNumberAsync();
        Task<ComplaintList> GetComplaint(ComplaintResource complaintResource);
    }
}
