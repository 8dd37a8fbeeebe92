using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class DocumentRepository : GenericRepository<Document, QMSDbContext>, IDocumentRepository
    {
        public DocumentRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>The next document number: "DOC-" and one more than the documents so far, e.g. DOC-000001.</summary>
        public async Task<string> GenerateDocumentNumberAsync()
        {
            var count = await DbSet.CountAsync();
            return $"DOC-{count + 1:D6}";
        }

        /// <summary>
        /// A name that no document of the folder has yet: the name itself, else "name (1)",
        /// "name (2)" and so on, starting after index.
        /// </summary>
        public async Task<string> GetDocumentName(string name, Guid categoryId, int index)
        {
            var newName = $"{name} ({index + 1})";
            if (await DbSet.AnyAsync(c => c.Name == newName && c.CategoryId == categoryId))
            {
                return await GetDocumentName(name, categoryId, index + 1);
            }
            return newName;
        }
    }
}
