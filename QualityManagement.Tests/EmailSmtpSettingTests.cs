/*
 * Checks the SMTP setting commands through the mediator, each sent in a new DI scope, against the
 * database shared by the "api" collection. Other tests may already have added settings, so the
 * tests compare with what existed before and expect exactly one default after every add.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Domain;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class EmailSmtpSettingTests
    {
        private readonly ApiFactory _factory;

        public EmailSmtpSettingTests(ApiFactory factory)
        {
            _factory = factory;
        }

        private async Task<T> SendAsync<T>(IRequest<T> request)
        {
            using var scope = _factory.Services.CreateScope();
            return await scope.ServiceProvider.GetRequiredService<IMediator>().Send(request);
        }

        /// <summary>
        /// Counts settings flagged IsDefault straight from the database; the tests expect it to
        /// stay at one.
        /// </summary>
        private async Task<int> DefaultCountAsync()
        {
            using var scope = _factory.Services.CreateScope();
            return await scope.ServiceProvider.GetRequiredService<QMSDbContext>().EmailSMTPSettings.CountAsync(c => c.IsDefault);
        }

        /// <summary>
        /// Port and credentials are fixed and only the host differs, so each stored setting can be
        /// told apart by its host.
        /// </summary>
        private static AddEmailSMTPSettingCommand Setting(string host) =>
            new() { Host = host, Port = 2525, EmailServerUserName = "reminders@qms.local", EmailServerPassword = "secret" };

        [Fact]
        public async Task OnlyASettingAddedWithoutADefaultBecomesTheDefault()
        {
            // Taken before adding, since earlier tests may already have made a default.
            var hadDefault = await DefaultCountAsync() > 0;

            var first = await SendAsync(Setting("smtp-first.local"));
            var second = await SendAsync(Setting("smtp-second.local"));

            Assert.Equal(200, first.StatusCode);
            // The first setting becomes default only if none existed; the second never does.
            Assert.Equal(!hadDefault, first.Data.IsDefault);
            Assert.False(second.Data.IsDefault);
            Assert.Equal(1, await DefaultCountAsync());
        }

        [Fact]
        public async Task GetGivesTheStoredSetting()
        {
            var added = (await SendAsync(Setting("smtp-get.local"))).Data;

            var response = await SendAsync(new GetEmailSMTPSettingQuery { Id = added.Id });

            Assert.Equal(200, response.StatusCode);
            Assert.Equal("smtp-get.local", response.Data.Host);
            Assert.Equal(2525, response.Data.Port);
            Assert.Equal(404, (await SendAsync(new GetEmailSMTPSettingQuery { Id = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task DeleteRemovesASettingButNeverTheDefault()
        {
            await SendAsync(Setting("smtp-keep.local"));
            var other = (await SendAsync(Setting("smtp-delete.local"))).Data;
            using (var scope = _factory.Services.CreateScope())
            {
                // SingleAsync throws unless there is exactly one default.
                var defaultId = await scope.ServiceProvider.GetRequiredService<QMSDbContext>().EmailSMTPSettings.Where(c => c.IsDefault).Select(c => c.Id).SingleAsync();
                // The default setting cannot be deleted and gives 422.
                Assert.Equal(422, (await SendAsync(new DeleteEmailSMTPSettingCommand { Id = defaultId })).StatusCode);
            }

            // A non-default setting deletes with 204, after which reading or deleting it gives
            // 404.
            Assert.Equal(204, (await SendAsync(new DeleteEmailSMTPSettingCommand { Id = other.Id })).StatusCode);

            Assert.Equal(404, (await SendAsync(new GetEmailSMTPSettingQuery { Id = other.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeleteEmailSMTPSettingCommand { Id = other.Id })).StatusCode);
        }

        [Fact]
        public async Task CheckFindsASettingOnceOneIsAdded()
        {
            await SendAsync(Setting("smtp-check.local"));

            // Answers true once any setting exists.
            var response = await SendAsync(new GetEmailSMTPSettingCommand());

            Assert.Equal(200, response.StatusCode);
            Assert.True(response.Data);
        }
    }
}
