/*
 * Exercises login and migration against the API host that ApiFactory supplies, a fixture shared by
 * the classes in the "api" collection. The login tests post credentials through the factory and
 * read the data property of the JSON envelope that comes back. The migration test skips HTTP: it
 * resolves IMediator from a fresh DI scope and sends DbMigrationCommand directly.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class AuthenticationTests
    {
        private readonly ApiFactory _factory;

        public AuthenticationTests(ApiFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task AdministratorLogsInAndGetsATokenWithTheClaims()
        {
            var response = await _factory.LoginAsync(ApiFactory.AdminUserName, ApiFactory.AdminPassword);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // A successful login wraps its payload in a data property, which carries the bearer
            // token and the claim names as a string array.
            var data = (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("data");
            Assert.False(string.IsNullOrEmpty(data.GetProperty("bearerToken").GetString()));
            Assert.Contains("ADD_CLIENTS", data.GetProperty("claims").EnumerateArray().Select(c => c.GetString()));
        }

        [Fact]
        public async Task WrongPasswordIsRefusedWithoutToken()
        {
            var response = await _factory.LoginAsync(ApiFactory.AdminUserName, "not-the-password");

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            var data = (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("data");
            // A refused login still returns the envelope, with data present as JSON null.
            // GetProperty would throw if data were missing altogether.
            Assert.Equal(JsonValueKind.Null, data.ValueKind);
        }

        [Fact]
        public async Task MigrationCommandRunsAgainOnAMigratedDatabase()
        {
            // The new scope gives the command its own scoped services. Since the host already runs
            // against a migrated database, this checks that the command also succeeds a second
            // time.
            using var scope = _factory.Services.CreateScope();

            Assert.True(await scope.ServiceProvider.GetRequiredService<IMediator>().Send(new DbMigrationCommand()));
        }
    }
}
