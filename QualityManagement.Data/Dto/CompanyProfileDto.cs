/*
 * Carries only the id of a company profile.
 */
namespace QualityManagement.Data.Dto
{
    public class CompanyProfileDto
    {
        public Guid Id { get; set; }
    }
}
