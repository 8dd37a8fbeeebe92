/*
 * Document-list query that inherits every GetAllDocumentQuery criterion and adds an Email value.
 */
namespace QualityManagement.MediatR
{
    public class GetDocumentLibraryQuery : GetAllDocumentQuery
    {
        public string Email { get; set; }
    }
}
