/*
 * Exercises complaints and the records hung on them: complaint types, logs, comments,
 * investigations, root causes and chunked attachments. Setup mostly goes through MediatR commands
 * sent via the shared factory, while checks mix HTTP calls with direct QMSDbContext queries. Some
 * states, such as action and investigation status, are written straight into the database to reach
 * them without the API. Every complaint comes from AddComplaintAsync with a fresh complaint type
 * and the admin as assignee, and several assertions rely on the admin being the acting user.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class ComplaintTests
    {
        /// <summary>
        /// Commands sent through the factory are recorded as made by this id, as the CreatedBy
        /// check on logs shows; it also serves as assignee, investigator and responsible person.
        /// </summary>
        private static readonly Guid AdminId = ApiFactory.AdminId;
        private readonly ApiFactory _factory;

        public ComplaintTests(ApiFactory factory)
        {
            _factory = factory;
        }

        private Task<T> SendAsync<T>(IRequest<T> request) => _factory.SendAsync(request);

        /// <summary>
        /// The work must return a Task with a value, which is why the lambdas below return
        /// SaveChangesAsync, ExecuteDeleteAsync or an Assert result.
        /// </summary>
        private Task<TResult> WithContextAsync<TResult>(Func<QMSDbContext, Task<TResult>> work) => _factory.WithContextAsync(work);

        private async Task<ComplaintDto> AddComplaintAsync(string title)
        {
            // The Guid in "N" form gives each call a distinct type name; type names must be unique
            // regardless of case, as the conflict test shows, and many tests call this helper.
            var type = await SendAsync(new AddComplaintTypeCommand { Name = $"type {Guid.NewGuid():N}" });
            // Builds a complete complaint, Open and assigned to the admin, under the new type; the
            // returned DTO carries the server-assigned Id and ComplaintNo.
            var added = await SendAsync(new AddComplaintCommand { Title = title, Description = "made by a test", ComplaintDate = DateTime.UtcNow, AssignedToId = AdminId, ComplaintTypeId = type.Data.Id, Status = ComplaintStatusEnum.Open });
            Assert.Equal(201, added.StatusCode);
            return added.Data;
        }

        /// <summary>
        /// Copies the complaint's own fields into an update so that only the status changes;
        /// AssignedToId is set to the admin again rather than taken from the DTO.
        /// </summary>
        private static UpdateComplaintCommand Update(ComplaintDto complaint, ComplaintStatusEnum status) => new()
        {
            Id = complaint.Id, Title = complaint.Title, Description = complaint.Description, ComplaintDate = complaint.ComplaintDate,
            AssignedToId = AdminId, ComplaintTypeId = complaint.ComplaintTypeId, Status = status
        };

        [Fact]
        public async Task ComplaintTypeIsAddedReadChangedListedAndDeleted()
        {
            var client = await _factory.ClientForAsync();
            var added = await client.PostAsJsonAsync("api/complaintType", new { name = "Billing", description = "invoices" });
            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            var id = (await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();

            // Changing a type by PUT is asserted as 201, not 200; the new name is then read back,
            // and a read after the delete gives 404.
            Assert.Equal(HttpStatusCode.Created, (await client.PutAsJsonAsync($"api/complaintType/{id}", new { name = "Invoicing", description = "invoices" })).StatusCode);
            Assert.Equal("Invoicing", (await client.GetFromJsonAsync<JsonElement>($"api/complaintType/{id}")).GetProperty("name").GetString());
            Assert.Contains((await client.GetFromJsonAsync<JsonElement>("api/complaintType")).EnumerateArray(), t => t.GetProperty("id").GetString() == id);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/complaintType/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/complaintType/{id}")).StatusCode);
        }

        [Fact]
        public async Task ComplaintTypeNameInAnyCaseIsAConflictAndATypeInUseStays()
        {
            var client = await _factory.ClientForAsync();
            var complaint = await AddComplaintAsync("Type in use");
            var typeName = (await client.GetFromJsonAsync<JsonElement>($"api/complaintType/{complaint.ComplaintTypeId}")).GetProperty("name").GetString();

            // The upper-cased form of an existing type name still conflicts, so the name check
            // ignores case.
            Assert.Equal(HttpStatusCode.Conflict, (await client.PostAsJsonAsync("api/complaintType", new { name = typeName.ToUpper(), description = "same name" })).StatusCode);
            Assert.Equal(HttpStatusCode.UnprocessableEntity, (await client.PostAsJsonAsync("api/complaintType", new { name = "", description = "no name" })).StatusCode);
            // Deleting a type that a complaint still references is asserted as 500, and the next
            // line shows the type is still readable.
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.DeleteAsync($"api/complaintType/{complaint.ComplaintTypeId}")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/complaintType/{complaint.ComplaintTypeId}")).StatusCode);
        }

        [Fact]
        public async Task AddedComplaintIsNumberedLoggedAndTheAssigneeIsNotified()
        {
            var first = await AddComplaintAsync("Late delivery");
            var second = await AddComplaintAsync("Broken seal");

            Assert.Matches($"^{DateTime.UtcNow.Year}-\\d{{5}}$", first.ComplaintNo);
            // Slicing from index 5 drops the four-digit year and the hyphen, so YYYY-00041 gives
            // 41; two consecutive adds must differ by one.
            Assert.Equal(int.Parse(first.ComplaintNo[5..]) + 1, int.Parse(second.ComplaintNo[5..]));
            // A title differing only in case gives 409 even though this command carries nothing
            // but the title and the type id.
            Assert.Equal(409, (await SendAsync(new AddComplaintCommand { Title = "LATE DELIVERY", ComplaintTypeId = first.ComplaintTypeId })).StatusCode);
            // Removes the first complaint directly in the database. If numbers followed the row
            // count, the next add would repeat the second number; with first 41 and second 42, the
            // next add must get 43.
            await WithContextAsync(context => context.Complaints.Where(c => c.Id == first.Id).ExecuteDeleteAsync());
            Assert.Equal(int.Parse(second.ComplaintNo[5..]) + 1, int.Parse((await AddComplaintAsync("Torn label")).ComplaintNo[5..]));
            await WithContextAsync(async context =>
            {
                // The log, notification and email lookups run after the first complaint's row was
                // removed, so these records must outlive that delete.
                Assert.Equal(LogStatus.NewRecord, (await context.ComplaintLogs.SingleAsync(l => l.ComplaintId == first.Id)).LogStatus);
                Assert.True(await context.UserNotifications.AnyAsync(n => n.ReferenceId == first.Id && n.UserId == AdminId && n.NotificationsType == NotificationsType.AzoneAssignComplient));
                // Exactly one queued email to the admin mentions this title; returning the
                // Assert.Single result gives the lambda the value that WithContextAsync needs.
                return Assert.Single(await context.SendEmails.Where(e => e.Email == "admin@qms.local" && e.Message.Contains("Late delivery")).ToListAsync());
            });
        }

        [Fact]
        public async Task ComplaintLogListIsFilteredAndPaged()
        {
            // The Guid in the title makes the title filter below match only this complaint's logs.
            var complaint = await AddComplaintAsync($"Logged {Guid.NewGuid():N}");
            // The update command reports 201 and adds an Updated log next to the NewRecord one.
            Assert.Equal(201, (await SendAsync(Update(complaint, ComplaintStatusEnum.InProgress))).StatusCode);
            var client = await _factory.ClientForAsync();

            var response = await client.GetAsync($"api/complaintLog?title={complaint.Title}&orderBy=logStatus");

            var logs = await response.Content.ReadFromJsonAsync<JsonElement>();
            // Sorted by logStatus, the two logs come back as NewRecord and then Updated.
            Assert.Equal(new[] { (int)LogStatus.NewRecord, (int)LogStatus.Updated }, logs.EnumerateArray().Select(l => l.GetProperty("logStatus").GetInt32()));
            // Paging metadata travels as JSON in the X-Pagination header, while the body is a bare
            // array of logs.
            Assert.Contains("\"totalCount\":2", response.Headers.GetValues("X-Pagination").Single());
            var updated = await WithContextAsync(context => context.ComplaintLogs.SingleAsync(l => l.ComplaintId == complaint.Id && l.LogStatus == LogStatus.Updated));
            Assert.Equal(AdminId, updated.CreatedBy);
            // The Updated log records the sending user and a creation time that is only loosely
            // bounded to the last hour.
            Assert.True(updated.CreatedDate > DateTime.UtcNow.AddHours(-1));
        }

        [Fact]
        public async Task ComplaintIsNotClosedWhileAnActionOrInvestigationIsOpen()
        {
            var complaint = await AddComplaintAsync("Closing rules");
            var action = new ComplaintAction { Id = Guid.NewGuid(), ComplaintId = complaint.Id, Title = "Refund", Status = ComplaintActionStatusEnum.Open };
            var investigation = new ComplaintInvestigation { Id = Guid.NewGuid(), ComplaintId = complaint.Id, Findings = "f", Recommendations = "r", Status = ComplaintStatusEnum.InProgress };
            // An Open action and an InProgress investigation are saved directly, so the complaint
            // has two open children before any attempt to close.
            await WithContextAsync(context => { context.ComplaintActions.Add(action); context.ComplaintInvestigations.Add(investigation); return context.SaveChangesAsync(); });

            // All four calls run before any assertion, and their order matters: the investigation
            // is closed between the second call and the fourth.
            var withAction = await SendAsync(Update(complaint, ComplaintStatusEnum.Closed));
            // This action update has no ResponsibleId and runs while the investigation is still
            // InProgress; it is asserted as 409.
            var closedAction = await SendAsync(new UpdateComplaintActionCommand { Id = action.Id, ComplaintId = complaint.Id, Title = "Refund", Status = ComplaintStatusEnum.Closed });
            await WithContextAsync(context => { context.ComplaintInvestigations.Find(investigation.Id).Status = ComplaintStatusEnum.Closed; return context.SaveChangesAsync(); });
            // With the investigation closed and a ResponsibleId given, closing the action
            // succeeds, sets CompletedDate and resolves the responsible user's name.
            var doneAction = await SendAsync(new UpdateComplaintActionCommand { Id = action.Id, ComplaintId = complaint.Id, Title = "Refund", ResponsibleId = AdminId, Status = ComplaintStatusEnum.Closed });

            Assert.Equal(409, withAction.StatusCode);
            Assert.Equal(409, closedAction.StatusCode);
            Assert.Equal(200, doneAction.StatusCode);
            Assert.Equal(ComplaintActionStatusEnum.Closed, doneAction.Data.Status);
            Assert.NotNull(doneAction.Data.CompletedDate);
            Assert.Equal("Admin Admin", doneAction.Data.ResponsibleName);
            // The action is already closed here, so reopening the investigation shows that
            // Rejected is refused like Closed while an investigation is open.
            await WithContextAsync(context => { context.ComplaintInvestigations.Find(investigation.Id).Status = ComplaintStatusEnum.Open; return context.SaveChangesAsync(); });
            Assert.Equal(409, (await SendAsync(Update(complaint, ComplaintStatusEnum.Rejected))).StatusCode);
        }

        [Fact]
        public async Task CommentIsAddedListedAndDeleted()
        {
            var complaint = await AddComplaintAsync("Commented");
            var client = await _factory.ClientForAsync();

            var added = await client.PostAsJsonAsync("api/complaintComment", new { complaintId = complaint.Id, commentText = "called the customer" });
            var comments = await client.GetFromJsonAsync<JsonElement>($"api/complaintComment/{complaint.Id}");

            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            // Reading the first comment works because this complaint was just created and holds
            // only this one comment; the name is resolved from the commenting user.
            Assert.Equal("Admin Admin", comments[0].GetProperty("commentedByName").GetString());
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/complaintComment/{comments[0].GetProperty("id").GetString()}")).StatusCode);
            Assert.Empty((await client.GetFromJsonAsync<JsonElement>($"api/complaintComment/{complaint.Id}")).EnumerateArray());
            // An unknown complaint id gives 404 and an empty text gives 422, so both the
            // complaint's existence and the content are checked.
            Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsJsonAsync("api/complaintComment", new { complaintId = Guid.NewGuid(), commentText = "x" })).StatusCode);
            Assert.Equal(HttpStatusCode.UnprocessableEntity, (await client.PostAsJsonAsync("api/complaintComment", new { complaintId = complaint.Id, commentText = "" })).StatusCode);
        }

        [Fact]
        public async Task InvestigationIsAddedListedChangedAndDeleted()
        {
            var complaint = await AddComplaintAsync("Investigated");
            var client = await _factory.ClientForAsync();

            var added = await client.PostAsJsonAsync("api/complaintInvestigation", new { complaintId = complaint.Id, investigatorId = AdminId, findings = "seal", recommendations = "new supplier", status = (int)ComplaintStatusEnum.Open });
            var id = (await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();
            // The PUT body carries no id or complaintId; the route supplies the id.
            var changed = await client.PutAsJsonAsync($"api/complaintInvestigation/{id}", new { investigatorId = AdminId, findings = "seal glue", recommendations = "new supplier", status = (int)ComplaintStatusEnum.Closed });
            var listed = await client.GetFromJsonAsync<JsonElement>($"api/complaintInvestigation/{complaint.Id}");

            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            Assert.Equal(HttpStatusCode.OK, changed.StatusCode);
            // Assert.Single shows that the change replaced the investigation's findings rather
            // than adding a second investigation.
            Assert.Equal("seal glue", Assert.Single(listed.EnumerateArray()).GetProperty("findings").GetString());
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/complaintInvestigation/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/complaintInvestigation/{id}")).StatusCode);
        }

        [Fact]
        public async Task InvestigationIsNotChangedWithoutTheClaim()
        {
            var complaint = await AddComplaintAsync("Investigated by another");
            // The investigation is added by command as the admin, so only the PUT below comes from
            // the client without claims.
            var added = await SendAsync(new AddComplaintInvestigationCommand { ComplaintId = complaint.Id, InvestigatorId = AdminId, Findings = "seal", Recommendations = "r", Status = ComplaintStatusEnum.Open });
            var client = await _factory.ClientWithoutClaimsAsync("noinvestigation@qms.local");

            var changed = await client.PutAsJsonAsync($"api/complaintInvestigation/{added.Data.Id}", new { investigatorId = AdminId, findings = "changed", recommendations = "r", status = (int)ComplaintStatusEnum.Closed });

            Assert.Equal(HttpStatusCode.Forbidden, changed.StatusCode);
            // Findings are read straight from the database to show that the 403 request left the
            // row unchanged.
            Assert.Equal("seal", await WithContextAsync(context => context.ComplaintInvestigations.Where(i => i.Id == added.Data.Id).Select(i => i.Findings).SingleAsync()));
        }

        [Fact]
        public async Task RootCauseIsAddedAndListed()
        {
            var complaint = await AddComplaintAsync("Root caused");
            var client = await _factory.ClientForAsync();

            var added = await client.PostAsJsonAsync("api/complaintRootCause", new { complaintId = complaint.Id, description = "worn tool" });
            var listed = await client.GetFromJsonAsync<JsonElement>($"api/complaintRootCause/{complaint.Id}");

            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            Assert.Equal("Admin Admin", Assert.Single(listed.EnumerateArray()).GetProperty("createdByName").GetString());
            // Even without a description, a root cause for an unknown complaint gets 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsJsonAsync("api/complaintRootCause", new { complaintId = Guid.NewGuid() })).StatusCode);
        }

        /// <summary>
        /// Sends one chunk as multipart form data: the bytes under "file", plus the attachment id,
        /// the chunk index and the chunk's byte count as size. It returns only the status code, so
        /// callers can assert on it or ignore it.
        /// </summary>
        private static async Task<HttpStatusCode> UploadChunkAsync(HttpClient client, Guid attachmentId, int chunkIndex, byte[] bytes) =>
            (await client.PostAsync("api/complaintattachment/chunk", new MultipartFormDataContent
            {
                { new ByteArrayContent(bytes), "file", "damage.pdf" }, { new StringContent(attachmentId.ToString()), "complaintAttachmentId" },
                { new StringContent(chunkIndex.ToString()), "chunkIndex" }, { new StringContent("pdf"), "extension" }, { new StringContent(bytes.Length.ToString()), "size" },
            })).StatusCode;

        /// <summary>
        /// Creates the attachment record that declares how many chunks will follow, and returns its
        /// id as a Guid for building the chunk and download routes.
        /// </summary>
        private static async Task<Guid> AddAttachmentAsync(HttpClient client, Guid complaintId, int totalChunk)
        {
            var added = await client.PostAsJsonAsync("api/complaintattachment", new { complaintId, fileName = "damage.pdf", extension = ".pdf", totalChunk });
            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            return (await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetGuid();
        }

        [Fact]
        public async Task AttachmentIsUploadedInChunksListedDownloadedAndDeleted()
        {
            var complaint = await AddComplaintAsync("Attached");
            var client = await _factory.ClientForAsync();
            var id = await AddAttachmentAsync(client, complaint.Id, 2);

            // The u8 literals are UTF-8 byte arrays; chunks 0 and 1 are later joined as "photo of
            // the damage".
            Assert.Equal(HttpStatusCode.OK, await UploadChunkAsync(client, id, 0, "photo of "u8.ToArray()));
            Assert.Equal(HttpStatusCode.OK, await UploadChunkAsync(client, id, 1, "the damage"u8.ToArray()));
            // Marking the upload complete comes before the download checks, and the listing then
            // reports isAllChunkUploaded.
            var marked = await client.PostAsJsonAsync("api/complaintattachment/chunk/uploadstatus", new { complaintAttachmentId = id, status = true });
            // A single chunk downloads as JSON, with its bytes Base64-encoded under "data".
            var chunk = await client.GetFromJsonAsync<JsonElement>($"api/complaintattachment/{id}/chunk/0/download");
            var listed = await client.GetFromJsonAsync<JsonElement>($"api/complaintattachment/{complaint.Id}");
            // The office viewer route needs a token fetched for this attachment; an unknown token
            // gives 404.
            var token = (await client.GetFromJsonAsync<JsonElement>($"api/complaintattachment/{id}/token")).GetProperty("value").GetString();
            var file = await client.GetAsync($"api/complaintattachment/{id}/officeviewer?token={token}");

            Assert.Equal(HttpStatusCode.OK, marked.StatusCode);
            Assert.Equal("photo of "u8.ToArray(), Convert.FromBase64String(chunk.GetProperty("data").GetString()));
            Assert.True(Assert.Single(listed.EnumerateArray()).GetProperty("isAllChunkUploaded").GetBoolean());
            // The whole file is the two chunks joined in index order, served as application/pdf.
            Assert.Equal("photo of the damage", await file.Content.ReadAsStringAsync());
            Assert.Equal("application/pdf", file.Content.Headers.ContentType.MediaType);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/complaintattachment/{id}/officeviewer?token={Guid.NewGuid()}")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/complaintattachment/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/complaintattachment/{id}")).StatusCode);
        }

        [Fact]
        public async Task AttachmentWithMissingChunksIsDroppedWhenMarked()
        {
            var complaint = await AddComplaintAsync("Half attached");
            var client = await _factory.ClientForAsync();
            var id = await AddAttachmentAsync(client, complaint.Id, 2);
            // Only chunk 0 of the declared 2 is uploaded.
            await UploadChunkAsync(client, id, 0, "part one"u8.ToArray());

            var marked = await client.PostAsJsonAsync("api/complaintattachment/chunk/uploadstatus", new { complaintAttachmentId = id, status = true });

            // Marking an incomplete upload is asserted as 500, and the attachment then disappears
            // from the complaint's list.
            Assert.Equal(HttpStatusCode.InternalServerError, marked.StatusCode);
            Assert.Empty((await client.GetFromJsonAsync<JsonElement>($"api/complaintattachment/{complaint.Id}")).EnumerateArray());
            // Adding an attachment to an unknown complaint gives 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsJsonAsync("api/complaintattachment", new { complaintId = Guid.NewGuid(), totalChunk = 1 })).StatusCode);
        }
    }
}
