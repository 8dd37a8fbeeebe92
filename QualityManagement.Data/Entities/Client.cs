/*
 * Holds a client company's record: a required company name, plus optional contact person, e-mail,
 * phone and address.
 */
namespace QualityManagement.Data.Entities
{
    public class Client
    {
        public Guid Id { get; set; }
        public string CompanyName { get; set; }
        public string? ContactPerson { get; set; }
        public string? Email { get; set; }
        public string? PhoneNo { get; set; }
        public string? Address { get; set; }
    }
}
