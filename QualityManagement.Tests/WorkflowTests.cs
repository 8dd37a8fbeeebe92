/*
 * Integration tests for workflows, their steps and their running instances. Test data is written
 * straight into QMSDbContext through AddAsync, each time in its own short-lived scope, and
 * behavior is then checked by sending MediatR requests through the shared ApiFactory. Workflow and
 * category names get a fresh Guid so repeated inserts into the shared database stay distinct, and
 * assertions look for the test's own ids instead of counting whole result sets. A workflow counts
 * as started for a document once a WorkflowInstance links the two.
 */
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
    /// <summary>
    /// Shares the ApiFactory and database with the other "api" tests, which run one after another.
    /// </summary>
    [Collection("api")]
    public class WorkflowTests
    {
        /// <summary>
        /// Used as the creator of the documents and categories these tests insert.
        /// </summary>
        private static readonly Guid AdminId = ApiFactory.AdminId;
        private readonly ApiFactory _factory;

        public WorkflowTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// No caller is passed, so every request here runs as the factory's default caller.
        /// </summary>
        private Task<T> SendAsync<T>(IRequest<T> request) => _factory.SendAsync(request);

        /// <summary>
        /// Adds any entity graph in a fresh scope and saves it. The returned object is no longer
        /// tracked once the scope is disposed, but it keeps its Id, which later requests use.
        /// </summary>
        private async Task<T> AddAsync<T>(T entity) where T : class
        {
            using var scope = _factory.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<QMSDbContext>();
            context.Add(entity);
            await context.SaveChangesAsync();
            return entity;
        }

        /// <summary>
        /// Each workflow gets one transition marked as the first. asksForVersion sets
        /// IsUploadDocumentVersion on it, and daysAgo moves CreatedDate back; with daysAgo 1 the
        /// workflow sorts after one created now.
        /// </summary>
        private Task<Workflow> AddWorkflowAsync(bool isSetup = true, bool asksForVersion = false, int daysAgo = 0) => AddAsync(new Workflow
        {
            Name = $"Approval {Guid.NewGuid():N}", IsWorkflowSetup = isSetup, CreatedDate = DateTime.UtcNow.AddDays(-daysAgo),
            WorkflowTransitions = new() { new WorkflowTransition { IsFirstTransaction = true, IsUploadDocumentVersion = asksForVersion } }
        });

        /// <summary>
        /// The category is inserted together with the document, and a Guid keeps its name distinct
        /// across calls.
        /// </summary>
        private Task<Document> AddDocumentAsync() => AddAsync(new Document { Name = "Manual", DocumentNumber = "D-1", Url = "manual.pdf", Extension = "pdf", CreatedBy = AdminId, CreatedDate = DateTime.UtcNow, Category = new Category { Name = "Manuals " + Guid.NewGuid(), CreatedBy = AdminId } });

        /// <summary>
        /// An Active instance is what these tests treat as a document running the workflow.
        /// </summary>
        private Task<WorkflowInstance> StartAsync(Workflow workflow, Document document) =>
            AddAsync(new WorkflowInstance { WorkflowId = workflow.Id, DocumentId = document.Id, Status = WorkflowInstanceStatus.Active });

        [Fact]
        public async Task WorkflowsAreListedNewestFirstAndBySetupVersionAndStartedState()
        {
            // older is set up and unused; started is set up, asks for a version and gets an
            // instance; notSetUp asks for a version but is not set up.
            var older = await AddWorkflowAsync(daysAgo: 1);
            var started = await AddWorkflowAsync(asksForVersion: true);
            var notSetUp = await AddWorkflowAsync(isSetup: false, asksForVersion: true);
            var document = await AddDocumentAsync();
            await StartAsync(started, document);

            var all = (await SendAsync(new GetAllWorkflowQuery())).Data.Select(c => c.Id).ToList();
            var notStarted = (await SendAsync(new GetAllWorkflowNotStartedQuery { DocumentId = document.Id })).Data.Select(c => c.Id).ToList();
            var askingForVersion = (await SendAsync(new GetReqDocumentWorkflowsQuery())).Select(c => c.Id).ToList();

            // Newest first: started, created now, must come before older, created a day back.
            Assert.True(all.IndexOf(started.Id) < all.IndexOf(older.Id));
            // The full list also includes workflows that are not set up.
            Assert.Contains(notSetUp.Id, all);
            // For this document, only set-up workflows it has no instance of remain: older stays,
            // started and notSetUp drop out.
            Assert.Contains(older.Id, notStarted);
            Assert.DoesNotContain(started.Id, notStarted);
            Assert.DoesNotContain(notSetUp.Id, notStarted);
            // Only set-up workflows whose transition asks for a document version appear, so only
            // started qualifies.
            Assert.Contains(started.Id, askingForVersion);
            Assert.DoesNotContain(older.Id, askingForVersion);
            Assert.DoesNotContain(notSetUp.Id, askingForVersion);
        }

        [Fact]
        public async Task WorkflowIsDeletedOnlyWhenNoDocumentRunsIt()
        {
            var free = await AddWorkflowAsync();
            var used = await AddWorkflowAsync();
            await StartAsync(used, await AddDocumentAsync());

            // A successful delete removes the workflow, so a second delete of the same id gives
            // 404.
            Assert.Equal(200, (await SendAsync(new DeleteWorkflowCommand { Id = free.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeleteWorkflowCommand { Id = free.Id })).StatusCode);
            var refused = await SendAsync(new DeleteWorkflowCommand { Id = used.Id });
            // A workflow with an instance is refused with exactly one error, and the assertion
            // pins its exact text.
            Assert.Equal("Workflow can not be deleted. Document is assigned to this workflow.", Assert.Single(refused.Errors));
        }

        [Fact]
        public async Task StepsReplaceTheWorkflowsStepsAndTransitionsAndAreRenamedReadAndDeleted()
        {
            var workflow = await AddWorkflowAsync();
            // These "Old" steps are replaced by the next add: only Draft and Review remain (count
            // 2 below), and the workflow's transitions, including the first one from
            // AddWorkflowAsync, are gone.
            await SendAsync(new AddWorkflowStepCommand { WorkflowSteps = new() { new() { WorkflowId = workflow.Id, StepName = "Old" } } });

            var added = await SendAsync(new AddWorkflowStepCommand { WorkflowSteps = new() { new() { WorkflowId = workflow.Id, StepName = "Draft" }, new() { WorkflowId = workflow.Id, StepName = "Review" } } });
            var review = added.Data.Single(c => c.StepName == "Review");
            // The update takes the whole list with ids and renames each step by appending " 2".
            var renamed = await SendAsync(new UpdateWorkflowStepCommand { WorkflowSteps = added.Data.Select(c => new WorkflowStepDataDto { Id = c.Id, WorkflowId = workflow.Id, StepName = c.StepName + " 2" }).ToList() });

            Assert.Equal(201, added.StatusCode);
            // OrderBy makes the comparison independent of the order in which steps are returned.
            Assert.Equal(new[] { "Draft 2", "Review 2" }, renamed.Data.Select(c => c.StepName).OrderBy(c => c));
            Assert.Equal(2, (await SendAsync(new GetAllWorkflowStepQuery())).Data.Count(c => c.WorkflowId == workflow.Id));
            Assert.Equal("Review 2", (await SendAsync(new GetWorkflowStepQuery { Id = review.Id })).Data.StepName);
            using (var scope = _factory.Services.CreateScope())
            {
                // Checked in the database directly, so the check does not depend on any request.
                Assert.False(await scope.ServiceProvider.GetRequiredService<QMSDbContext>().WorkflowTransitions.AnyAsync(c => c.WorkflowId == workflow.Id));
            }
            Assert.Equal(200, (await SendAsync(new DeleteWorkflowStepCommand { Id = review.Id })).StatusCode);
            // After deletion, reading the step gives 409 while deleting it again gives 404.
            Assert.Equal(409, (await SendAsync(new GetWorkflowStepQuery { Id = review.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeleteWorkflowStepCommand { Id = review.Id })).StatusCode);
            // An unknown workflow id gives 404 for both adding and updating steps.
            Assert.Equal(404, (await SendAsync(new AddWorkflowStepCommand { WorkflowSteps = new() { new() { WorkflowId = Guid.NewGuid(), StepName = "X" } } })).StatusCode);
            Assert.Equal(404, (await SendAsync(new UpdateWorkflowStepCommand { WorkflowSteps = new() { new() { WorkflowId = Guid.NewGuid() } } })).StatusCode);
        }

        [Fact]
        public async Task InstanceIsFoundByIdOrWorkflowAndItsStatusUpdated()
        {
            var workflow = await AddWorkflowAsync();
            var document = await AddDocumentAsync();
            var instance = await StartAsync(workflow, document);

            Assert.Equal(instance.Id, (await SendAsync(new GetWorkflowInstanceQuery { Id = instance.Id })).Data.Id);
            // Unknown ids give 409 for both lookups; for a known workflow the by-workflow query
            // returns true in Data.
            Assert.Equal(409, (await SendAsync(new GetWorkflowInstanceQuery { Id = Guid.NewGuid() })).StatusCode);
            Assert.True((await SendAsync(new GetWorkflowInstanceByWorkflowIdQuery { WorkflowId = workflow.Id })).Data);
            Assert.Equal(409, (await SendAsync(new GetWorkflowInstanceByWorkflowIdQuery { WorkflowId = Guid.NewGuid() })).StatusCode);

            var update = new UpdateWorkflowInstanceCommand { Id = instance.Id, WorkflowId = workflow.Id, DocumentId = document.Id, Status = WorkflowInstanceStatus.Cancelled };
            var updated = await SendAsync(update);
            // The same command is sent again with an unknown DocumentId, which gives 404; the
            // first send succeeded and set UpdatedAt.
            update.DocumentId = Guid.NewGuid();

            Assert.Equal(WorkflowInstanceStatus.Cancelled, updated.Data.Status);
            Assert.NotNull(updated.Data.UpdatedAt);
            Assert.Equal(404, (await SendAsync(update)).StatusCode);
        }

        [Fact]
        public async Task CurrentInstancesAreTheActiveOnesAndTheDiagramShowsTheWorkflowsSteps()
        {
            var workflow = await AddWorkflowAsync();
            var document = await AddDocumentAsync();
            var active = await StartAsync(workflow, document);
            // A cancelled instance of the same workflow and document sits beside the active one,
            // so the current list must filter by status.
            var cancelled = await AddAsync(new WorkflowInstance { WorkflowId = workflow.Id, DocumentId = document.Id, Status = WorkflowInstanceStatus.Cancelled });
            await SendAsync(new AddWorkflowStepCommand { WorkflowSteps = new() { new() { WorkflowId = workflow.Id, StepName = "Draft" }, new() { WorkflowId = workflow.Id, StepName = "Review" } } });

            var current = (await SendAsync(new GetCurrentWorkflowsInstanceQuery())).Data;
            var diagram = (await SendAsync(new GetVisualWorkflowInstanceCommand { WorkflowInstanceId = active.Id })).Data;

            // Only the active instance of this workflow is checked, along with the workflow and
            // document names it carries.
            Assert.Equal((workflow.Name, "Manual"), current.Where(c => c.Id == active.Id).Select(c => (c.WorkflowName, c.DocumentName)).Single());
            Assert.DoesNotContain(current, c => c.Id == cancelled.Id);
            Assert.Equal(workflow.Name, diagram.WorkflowName);
            // The diagram lists the workflow's steps added above, in any order.
            Assert.Equal(new[] { "Draft", "Review" }, diagram.WorkflowSteps.Select(c => c.StepName).OrderBy(c => c));
            // An unknown instance id gives 404.
            Assert.Equal(404, (await SendAsync(new GetVisualWorkflowInstanceCommand { WorkflowInstanceId = Guid.NewGuid() })).StatusCode);
        }
    }
}
