/*
 * Runs risk management end to end: risk categories, risks, their controls and reviews, the
 * assigned-risk listing for a user, and the logs, queued emails and user notifications that
 * updates produce. Risks are written straight into QMSDbContext by AddRiskAsync, each under a new
 * category added through its command. Controls and reviews go through their MediatR commands, so
 * their scoring, validation and status rules take effect. Requests run as the administrator unless
 * a user id is passed, and ListAsync reads the stored side effects back through a context.
 */
using MediatR;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Entities.RiskManagment;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;
using QualityManagement.MediatR.RiskManagement;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class RiskTests
    {
        private static readonly Guid AdminId = ApiFactory.AdminId;
        private readonly ApiFactory _factory;

        public RiskTests(ApiFactory factory)
        {
            _factory = factory;
        }

        private Task<T> SendAsync<T>(IRequest<T> request, Guid? userId = null) => _factory.SendAsync(request, userId);

        private Task<TResult> WithContextAsync<TResult>(Func<QMSDbContext, Task<TResult>> work) => _factory.WithContextAsync(work);

        /// <summary>
        /// The User is returned in full because tests need its Email. "Risk Owner" is the full name
        /// that the AssignedToName checks expect.
        /// </summary>
        private async Task<User> AddUserAsync()
        {
            using var scope = _factory.Services.CreateScope();
            var name = $"risk{Guid.NewGuid():N}@qms.local";
            var user = new User { UserName = name, Email = name, FirstName = "Risk", LastName = "Owner" };
            Assert.True((await scope.ServiceProvider.GetRequiredService<UserManager<User>>().CreateAsync(user, "Risk@1234")).Succeeded);
            return user;
        }

        /// <summary>Stores a risk of a new category, assigned to assignedToId (the administrator if none).</summary>
        private async Task<Risk> AddRiskAsync(Guid? assignedToId = null, params RiskStatusEnum[] controlStatuses)
        {
            // Each risk gets a new category with a unique name, because category names must be
            // unique, ignoring case.
            var category = await SendAsync(new AddRiskCategoryCommand { Name = $"Category {Guid.NewGuid():N}" });
            var risk = new Risk { Title = "Supplier delay", RiskCategoryId = category.Data.Id, AssignedToId = assignedToId ?? AdminId, CreatedBy = AdminId, CreatedDate = DateTime.UtcNow };
            // One control is added per status passed, with the administrator responsible. With no
            // statuses the risk has no controls.
            risk.RiskControls = controlStatuses.Select(s => new RiskControl { Title = "Control", Status = s, ResponsibleId = AdminId }).ToList();
            return await WithContextAsync(async context =>
            {
                context.Risks.Add(risk);
                await context.SaveChangesAsync();
                return risk;
            });
        }

        /// <summary>
        /// ToListAsync runs the query while the context is still alive, since a query returned
        /// unread could not run later.
        /// </summary>
        private Task<List<T>> ListAsync<T>(Func<QMSDbContext, IQueryable<T>> query) => WithContextAsync(context => query(context).ToListAsync());

        [Fact]
        public async Task RiskCategoriesAreAddedOnceByNameAndDeletedWhenUnused()
        {
            var name = $"Finance {Guid.NewGuid():N}";
            var added = await SendAsync(new AddRiskCategoryCommand { Name = name, Description = "Money" });
            // The upper-cased copy of an existing name is refused with 409, so the name check
            // ignores case.
            var again = await SendAsync(new AddRiskCategoryCommand { Name = name.ToUpper() });
            var empty = await SendAsync(new AddRiskCategoryCommand { Name = "" });
            var risk = await AddRiskAsync();

            Assert.Equal(201, added.StatusCode);
            Assert.Equal(409, again.StatusCode);
            Assert.Equal(422, empty.StatusCode);
            Assert.Equal(200, (await SendAsync(new DeleteRiskCategoryCommand { Id = added.Data.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeleteRiskCategoryCommand { Id = added.Data.Id })).StatusCode);
            // The category of a stored risk is still in use, and its delete reports 500.
            Assert.Equal(500, (await SendAsync(new DeleteRiskCategoryCommand { Id = risk.RiskCategoryId })).StatusCode);
        }

        [Fact]
        public async Task RiskIsReadAndDeleted()
        {
            var risk = await AddRiskAsync(null, RiskStatusEnum.Open);

            var read = await SendAsync(new GetRiskCommand { Id = risk.Id });
            Assert.Equal("Supplier delay", read.Data.Title);
            Assert.StartsWith("Category ", read.Data.RiskCategoryName);
            Assert.Equal("Control", Assert.Single(read.Data.RiskControls).Title);
            Assert.Equal(200, (await SendAsync(new DeleteRiskCommand { Id = risk.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new GetRiskCommand { Id = risk.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeleteRiskCommand { Id = risk.Id })).StatusCode);
        }

        [Fact]
        public async Task AssignedRisksAreThoseTheUserOwnsReviewsOrControls()
        {
            var user = await AddUserAsync();
            var owned = await AddRiskAsync(user.Id);
            var reviewed = await AddRiskAsync();
            var controlled = await AddRiskAsync();
            var other = await AddRiskAsync();
            // Making the user the reviewer of one risk and the responsible person of a control on
            // another adds both risks to the user's assigned list.
            await SendAsync(new AddRiskReviewCommand { RiskId = reviewed.Id, ReviewerId = user.Id, Likelihood = 1, Impact = 1 });
            await SendAsync(new AddRiskControlCommand { RiskId = controlled.Id, ResponsibleId = user.Id, Title = "Second supplier", ImplementationDate = DateTime.Today });

            var risks = await SendAsync(new GetAllAsignRiskCommand(), user.Id);

            // Owned, reviewed and controlled risks are listed, but "other" is not. Both id lists
            // are sorted before the compare.
            Assert.Equal(new[] { owned.Id, reviewed.Id, controlled.Id }.OrderBy(c => c), risks.Data.Select(c => c.Id).OrderBy(c => c));
            Assert.Equal("Risk Owner", risks.Data.Single(c => c.Id == owned.Id).AssignedToName);
            Assert.Single(risks.Data.Single(c => c.Id == reviewed.Id).RiskReviews);
        }

        [Fact]
        public async Task UpdatedRiskIsScoredLoggedAndItsNewOwnerNotifiedButNotClosedWhileAControlIsOpen()
        {
            var user = await AddUserAsync();
            var risk = await AddRiskAsync();
            var open = await AddRiskAsync(null, RiskStatusEnum.UnderReiview);
            // Likelihood 2 × Severity 3 = 6, which maps to "Medium". The title's angle brackets
            // are expected HTML-encoded in the email.
            var update = new UpdateRiskCommand { Id = risk.Id, Title = "Supplier <gone>", RiskCategoryId = risk.RiskCategoryId, Likelihood = 2, Severity = 3, AssignedToId = user.Id, Status = RiskStatusEnum.Closed };

            var updated = await SendAsync(update);
            // The same command is sent again for a risk whose control is still UnderReiview, and
            // closing that risk is refused with 409.
            update.Id = open.Id;
            var refused = await SendAsync(update);
            // Once the id is set to an unknown value, the command gives 404.
            update.Id = Guid.NewGuid();

            Assert.Equal((6, "Medium", "Risk Owner", RiskStatusEnum.Closed), (updated.Data.RiskScore, updated.Data.RiskLevel, updated.Data.AssignedToName, updated.Data.Status));
            Assert.Equal(409, refused.StatusCode);
            Assert.Equal(404, (await SendAsync(update)).StatusCode);
            // The successful update writes one log row with the new assignee and score 6.
            var log = Assert.Single(await ListAsync(c => c.RiskLogs.Where(l => l.RiskId == risk.Id)));
            Assert.Equal((LogStatus.Update, user.Id, 6), (log.LogStatus, log.AssignedToId, log.RiskScore));
            Assert.Contains(await ListAsync(c => c.SendEmails.Where(e => e.Email == user.Email)), e => e.Message.Contains("Supplier &lt;gone&gt;"));
            // The new owner gets one RiskAssignment notification that refers to the risk.
            Assert.Single(await ListAsync(c => c.UserNotifications.Where(n => n.UserId == user.Id && n.ReferenceId == risk.Id && n.NotificationsType == NotificationsType.RiskAssignment)));
        }

        [Fact]
        public async Task ControlIsAddedWithAssignmentAndClosesTheRiskOnlyWhenNoControlIsOpen()
        {
            var user = await AddUserAsync();
            var risk = await AddRiskAsync();
            // This risk's control is Inprogress, which must keep the risk from closing.
            var blocked = await AddRiskAsync(null, RiskStatusEnum.Inprogress);

            // Adding a Closed control to a risk with no other open control sets the risk's own
            // status to Closed.
            var added = await SendAsync(new AddRiskControlCommand { RiskId = risk.Id, ResponsibleId = user.Id, Title = "Audit <supplier>", ImplementationDate = DateTime.Today, Status = RiskStatusEnum.Closed });
            await SendAsync(new AddRiskControlCommand { RiskId = blocked.Id, ResponsibleId = user.Id, Title = "Other", ImplementationDate = DateTime.Today, Status = RiskStatusEnum.Closed });
            // An implementation date in the past is refused with 422.
            var past = await SendAsync(new AddRiskControlCommand { RiskId = risk.Id, ResponsibleId = user.Id, Title = "Late", ImplementationDate = DateTime.Today.AddDays(-1) });

            Assert.Equal(201, added.StatusCode);
            Assert.Equal(user.Id, added.Data.ResponsibleBy.Id);
            Assert.NotNull(added.Data.ReviewDate);
            Assert.Equal(422, past.StatusCode);
            Assert.Equal(RiskStatusEnum.Closed, (await SendAsync(new GetRiskCommand { Id = risk.Id })).Data.Status);
            // The Inprogress control keeps the other risk at Open.
            Assert.Equal(RiskStatusEnum.Open, (await SendAsync(new GetRiskCommand { Id = blocked.Id })).Data.Status);
            Assert.Contains(await ListAsync(c => c.SendEmails.Where(e => e.Email == user.Email)), e => e.Message.Contains("Audit &lt;supplier&gt;"));
            // The notification refers to the new control's id, not the risk's.
            Assert.Single(await ListAsync(c => c.UserNotifications.Where(n => n.UserId == user.Id && n.ReferenceId == added.Data.Id && n.NotificationsType == NotificationsType.RiskAssigned)));
            // The late control was refused, so only the first one is listed.
            Assert.Single((await SendAsync(new GetAllRiskControl { RiskId = risk.Id })).Data);
        }

        [Fact]
        public async Task UpdatedControlLeavesItsOwnOldStatusOutOfTheRiskCheck()
        {
            var risk = await AddRiskAsync(null, RiskStatusEnum.Open);
            var control = risk.RiskControls[0];

            // This is the risk's only control, and it was Open. Its old status is not counted, so
            // moving it to Accepted moves the risk to Accepted.
            var updated = await SendAsync(new UpdateRiskControlCommand { Id = control.Id, RiskId = risk.Id, ResponsibleId = AdminId, Title = "Done", ImplementationDate = DateTime.Today, Status = RiskStatusEnum.Accepted });
            // An unknown control id gives 404.
            var missing = await SendAsync(new UpdateRiskControlCommand { Id = Guid.NewGuid(), RiskId = risk.Id });

            Assert.Equal("Done", updated.Data.Title);
            Assert.Equal(RiskStatusEnum.Accepted, (await SendAsync(new GetRiskCommand { Id = risk.Id })).Data.Status);
            Assert.Equal(404, missing.StatusCode);
        }

        [Fact]
        public async Task ReviewIsScoredOnTheMatrixAndNotifiesANewReviewer()
        {
            var user = await AddUserAsync();
            var risk = await AddRiskAsync();

            // 3 × 4 = 12, which maps to "High". No ReviewerId is given, so the reviewer is the
            // administrator, who is the caller.
            var added = await SendAsync(new AddRiskReviewCommand { RiskId = risk.Id, Likelihood = 3, Impact = 4 });
            // Likelihood 6 falls outside the 1 to 5 scale that the other reviews use, and the
            // request reports 500.
            var offMatrix = await SendAsync(new AddRiskReviewCommand { RiskId = risk.Id, Likelihood = 6, Impact = 5 });
            // 5 × 4 = 20, which maps to "Critical". The change of reviewer to the user sends that
            // user a ReviewAssigment notification.
            var updated = await SendAsync(new UpdateRiskReviewCommand { Id = added.Data.Id, RiskId = risk.Id, ReviewerId = user.Id, Likelihood = 5, Impact = 4 });
            var missing = await SendAsync(new UpdateRiskReviewCommand { Id = Guid.NewGuid(), RiskId = risk.Id });

            Assert.Equal((12, "High", AdminId), (added.Data.RiskScore, added.Data.RiskLevel, added.Data.ReviewerId));
            Assert.Equal(500, offMatrix.StatusCode);
            Assert.Equal((20, "Critical", user.Id), (updated.Data.RiskScore, updated.Data.RiskLevel, updated.Data.Reviewer.Id));
            Assert.Equal(404, missing.StatusCode);
            Assert.Single(await ListAsync(c => c.UserNotifications.Where(n => n.UserId == user.Id && n.NotificationsType == NotificationsType.ReviewAssigment)));
            // The off-matrix review was not stored, so only the updated one is listed, with the
            // user as reviewer.
            Assert.Equal(user.Id, Assert.Single((await SendAsync(new GetAllRiskReviewCommand { RiskId = risk.Id })).Data).ReviewerId);
        }
    }
}
