using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class CategoryTests
    {
        /// <summary>
        /// This is the caller of commands sent through the factory, as the assign-to-me test shows
        /// by finding this id on the new permission.
        /// </summary>
        private static readonly Guid AdminId = ApiFactory.AdminId;
        private readonly ApiFactory _factory;

        public CategoryTests(ApiFactory factory)
        {
            _factory = factory;
        }

        private Task<T> SendAsync<T>(IRequest<T> request) => _factory.SendAsync(request);

        private Task<TResult> WithContextAsync<TResult>(Func<QMSDbContext, Task<TResult>> work) => _factory.WithContextAsync(work);

        /// <summary>
        /// Inserts a user through the context and returns its id. The GUID keeps the user name
        /// unique while the e-mail stays fixed, which is what the notification check matches on.
        /// </summary>
        private async Task<Guid> AddUserAsync(bool isSystemUser = false)
        {
            var user = new User { Id = Guid.NewGuid(), UserName = Guid.NewGuid() + "@qms.local", Email = "user@qms.local", FirstName = "Some", LastName = "User", IsSystemUser = isSystemUser };
            await WithContextAsync(context => { context.Users.Add(user); return context.SaveChangesAsync(); });
            return user.Id;
        }

        [Fact]
        public async Task FolderIsAddedOnceAndAChildInheritsTheSharesOfItsParent()
        {
            var name = "Folder " + Guid.NewGuid();
            var parent = await SendAsync(new AddCategoryCommand { Name = name });
            // Adding the same name again returns a result with status 409 instead of creating a
            // second folder.
            var duplicate = await SendAsync(new AddCategoryCommand { Name = name });
            var other = await SendAsync(new AddCategoryCommand { Name = name + " too" });
            var userId = await AddUserAsync();
            // Shares both folders with the new user, time-bound from yesterday to five days ahead,
            // with download and e-mail notification allowed. The e-mail about the second folder is
            // found below by that folder's name.
            var shared = await SendAsync(new CategoryPermissionUserRoleCommand { Categories = [parent.Id.ToString(), other.Id.ToString()], Users = [userId.ToString()], IsAllowEmailNotification = true,
                IsTimeBound = true, StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow.AddDays(5), IsAllowDownload = true });
            // The child is created after the share, so its permission row has to come from the
            // parent, with ParentId set.
            var child = await SendAsync(new AddCategoryCommand { Name = "Child", ParentId = parent.Id });
            var document = await DocumentTests.AddDocumentAsync(_factory, parent.Id, "in shared folder.txt", "x");

            var permissions = await WithContextAsync(c => c.CategoryUserPermissions.Where(p => p.CategoryId == child.Id).ToListAsync());
            var descendants = await SendAsync(new GetAllDescendantsUsingCTEByParentIdCommand { ParentId = parent.Id });

            Assert.Equal(409, duplicate.StatusCode);
            Assert.True(shared);
            Assert.Equal(userId, Assert.Single(permissions).UserId);
            Assert.NotNull(permissions[0].ParentId);
            // The inherited end date must lie more than five days past the moment of this check,
            // which comes later than the moment the share was made.
            Assert.True(permissions[0].IsTimeBound && permissions[0].IsAllowDownload && permissions[0].EndDate > DateTime.UtcNow.AddDays(5));
            // The descendant query returns only the child, not the parent it starts from.
            Assert.Equal([child.Id], descendants.Data.Select(c => c.Id));
            // A document added to the shared parent is reported as shared.
            Assert.True((await SendAsync(new GetDocumentQuery { Id = document.Id })).Data.IsShared);
            Assert.True(await WithContextAsync(c => c.SendEmails.AnyAsync(e => e.Email == "user@qms.local" && e.Message.Contains(name + " too"))));
        }

        [Fact]
        public async Task FolderAssignedToMeIsSharedWithTheCaller()
        {
            var folder = await SendAsync(new AddCategoryAssignToMeCommand { Name = "Mine " + Guid.NewGuid() });

            var permission = await WithContextAsync(c => c.CategoryUserPermissions.SingleAsync(p => p.CategoryId == folder.Id));
            var trail = await WithContextAsync(c => c.DocumentAuditTrails.Where(t => t.CategoryId == folder.Id).Select(t => t.OperationName).ToListAsync());

            Assert.Equal(AdminId, permission.UserId);
            Assert.Contains(DocumentOperation.CreateFolder, trail);
            Assert.Contains(DocumentOperation.Assign, trail);
        }

        [Fact]
        public async Task FoldersAreListedByParentByShareAndWithTheirDocumentCountsAndDeleted()
        {
            var parent = await SendAsync(new AddCategoryCommand { Name = "Listed " + Guid.NewGuid() });
            var child = await SendAsync(new AddCategoryCommand { Name = "Child", ParentId = parent.Id });
            var archivedChild = await SendAsync(new AddCategoryCommand { Name = "Archived child", ParentId = parent.Id });
            // The archived child must drop out of the parent's children and out of the list used
            // for documents, but show up among archived folders.
            await SendAsync(new ArchiveCategoryCommand { CategoryId = archivedChild.Id });
            // Shares parent and child with the administrator, who is the caller, so both can
            // appear in the assign-to-me queries.
            await SendAsync(new CategoryPermissionUserRoleCommand { Categories = [parent.Id.ToString(), child.Id.ToString()], Users = [AdminId.ToString()] });
            await DocumentTests.AddDocumentAsync(_factory, child.Id, "counted.txt");

            var children = await SendAsync(new GetCategoriesByParentIdCommand { ParentId = parent.Id });
            var archivedRoots = await SendAsync(new GetArchiveCategoriesByParentIdCommand());
            var mine = await SendAsync(new GetAllAssignToMeCategoryQuery());
            // IsParentOnly limits the results to top-level folders, so the parent appears and the
            // child does not. The same holds for the full query with IsParentOnly.
            var mineTop = await SendAsync(new GetAllAssignToMeCategorySearchQuery { IsParentOnly = true });
            var roots = await SendAsync(new GetAllCategoryQuery { IsParentOnly = true });
            var forList = await SendAsync(new GetCategoriesForListDocumentCommand());
            // The one document added to the child is counted against the child.
            var counts = await SendAsync(new GetDocumentsByCategoryQuery());
            var isShared = await SendAsync(new CheckShareUserByCategoryCommand { CategoryId = child.Id });
            // Deleting the parent also takes the child out of the document list, and a second
            // delete gives 404.
            var deleted = await SendAsync(new DeleteCategoryCommand { Id = parent.Id });

            Assert.Equal([child.Id], children.Data.Select(c => c.Id));
            Assert.Contains(archivedRoots.Data, c => c.Id == archivedChild.Id);
            Assert.Contains(mine, c => c.Id == child.Id);
            Assert.Contains(mineTop, c => c.Id == parent.Id);
            Assert.DoesNotContain(mineTop, c => c.Id == child.Id);
            Assert.Contains(roots, c => c.Id == parent.Id);
            Assert.DoesNotContain(roots, c => c.Id == child.Id);
            Assert.DoesNotContain(forList, c => c.Id == archivedChild.Id);
            Assert.Equal(1, counts.Single(c => c.CategoryId == child.Id).DocumentCount);
            Assert.True(isShared.Data);
            Assert.Equal(200, deleted.StatusCode);
            Assert.DoesNotContain(await SendAsync(new GetCategoriesForListDocumentCommand()), c => c.Id == parent.Id || c.Id == child.Id);
            Assert.Equal(404, (await SendAsync(new DeleteCategoryCommand { Id = parent.Id })).StatusCode);
        }

        [Fact]
        public async Task ArchivedFolderAndItsDescendantsLeaveTheTree()
        {
            var parent = await SendAsync(new AddCategoryCommand { Name = "Archive me " + Guid.NewGuid() });
            var child = await SendAsync(new AddCategoryCommand { Name = "Child", ParentId = parent.Id });
            var grandChild = await SendAsync(new AddCategoryCommand { Name = "Grandchild", ParentId = child.Id });

            // Archiving the parent archives every level below it as well. The grandchild records
            // the folder where the archive started as its ArchiveParentId.
            var archived = await SendAsync(new ArchiveCategoryCommand { CategoryId = parent.Id });
            var tree = await SendAsync(new GetAllCategoryQuery());
            // FindAsync returns a ValueTask, and AsTask adapts it to the Task the helper expects.
            var grandChildRow = await WithContextAsync(c => c.Categories.FindAsync(grandChild.Id).AsTask());

            Assert.Equal(200, archived.StatusCode);
            Assert.DoesNotContain(tree, c => c.Id == parent.Id || c.Id == child.Id || c.Id == grandChild.Id);
            Assert.True(grandChildRow.IsArchive);
            Assert.Equal(parent.Id, grandChildRow.ArchiveParentId);
            Assert.Equal(404, (await SendAsync(new ArchiveCategoryCommand { CategoryId = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task ExpiredSharesAreRemovedAndTheDocumentsAreNoLongerShared()
        {
            var folder = await SendAsync(new AddCategoryCommand { Name = "Expiring " + Guid.NewGuid() });
            var userId = await AddUserAsync();
            // The share ended three days ago, so the cleanup must remove it and write a
            // CategoryExpire trail entry.
            await SendAsync(new CategoryPermissionUserRoleCommand { Categories = [folder.Id.ToString()], Users = [userId.ToString()], IsTimeBound = true, StartDate = DateTime.UtcNow.AddDays(-5), EndDate = DateTime.UtcNow.AddDays(-3) });
            var document = await DocumentTests.AddDocumentAsync(_factory, folder.Id, "was shared.txt", "x");
            // Removes the document-level permissions, so the document's shared state rests only on
            // the folder share that the cleanup removes.
            await WithContextAsync(c => c.DocumentUserPermissions.Where(p => p.DocumentId == document.Id).ExecuteDeleteAsync());

            var done = await SendAsync(new CleanupExpiredPermissionsCommand());

            Assert.True(done);
            Assert.False(await WithContextAsync(c => c.CategoryUserPermissions.AnyAsync(p => p.CategoryId == folder.Id && p.UserId == userId)));
            Assert.True(await WithContextAsync(c => c.DocumentAuditTrails.AnyAsync(t => t.CategoryId == folder.Id && t.OperationName == DocumentOperation.CategoryExpire)));
            Assert.False((await SendAsync(new GetDocumentQuery { Id = document.Id })).Data.IsShared);
        }

        [Fact]
        public async Task RetentionArchivesOrDeletesDocumentsAndTheArchiveRetentionDeletesOldArchives()
        {
            var folder = await SendAsync(new AddCategoryCommand { Name = "Retention " + Guid.NewGuid() });
            var toArchive = await DocumentTests.AddDocumentAsync(_factory, folder.Id, "archive.txt");
            var toDelete = await DocumentTests.AddDocumentAsync(_factory, folder.Id, "delete.txt");
            var oldFolder = await SendAsync(new AddCategoryCommand { Name = "Old archive " + Guid.NewGuid() });
            await SendAsync(new ArchiveCategoryCommand { CategoryId = oldFolder.Id });
            // Adds a user flagged as a system user before the retention commands run.
            await AddUserAsync(isSystemUser: true);
            await WithContextAsync(async c =>
            {
                // Both documents get a one-day period and a retention date of yesterday. They
                // differ only in what happens on expiry.
                foreach (var (id, action) in new[] { (toArchive.Id, RETENTION_ACTION_ENUM.Archive), (toDelete.Id, RETENTION_ACTION_ENUM.Delete) })
                {
                    var document = await c.Documents.FindAsync(id);
                    document.RetentionPeriodInDays = 1;
                    document.RetentionDate = DateOnly.FromDateTime(DateTime.UtcNow.AddDays(-1));
                    document.OnExpiryAction = action;
                }
                (await c.Categories.FindAsync(oldFolder.Id)).ModifiedDate = DateTime.UtcNow.AddDays(-40);
                c.ArchiveRetentions.Add(new ArchiveRetention { IsEnabled = true, RetentionPeriodInDays = 30 });
                return await c.SaveChangesAsync();
            });

            // The first pass archives one document and deletes the other, so the archive listing
            // for the folder holds only the archived one.
            await SendAsync(new RunArchiveRetensionOnDocumentActionConfigurationCommand());
            var archive = await SendAsync(new GetAllArchiveDocumentQuery { DocumentResource = new DocumentResource { CategoryId = folder.Id } });
            // Ages the archived document past 30 days so that the archive retention pass deletes
            // it, along with the old archived folder.
            await WithContextAsync(async c => { (await c.Documents.FindAsync(toArchive.Id)).ModifiedDate = DateTime.UtcNow.AddDays(-40); return await c.SaveChangesAsync(); });
            await SendAsync(new ArchiveRetentionDocumentBackgroundServiceCommand());

            Assert.Equal([toArchive.Id], archive.Select(c => c.Id));
            // Both documents end up flagged IsDeleted: one by its own expiry action, the other by
            // the archive retention.
            Assert.True(await WithContextAsync(c => c.Documents.Where(d => d.Id == toDelete.Id || d.Id == toArchive.Id).AllAsync(d => d.IsDeleted)));
            Assert.True(await WithContextAsync(c => c.Categories.Where(d => d.Id == oldFolder.Id).Select(d => d.IsDeleted).SingleAsync()));
            Assert.Equal(30, (await SendAsync(new GetArchiveRetentionCommand())).RetentionPeriodInDays);
        }
    }
}
