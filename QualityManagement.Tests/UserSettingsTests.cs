/*
 * Integration tests for per-user table settings, client log entries and user administration. Most
 * checks send MediatR requests straight through the shared ApiFactory, while the claim test also
 * goes over HTTP and a SignalR connection against the factory's test server. The tests share one
 * database, so each creates its own user with a distinct name and compares counts against a value
 * read first. Every user from CreateUserAsync has the same password, which the login checks reuse.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using MediatR;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Helper;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    /// <summary>
    /// xUnit runs tests in the "api" collection one after another and supplies the ApiFactory the
    /// constructor receives, so database state carries over between tests and classes.
    /// </summary>
    [Collection("api")]
    public class UserSettingsTests
    {
        private static readonly Guid AdminId = ApiFactory.AdminId;
        private readonly ApiFactory _factory;

        public UserSettingsTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// callerId is passed to the factory unchanged; the table-setting test passes a fresh Guid
        /// to act as a caller who has stored nothing.
        /// </summary>
        private Task<T> SendAsync<T>(IRequest<T> request, Guid? callerId = null) => _factory.SendAsync(request, callerId);

        /// <summary>
        /// Creates an active user directly through UserManager in its own scope, bypassing the API.
        /// The assertion fails the test at once if Identity rejects the user, for example for a
        /// duplicate name.
        /// </summary>
        private async Task<User> CreateUserAsync(string name)
        {
            using var scope = _factory.Services.CreateScope();
            var user = new User { UserName = $"{name}@qms.local", Email = $"{name}@qms.local", FirstName = name, LastName = "Tester", IsActive = true };
            Assert.True((await scope.ServiceProvider.GetRequiredService<UserManager<User>>().CreateAsync(user, "Tester@123")).Succeeded);
            return user;
        }

        [Fact]
        public async Task TableSettingIsKeptPerCallerAndScreenAndUpdated()
        {
            // The second send uses the same screen and the same caller, so it updates the stored
            // row instead of adding one: both responses carry one Id and the later Settings string
            // is what is read back.
            var added = await SendAsync(new AddOrUpdateTableSettingCommand { ScreenName = "pages", Settings = "[\"name\"]" });
            var updated = await SendAsync(new AddOrUpdateTableSettingCommand { ScreenName = "pages", Settings = "[\"order\"]" });

            Assert.Equal(200, added.StatusCode);
            Assert.Equal(added.Data.Id, updated.Data.Id);
            Assert.Equal("[\"order\"]", (await SendAsync(new GetTableSettingsQuery { ScreenName = "pages" })).Settings);
            // A different caller or an unknown screen gives a result with null Settings, not an
            // error status.
            Assert.Null((await SendAsync(new GetTableSettingsQuery { ScreenName = "pages" }, Guid.NewGuid())).Settings);
            Assert.Null((await SendAsync(new GetTableSettingsQuery { ScreenName = "helpers" })).Settings);
        }

        [Fact]
        public async Task AddedLogIsListedAndFoundById()
        {
            Assert.Equal(200, (await SendAsync(new AddLogCommand { ErrorMessage = "client fault", Stack = "at page" })).StatusCode);

            // The entry is matched by its message, and Assert.Single also fails if another entry
            // with that message is in the shared database.
            var logs = await SendAsync(new GetNLogsQuery { NLogResource = new NLogResource { PageSize = 50 } });
            var log = Assert.Single(logs, l => l.Message == "client fault");
            var stored = await SendAsync(new GetLogQuery { Id = log.Id });
            Assert.Equal("at page", stored.Data.Exception);
            // The stored entry holds the sent stack as Exception and is tagged with the "Angular"
            // source.
            Assert.Equal("Angular", stored.Data.Source);
            Assert.Equal(404, (await SendAsync(new GetLogQuery { Id = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task UpdateUserChangesNamesAndRoles()
        {
            var user = await CreateUserAsync("update");
            Role role;
            // The role is saved in its own scope before the update, so it exists when the handler
            // resolves RoleId.
            using (var scope = _factory.Services.CreateScope())
            {
                role = new Role { Name = "Auditor" };
                await scope.ServiceProvider.GetRequiredService<RoleManager<Role>>().CreateAsync(role);
            }

            // UserRoles is the full wanted set: the second update omits it and the user ends with
            // no roles, so roles are replaced, not added.
            var updated = await SendAsync(new UpdateUserCommand
            {
                Id = user.Id, FirstName = "Changed", LastName = "Name", PhoneNumber = "555",
                UserRoles = { new UserRoleDto { UserId = user.Id, RoleId = role.Id } }
            });

            Assert.Equal("Changed", updated.FirstName);
            using (var scope = _factory.Services.CreateScope())
            {
                var userManager = scope.ServiceProvider.GetRequiredService<UserManager<User>>();
                var stored = await userManager.FindByIdAsync(user.Id.ToString());
                Assert.Equal("555", stored.PhoneNumber);
                Assert.Equal(new[] { "Auditor" }, await userManager.GetRolesAsync(stored));
            }
            await SendAsync(new UpdateUserCommand { Id = user.Id, FirstName = "Changed", LastName = "Name" });
            using (var scope = _factory.Services.CreateScope())
            {
                var userManager = scope.ServiceProvider.GetRequiredService<UserManager<User>>();
                Assert.Empty(await userManager.GetRolesAsync(await userManager.FindByIdAsync(user.Id.ToString())));
            }
            // An unknown user id gives 409 here, not 404.
            Assert.Equal(409, (await SendAsync(new UpdateUserCommand { Id = Guid.NewGuid(), FirstName = "No", LastName = "One" })).StatusCode);
        }

        [Fact]
        public async Task UpdatedClaimsReachTheTokenAndTheConnectedUserIsTold()
        {
            var user = await CreateUserAsync("claims");
            var told = new TaskCompletionSource<Guid>();
            await using var hub = new HubConnectionBuilder()
                .WithUrl(new Uri(_factory.Server.BaseAddress, "userHub"), o =>
                {
                    // Routing through the test server's handler keeps the connection in memory,
                    // and long polling is the transport that runs over those plain HTTP requests.
                    o.HttpMessageHandlerFactory = _ => _factory.Server.CreateHandler();
                    o.Transports = HttpTransportType.LongPolling;
                })
                .Build();
            // The handler is registered before StartAsync and Join so the message cannot arrive
            // unobserved, and TrySetResult ignores repeats.
            hub.On<Guid>("UpdateUserPermission", id => told.TrySetResult(id));
            await hub.StartAsync();
            // Joining with the user's id is what lets the claim update below reach this
            // connection.
            await hub.InvokeAsync("Join", new SignlarUser { Id = user.Id.ToString() });

            await SendAsync(new UpdateUserClaimCommand { Id = user.Id, UserClaims = { new UserClaimDto { UserId = user.Id, ClaimType = "ADD CLIENTS" } } });

            // WaitAsync turns a missing notification into a TimeoutException after 10 seconds
            // instead of a hung test.
            Assert.Equal(user.Id, await told.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            // A fresh login picks up the new claim, which lets this user create a client (201
            // Created).
            var client = await _factory.ClientForAsync(user.UserName, "Tester@123");
            Assert.Equal(HttpStatusCode.Created, (await client.PostAsJsonAsync("api/client", new { companyName = "Claimed" })).StatusCode);

            // Sending no claims clears them all, as the empty claims array in the next login
            // shows.
            await SendAsync(new UpdateUserClaimCommand { Id = user.Id });
            var login = await (await _factory.LoginAsync(user.UserName, "Tester@123")).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Empty(login.GetProperty("data").GetProperty("claims").EnumerateArray());
        }

        [Fact]
        public async Task DeactivatedUserIsLeftOutUntilActivatedAgain()
        {
            var user = await CreateUserAsync("deactivate");
            // Read first because other tests add users to the same database.
            var activeCount = await SendAsync(new GetActiveUserCountQuery());

            // The same command toggles the user: the first call deactivates (IsDeleted true), the
            // second reactivates.
            var deactivated = await SendAsync(new ActiveDeactiveUserCommand { Id = user.Id });

            Assert.True(deactivated.IsDeleted);
            Assert.Equal(activeCount - 1, await SendAsync(new GetActiveUserCountQuery()));
            // A deactivated user cannot log in and gets 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await _factory.LoginAsync(user.UserName, "Tester@123")).StatusCode);

            Assert.False((await SendAsync(new ActiveDeactiveUserCommand { Id = user.Id })).IsDeleted);
            Assert.Equal(activeCount, await SendAsync(new GetActiveUserCountQuery()));
            Assert.Equal(HttpStatusCode.OK, (await _factory.LoginAsync(user.UserName, "Tester@123")).StatusCode);
            // An unknown id gives 409.
            Assert.Equal(409, (await SendAsync(new ActiveDeactiveUserCommand { Id = Guid.NewGuid() })).StatusCode);
        }
    }
}
