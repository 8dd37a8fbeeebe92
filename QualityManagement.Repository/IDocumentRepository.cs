/*
 * Declares what DocumentRepository offers beyond the generic contract: numbering and unique naming
 * for new documents, a single document with details, pages of active, archived and user-visible
 * documents, and upkeep of the shared flag per folder.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface IDocumentRepository : IGenericRepository<Document>
    {
        Task<string> GenerateDocumentNumberAsync();
        Task<string> GetDocumentName(string name, Guid categoryId, int index);
        Task<DocumentDto> GetDocumentById(Guid id);
        Task<DocumentList> GetDocuments(DocumentResource documentResource);
        Task<DocumentList> GetArchiveDocuments(DocumentResource documentResource);
        Task<DocumentList> GetDocumentsLibrary(string email, DocumentResource documentResource);
        Task<bool> HasCategorySharedPermissionsAsync(Guid categoryId);
        Task UpdateDocumentSharingFlagAsync(List<Guid> categoryIds);
    }
}
