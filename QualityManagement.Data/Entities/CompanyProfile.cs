/*
 * Holds only an identifier for the company profile record.
 */
namespace QualityManagement.Data.Entities
{
    public class CompanyProfile
    {
        public Guid Id { get; set; }
    }
}
