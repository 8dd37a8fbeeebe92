/*
 * Runs the page commands and queries end to end through MediatR on the shared ApiFactory host:
 * add, read, list, update, delete, and the name and validation rules. Pages come from
 * AddPageAsync, and each test uses its own page names because the "api" collection's stored data
 * persists between tests. The module listing test writes a module tree straight into QMSDbContext
 * and then checks how GetAllModuleCommand orders each page's actions.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class PageTests
    {
        private readonly ApiFactory _factory;

        public PageTests(ApiFactory factory)
        {
            _factory = factory;
        }

        private async Task<T> SendAsync<T>(IRequest<T> request)
        {
            using var scope = _factory.Services.CreateScope();
            return await scope.ServiceProvider.GetRequiredService<IMediator>().Send(request);
        }

        /// <summary>
        /// Unlike page helpers, a page add reports 200. Every page is added with Order 3, and the
        /// first test checks that value.
        /// </summary>
        private async Task<PageDto> AddPageAsync(string name)
        {
            var response = await SendAsync(new AddPageCommand { Name = name, Order = 3 });
            Assert.Equal(200, response.StatusCode);
            return response.Data;
        }

        [Fact]
        public async Task AddedPageIsFoundByIdAndListed()
        {
            var page = await AddPageAsync("Page Add");

            var stored = await SendAsync(new GetPageQuery { Id = page.Id });
            Assert.Equal("Page Add", stored.Data.Name);
            Assert.Equal(3, stored.Data.Order);
            Assert.Contains(await SendAsync(new GetAllPageQuery()), p => p.Id == page.Id);
        }

        [Fact]
        public async Task UpdateChangesThePage()
        {
            var page = await AddPageAsync("Page Old");

            var response = await SendAsync(new UpdatePageCommand { Id = page.Id, Name = "Page New", Order = 7 });

            Assert.Equal(200, response.StatusCode);
            var stored = await SendAsync(new GetPageQuery { Id = page.Id });
            Assert.Equal("Page New", stored.Data.Name);
            Assert.Equal(7, stored.Data.Order);
        }

        [Fact]
        public async Task DeleteRemovesThePage()
        {
            var page = await AddPageAsync("Page Delete");

            Assert.Equal(200, (await SendAsync(new DeletePageCommand { Id = page.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new GetPageQuery { Id = page.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeletePageCommand { Id = page.Id })).StatusCode);
        }

        [Fact]
        public async Task PageNameThatExistsIsAConflictAndUnknownOrEmptyIsRefused()
        {
            var page = await AddPageAsync("Page Taken");
            var other = await AddPageAsync("Page Other");

            // A second add under an existing name gives 409.
            Assert.Equal(409, (await SendAsync(new AddPageCommand { Name = "Page Taken" })).StatusCode);
            // The name check also applies on update, so another page can't take a name that is in
            // use.
            Assert.Equal(409, (await SendAsync(new UpdatePageCommand { Id = other.Id, Name = "Page Taken" })).StatusCode);
            // Updating a page to its own current name succeeds.
            Assert.Equal(200, (await SendAsync(new UpdatePageCommand { Id = page.Id, Name = "Page Taken" })).StatusCode);
            Assert.Equal(404, (await SendAsync(new UpdatePageCommand { Id = Guid.NewGuid(), Name = "Page Nowhere" })).StatusCode);
            // An empty name fails validation with 422 and is never stored.
            Assert.Equal(422, (await SendAsync(new AddPageCommand { Name = "" })).StatusCode);
            // With Id left unset (Guid.Empty), the update is refused with 422 by validation, not
            // with 404 from a lookup.
            Assert.Equal(422, (await SendAsync(new UpdatePageCommand { Name = "Page No Id" })).StatusCode);
        }

        [Fact]
        public async Task ModulesAreListedWithTheirPagesAndActionsInOrder()
        {
            var moduleId = Guid.NewGuid();
            // The seed runs in its own scope, and that scope is disposed before the query, so the
            // handler reads through a different context instance.
            using (var scope = _factory.Services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<QMSDbContext>();
                // Data.Action is written out in full so that it is not confused with
                // System.Action. Edit (Order 2) is added before View (Order 1).
                context.Modules.Add(new Module
                {
                    Id = moduleId,
                    Name = "Module List",
                    Pages = { new Page { Name = "Module Page", Actions = { new Data.Action { Name = "Edit", Order = 2 }, new Data.Action { Name = "View", Order = 1 } } } }
                });
                await context.SaveChangesAsync();
            }

            var response = await SendAsync(new GetAllModuleCommand());

            Assert.Equal(200, response.StatusCode);
            // Assert.Single both checks that the module has exactly one page and returns that
            // page.
            var page = Assert.Single(response.Data.Single(m => m.Id == moduleId).Pages);
            // The result is View then Edit, the reverse of insert order, so the listing sorts
            // actions by their Order value.
            Assert.Equal(new[] { "View", "Edit" }, page.Actions.Select(a => a.Name));
        }
    }
}
