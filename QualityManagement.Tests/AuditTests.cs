/*
 * Exercises the audit features end to end against the running program and its database. Tests send
 * MediatR commands from service scopes whose caller is the administrator. Where a command cannot
 * set up the needed state, they seed rows straight through QMSDbContext. They then check status
 * codes, returned DTOs and the rows the handlers wrote. All classes in the api collection share
 * one ApiFactory and so one database, which is why names carry a fresh Guid and some checks use
 * lower bounds instead of exact totals.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    /// <summary>
    /// Placing the class in the api collection makes xUnit inject the shared ApiFactory and keeps
    /// it from running in parallel with the collection's other classes.
    /// </summary>
    [Collection("api")]
    public class AuditTests
    {
        private readonly ApiFactory _factory;

        public AuditTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>A scope of the program's services whose caller is the administrator.</summary>
        private async Task<(IServiceScope Scope, IMediator Mediator, Guid AdminId)> AdminScopeAsync()
        {
            // The caller owns the returned scope and must dispose it. The mediator and token come
            // from this scope, so every command sent through the mediator shares the scope's
            // services and unit of work.
            var scope = _factory.Services.CreateScope();
            // The administrator's id is read from the database by e-mail; FirstAsync throws if
            // that account is missing.
            var adminId = await scope.ServiceProvider.GetRequiredService<QMSDbContext>().Users.Where(u => u.Email == ApiFactory.AdminUserName).Select(u => u.Id).FirstAsync();
            // Setting the id on this scope's UserInfoToken makes handlers resolved from the scope
            // treat the administrator as the caller.
            scope.ServiceProvider.GetRequiredService<UserInfoToken>().Id = adminId;
            return (scope, scope.ServiceProvider.GetRequiredService<IMediator>(), adminId);
        }

        /// <summary>A user other than the caller, to be auditor or reviewer.</summary>
        private async Task<Data.User> AddUserAsync()
        {
            // A random Guid user name keeps repeated runs on the shared database apart. The row is
            // inserted directly, without UserManager and without a password.
            var user = new Data.User { Id = Guid.NewGuid(), UserName = Guid.NewGuid() + "@qms.local", FirstName = "Audit", LastName = "User" };
            user.Email = user.UserName;
            // The user is saved through a scope of its own, so it is committed before the caller's
            // commands look it up.
            await _factory.WithContextAsync(context => { context.Users.Add(user); return context.SaveChangesAsync(); });
            return user;
        }

        /// <summary>
        /// The template has two questions with max scores 5 and 10, so an audit of it starts at 5 +
        /// 10 = 15. The second is a checkbox question with the options Front and Back.
        /// </summary>
        private static AddAuditTemplateCommand Template(string name) => new()
        {
            Name = name,
            Questions = new()
            {
                new AuditTemplateQuestionDto { Question = "Is the floor clean?", InputType = AUDIT_TEMPLATE_QUESTION_TYPE.TEXT, MaxScore = 5, OrderNo = 1 },
                new AuditTemplateQuestionDto
                {
                    Question = "Which guards are fitted?", InputType = AUDIT_TEMPLATE_QUESTION_TYPE.MULTIPLE_CHOICE_CHECKBOX, MaxScore = 10, OrderNo = 2,
                    QuestionOptions = new() { new() { OptionText = "Front" }, new() { OptionText = "Back" } }
                }
            }
        };

        /// <summary>
        /// Adds the template, then a Created audit of it for the given auditor. The template result
        /// is used without a check, while the audit must answer 201.
        /// </summary>
        private static async Task<(AuditTemplateDto Template, AuditDto Audit)> StartAuditAsync(IMediator mediator, Guid auditorId, string name)
        {
            var template = (await mediator.Send(Template(name))).Data;
            var audit = await mediator.Send(new AddAuditCommand { AuditTemplateId = template.Id, AuditorId = auditorId, Title = name + " audit", Status = AUDIT_STATUS.Created });
            Assert.Equal(201, audit.StatusCode);
            return (template, audit.Data);
        }

        [Fact]
        public async Task TemplatesAreAddedReadListedUpdatedAndDeleted()
        {
            var (scope, mediator, _) = await AdminScopeAsync();
            using var _ = scope;
            // A Guid in the name keeps this template apart from others in the shared database, so
            // the name filter below can expect exactly one match.
            var name = "Shop floor " + Guid.NewGuid();

            var added = await mediator.Send(Template(name));
            // The department shares the name, which lets the read after the update check
            // DepartmentName against it.
            var department = await mediator.Send(new AddDepartmentCommand { Name = name });
            // This name differs only in letter case and is expected to be refused with 409.
            var duplicate = await mediator.Send(Template(name.ToUpper()));
            // Sent through the factory, in a scope of its own, so this read does not depend on the
            // scope that added the template.
            var questions = await _factory.SendAsync(new GetAuditQuestionsByTemplateIdCommand { TemplateId = added.Data.Id });
            var list = await mediator.Send(new GetAllAuditTemplateCommand { auditTemplateResource = new AuditTemplateResource { Name = name } });
            // As in the program, each request has a scope (and a unit of work) of its own.
            var (updateScope, updateMediator, _) = await AdminScopeAsync();
            using var __ = updateScope;
            // The update keeps the id of the first question and lists no other. The second
            // question is therefore dropped and the first is reworded, as the single question read
            // back shows.
            var updated = await updateMediator.Send(new UpdateAuditTemplateCommand
            {
                Id = added.Data.Id, Name = name, DepartmentId = department.Data.Id, Questions = new() { new AuditTemplateQuestionDto { Question = "Are exits free?", MaxScore = 3, Id = questions.Data[0].Id } }
            });
            var read = await updateMediator.Send(new GetAuditTemplateCommand { Id = added.Data.Id });
            // The template is deleted in the same scope; a later read of the same id answers 404.
            var deleted = await updateMediator.Send(new DeleteAuditTemplateCommand { Id = added.Data.Id });

            Assert.Equal(201, added.StatusCode);
            Assert.Equal(409, duplicate.StatusCode);
            Assert.Equal(new[] { "Is the floor clean?", "Which guards are fitted?" }, questions.Data.Select(q => q.Question));
            Assert.Equal(2, questions.Data[1].QuestionOptions.Count);
            Assert.Equal(added.Data.Id, Assert.Single(list).Id);
            Assert.Equal(201, updated.StatusCode);
            Assert.Equal("Are exits free?", Assert.Single(read.Data.Questions).Question);
            Assert.Equal(name, read.Data.DepartmentName);
            Assert.Equal(200, deleted.StatusCode);
            Assert.Equal(404, (await updateMediator.Send(new GetAuditTemplateCommand { Id = added.Data.Id })).StatusCode);
        }

        [Fact]
        public async Task TemplateChangeRescoresEveryOpenAuditAndWaitsForAllOfTheirResponses()
        {
            var (scope, mediator, adminId) = await AdminScopeAsync();
            using var _ = scope;
            // The first audit is made through the command, and its template is the one both audits
            // use.
            var (template, _) = await StartAuditAsync(mediator, adminId, "Dock " + Guid.NewGuid());
            // A second audit of the same template is inserted directly, already InProgress with a
            // total of 15. This bypasses the command, which answers 409 to a second audit of one
            // template in the next test.
            var second = new Audit { Id = Guid.NewGuid(), AuditNumber = "AUD-T-0002", Title = "Dock again", AuditTemplateId = template.Id, AuditorId = adminId, Status = AUDIT_STATUS.InProgress, TotalScore = 15 };
            await _factory.WithContextAsync(context => { context.Audits.Add(second); return context.SaveChangesAsync(); });
            // Each update replaces all questions with one question of the given max score, so
            // every open audit's new total should equal that score.
            UpdateAuditTemplateCommand Update(int maxScore) => new() { Id = template.Id, Name = template.Name, Questions = new() { new AuditTemplateQuestionDto { Question = "Is the dock clear?", MaxScore = maxScore } } };

            Assert.Equal(201, (await _factory.SendAsync(Update(3))).StatusCode);
            // Both audits, the inserted one included, now total 3, the new single question's max
            // score.
            Assert.Equal(new decimal[] { 3, 3 }, await _factory.WithContextAsync(context => context.Audits.Where(a => a.AuditTemplateId == template.Id).Select(a => a.TotalScore).ToListAsync()));
            // The question id is read after the update, because the update replaced the questions.
            var questionId = (await _factory.SendAsync(new GetAuditQuestionsByTemplateIdCommand { TemplateId = template.Id })).Data[0].Id;
            await _factory.SendAsync(new AddAuditResponseCommand { AuditId = second.Id, QuestionId = questionId, Response = "Yes", Score = 3 });
            // Once an open audit has a response, the next template change is refused with 409.
            Assert.Equal(409, (await _factory.SendAsync(Update(4))).StatusCode);
        }

        [Fact]
        public async Task AddedAuditIsNumberedScoredNotifiedLoggedAndRefusedTwice()
        {
            var (scope, mediator, adminId) = await AdminScopeAsync();
            using var _ = scope;
            // A separate auditor lets the notification check below tell the auditor apart from the
            // administrator who creates the audit.
            var auditorId = (await AddUserAsync()).Id;
            var (template, audit) = await StartAuditAsync(mediator, auditorId, "Warehouse " + Guid.NewGuid());

            // The same template with another auditor and title is still answered 409.
            var again = await mediator.Send(new AddAuditCommand { AuditTemplateId = template.Id, AuditorId = adminId, Title = "Again" });
            var read = await mediator.Send(new GetAuditCommand { Id = audit.Id });
            var list = await mediator.Send(new GetAllAuditCommand { auditResource = new AuditResource { Title = audit.Title } });
            var log = await mediator.Send(new GetAuditResponseLogListCommand { AuditResponseResource = new AuditResponseResource { AuditId = audit.Id } });
            var reviewers = await mediator.Send(new GetReviewersByAuditIdCommand { AuditId = audit.Id });
            // The admin scope's context reads the notification and e-mail rows that adding the
            // audit produced.
            var context = scope.ServiceProvider.GetRequiredService<QMSDbContext>();

            // The audit number is AUD-, then the current UTC year, a hyphen and four digits.
            Assert.Matches($"^AUD-{DateTime.UtcNow.Year}-\\d{{4}}$", audit.AuditNumber);
            // The total of 15 is the 5 + 10 of the template's two max scores.
            Assert.Equal(15, audit.TotalScore);
            Assert.Equal(409, again.StatusCode);
            Assert.Equal(template.Name, read.Data.AuditTemplateName);
            Assert.Equal(2, read.Data.AuditTemplate.Questions.Count);
            Assert.Equal(audit.Id, Assert.Single(list).Id);
            Assert.Equal(LogStatus.New, Assert.Single(log).LogStatus);
            // The single reviewer entry after creation records the administrator, who created the
            // audit, as submitter.
            Assert.Equal(adminId, Assert.Single(reviewers.Data).SubmitterId);
            Assert.True(await context.UserNotifications.AnyAsync(n => n.ReferenceId == audit.Id && n.NotificationsType == Data.NotificationsType.AuditRelated && n.UserId == auditorId));
            // The subject is the one AddAuditEmails sets. The title holds only letters, digits,
            // hyphens and spaces, which HTML encoding leaves unchanged, so Contains can find it.
            Assert.True(await context.SendEmails.AnyAsync(e => e.Subject == "Audit Notification" && e.Message.Contains(audit.Title)));
        }

        [Fact]
        public async Task ResponsesAddToTheScoreAndChoicesAreLoggedByTheirText()
        {
            var (scope, mediator, adminId) = await AdminScopeAsync();
            using var _ = scope;
            var (template, audit) = await StartAuditAsync(mediator, adminId, "Press line " + Guid.NewGuid());
            var read = (await mediator.Send(new GetAuditTemplateCommand { Id = template.Id })).Data;
            // Sorting by OrderNo makes index 0 the text question and index 1 the checkbox one,
            // whatever order the read returns.
            var questions = read.Questions.OrderBy(q => q.OrderNo).ToList();
            var options = questions[1].QuestionOptions;

            var text = await mediator.Send(new AddAuditResponseCommand { AuditId = audit.Id, QuestionId = questions[0].Id, Response = "Yes", Score = 4 });
            // A checkbox answer is sent as option ids joined by a comma and a space; the log later
            // shows them as the option texts.
            var choice = await mediator.Send(new AddAuditResponseCommand { AuditId = audit.Id, QuestionId = questions[1].Id, Response = $"{options[0].Id}, {options[1].Id}", Score = 6 });
            // A second response to the same question in the same audit gets 409.
            var twice = await mediator.Send(new AddAuditResponseCommand { AuditId = audit.Id, QuestionId = questions[0].Id, Response = "No" });
            var found = await mediator.Send(new GetQuestionResponseByQuestionIdCommand { AuditId = audit.Id, QuestionId = questions[0].Id });
            var log = await mediator.Send(new GetAuditResponseLogListCommand { AuditResponseResource = new AuditResponseResource { AuditId = audit.Id } });
            // The report is taken before the update below, so it still shows the first answer,
            // Yes.
            var report = await mediator.Send(new GetAuditReportDetailsCommand { Id = audit.Id });

            Assert.Equal(audit.Id, read.AuditId);
            Assert.Equal(201, text.StatusCode);
            Assert.Equal(201, choice.StatusCode);
            Assert.Equal(409, twice.StatusCode);
            Assert.Equal("Yes", found.Response);
            // The effective score is 4 + 6 = 10 from the two responses' scores.
            Assert.Equal(10, (await mediator.Send(new GetAuditCommand { Id = audit.Id })).Data.EffectiveScore);
            var changed = await mediator.Send(new UpdateAuditResponseCommand { Id = text.Data.Id, AuditId = audit.Id, QuestionId = questions[0].Id, Response = "Mostly", Score = 2 });
            Assert.Equal("Mostly", changed.Data.Response);
            // Changing the first score from 4 to 2 gives 2 + 6 = 8.
            Assert.Equal(8, (await mediator.Send(new GetAuditCommand { Id = audit.Id })).Data.EffectiveScore);
            Assert.Equal(404, (await mediator.Send(new UpdateAuditResponseCommand { Id = Guid.NewGuid(), Response = "x" })).StatusCode);
            // The log stores the choice as the texts Front, Back, with the audit now InProgress.
            Assert.Contains(log, l => l.LogStatus == LogStatus.LogCreated && l.Response == "Front, Back" && l.Status == AUDIT_STATUS.InProgress);
            Assert.Equal(2, report.Data.AuditQuestionResponses.Count);
            // The report's TotalScore for the text question is 5, its max score, not the 4 that
            // was given.
            Assert.Contains(report.Data.AuditQuestionResponses, r => r.Response == "Yes" && r.TotalScore == 5);
            Assert.Contains(report.Data.AuditQuestionResponses, r => r.Response == "Front, Back");
        }

        [Fact]
        public async Task ReportKeepsTheResponsesOfReplacedQuestions()
        {
            var (scope, mediator, adminId) = await AdminScopeAsync();
            using var _ = scope;
            var (template, audit) = await StartAuditAsync(mediator, adminId, "Roof " + Guid.NewGuid());
            var questionId = (await mediator.Send(new GetAuditTemplateCommand { Id = template.Id })).Data.Questions.First(q => q.OrderNo == 1).Id;
            await mediator.Send(new AddAuditResponseCommand { AuditId = audit.Id, QuestionId = questionId, Response = "Yes", Score = 5 });
            // Submits the audit for review before the template changes.
            await mediator.Send(new AddAuditReviewerCommand { AuditId = audit.Id, ReviewerId = adminId });
            // Replaces the template's questions with a new one. Its result is not checked; only
            // the report after it is.
            await _factory.SendAsync(new UpdateAuditTemplateCommand { Id = template.Id, Name = template.Name, Questions = new() { new AuditTemplateQuestionDto { Question = "Is the roof sealed?", MaxScore = 5 } } });

            var report = await _factory.SendAsync(new GetAuditReportDetailsCommand { Id = audit.Id });

            Assert.Equal(200, report.StatusCode);
            // The answer to the removed question still appears, alone, in the report.
            Assert.Equal("Yes", Assert.Single(report.Data.AuditQuestionResponses).Response);
        }

        [Fact]
        public async Task SubmittedAuditIsReviewedAndSentBackForRework()
        {
            var (scope, mediator, adminId) = await AdminScopeAsync();
            using var _ = scope;
            // This separate auditor is the user the rework notification must reach.
            var auditorId = (await AddUserAsync()).Id;
            var (_, audit) = await StartAuditAsync(mediator, auditorId, "Paint shop " + Guid.NewGuid());

            // The administrator is named as reviewer on submission, so the same caller can review
            // next.
            var submitted = await mediator.Send(new AddAuditReviewerCommand { AuditId = audit.Id, ReviewerId = adminId, Comments = "please review" });
            var toReview = await mediator.Send(new AddAuditReviewCommand { AuditId = audit.Id, Status = AUDIT_STATUS.AuditToBeReviewed });
            var waiting = await mediator.Send(new AuditDetailByStatusReviewCommand());
            var forReview = await mediator.Send(new GetAllAuditForReviewCommand { auditResource = new AuditResource { Title = audit.Title } });
            var rework = await mediator.Send(new AddAuditReviewCommand { AuditId = audit.Id, Status = AUDIT_STATUS.Rework, Comments = "missing photos" });
            var context = scope.ServiceProvider.GetRequiredService<QMSDbContext>();

            Assert.Equal(201, submitted.StatusCode);
            Assert.Equal(adminId, toReview.Data.ReviewerId);
            Assert.Contains(waiting.Data, w => w.Id == audit.Id);
            Assert.Equal(audit.Id, Assert.Single(forReview).Id);
            Assert.Equal(201, rework.StatusCode);
            Assert.Equal(AUDIT_STATUS.Rework, (await mediator.Send(new GetAuditCommand { Id = audit.Id })).Data.Status);
            Assert.True(await context.UserNotifications.AnyAsync(n => n.ReferenceId == audit.Id && n.NotificationsType == Data.NotificationsType.ReworkRequested && n.Message.Contains("missing photos") && n.UserId == auditorId));
            // There are four entries: the one made at creation, as the earlier test shows, plus
            // one each for the submission and the two reviews.
            Assert.Equal(4, (await mediator.Send(new GetReviewersByAuditIdCommand { AuditId = audit.Id })).Data.Count);
            // An unknown audit id gets 404.
            Assert.Equal(404, (await mediator.Send(new AddAuditReviewCommand { AuditId = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task ReviewersOfSubmittedAuditsAreListedForNotificationUntilTheReview()
        {
            var (scope, mediator, adminId) = await AdminScopeAsync();
            using var _ = scope;
            var (_, audit) = await StartAuditAsync(mediator, adminId, "Store " + Guid.NewGuid());
            var reviewer = await AddUserAsync();
            // Submitting assigns the new user as reviewer, which the listing and the
            // Assign_Reviewer notification should reflect.
            await mediator.Send(new AddAuditReviewerCommand { AuditId = audit.Id, ReviewerId = reviewer.Id });

            // Single throws unless exactly one listed entry belongs to this audit.
            var listed = (await mediator.Send(new GetAuditReviewersForNorificationCommand())).Data.Single(c => c.AuditId == audit.Id);
            // Reviewing the audit, here by sending it to rework, removes it from the listing
            // checked last.
            await mediator.Send(new AddAuditReviewCommand { AuditId = audit.Id, Status = AUDIT_STATUS.Rework });

            Assert.Equal((reviewer.Id, reviewer.Email), (listed.ReviewerId, listed.ReviewerEmail));
            Assert.True(await scope.ServiceProvider.GetRequiredService<QMSDbContext>().UserNotifications.AnyAsync(n => n.ReferenceId == audit.Id && n.NotificationsType == Data.NotificationsType.Assign_Reviewer && n.UserId == reviewer.Id));
            Assert.DoesNotContain((await mediator.Send(new GetAuditReviewersForNorificationCommand())).Data, c => c.AuditId == audit.Id);
        }

        [Fact]
        public async Task ResponseAttachmentIsUploadedDownloadedAndDeletedFromTheResponse()
        {
            var (scope, mediator, adminId) = await AdminScopeAsync();
            using var _ = scope;
            var (template, audit) = await StartAuditAsync(mediator, adminId, "Boiler room " + Guid.NewGuid());
            var questionId = (await mediator.Send(new GetAuditTemplateCommand { Id = template.Id })).Data.Questions.First(q => q.OrderNo == 1).Id;
            // The response text names the files gauge.png and valve.png, separated by a comma.
            var response = await mediator.Send(new AddAuditResponseCommand { AuditId = audit.Id, QuestionId = questionId, Response = "gauge.png,valve.png", Score = 5 });
            var bytes = new byte[] { 4, 5, 6 };

            // Declares a three-byte attachment in one chunk for the response, before any bytes are
            // sent.
            var attachment = await mediator.Send(new SaveAuditResponseAttachmentCommand { AuditId = audit.Id, AuditResponseId = response.Data.Id, FileName = "gauge.png", Extension = "png", FileSize = 3, TotalChunk = 1 });
            // Uploads all three bytes as the single chunk.
            var chunk = await mediator.Send(new UploadAuditResponseAttachmenttChunkCommand { File = new FormFile(new MemoryStream(bytes), 0, 3, "file", "gauge.png"), AuditResponseAttachmentId = attachment.Data.Id, Extension = "png", Size = 3 });
            // This download returns the bytes as Base64 text, which the assertions decode.
            var download = await mediator.Send(new DownloadAuditAttachmentCommand { AuditResponseAttachmentId = attachment.Data.Id });
            var marked = await mediator.Send(new MarkAuditResponseAttachmentChunksUploadedCommand { AuditResponseAttachmentChunkId = attachment.Data.Id, Status = true });
            // A token is fetched for the attachment's id and passed to the chunk download next; a
            // random token gets 404.
            var token = Guid.Parse((await mediator.Send(new MediatR.Capa.GetDocumentTokenByDocumentIdCommand { Id = attachment.Data.Id })).Data);
            var file = await mediator.Send(new DownloadAuditResponseAttachmentChunkCommand { Id = attachment.Data.Id, Token = token });
            var withAttachment = await mediator.Send(new GetQuestionResponseWithAttachmentByQuestionIdComand { QuestionId = questionId });
            // Deleting the attachment removes gauge.png from the response text and leaves
            // valve.png.
            var deleted = await mediator.Send(new DeleteAuditResponseAttachmentCommand { Id = attachment.Data.Id });

            Assert.Equal(201, attachment.StatusCode);
            Assert.Equal(200, chunk.StatusCode);
            Assert.Equal(bytes, Convert.FromBase64String(download.Data.Data));
            Assert.True(marked.Data.Status);
            // Marking with Status false is answered 200 as well.
            Assert.Equal(200, (await mediator.Send(new MarkAuditResponseAttachmentChunksUploadedCommand { AuditResponseAttachmentChunkId = attachment.Data.Id, Status = false })).StatusCode);
            Assert.Equal(bytes, file.Data.Data);
            Assert.Equal(404, (await mediator.Send(new DownloadAuditResponseAttachmentChunkCommand { Id = attachment.Data.Id, Token = Guid.NewGuid() })).StatusCode);
            Assert.Single(withAttachment.AuditResponseAttachments);
            Assert.Equal(200, deleted.StatusCode);
            Assert.Equal("valve.png", (await mediator.Send(new GetQuestionResponseByQuestionIdCommand { AuditId = audit.Id, QuestionId = questionId })).Response);
            // Declaring an attachment for an unknown response id gets 404.
            Assert.Equal(404, (await mediator.Send(new SaveAuditResponseAttachmentCommand { AuditResponseId = Guid.NewGuid(), FileName = "x", Extension = "png" })).StatusCode);
        }

        [Fact]
        public async Task ChartsAndRatesCountTheAudits()
        {
            var (scope, mediator, adminId) = await AdminScopeAsync();
            using var _ = scope;
            // Only one audit is added here, and other tests write to the same database, so the
            // checks below use lower bounds and ranges, not exact counts.
            await StartAuditAsync(mediator, adminId, "Canteen " + Guid.NewGuid());

            var overview = await mediator.Send(new GetAuditStatusOverviewCommand());
            var compliance = await mediator.Send(new GetAuditComplianceRateCommand { StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow });
            var dropdown = await mediator.Send(new GetAuditsForDropdownCommand());
            var byDepartment = await mediator.Send(new GetAuditByDepartmentCommand());

            Assert.Contains(overview, g => g.Name == "Created" && g.Count >= 1);
            // The rate is a percentage between 0 and 100.
            Assert.InRange(compliance, 0, 100);
            Assert.NotNull(dropdown);
            Assert.True(byDepartment.Sum(g => g.Count) >= 1);
        }

        [Fact]
        public async Task ComplianceRateCountsOnlyTheFindingsOfTheAuditsInTheRange()
        {
            var (scope, mediator, adminId) = await AdminScopeAsync();
            using var _ = scope;
            var (template, audit) = await StartAuditAsync(mediator, adminId, "Archive " + Guid.NewGuid());
            // An old completed audit, dated far in the past and with no findings, is the only
            // audit the range below covers.
            var old = new Audit { Id = Guid.NewGuid(), AuditNumber = "AUD-T-0003", Title = "Archive 2001", AuditTemplateId = template.Id, AuditorId = adminId, Status = AUDIT_STATUS.Completed, CreatedDate = new DateTime(2001, 1, 1) };
            // The finding belongs to the new audit, which lies outside that range.
            var finding = new CapaRequest { Id = Guid.NewGuid(), ReferenceNo = "CAPA-T-0002", Title = "From archive " + Guid.NewGuid(), AuditId = audit.Id };
            await _factory.WithContextAsync(context => { context.Audits.Add(old); context.CapaRequests.Add(finding); return context.SaveChangesAsync(); });

            // Start and end are both the old audit's CreatedDate, so only that audit is counted
            // and the new audit's finding is not, giving 100.
            Assert.Equal(100, await mediator.Send(new GetAuditComplianceRateCommand { StartDate = old.CreatedDate, EndDate = old.CreatedDate }));
        }
    }
}
