using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;

namespace QualityManagement.Repository
{
    public interface IDocumentRepository : IGenericRepository<Document>
    {
        Task<string> GenerateDocumentNumberAsync();
        Task<string> GetDocumentName(string name, Guid categoryId, int index);
    }
}
