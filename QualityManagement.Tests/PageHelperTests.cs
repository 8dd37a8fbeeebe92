/*
 * Runs the page helper commands end to end through MediatR on the ApiFactory test host and checks
 * the status code and data each handler returns. Each request goes through SendAsync, which
 * resolves the mediator from a new DI scope, so scoped services are not shared between requests.
 * Each test creates helpers under its own names through CreateAsync, because every class in the
 * "api" collection shares one fixture and its stored data.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data.Dto;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another and gives each of them the same
    /// ApiFactory collection fixture.
    /// </summary>
    [Collection("api")]
    public class PageHelperTests
    {
        private readonly ApiFactory _factory;

        public PageHelperTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// The scope is disposed only after the awaited Send completes, so the handler's scoped
        /// services stay alive for the whole request.
        /// </summary>
        private async Task<T> SendAsync<T>(IRequest<T> request)
        {
            using var scope = _factory.Services.CreateScope();
            return await scope.ServiceProvider.GetRequiredService<IMediator>().Send(request);
        }

        /// <summary>
        /// Asserting 201 here makes a failed create fail at this step instead of at a later lookup
        /// by a missing id.
        /// </summary>
        private async Task<PageHelperDto> CreateAsync(string name)
        {
            var response = await SendAsync(new CreatePageHelperCommand { Name = name, Description = "helps" });
            Assert.Equal(201, response.StatusCode);
            return response.Data;
        }

        [Fact]
        public async Task CreatedHelperIsFoundByIdByCodeAndListed()
        {
            var helper = await CreateAsync("Helper Create");

            // The code is derived from the name: "Helper Create" is upper-cased and its space
            // becomes an underscore, giving "HELPER_CREATE".
            Assert.Equal("HELPER_CREATE", helper.Code);
            Assert.Equal("helps", (await SendAsync(new GetPageHelperCommand { Id = helper.Id })).Data.Description);
            Assert.Equal(helper.Id, (await SendAsync(new GetPageHelperByCodeCommand { Code = "HELPER_CREATE" })).Data.Id);
            Assert.Contains(await SendAsync(new GetAllPageHelpersCommand()), h => h.Id == helper.Id && h.Code == "HELPER_CREATE");
        }

        [Fact]
        public async Task UpdateChangesTheHelper()
        {
            var helper = await CreateAsync("Helper Old");

            var response = await SendAsync(new UpdatePageHelperCommand { Id = helper.Id, Name = "Helper New", Description = "helps more" });

            Assert.Equal(200, response.StatusCode);
            var stored = (await SendAsync(new GetPageHelperCommand { Id = helper.Id })).Data;
            Assert.Equal("Helper New", stored.Name);
            Assert.Equal("helps more", stored.Description);
        }

        [Fact]
        public async Task DeleteRemovesTheHelper()
        {
            var helper = await CreateAsync("Helper Delete");

            Assert.Equal(200, (await SendAsync(new DeletePageHelperCommand { Id = helper.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new GetPageHelperCommand { Id = helper.Id })).StatusCode);
            // A second delete of the same id gives 404, not 200.
            Assert.Equal(404, (await SendAsync(new DeletePageHelperCommand { Id = helper.Id })).StatusCode);
        }

        [Fact]
        public async Task NameThatExistsInAnyCaseIsAConflictAndUnknownIsRefused()
        {
            var helper = await CreateAsync("Helper Taken");
            var other = await CreateAsync("Helper Other");

            // The name check ignores case, so "HELPER taken" clashes with the stored "Helper
            // Taken".
            Assert.Equal(409, (await SendAsync(new CreatePageHelperCommand { Name = "HELPER taken", Description = "" })).StatusCode);
            Assert.Equal(409, (await SendAsync(new UpdatePageHelperCommand { Id = other.Id, Name = "helper taken" })).StatusCode);
            // Renaming a helper to its own current name is not a conflict, because the check
            // leaves out the helper being updated.
            Assert.Equal(200, (await SendAsync(new UpdatePageHelperCommand { Id = helper.Id, Name = "Helper Taken" })).StatusCode);
            Assert.Equal(404, (await SendAsync(new UpdatePageHelperCommand { Id = Guid.NewGuid(), Name = "Helper Nowhere" })).StatusCode);
            Assert.Equal(404, (await SendAsync(new GetPageHelperByCodeCommand { Code = "HELPER_NOWHERE" })).StatusCode);
        }
    }
}
