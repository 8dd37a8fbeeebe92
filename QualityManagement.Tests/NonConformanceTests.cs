/*
 * Drives the non-conformance API over HTTP with a client from the shared ApiFactory, and the
 * response types, responses and attachments through the mediator. AddNonConformanceAsync asks the
 * server for the next NC number, posts a non-conformance with it and the admin as reporter, and
 * returns the client, the new id and the number, so each test works on its own record by id or by
 * number. JSON replies are read as JsonElement, so the asserts use the camel-case property names
 * of the wire format.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class NonConformanceTests
    {
        private readonly ApiFactory _factory;

        public NonConformanceTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Looks the admin up by email; FirstAsync throws if no such user exists.
        /// </summary>
        private async Task<Guid> AdminIdAsync()
        {
            using var scope = _factory.Services.CreateScope();
            return await scope.ServiceProvider.GetRequiredService<QMSDbContext>().Users.Where(u => u.Email == ApiFactory.AdminUserName).Select(u => u.Id).FirstAsync();
        }

        /// <summary>
        /// Severity defaults to 2 and status is sent as 0; any reply other than 201 fails the
        /// calling test here.
        /// </summary>
        private async Task<(HttpClient Client, string Id, string Number)> AddNonConformanceAsync(string title, int severity = 2)
        {
            var client = await _factory.ClientForAsync();
            var number = (await client.GetFromJsonAsync<JsonElement>("api/nonconformance/GetNewNcNumber")).GetProperty("ncMumber").GetString();
            var response = await client.PostAsJsonAsync("api/nonconformance", new { title, ncNumber = number, reportedById = await AdminIdAsync(), severity, status = 0 });
            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            // The id comes back as a string and is used as such in URLs.
            return (client, (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString(), number);
        }

        [Fact]
        public async Task AddedNonConformanceIsReadBackAndListedAndLogged()
        {
            var (client, id, number) = await AddNonConformanceAsync("Scratched housing");

            var stored = await client.GetFromJsonAsync<JsonElement>($"api/nonconformance/{id}");
            var list = await client.GetAsync($"api/nonconformance?ncNumber={number}");
            var log = await client.GetFromJsonAsync<JsonElement>($"api/nonconformancelog?nonConformanceId={id}");

            Assert.Equal("Scratched housing", stored.GetProperty("title").GetString());
            Assert.False(string.IsNullOrWhiteSpace(stored.GetProperty("reportedByName").GetString()));
            // Filtering the list by the unique number leaves one row, and the X-Pagination
            // header's JSON reports that count.
            Assert.Equal(id, Assert.Single((await list.Content.ReadFromJsonAsync<JsonElement>()).EnumerateArray()).GetProperty("id").GetString());
            Assert.Contains("\"totalCount\":1", list.Headers.GetValues("X-Pagination").Single());
            // Adding writes exactly one log entry, with status Created.
            Assert.Equal((int)LogStatus.Created, Assert.Single(log.EnumerateArray()).GetProperty("logStatus").GetInt32());
        }

        [Fact]
        public async Task NewNumberFollowsTheLastNumberAndATakenNumberIsRefused()
        {
            var (client, _, number) = await AddNonConformanceAsync("Wrong label");

            // Asked again after an add, the server proposes the last sequence number plus one.
            var next = (await client.GetFromJsonAsync<JsonElement>("api/nonconformance/GetNewNcNumber")).GetProperty("ncMumber").GetString();
            // A taken number is expected to give 409, an unknown reporter 404 and a missing
            // reporter 422.
            var again = await client.PostAsJsonAsync("api/nonconformance", new { title = "Again", ncNumber = number, reportedById = await AdminIdAsync() });
            var unknownReporter = await client.PostAsJsonAsync("api/nonconformance", new { title = "Nobody", ncNumber = "NC-X", reportedById = Guid.NewGuid() });
            var noReporter = await client.PostAsJsonAsync("api/nonconformance", new { title = "Nobody", ncNumber = "NC-Y" });

            // The number is split on dashes and the third part is the sequence: if it is 0009, the
            // expected next number is NC-, the current UTC year, a dash and 0010, padded to four
            // digits by D4.
            Assert.Equal($"NC-{DateTime.UtcNow.Year}-{int.Parse(number.Split('-')[2]) + 1:D4}", next);
            Assert.Equal(HttpStatusCode.Conflict, again.StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, unknownReporter.StatusCode);
            Assert.Equal(HttpStatusCode.UnprocessableEntity, noReporter.StatusCode);
        }

        [Fact]
        public async Task UpdateChangesTheNonConformanceAndLogsTheEdit()
        {
            var (client, id, number) = await AddNonConformanceAsync("Loose screw");

            // Status 2 is expected to read back as Closed, and the edit is logged with the new
            // title and the editor's name.
            var response = await client.PutAsJsonAsync($"api/nonconformance/{id}", new { title = "Missing screw", ncNumber = number, reportedById = await AdminIdAsync(), status = 2 });
            // A PUT on an unknown id gives 404.
            var missing = await client.PutAsJsonAsync($"api/nonconformance/{Guid.NewGuid()}", new { title = "x" });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var stored = await client.GetFromJsonAsync<JsonElement>($"api/nonconformance/{id}");
            Assert.Equal("Missing screw", stored.GetProperty("title").GetString());
            Assert.Equal((int)NonConformanceStatus.Closed, stored.GetProperty("status").GetInt32());
            var log = await client.GetFromJsonAsync<JsonElement>($"api/nonconformancelog?nonConformanceId={id}");
            Assert.Contains(log.EnumerateArray(), l => l.GetProperty("logStatus").GetInt32() == (int)LogStatus.Edit && l.GetProperty("title").GetString() == "Missing screw" && !string.IsNullOrWhiteSpace(l.GetProperty("createdByName").GetString()));
            Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
        }

        [Fact]
        public async Task DeletedNonConformanceIsLeftOutOfTheList()
        {
            var (client, id, number) = await AddNonConformanceAsync("Dented panel");

            // After deletion the record is gone from the filtered list and from reads, and
            // deleting it again gives 404.
            var response = await client.DeleteAsync($"api/nonconformance/{id}");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Empty((await client.GetFromJsonAsync<JsonElement>($"api/nonconformance?ncNumber={number}")).EnumerateArray());
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/nonconformance/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/nonconformance/{id}")).StatusCode);
        }

        [Fact]
        public async Task ChartsCountByStatusAndSeverityAndTheRateAndAuditsAnswer()
        {
            // Severity 3 is expected to count under "Critical".
            var (client, _, _) = await AddNonConformanceAsync("Cracked weld", severity: 3);

            var overview = await client.GetFromJsonAsync<JsonElement>("api/nonconformance/NonConformanceOverview");
            // Both dates are today's UTC date in yyyy-MM-dd form, so the range covers the record
            // just added.
            var bySeverity = await client.GetFromJsonAsync<JsonElement>($"api/nonconformance/NonConformanceBySeverity?fromDate={DateTime.UtcNow:yyyy-MM-dd}&toDate={DateTime.UtcNow:yyyy-MM-dd}");
            var rate = await client.GetAsync("api/nonconformance/NcRate");
            var audits = await client.GetFromJsonAsync<JsonElement>("api/nonconformance/audits");

            // At least one rather than exactly one, since the shared database holds other tests'
            // records.
            Assert.Contains(overview.EnumerateArray(), g => g.GetProperty("name").GetString() == "Open" && g.GetProperty("count").GetInt32() >= 1);
            Assert.Contains(bySeverity.EnumerateArray(), g => g.GetProperty("name").GetString() == "Critical" && g.GetProperty("count").GetInt32() >= 1);
            // The rate is only checked to answer 200 and the audits to be a JSON array.
            Assert.Equal(HttpStatusCode.OK, rate.StatusCode);
            Assert.Equal(JsonValueKind.Array, audits.ValueKind);
        }

        [Fact]
        public async Task ResponseTypesAreAddedReadUpdatedAndDeleted()
        {
            // One scope for the whole test, so all commands share its mediator.
            using var scope = _factory.Services.CreateScope();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();

            // The 201 relies on no earlier type having this name in any case.
            var added = await mediator.Send(new AddNonConformanceResponseTypeCommand { Name = "Rework" });
            // Name checks ignore case: "REWORK", and later a rename to "rework", both clash with
            // "Rework".
            var duplicate = await mediator.Send(new AddNonConformanceResponseTypeCommand { Name = "REWORK" });
            var other = await mediator.Send(new AddNonConformanceResponseTypeCommand { Name = "Scrap" });
            var renamedToTaken = await mediator.Send(new UpdateNonConformanceResponseTypeCommand { Id = other.Data.Id, Name = "rework" });
            var updated = await mediator.Send(new UpdateNonConformanceResponseTypeCommand { Id = added.Data.Id, Name = "Rework part", Description = "again" });
            var read = await mediator.Send(new GetNonConformanceResponseTypeCommand { Id = added.Data.Id });
            var all = await mediator.Send(new GetAllNonConformanceResponseTypeCommand());
            // Deleting "Scrap" succeeds, and reading it afterwards gives 404.
            var deleted = await mediator.Send(new DeleteNonConformanceResponseTypeCommand { Id = other.Data.Id });

            Assert.Equal(201, added.StatusCode);
            Assert.Equal(409, duplicate.StatusCode);
            Assert.Equal(409, renamedToTaken.StatusCode);
            Assert.Equal(200, updated.StatusCode);
            Assert.Equal("again", read.Data.Description);
            Assert.Contains(all.Data, t => t.Name == "Rework part");
            Assert.Equal(200, deleted.StatusCode);
            Assert.Equal(404, (await mediator.Send(new GetNonConformanceResponseTypeCommand { Id = other.Data.Id })).StatusCode);
        }

        [Fact]
        public async Task ResponseUpdateAssignsTheResponsiblePersonWithMailAndNotice()
        {
            var (_, id, _) = await AddNonConformanceAsync("Bad seal");
            using var scope = _factory.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<QMSDbContext>();
            // The response row is inserted directly under the non-conformance created over HTTP.
            var response = new NonConformanceResponse { Id = Guid.NewGuid(), NonConformanceId = Guid.Parse(id), Title = "Replace seal" };
            context.NonConformanceResponses.Add(response);
            await context.SaveChangesAsync();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();
            var adminId = await AdminIdAsync();
            // Set on this scope's token, so the mediator from the same scope sends as the admin.
            scope.ServiceProvider.GetRequiredService<UserInfoToken>().Id = adminId;

            // The title carries angle brackets, which the mail is expected to hold HTML-encoded.
            var updated = await mediator.Send(new UpdateNonConformanceResponseCommand { Id = response.Id, Title = "Replace <seal>", ResponsiblePersonId = adminId });
            var read = await _factory.SendAsync(new GetNonConformanceResponseCommand { Id = response.Id });

            Assert.Equal(200, updated.StatusCode);
            Assert.Equal(adminId, read.Data.ResponsiblePersonId);
            Assert.False(string.IsNullOrWhiteSpace(read.Data.ResponsiblePersonName));
            // Assigning the responsible person is expected to store a mail with this subject and a
            // notification that references the response.
            Assert.True(await context.SendEmails.AnyAsync(e => e.Subject == "Non-Conformance Response Assignment Notification" && e.Message.Contains("Replace &lt;seal&gt;")));
            Assert.True(await context.UserNotifications.AnyAsync(n => n.ReferenceId == response.Id));
            Assert.Equal(404, (await mediator.Send(new GetNonConformanceResponseCommand { Id = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task AttachmentChunkIsStoredForItsAttachmentAndDownloadedWithAToken()
        {
            var (_, id, _) = await AddNonConformanceAsync("Burr on edge");
            using var scope = _factory.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<QMSDbContext>();
            var response = new NonConformanceResponse { Id = Guid.NewGuid(), NonConformanceId = Guid.Parse(id) };
            // The attachment's extension is stored with a leading dot, while the upload command is
            // given it without one.
            var attachment = new NonConformanceRespAttachment { Id = Guid.NewGuid(), NonConformanceResponseId = response.Id, FileName = "photo.png", Extension = ".png", TotalChunk = 1 };
            context.NonConformanceResponses.Add(response);
            context.NonConformanceRespAttachments.Add(attachment);
            await context.SaveChangesAsync();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();
            var bytes = new byte[] { 1, 2, 3 };
            IFormFile file = new FormFile(new MemoryStream(bytes), 0, bytes.Length, "file", "photo.png");

            var stored = await mediator.Send(new UploadNonConformanceRespAttachmenttChunkCommand { File = file, NonConformanceRespAttachmentId = attachment.Id, Extension = "png", Size = 3 });
            // An unknown attachment id gives 404.
            var unknown = await mediator.Send(new UploadNonConformanceRespAttachmenttChunkCommand { File = file, NonConformanceRespAttachmentId = Guid.NewGuid() });
            // Inside this namespace MediatR.Capa resolves to QualityManagement.MediatR.Capa, which
            // this file does not import; the token comes back as a Guid string.
            var token = Guid.Parse((await mediator.Send(new MediatR.Capa.GetDocumentTokenByDocumentIdCommand { Id = attachment.Id })).Data);
            // Downloading with that token is expected to return the uploaded bytes as image/png,
            // and a random token gives 404.
            var downloaded = await mediator.Send(new DownloadNonConformanceRespAttachmenttChunkCommand { Id = attachment.Id, Token = token });

            Assert.Equal(200, stored.StatusCode);
            Assert.True(await context.NonConformanceRespAttachmentChunks.AnyAsync(c => c.NonConformanceRespAttachmentId == attachment.Id));
            Assert.Equal(404, unknown.StatusCode);
            Assert.Equal(bytes, downloaded.Data.Data);
            Assert.Equal("image/png", downloaded.Data.ContentType);
            Assert.Equal(404, (await mediator.Send(new DownloadNonConformanceRespAttachmenttChunkCommand { Id = attachment.Id, Token = Guid.NewGuid() })).StatusCode);
        }
    }
}
