/*
 * Exercises the document features end to end through the mediator, against the one ApiFactory
 * shared by the "api" xUnit collection, so every test makes its own folder or Guid-suffixed names
 * instead of relying on an empty database. The static AddDocumentAsync helper creates a document
 * record with AddDocumentChunkCommand, then uploads each given byte array through the configured
 * storage service with the document's own Key and IV, recording one DocumentChunk row per piece;
 * most tests start from it. WithScopeAsync gives direct database or service access in a scope of
 * its own, so changes made there reach later commands only once saved.
 */
using System.Text;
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
using QualityManagement.MediatR.Capa;
using QualityManagement.Repository;

namespace QualityManagement.Tests
{
    /// <summary>
    /// Joining the "api" collection makes xUnit pass this class the collection's ApiFactory and
    /// keeps its tests from running in parallel with the other classes of that collection.
    /// </summary>
    [Collection("api")]
    public class DocumentTests
    {
        /// <summary>
        /// Caller id the helpers put into UserInfoToken so the commands they send run as this user.
        /// </summary>
        private static readonly Guid AdminId = ApiFactory.AdminId;
        private readonly ApiFactory _factory;

        public DocumentTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Forwards to the factory's own SendAsync; used for every command that needs no setup
        /// inside the same scope.
        /// </summary>
        private Task<T> SendAsync<T>(IRequest<T> request) => _factory.SendAsync(request);

        /// <summary>
        /// Opens a scope just for the given work and disposes it once the awaited result is back,
        /// so anything resolved inside lives only as long as that work.
        /// </summary>
        private async Task<TResult> WithScopeAsync<TResult>(Func<IServiceProvider, Task<TResult>> work)
        {
            using var scope = _factory.Services.CreateScope();
            return await work(scope.ServiceProvider);
        }

        /// <summary>
        /// Each call adds a folder with a Guid in its name, so a test's documents can be counted by
        /// folder even though the database is shared across tests.
        /// </summary>
        private async Task<Guid> AddFolderAsync() => (await SendAsync(new AddCategoryCommand { Name = "Folder " + Guid.NewGuid() })).Id;

        /// <summary>Adds a document and stores its file as the chunks given, as the upload does.</summary>
        internal static Task<DocumentDto> AddDocumentAsync(ApiFactory factory, Guid folderId, string name, params string[] chunks) =>
            AddDocumentAsync(factory, folderId, name, "txt", chunks.Select(Encoding.UTF8.GetBytes).ToArray());

        /// <summary>
        /// Creates the document as the admin, then stores each byte array as one chunk whose index
        /// is its array position: chunks "a", "b" become indexes 0 and 1 and download joined as
        /// "ab". The storage service gets the document's Key and IV and returns the file name kept
        /// as the chunk's Url. With no chunks given, the document exists but has no chunk rows.
        /// </summary>
        internal static async Task<DocumentDto> AddDocumentAsync(ApiFactory factory, Guid folderId, string name, string extension, params byte[][] chunks)
        {
            using var scope = factory.Services.CreateScope();
            var services = scope.ServiceProvider;
            // The caller is set on this scope's token, so the mediator resolved from the same
            // scope sends as the admin.
            services.GetRequiredService<UserInfoToken>().Id = AdminId;
            // IsAssignToMe is what the tests below rely on for the AssignedTo audit entry and for
            // the document showing in the admin's library.
            var added = await services.GetRequiredService<IMediator>().Send(new AddDocumentChunkCommand { Name = name, CategoryId = folderId, Extension = extension, IsAssignToMe = true });
            // The entity is loaded for its Key and IV, which the uploads below need.
            var document = await services.GetRequiredService<QMSDbContext>().Documents.FindAsync(added.Data.Id);
            // Passing null leaves the repository to choose the setting; its StorageType then picks
            // the storage service.
            var setting = await services.GetRequiredService<IStorageSettingRepository>().GetStorageSettingByIdOrLocal(null);
            var storage = services.GetRequiredService<StorageServiceFactory>().GetStorageService(setting.StorageType);
            var context = services.GetRequiredService<QMSDbContext>();
            for (var i = 0; i < chunks.Length; i++)
            {
                // Each FormFile wraps the whole chunk from offset 0 under the document's name,
                // while the extension, Key and IV are passed separately.
                var upload = await storage.UploadFileChunkAsync(new Microsoft.AspNetCore.Http.FormFile(new MemoryStream(chunks[i]), 0, chunks[i].Length, "file", name), setting, extension, document.Key, document.IV);
                // DocumentVersionId is nullable in the DTO, so .Value throws here if the add
                // returned no version.
                context.DocumentChunks.Add(new DocumentChunk { DocumentVersionId = added.Data.DocumentVersionId.Value, ChunkIndex = i, Url = upload.FileName });
            }
            // All chunk rows are saved in one call after every upload; if an upload throws, none
            // of them is saved, while the document itself already is.
            await context.SaveChangesAsync();
            return added.Data;
        }

