using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using MediatR;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data;
using QualityManagement.Domain;
using QualityManagement.Helper;

namespace QualityManagement.Tests
{
    /// <summary>
    /// The real program on a fresh MariaDB database of its own (made by its start-up migrations,
    /// dropped when the run ends), shared by every test class.
    /// </summary>
    public class ApiFactory : WebApplicationFactory<Program>
    {
        public const string AdminUserName = "admin@qms.local";
        public const string AdminPassword = "Admin@123";

        public ApiFactory()
        {
            Environment.SetEnvironmentVariable("ConnectionStrings__DbConnectionString",
                $"Server=127.0.0.1;Port=3306;Database=qms_test_{Guid.NewGuid():N};User=qms;Password=qms;");
        }

        public static readonly Guid AdminId = Guid.Parse("487ae7c1-387c-47a5-a817-5ccea61d0906");

        /// <summary>Sends the request as the program does for a caller: in a scope of its own, the caller (the administrator unless given) in UserInfoToken.</summary>
        public async Task<T> SendAsync<T>(IRequest<T> request, Guid? userId = null)
        {
            using var scope = Services.CreateScope();
            scope.ServiceProvider.GetRequiredService<UserInfoToken>().Id = userId ?? AdminId;
            return await scope.ServiceProvider.GetRequiredService<IMediator>().Send(request);
        }

        public async Task<TResult> WithContextAsync<TResult>(Func<QMSDbContext, Task<TResult>> work)
        {
            using var scope = Services.CreateScope();
            return await work(scope.ServiceProvider.GetRequiredService<QMSDbContext>());
        }

        public async Task<HttpResponseMessage> LoginAsync(string userName, string password) =>
            await CreateClient().PostAsJsonAsync("api/authentication/login", new { userName, password });

        /// <summary>An HTTP client that carries the token that login gave the user.</summary>
        public async Task<HttpClient> ClientForAsync(string userName = AdminUserName, string password = AdminPassword)
        {
            var login = await (await LoginAsync(userName, password)).Content.ReadFromJsonAsync<JsonElement>();
            var client = CreateClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.GetProperty("data").GetProperty("bearerToken").GetString());
            return client;
        }

        /// <summary>An HTTP client of a new user who holds no claims.</summary>
        public async Task<HttpClient> ClientWithoutClaimsAsync(string userName)
        {
            using (var scope = Services.CreateScope())
            {
                var user = new User { UserName = userName, Email = userName, FirstName = "No", LastName = "Claims" };
                Assert.True((await scope.ServiceProvider.GetRequiredService<UserManager<User>>().CreateAsync(user, "NoClaims@123")).Succeeded);
            }
            return await ClientForAsync(userName, "NoClaims@123");
        }

        // The test server leaves the caller's address empty; login reads it, as Kestrel gives it.
        protected override void ConfigureWebHost(IWebHostBuilder builder) =>
            builder.ConfigureTestServices(services => services.AddSingleton<IStartupFilter, LoopbackCaller>());

        private class LoopbackCaller : IStartupFilter
        {
            public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
            {
                app.Use((context, nextMiddleware) =>
                {
                    context.Connection.RemoteIpAddress = IPAddress.Loopback;
                    return nextMiddleware();
                });
                next(app);
            };
        }

        public override async ValueTask DisposeAsync()
        {
            using (var scope = Services.CreateScope())
            {
                await scope.ServiceProvider.GetRequiredService<QMSDbContext>().Database.EnsureDeletedAsync();
            }
            await base.DisposeAsync();
        }
    }

    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFactory>
    {
    }
}
