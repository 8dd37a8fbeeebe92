/*
 * Drives the CAPA request endpoints over HTTP, together with their actions, reviews, root causes,
 * methodologies and chunked attachments, using an authenticated HttpClient from ApiFactory. Most
 * tests start with AddCapaAsync, which posts a request raised by the administrator and returns the
 * client with the new id, so the later calls reuse that client. AddCapaAsync asserts 201 Created,
 * and duplicate titles are refused, so each test uses its own title. Rows from other tests stay in
 * the shared database, so aggregate figures are checked loosely or recomputed from every stored
 * row. A few tests write entities or send mediator commands through a DI scope to set up state.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.MediatR;
using QualityManagement.MediatR.capa;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class CapaTests
    {
        private readonly ApiFactory _factory;

        public CapaTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Looks up the administrator's id by e-mail in a scope of its own, so the context is
        /// disposed before the caller goes on. FirstAsync throws if no user has that e-mail.
        /// </summary>
        private async Task<Guid> AdminIdAsync()
        {
            using var scope = _factory.Services.CreateScope();
            return await scope.ServiceProvider.GetRequiredService<QMSDbContext>().Users.Where(u => u.Email == ApiFactory.AdminUserName).Select(u => u.Id).FirstAsync();
        }

        /// <summary>
        /// Creates a priority-2 CAPA raised by the administrator and asserts 201 Created, so a
        /// title already in use fails the calling test here. Returns the client together with the
        /// id read from the response body.
        /// </summary>
        private async Task<(HttpClient Client, string Id)> AddCapaAsync(string title, DateTime? dueDate = null)
        {
            var client = await _factory.ClientForAsync();
            var response = await client.PostAsJsonAsync("api/caparequest", new { title, description = "found in a test", raisedById = await AdminIdAsync(), priority = 2, dueDate });
            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            return (client, (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString());
        }

        /// <summary>
        /// Builds a PUT body for a CAPA request. The reference number comes from the title, so
        /// "Worn gasket" gives "CAPA-Worn gasket", and status is the integer value of a
        /// CapaRequestStatus.
        /// </summary>
        private static object Update(string title, int status, DateTime? dueDate = null) =>
            new { referenceNo = "CAPA-" + title, title, description = "found in a test", capaRequestStatus = status, priority = 2, dueDate };

        [Fact]
        public async Task AddedCapaIsNumberedReadListedAndLogged()
        {
            var (client, id) = await AddCapaAsync("Supplier audit findings");

            var stored = await client.GetFromJsonAsync<JsonElement>($"api/caparequest/{id}");
            // The list endpoint filters by title and reports paging as JSON in the X-Pagination
            // header, which is checked below for a TotalCount of 1.
            var list = await client.GetAsync("api/caparequest?title=Supplier audit findings");
            // Each added CAPA gets exactly one log row, with Draft status, read back by the
            // request id.
            var log = await client.GetFromJsonAsync<JsonElement>($"api/caparequsetlog?capaRequestId={id}");
            // The same title in upper case must be refused with 409, which shows the duplicate
            // check ignores case.
            var duplicate = await client.PostAsJsonAsync("api/caparequest", new { title = "SUPPLIER AUDIT FINDINGS", description = "again" });

            // New reference numbers take the form CAPA-, then the current UTC year, then a dash
            // and four digits, for instance CAPA-<year>-0042.
            Assert.Matches($"^CAPA-{DateTime.UtcNow.Year}-\\d{{4}}$", stored.GetProperty("referenceNo").GetString());
            Assert.Equal((int)CapaRequestStatus.Draft, stored.GetProperty("capaRequestStatus").GetInt32());
            Assert.Equal(id, Assert.Single((await list.Content.ReadFromJsonAsync<JsonElement>()).EnumerateArray()).GetProperty("id").GetString());
            Assert.Contains("\"TotalCount\":1", list.Headers.GetValues("X-Pagination").Single());
            Assert.Equal((int)LogStatus.Draft, Assert.Single(log.EnumerateArray()).GetProperty("logStatus").GetInt32());
            Assert.Equal(HttpStatusCode.Conflict, duplicate.StatusCode);
        }

        [Fact]
        public async Task ClosingWaitsForOpenActionsAndPendingReviews()
        {
            var (client, id) = await AddCapaAsync("Calibration overdue");
            await AddCapaAsync("Calibration plan");
            // An action still InProgress must block closing the request, so the first close
            // attempt expects 409.
            var action = await client.PostAsJsonAsync("api/capaaction", new { capaRequestId = id, actionDescription = "Calibrate", status = (int)CapaActionStatus.InProgress });
            var actionId = (await action.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();

            var blockedByAction = await client.PutAsJsonAsync($"api/caparequest/{id}", Update("Calibration overdue", (int)CapaRequestStatus.Closed));
            // Completing the action lifts that block. The response is not checked here, but the
            // action's completedDate is asserted as set further down.
            await client.PutAsJsonAsync($"api/capaaction/{actionId}", new { actionDescription = "Calibrate", status = (int)CapaActionStatus.Completed });
            // A Pending review is a second blocker, so the close attempt right after it must also
            // give 409.
            var review = await client.PostAsJsonAsync("api/capareview", new { capaRequestId = id, reviewedById = await AdminIdAsync(), status = (int)CapaReviewStatus.Pending });
            var blockedByReview = await client.PutAsJsonAsync($"api/caparequest/{id}", Update("Calibration overdue", (int)CapaRequestStatus.Closed));
            var reviewId = (await review.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();
            // Approving the review clears the last blocker and stores the comment that is asserted
            // below.
            var approved = await client.PutAsJsonAsync($"api/capareview/{reviewId}", new { id = reviewId, capaRequestId = id, reviewedById = await AdminIdAsync(), reviewComment = "fine", status = (int)CapaReviewStatus.Approved });
            // This closing update also carries a due date one day ahead. The OnTimeCapa figure
            // checked below must then be above zero.
            var closed = await client.PutAsJsonAsync($"api/caparequest/{id}", Update("Calibration overdue", (int)CapaRequestStatus.Closed, DateTime.UtcNow.AddDays(1)));

            Assert.Equal(HttpStatusCode.Created, action.StatusCode);
            Assert.Equal(HttpStatusCode.Conflict, blockedByAction.StatusCode);
            Assert.Equal(HttpStatusCode.Conflict, blockedByReview.StatusCode);
            Assert.Equal(HttpStatusCode.OK, approved.StatusCode);
            Assert.Equal(HttpStatusCode.OK, closed.StatusCode);
            var actions = await client.GetFromJsonAsync<JsonElement>($"api/capaaction/{id}");
            Assert.NotEqual(JsonValueKind.Null, Assert.Single(actions.EnumerateArray()).GetProperty("completedDate").ValueKind);
            var reviews = await client.GetFromJsonAsync<JsonElement>($"api/capareview/{id}");
            Assert.Equal("fine", Assert.Single(reviews.EnumerateArray()).GetProperty("reviewComment").GetString());
            var log = await client.GetFromJsonAsync<JsonElement>($"api/caparequsetlog?capaRequestId={id}");
            // Updates are logged with status Updated and carry the name of the user who made them.
            Assert.Contains(log.EnumerateArray(), l => l.GetProperty("logStatus").GetInt32() == (int)LogStatus.Updated && !string.IsNullOrWhiteSpace(l.GetProperty("createdByName").GetString()));
            // These dashboard figures cover every CAPA in the shared database, so only a positive
            // value is checked, not an exact one.
            Assert.True(await client.GetFromJsonAsync<decimal>("api/caparequest/OnTimeCapa") > 0);
            Assert.True(await client.GetFromJsonAsync<decimal>("api/caparequest/CapaClosureRate") > 0);
            var overview = await client.GetFromJsonAsync<JsonElement>("api/caparequest/CapaOverview");
            Assert.Contains(overview.EnumerateArray(), g => g.GetProperty("name").GetString() == "Closed");
            // The audits endpoint is only checked to return a JSON array.
            Assert.Equal(JsonValueKind.Array, (await client.GetFromJsonAsync<JsonElement>("api/caparequest/audits")).ValueKind);
        }

        [Fact]
        public async Task ReassignedActionMailsTheNewAssigneeAndIsListedAsTheirs()
        {
            var (client, id) = await AddCapaAsync("Label mix-up");
            var adminId = await AdminIdAsync();
            // The action starts with no assignee, and its id is read from the created body.
            var action = await (await client.PostAsJsonAsync("api/capaaction", new { capaRequestId = id, actionDescription = "Relabel" })).Content.ReadFromJsonAsync<JsonElement>();
            var actionId = action.GetProperty("id").GetString();
            // Makes sure a default SMTP setting exists before the reassignment. It adds one only
            // when no setting is already marked default, so repeated runs against the shared
            // database never add a second default.
            using (var scope = _factory.Services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<QMSDbContext>();
                if (!await context.EmailSMTPSettings.AnyAsync(s => s.IsDefault))
                {
                    context.EmailSMTPSettings.Add(new Data.EmailSMTPSetting { Id = Guid.NewGuid(), Host = "127.0.0.1", Port = 2525, EmailServerUserName = "qms", EmailServerPassword = "qms", FromEmail = "qms@qms.local", IsDefault = true });
                    await context.SaveChangesAsync();
                }
            }

            // Assigning the action to the administrator must record an e-mail with the assignment
            // subject, checked below in the SendEmails table.
            var updated = await client.PutAsJsonAsync($"api/capaaction/{actionId}", new { actionDescription = "Relabel", assignToId = adminId });
            // This lists the actions assigned to the caller, here the administrator, so the
            // reassigned action must appear in it.
            var mine = await client.GetFromJsonAsync<JsonElement>("api/capaaction/asigned/actions");
            var deleted = await client.DeleteAsync($"api/capaaction/{actionId}");

            Assert.Equal(HttpStatusCode.OK, updated.StatusCode);
            Assert.Contains(mine.EnumerateArray(), a => a.GetProperty("id").GetString() == actionId);
            using (var scope = _factory.Services.CreateScope())
            {
                Assert.True(await scope.ServiceProvider.GetRequiredService<QMSDbContext>().SendEmails.AnyAsync(e => e.Subject == "CAPA Action Assignment Notification" && e.Email == ApiFactory.AdminUserName));
            }
            Assert.Equal(HttpStatusCode.OK, deleted.StatusCode);
            // Once deleted, the action gives 404 on update. Posting an action for an unknown
            // request id also gives 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.PutAsJsonAsync($"api/capaaction/{actionId}", new { status = 1 })).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsJsonAsync("api/capaaction", new { capaRequestId = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task RootCausesAndMethodologiesAreKeptPerCapa()
        {
            var (client, id) = await AddCapaAsync("Leaking valve");
            // The GUID makes the name unique across tests and runs. The upper-case copy posted
            // next then tests a case-insensitive duplicate check that answers 409.
            var name = "Five whys " + Guid.NewGuid();
            var created = await client.PostAsJsonAsync("api/caparootcausemethodology", new { name });
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            Assert.Equal(HttpStatusCode.Conflict, (await client.PostAsJsonAsync("api/caparootcausemethodology", new { name = name.ToUpper() })).StatusCode);
            var methodology = new { Id = Guid.Parse((await created.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString()), Name = name };

            // This rename PUT is expected to answer 201 Created rather than 200, as asserted
            // below.
            var renamed = await client.PutAsJsonAsync($"api/caparootcausemethodology/{methodology.Id}", new { name = methodology.Name + " (5W)" });
            var read = await client.GetFromJsonAsync<JsonElement>($"api/caparootcausemethodology/{methodology.Id}");
            var all = await client.GetFromJsonAsync<JsonElement>("api/caparootcausemethodology");
            // A root cause links the CAPA to the methodology. The listing reports the
            // methodology's name, so it shows the renamed value ending in "(5W)".
            var added = await client.PostAsJsonAsync("api/caparootcause", new { capaRequestId = id, methodologyId = methodology.Id, description = "Worn seal" });
            var rootCauseId = (await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();
            var changed = await client.PutAsJsonAsync($"api/caparootcause/{rootCauseId}", new { capaRequestId = id, methodologyId = methodology.Id, description = "Wrong seal" });
            var causes = await client.GetFromJsonAsync<JsonElement>($"api/caparootcause/{id}");
            var deletedCause = await client.DeleteAsync($"api/caparootcause/{rootCauseId}");
            var deletedMethodology = await client.DeleteAsync($"api/caparootcausemethodology/{methodology.Id}");

            Assert.Equal(HttpStatusCode.Created, renamed.StatusCode);
            Assert.EndsWith("(5W)", read.GetProperty("name").GetString());
            Assert.Contains(all.EnumerateArray(), m => m.GetProperty("id").GetString() == methodology.Id.ToString());
            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            Assert.Equal(HttpStatusCode.OK, changed.StatusCode);
            var cause = Assert.Single(causes.EnumerateArray());
            Assert.Equal("Wrong seal", cause.GetProperty("description").GetString());
            Assert.EndsWith("(5W)", cause.GetProperty("methodologyName").GetString());
            Assert.Equal(HttpStatusCode.OK, deletedCause.StatusCode);
            Assert.Equal(HttpStatusCode.OK, deletedMethodology.StatusCode);
            // A deleted methodology can no longer be read, and a root cause for an unknown CAPA id
            // is refused with 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/caparootcausemethodology/{methodology.Id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsJsonAsync("api/caparootcause", new { capaRequestId = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task CallerWithoutTheClaimCannotDeleteARootCause()
        {
            var (client, id) = await AddCapaAsync("Bent bracket");
            var added = await client.PostAsJsonAsync("api/caparootcause", new { capaRequestId = id, description = "Dropped in transit" });
            var rootCauseId = (await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();
            // A second client logs in under the given user name, a user holding no claims.
            var other = await _factory.ClientWithoutClaimsAsync("norootcause@qms.local");

            // The delete must be forbidden and must leave the single root cause in place.
            Assert.Equal(HttpStatusCode.Forbidden, (await other.DeleteAsync($"api/caparootcause/{rootCauseId}")).StatusCode);
            Assert.Single((await client.GetFromJsonAsync<JsonElement>($"api/caparootcause/{id}")).EnumerateArray());
        }

        [Fact]
        public async Task ClosureRateIsTheShareOfClosedAmongClosedAndDraftCapas()
        {
            var (client, id) = await AddCapaAsync("Worn gasket");
            // This request has no actions or reviews, so nothing blocks it from closing at once.
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsJsonAsync($"api/caparequest/{id}", Update("Worn gasket", (int)CapaRequestStatus.Closed))).StatusCode);

            var rate = await client.GetFromJsonAsync<decimal>("api/caparequest/CapaClosureRate");

            // Other tests in the collection add CAPAs too, so the expected rate is recomputed from
            // every stored status. Only Closed and Draft requests form the denominator: for
            // example, 3 closed and 5 draft give 3 / 8 * 100 = 37.5, rounded to two places.
            var statuses = await _factory.WithContextAsync(c => c.CapaRequests.Select(r => r.CapaRequestStatus).ToListAsync());
            var counted = statuses.Count(s => s == CapaRequestStatus.Closed || s == CapaRequestStatus.Draft);
            Assert.Equal(Math.Round((decimal)statuses.Count(s => s == CapaRequestStatus.Closed) / counted * 100, 2), rate);
        }

        [Fact]
        public async Task DeletedCapaIsGone()
        {
            var (client, id) = await AddCapaAsync("Obsolete drawing");

            var deleted = await client.DeleteAsync($"api/caparequest/{id}");

            Assert.Equal(HttpStatusCode.OK, deleted.StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/caparequest/{id}")).StatusCode);
            // A second delete finds nothing, so it gives 404, just like reading the deleted
            // request.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/caparequest/{id}")).StatusCode);
        }

        /// <summary>
        /// Posts one chunk as multipart form data with the fields the chunk endpoint reads: the
        /// file bytes, the attachment id, the zero-based chunk index, the extension, and the
        /// chunk's byte length as size. Only the status code is returned.
        /// </summary>
        private static async Task<HttpStatusCode> UploadChunkAsync(HttpClient client, string attachmentId, int chunkIndex, byte[] bytes) =>
            (await client.PostAsync("api/capaattachment/chunk", new MultipartFormDataContent
            {
                { new ByteArrayContent(bytes), "file", "photo.png" }, { new StringContent(attachmentId), "capaAttachmentId" },
                { new StringContent(chunkIndex.ToString()), "chunkIndex" }, { new StringContent("png"), "extension" }, { new StringContent(bytes.Length.ToString()), "size" },
            })).StatusCode;

        [Fact]
        public async Task AttachmentIsUploadedInChunksListedDownloadedAndDeleted()
        {
            var (client, capaRequestId) = await AddCapaAsync("Photo evidence");
            // Registers a two-chunk attachment first; the chunks are then uploaded against the id
            // it returns.
            var added = await client.PostAsJsonAsync("api/capaattachment", new { capaRequestId, fileName = "photo.png", extension = ".png", totalChunk = 2, isChunk = true });
            var id = (await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();

            // Chunk 0 holds bytes 7 and 8 and chunk 1 holds byte 9, so the file put together in
            // index order must read 7, 8, 9.
            Assert.Equal(HttpStatusCode.OK, await UploadChunkAsync(client, id, 0, [7, 8]));
            Assert.Equal(HttpStatusCode.OK, await UploadChunkAsync(client, id, 1, [9]));
            // Marks the upload complete once both chunks are stored, and the listing below then
            // reports isAllChunkUploaded as true.
            var marked = await client.PostAsJsonAsync("api/capaattachment/chunk/uploadstatus", new { capaAttachmentId = id, status = true });
            // Downloading one chunk returns its bytes base64-encoded in data, so chunk 1 decodes
            // to the single byte 9.
            var chunk = await client.GetFromJsonAsync<JsonElement>($"api/capaattachment/{id}/chunk/1/download");
            var listed = await client.GetFromJsonAsync<JsonElement>($"api/capaattachment/{capaRequestId}");
            // The office viewer takes a token fetched from the token endpoint; an unknown token
            // gives 404.
            var token = (await client.GetFromJsonAsync<JsonElement>($"api/capaattachment/{id}/token")).GetProperty("token").GetString();
            var file = await client.GetAsync($"api/capaattachment/{id}/officeviewer?token={token}");

            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            Assert.Equal(HttpStatusCode.OK, marked.StatusCode);
            Assert.Equal(new byte[] { 9 }, Convert.FromBase64String(chunk.GetProperty("data").GetString()));
            Assert.True(Assert.Single(listed.EnumerateArray()).GetProperty("isAllChunkUploaded").GetBoolean());
            Assert.Equal(new byte[] { 7, 8, 9 }, await file.Content.ReadAsByteArrayAsync());
            Assert.Equal("image/png", file.Content.Headers.ContentType.MediaType);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/capaattachment/{id}/officeviewer?token={Guid.NewGuid()}")).StatusCode);
            // Deleting an attachment answers 204 No Content, whereas deleting a CAPA request
            // answers 200.
            Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync($"api/capaattachment/{id}")).StatusCode);
            Assert.Empty((await client.GetFromJsonAsync<JsonElement>($"api/capaattachment/{capaRequestId}")).EnumerateArray());

            // Only chunk 0 of 2 is uploaded for this attachment, so marking it complete fails with
            // 500. Afterwards no attachment is listed for the CAPA.
            var half = await client.PostAsJsonAsync("api/capaattachment", new { capaRequestId, fileName = "photo.png", extension = ".png", totalChunk = 2 });
            var halfId = (await half.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();
            await UploadChunkAsync(client, halfId, 0, [7]);
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.PostAsJsonAsync("api/capaattachment/chunk/uploadstatus", new { capaAttachmentId = halfId, status = true })).StatusCode);
            Assert.Empty((await client.GetFromJsonAsync<JsonElement>($"api/capaattachment/{capaRequestId}")).EnumerateArray());
            // Registering an attachment for an unknown CAPA gives 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsJsonAsync("api/capaattachment", new { capaRequestId = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task CapasOfAnAuditAreFound()
        {
            // Builds an audit template, an audit and a CAPA linked to it by AuditId straight in
            // the database. The query then runs through the mediator in the same scope.
            using var scope = _factory.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<QMSDbContext>();
            var template = new AuditTemplate { Id = Guid.NewGuid(), Name = "Line " + Guid.NewGuid() };
            var audit = new Audit { Id = Guid.NewGuid(), AuditNumber = "AUD-T-0001", Title = "Line audit", AuditTemplateId = template.Id, AuditorId = await AdminIdAsync() };
            context.AuditTemplates.Add(template);
            context.Audits.Add(audit);
            context.CapaRequests.Add(new CapaRequest { Id = Guid.NewGuid(), ReferenceNo = "CAPA-T-0001", Title = "From audit " + Guid.NewGuid(), AuditId = audit.Id });
            await context.SaveChangesAsync();

            var capas = await scope.ServiceProvider.GetRequiredService<IMediator>().Send(new GetCapasByAuditIdCommand { AuditId = audit.Id });

            // The command result carries its rows in Data. The single CAPA found must report the
            // audit's title.
            Assert.Equal("Line audit", Assert.Single(capas.Data).AuditTitle);
        }
    }
}