        [Fact]
        public async Task DocumentIsAddedListedReadAndDownloadedFromItsChunks()
        {
            var folderId = await AddFolderAsync();
            // Two chunks, so the download must join them in index order, and index 1 is the last
            // chunk.
            var document = await AddDocumentAsync(_factory, folderId, "report.txt", "first part, ", "second part");

            // Same name in the same folder: the plain add is expected to answer 409, while the
            // window-shared variant is expected to add the copy with " (1)" appended to the name.
            var again = await SendAsync(new AddDocumentChunkCommand { Name = "report.txt", CategoryId = folderId, Extension = "txt" });
            var renamed = await SendAsync(new AddDocumentChunkWindowSharedCommand { Name = "report.txt", CategoryId = folderId, Extension = "txt" });
            var read = await SendAsync(new GetDocumentQuery { Id = document.Id });
            // Counted by folder: the original plus the renamed copy make 2, and the refused add
            // makes none.
            var list = await SendAsync(new GetAllDocumentQuery { DocumentResource = new DocumentResource { CategoryId = folderId } });
            // The admin's library is expected to list only the original, the one added with
            // IsAssignToMe.
            var library = await SendAsync(new GetDocumentLibraryQuery { Email = ApiFactory.AdminUserName, DocumentResource = new DocumentResource { CategoryId = folderId } });
            var chunks = await SendAsync(new DocumentChunksCommand { DocumentId = document.Id });
            var isChunk = await SendAsync(new CheckDocumentStoreAsChunkCommand { DocumentId = document.Id });
            var download = await SendAsync(new DownloadDocumentChunkCommand { Id = document.Id });
            var secondChunk = await SendAsync(new GetDocumentChunkCommand { DocumentVersionId = document.DocumentVersionId.Value, ChunkIndex = 1 });

            Assert.Equal(409, again.StatusCode);
            Assert.Equal("report.txt (1)", renamed.Data.Name);
            Assert.Equal(200, read.StatusCode);
            Assert.Equal(document.DocumentVersionId, read.Data.DocumentVersionId);
            Assert.StartsWith("DOC-", read.Data.DocumentNumber);
            Assert.Equal(2, list.TotalCount);
            Assert.Equal([document.Id], library.Select(c => c.Id));
            Assert.Equal([0, 1], chunks.Data.Select(c => c.ChunkIndex));
            Assert.True(isChunk.Data);
            Assert.Equal("first part, second part", Encoding.UTF8.GetString(download.Data.Data));
            Assert.Equal("text/plain", download.Data.ContentType);
            // A single chunk comes back as a Base64 string, unlike the joined download, which
            // carries bytes.
            Assert.Equal("second part", Encoding.UTF8.GetString(Convert.FromBase64String(secondChunk.Data.Data)));
            // Index 2 is past the two chunks, so 404; an unknown id gives 404 on read as well.
            Assert.Equal(404, (await SendAsync(new GetDocumentChunkCommand { DocumentVersionId = document.DocumentVersionId.Value, ChunkIndex = 2 })).StatusCode);
            Assert.Equal(404, (await SendAsync(new GetDocumentQuery { Id = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task DeletedDocumentIsGoneFromTheListAndTheAuditTrailTellsIt()
        {
            var folderId = await AddFolderAsync();
            var document = await AddDocumentAsync(_factory, folderId, "old.txt", "x");

            // Deleting twice: the first gives 200, the second 404 because the document is already
            // gone.
            var deleted = await SendAsync(new DeleteDocumentCommand { Id = document.Id });
            var again = await SendAsync(new DeleteDocumentCommand { Id = document.Id });
            var trail = await SendAsync(new GetAllDocumentAuditTrailQuery { DocumentResource = new DocumentResource { Id = document.Id } });

            Assert.Equal(200, deleted.StatusCode);
            Assert.Equal(404, again.StatusCode);
            Assert.Equal(404, (await SendAsync(new GetDocumentQuery { Id = document.Id })).StatusCode);
            Assert.Empty(await SendAsync(new GetAllDocumentQuery { DocumentResource = new DocumentResource { CategoryId = folderId } }));
            // The trail lists the newest entry first: the deletion, then the AssignedTo entry the
            // IsAssignToMe add made.
            Assert.Equal(["Deleted", "AssignedTo"], trail.Select(c => c.OperationName));
        }

        [Fact]
        public async Task ReadIsRecordedAndTheDocumentIsRecent()
        {
            var document = await AddDocumentAsync(_factory, await AddFolderAsync(), "recent.txt", "x");

            // Lower-case "read" is stored as "Read"; an unknown operation name throws
            // ArgumentException instead of returning an error status.
            var entry = await SendAsync(new AddDocumentAuditTrailCommand { DocumentId = document.Id, OperationName = "read" });
            // Recent documents are not filtered by folder here, so a page of 50 leaves room for
            // other tests' documents in the shared database.
            var recent = await SendAsync(new GetAllRecentDocumentQuery { DocumentResource = new DocumentResource { PageSize = 50 } });

            Assert.Equal("Read", entry.OperationName);
            Assert.Contains(recent, c => c.Id == document.Id);
            await Assert.ThrowsAsync<ArgumentException>(() => SendAsync(new AddDocumentAuditTrailCommand { DocumentId = document.Id, OperationName = "nothing" }));
        }

        [Fact]
        public async Task DocumentIsSharedWithUsersAndRolesUntilTheLastShareGoes()
        {
            var folderId = await AddFolderAsync();
            // Added straight through the mediator without IsAssignToMe or chunks, so the document
            // starts unshared.
            var document = await WithScopeAsync(async services =>
            {
                services.GetRequiredService<UserInfoToken>().Id = AdminId;
                return (await services.GetRequiredService<IMediator>().Send(new AddDocumentChunkCommand { Name = "private.txt", CategoryId = folderId, Extension = "txt" })).Data;
            });
            // The role gets a Guid-suffixed name and is saved directly, so no role command is
            // needed.
            var role = new Role { Id = Guid.NewGuid(), Name = "Reviewers " + Guid.NewGuid() };
            await WithScopeAsync(services => { var c = services.GetRequiredService<QMSDbContext>(); c.Roles.Add(role); return c.SaveChangesAsync(); });

            var users = await SendAsync(new AddDocumentUserPermissionCommand { DocumentUserPermissions = [new DocumentUserPermissionDto { DocumentId = document.Id, UserId = AdminId, IsAllowDownload = true }] });
            var roles = await SendAsync(new AddDocumentRolePermissionCommand { DocumentRolePermissions = [new DocumentRolePermissionDto { DocumentId = document.Id, RoleId = role.Id }] });
            var permissions = await SendAsync(new GetDocumentPermissionQuery { DocumentId = document.Id });
            var shares = await SendAsync(new GetSharePermissionQuery { DocumentId = document.Id, CategoryId = folderId });
            var shared = (await SendAsync(new GetDocumentQuery { Id = document.Id })).Data.IsShared;
            // ExecuteDeleteAsync removes the user permissions in the database without going
            // through any handler, so the role permission deletion below is the last share and is
            // the step expected to clear IsShared.
            await WithScopeAsync(services => services.GetRequiredService<QMSDbContext>().DocumentUserPermissions.Where(p => p.DocumentId == document.Id).ExecuteDeleteAsync());
            var removed = await SendAsync(new DeleteDocumentRolePermissionCommand { Id = permissions.Single(p => p.Type == "Role").Id });

            Assert.False(document.IsShared);
            Assert.Equal(200, users.StatusCode);
            Assert.Equal(200, roles.StatusCode);
            // Permissions come back user first, then role, each under its display name.
            Assert.Equal(["Admin Admin", role.Name], permissions.Select(p => p.Name));
            Assert.Equal(2, shares.DocumentPermissions.Count);
            // Only document permissions exist, since none were set on the folder.
            Assert.Empty(shares.CategoryPermissions);
            Assert.True(shared);
            Assert.Equal(role.Id, removed.RoleId);
            Assert.False((await SendAsync(new GetDocumentQuery { Id = document.Id })).Data.IsShared);
            // The role permission is already gone, so a second delete gives 404.
            Assert.Equal(404, (await SendAsync(new DeleteDocumentRolePermissionCommand { Id = removed.Id })).StatusCode);
        }

        [Fact]
        public async Task CommentsAreAddedListedAndDeleted()
        {
            var document = await AddDocumentAsync(_factory, await AddFolderAsync(), "commented.txt", "x");

            var added = await SendAsync(new AddDocumentCommentCommand { DocumentId = document.Id, Comment = "Looks fine" });
            var comments = await SendAsync(new GetDocumentCommentByIdQuery { DocumentId = document.Id });
            var deleted = await SendAsync(new DeleteDocumentCommentCommand { Id = added.Data.Id });

            Assert.Equal("Looks fine", Assert.Single(comments).Comment);
            // CreatedBy is expected to be the caller's display name.
            Assert.Equal("Admin Admin", comments[0].CreatedBy);
            Assert.True(deleted.Data);
            // Deleting the same comment again answers 404.
            Assert.Equal(404, (await SendAsync(new DeleteDocumentCommentCommand { Id = added.Data.Id })).StatusCode);
        }

        [Fact]
        public async Task MetaTagsAreAddedUpdatedReadAndDeletedWithUniqueNames()
        {
            // A Guid in the name keeps it unique in the shared database.
            var name = "Tag " + Guid.NewGuid();
            var added = await SendAsync(new AddDocumentMetaTagCommand { Name = name, Type = MetaTagType.Date });
            // The same name again is expected to conflict even without a Type.
            var duplicate = await SendAsync(new AddDocumentMetaTagCommand { Name = name });
            var other = await SendAsync(new AddDocumentMetaTagCommand { Name = name + " 2" });
            // Renaming another tag to a taken name conflicts as well.
            var clash = await SendAsync(new UpdateDocumentMetaTagCommand { Id = other.Data.Id, Name = name });
            // The update is expected to store IsEditable false as given.
            var updated = await SendAsync(new UpdateDocumentMetaTagCommand { Id = added.Data.Id, Name = name + " new", IsEditable = false });
            var read = await SendAsync(new GetDocumentMetaTagCommand { Id = added.Data.Id });
            var all = await SendAsync(new GetAllDocumentMetaTagCommand());
            var deleted = await SendAsync(new DeleteDocumentMetaTagCommand { Id = added.Data.Id });

            Assert.Equal(201, added.StatusCode);
            Assert.Equal(409, duplicate.StatusCode);
            Assert.Equal(409, clash.StatusCode);
            Assert.Equal(name + " new", read.Data.Name);
            Assert.False(updated.Data.IsEditable);
            Assert.Contains(all.Data, c => c.Id == added.Data.Id);
            Assert.True(deleted.Data);
            Assert.Equal(404, (await SendAsync(new DeleteDocumentMetaTagCommand { Id = added.Data.Id })).StatusCode);
        }

        [Fact]
        public async Task FileRequestDocumentsAreStoredUnderTheGivenOrTheirOwnNames()
        {
            // Local helper wrapping bytes as an uploaded form file under the field name "files".
            Microsoft.AspNetCore.Http.IFormFile File(string name, byte[] bytes) => new Microsoft.AspNetCore.Http.FormFile(new MemoryStream(bytes), 0, bytes.Length, "files", name);
            var request = Guid.NewGuid();

            // Two files but one name: the first file takes "Invoice" and the second keeps its own
            // file name "b.txt".
            var added = await SendAsync(new AddFileRequestDocumentCommand { FileRequestId = request, Files = [File("a.txt", "first"u8.ToArray()), File("b.txt", "second"u8.ToArray())], Names = ["Invoice"] });
            var stored = await WithScopeAsync(async services =>
            {
                var setting = await services.GetRequiredService<IStorageSettingRepository>().GetStorageSettingByIdOrLocal(null);
                // The second file's stored Url is read back with no key or IV, to check the bytes
                // were kept as sent.
                return await services.GetRequiredService<StorageServiceFactory>().GetStorageService(setting.StorageType).DownloadFileAsync(added.Data[1].Url, setting.JsonValue, null, null);
            });

            Assert.Equal(201, added.StatusCode);
            Assert.Equal(["Invoice", "b.txt"], added.Data.Select(c => c.Name));
            Assert.Equal("second", Encoding.UTF8.GetString(stored.FileBytes));
            // Each of the two files adds a row for the request.
            Assert.Equal(2, await WithScopeAsync(services => services.GetRequiredService<QMSDbContext>().FileRequestDocuments.CountAsync(c => c.FileRequestId == request)));
            // An empty file list is refused with 409.
            Assert.Equal(409, (await SendAsync(new AddFileRequestDocumentCommand { FileRequestId = request, Files = [] })).StatusCode);
        }

        [Fact]
        public async Task SharedLinkDownloadsTheFileOnlyWithItsPasswordAndUntilItExpires()
        {
            // No chunks: the test puts a whole, unchunked file in place itself below.
            var document = await AddDocumentAsync(_factory, await AddFolderAsync(), "shared.txt");
            var code = Guid.NewGuid().ToString("N");
            var expiredCode = Guid.NewGuid().ToString("N");
            await WithScopeAsync(async services =>
            {
                var setting = await services.GetRequiredService<IStorageSettingRepository>().GetStorageSettingByIdOrLocal(null);
                var context = services.GetRequiredService<QMSDbContext>();
                var version = await context.DocumentVersions.FindAsync(document.DocumentVersionId);
                // The version is switched to a single file: IsChunk false, the bytes uploaded to
                // the version's own Url, and Key and IV both cleared by the chained assignment so
                // the download reads the bytes as stored.
                version.IsChunk = false;
                await services.GetRequiredService<StorageServiceFactory>().GetStorageService(setting.StorageType).UploadBytesAsync("whole file"u8.ToArray(), setting, version.Url);
                version.Key = version.IV = null;
                // The link keeps the Base64 form of the password, while callers send the plain
                // text.
                var password = Convert.ToBase64String("secret"u8.ToArray());
                context.DocumentShareableLinks.Add(new DocumentShareableLink { DocumentId = document.Id, LinkCode = code, Password = password, IsAllowDownload = true });
                // A second link, with no password, that expired a day ago, for the expiry check.
                context.DocumentShareableLinks.Add(new DocumentShareableLink { DocumentId = document.Id, LinkCode = expiredCode, LinkExpiryTime = DateTime.UtcNow.AddDays(-1) });
                return await context.SaveChangesAsync();
            });
            var link = await SendAsync(new GetLinkInfoByCodeQuery { Code = code });

            // A wrong password is expected to give 404, not an authorization status.
            var wrong = await SendAsync(new DownloadSharedDocumentCommand { Code = code, Password = "guess" });
            var download = await SendAsync(new DownloadSharedDocumentCommand { Code = code, Password = "secret" });
            var expired = await SendAsync(new DownloadSharedDocumentCommand { Code = expiredCode });

            // The link info tells that a password exists but does not return it.
            Assert.True(link.Data.HasPassword);
            Assert.Null(link.Data.Password);
            Assert.True(await SendAsync(new CheckDocumentLinkPasswordCommand { Id = link.Data.Id, Password = "secret" }));
            Assert.False(await SendAsync(new CheckDocumentLinkPasswordCommand { Id = link.Data.Id, Password = "guess" }));
            Assert.Equal("shared.txt", (await SendAsync(new GetDocumenetByLinkIdQuery { Id = link.Data.Id })).Data.DocumentName);
            Assert.Equal(404, wrong.StatusCode);
            Assert.Equal("whole file", Encoding.UTF8.GetString(download.Data.Data));
            Assert.Equal(document.DocumentNumber, download.Data.DocumentNumber);
            // The expired link reports its reason in Errors.
            Assert.Equal(["Link is expired"], expired.Errors);
        }

        [Fact]
        public async Task DocumentWithAChunkGoneOrNoCurrentVersionIsNeitherDownloadedNorConverted()
        {
            var folderId = await AddFolderAsync();
            var torn = await AddDocumentAsync(_factory, folderId, "torn.txt", "first part");
            var unversioned = await AddDocumentAsync(_factory, folderId, "unversioned.txt", "x");
            var tornCode = Guid.NewGuid().ToString("N");
            var unversionedCode = Guid.NewGuid().ToString("N");
            await WithScopeAsync(async services =>
            {
                var context = services.GetRequiredService<QMSDbContext>();
                // Chunk 1 is recorded with a random Url that was never uploaded, leaving the file
                // incomplete, and the other document's version made at creation stops being
                // current.
                context.DocumentChunks.Add(new DocumentChunk { DocumentVersionId = torn.DocumentVersionId.Value, ChunkIndex = 1, Url = Guid.NewGuid() + ".txt" });
                (await context.DocumentVersions.FindAsync(unversioned.DocumentVersionId)).IsCurrentVersion = false;
                context.DocumentShareableLinks.Add(new DocumentShareableLink { DocumentId = torn.Id, LinkCode = tornCode });
                context.DocumentShareableLinks.Add(new DocumentShareableLink { DocumentId = unversioned.Id, LinkCode = unversionedCode });
                return await context.SaveChangesAsync();
            });

            // A missing chunk makes both downloads 404 and the PDF conversion false; no current
            // version makes the shared download and the detail 404.
            Assert.Equal(404, (await SendAsync(new DownloadDocumentChunkCommand { Id = torn.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DownloadSharedDocumentCommand { Code = tornCode })).StatusCode);
            Assert.False(await SendAsync(new ConvertDocToPDFCommand { DocumentId = torn.Id }));
            Assert.Equal(404, (await SendAsync(new DownloadSharedDocumentCommand { Code = unversionedCode })).StatusCode);
            Assert.Equal(404, (await SendAsync(new GetDocumentDetailById { Id = unversioned.Id })).StatusCode);
        }

        [Fact]
        public async Task OfficeFileIsConvertedToPdfBesideIt()
        {
            // Two chunks, so the conversion has to work on the joined file.
            var document = await AddDocumentAsync(_factory, await AddFolderAsync(), "letter.txt", "Dear reader, ", "this becomes a PDF.");

            var converted = await SendAsync(new ConvertDocToPDFCommand { DocumentId = document.Id });
            // The PDF is expected in DocumentPath, named after the document's Url with its
            // extension changed to .pdf.
            var pdf = await WithScopeAsync(async services => await File.ReadAllBytesAsync(Path.Combine(services.GetRequiredService<PathHelper>().DocumentPath, Path.GetFileNameWithoutExtension(document.Url) + ".pdf")));

            Assert.True(converted);
            // A PDF file starts with the bytes "%PDF".
            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            // An unknown id returns false rather than throwing.
            Assert.False(await SendAsync(new ConvertDocToPDFCommand { DocumentId = Guid.NewGuid() }));
        }

        [Fact]
        public async Task IndexedTextIsFoundByTheDeepSearch()
        {
            var folderId = await AddFolderAsync();
            // The Guid suffix makes the word occur only in this test's documents.
            var word = "zebra" + Guid.NewGuid().ToString("N");
            var document = await AddDocumentAsync(_factory, folderId, "animals.txt", "A quick ", word + " jumps.");
            await AddDocumentAsync(_factory, folderId, "other.txt", "nothing here");
            // A picture of the word made into a PDF by LibreOffice: a scan whose page image is a JPEG.
            var scanPdf = await new LibreOfficeService().ConvertDocToPdfAsync(await File.ReadAllBytesAsync("scan.png"), "scan.png", await WithScopeAsync(s => Task.FromResult(s.GetRequiredService<PathHelper>().libreOfficePath)));
            // The PDF bytes are stored as a single chunk with extension "pdf".
            var scan = await AddDocumentAsync(_factory, folderId, "scan.pdf", "pdf", scanPdf);
            // A binary .xls workbook built with NPOI, holding one cell whose text joins "okapi" to
            // the word with no space.
            var workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
            workbook.CreateSheet().CreateRow(0).CreateCell(0).SetCellValue("okapi" + word);
            var xls = new MemoryStream();
            workbook.Write(xls);
            var sheet = await AddDocumentAsync(_factory, folderId, "animals.xls", "xls", xls.ToArray());

            // Builds the search index over the documents added above; its result is expected to be
            // true.
            var indexed = await SendAsync(new AddDocumentIndexContentCommand());
            var found = await SendAsync(new DeepSearchCommand { SearchQuery = word + " jumps" });

            Assert.True(indexed);
            // /DCTDecode is the PDF filter for JPEG data, so the scan's page is an image and any
            // text found in it has to come from the picture.
            Assert.Contains("/DCTDecode", Encoding.ASCII.GetString(scanPdf));
            // Only the text document matches: the sheet holds the word only inside a longer token,
            // and other.txt lacks it.
            Assert.Equal([document.Id], found.Data.Select(c => c.Id));
            // Searching "quokka" is expected to find only the scan, so its text has to be read
            // from the image.
            Assert.Equal([scan.Id], (await SendAsync(new DeepSearchCommand { SearchQuery = "quokka" })).Data.Select(c => c.Id));
            Assert.Equal([sheet.Id], (await SendAsync(new DeepSearchCommand { SearchQuery = "okapi" + word })).Data.Select(c => c.Id));
            // Indexing is also expected to set IsAddedPageIndxing on the document.
            Assert.True((await WithScopeAsync(s => s.GetRequiredService<QMSDbContext>().Documents.FindAsync(document.Id).AsTask())).IsAddedPageIndxing);
        }

        [Fact]
        public async Task AttachmentIsMarkedUploadedOnlyWhenAllItsChunksCame()
        {
            // The non-conformance, its response and both attachments are inserted directly:
            // complete has its one chunk of one, partial has one chunk of two.
            var nonConformance = new NonConformance { Id = Guid.NewGuid(), NCNumber = "NC-CHUNKS", ReportedById = Guid.Parse("487ae7c1-387c-47a5-a817-5ccea61d0906") };
            var response = new NonConformanceResponse { Id = Guid.NewGuid(), NonConformanceId = nonConformance.Id };
            var complete = new NonConformanceRespAttachment { Id = Guid.NewGuid(), NonConformanceResponseId = response.Id, FileName = "a.txt", Extension = "txt", TotalChunk = 1 };
            var partial = new NonConformanceRespAttachment { Id = Guid.NewGuid(), NonConformanceResponseId = response.Id, FileName = "b.txt", Extension = "txt", TotalChunk = 2 };
            await WithScopeAsync(services =>
            {
                var context = services.GetRequiredService<QMSDbContext>();
                context.NonConformances.Add(nonConformance);
                context.NonConformanceResponses.Add(response);
                context.NonConformanceRespAttachments.AddRange(complete, partial);
                context.NonConformanceRespAttachmentChunks.AddRange(
                    new NonConformanceRespAttachmentChunk { NonConformanceRespAttachmentId = complete.Id, ChunkIndex = 0, Url = "a.txt", Extension = "txt" },
                    new NonConformanceRespAttachmentChunk { NonConformanceRespAttachmentId = partial.Id, ChunkIndex = 0, Url = "b.txt", Extension = "txt" });
                return context.SaveChangesAsync();
            });

            // Marking succeeds only when every chunk of TotalChunk is present; with a chunk
            // missing it is expected to answer 500 and delete the attachment, so a second try
            // gives 404.
            var done = await SendAsync(new MarkAttachmentChunksUploadedCommand { NonConformanceRespAttachmentId = complete.Id, Status = true });
            var failed = await SendAsync(new MarkAttachmentChunksUploadedCommand { NonConformanceRespAttachmentId = partial.Id, Status = true });

            Assert.True(done.Data.Status);
            Assert.Equal(500, failed.StatusCode);
            Assert.False(await WithScopeAsync(s => s.GetRequiredService<QMSDbContext>().NonConformanceRespAttachments.AnyAsync(c => c.Id == partial.Id)));
            Assert.Equal(404, (await SendAsync(new MarkAttachmentChunksUploadedCommand { NonConformanceRespAttachmentId = partial.Id, Status = true })).StatusCode);
        }

        [Fact]
        public async Task SignedDocumentIsSignedByTheCaller()
        {
            var document = await AddDocumentAsync(_factory, await AddFolderAsync(), "contract.txt", "x");

            // Before signing, the check for the caller is false; adding a signature records the
            // caller as SignatureUserId and makes the check true.
            var before = await SendAsync(new DocumentSignByUserCommand { DocumentId = document.Id });
            var signature = await SendAsync(new AddDocumentSignatureCommand { DocumentId = document.Id, SignatureUrl = "signature.png" });

            Assert.False(before);
            Assert.Equal(AdminId, signature.Data.SignatureUserId);
            Assert.True(await SendAsync(new DocumentSignByUserCommand { DocumentId = document.Id }));
            // A signature for an unknown document gives 404.
            Assert.Equal(404, (await SendAsync(new AddDocumentSignatureCommand { DocumentId = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task DocumentTokenIsMadeOnceAndKept()
        {
            var id = Guid.NewGuid();

            // A random id with no document behind it: the first call creates a token and the
            // second is expected to return the same one.
            var first = await SendAsync(new GetDocumentTokenByDocumentIdCommand { Id = id });
            var second = await SendAsync(new GetDocumentTokenByDocumentIdCommand { Id = id });

            Assert.Equal(first.Data, second.Data);
        }
    }
}
