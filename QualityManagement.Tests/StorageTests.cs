/*
 * Checks that a file chunk uploaded with a fresh key and IV is written to storage encrypted, and
 * that the download command decrypts it again. The test first uploads through the storage service
 * that matches the storage setting. It then saves an attachment row with the same key and IV, plus
 * a chunk row that points at the stored file name. Finally it downloads through MediatR: a stored
 * chunk index returns 200, and an index that was never saved returns 404.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;
using QualityManagement.Repository;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class StorageTests
    {
        private readonly ApiFactory _factory;

        /// <summary>
        /// The ApiFactory is injected by xUnit as the fixture of the "api" collection, so these
        /// tests run against the host and database it builds.
        /// </summary>
        public StorageTests(ApiFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task RiskAttachmentChunkIsStoredEncryptedOnLocalStorageAndDownloaded()
        {
            // A scope is created so that the scoped services resolved below, such as the
            // QMSDbContext, share one lifetime and are disposed at the end of the test.
            using var scope = _factory.Services.CreateScope();
            var services = scope.ServiceProvider;
            // The u8 suffix gives the UTF-8 bytes of the literal, so the plaintext can be compared
            // byte for byte after the round trip.
            var content = "risk evidence"u8.ToArray();
            var (key, iv) = KeyGenerator.GenerateKeyAndIV();
            var setting = await services.GetRequiredService<IStorageSettingRepository>().GetStorageSettingByIdOrLocal(null);
            // The returned FileName is the stored name; it is kept as the chunk's Url and used
            // again to locate the raw file.
            var upload = await services.GetRequiredService<StorageServiceFactory>().GetStorageService(setting.StorageType)
                .UploadFileChunkAsync(new FormFile(new MemoryStream(content), 0, content.Length, "file", "evidence.pdf"), setting, "pdf", key, iv);
            // The attachment keeps the same key and IV used for the upload, because the download
            // command needs them to decrypt the chunk.
            var attachment = new RiskAttachment { Id = Guid.NewGuid(), Key = key, IV = iv };
            var context = services.GetRequiredService<QMSDbContext>();
            context.RiskAttachments.Add(attachment);
            context.RiskAttachmentChunks.Add(new RiskAttachmentChunk { RiskAttachmentId = attachment.Id, ChunkIndex = 0, Url = upload.FileName, Extension = "pdf" });
            await context.SaveChangesAsync();
            var mediator = services.GetRequiredService<IMediator>();

            var chunk = await mediator.Send(new DownloadRiskAttachmentChunkCommand { RiskAttachmentId = attachment.Id, ChunkIndex = 0 });
            // Only ChunkIndex 0 was stored, so index 1 has no chunk row and is expected to give
            // 404.
            var missing = await mediator.Send(new DownloadRiskAttachmentChunkCommand { RiskAttachmentId = attachment.Id, ChunkIndex = 1 });

            Assert.Equal(200, chunk.StatusCode);
            Assert.Equal(content, Convert.FromBase64String(chunk.Data.Data));
            Assert.Equal("application/pdf", chunk.Data.ContentType);
            // The raw bytes on disk must differ from the plaintext, which shows the chunk is
            // encrypted at rest and not just copied.
            Assert.NotEqual(content, await File.ReadAllBytesAsync(Path.Combine(services.GetRequiredService<PathHelper>().DocumentPath, upload.FileName)));
            Assert.Equal(404, missing.StatusCode);
        }
    }
}
