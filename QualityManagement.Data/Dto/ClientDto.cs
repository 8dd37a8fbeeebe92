/*
 * Carries a client: a required CompanyName and an optional contact person, email, phone and
 * address.
 */
namespace QualityManagement.Data.Dto
{
    public class ClientDto
    {
        public Guid Id { get; set; }
        public string CompanyName { get; set; }
        public string? ContactPerson { get; set; }
        public string? Email { get; set; }
        public string? PhoneNo { get; set; }
        public string? Address { get; set; }
    }
}
