/*
 * Repository contract for CompanyProfile entities, offering only the generic members.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Entities;

namespace QualityManagement.Repository
{
    public interface ICompanyProfileRepository : IGenericRepository<CompanyProfile>
    {
    }
}
