/*
 * Runs reminders end to end: create and update, deletes, the custom-date and daily scheduler runs
 * that turn due reminders into per-user notifications, the notification queries, and the month
 * calendar queries for each frequency. Most reminders are written straight into QMSDbContext
 * through AddReminderAsync, and the tests then check the handlers' results through MediatR. A
 * request sent without a user id runs as the administrator, as the current-user delete test shows.
 * Notifications are read back from ReminderSchedulers. The email test adds a local SMTP server and
 * an SMTP setting pointing at it, so queued mails can be checked as they are received.
 */
using MediatR;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class ReminderTests
    {
        /// <summary>
        /// The seeded administrator is the CreatedBy of every stored reminder and the default
        /// member of a reminder.
        /// </summary>
        private static readonly Guid AdminId = ApiFactory.AdminId;
        private readonly ApiFactory _factory;

        public ReminderTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// userId picks the acting user for the request, so per-user queries such as notifications
        /// can be run as a newly added user.
        /// </summary>
        private Task<T> SendAsync<T>(IRequest<T> request, Guid? userId = null) => _factory.SendAsync(request, userId);

        private Task<TResult> WithContextAsync<TResult>(Func<QMSDbContext, Task<TResult>> work) => _factory.WithContextAsync(work);

        /// <summary>
        /// The GUID in "N" format (32 hex digits, no hyphens) keeps each user name and email unique
        /// across tests and runs. The password must pass Identity's password rules, and Succeeded
        /// is asserted.
        /// </summary>
        private async Task<Guid> AddUserAsync()
        {
            using var scope = _factory.Services.CreateScope();
            var name = $"reminder{Guid.NewGuid():N}@qms.local";
            var user = new User { UserName = name, Email = name, FirstName = "Reminder", LastName = "User" };
            Assert.True((await scope.ServiceProvider.GetRequiredService<UserManager<User>>().CreateAsync(user, "Reminder@123")).Succeeded);
            return user.Id;
        }

        /// <summary>Stores a one-time reminder of today made by the administrator for the user; set changes it first.</summary>
        private async Task<Reminder> AddReminderAsync(string subject, Guid userId, Action<Reminder> set = null)
        {
            // A CustomDate reminder starting now is due today, so a custom-date run fires it.
            var reminder = new Reminder { Subject = subject, Message = $"{subject} message", StartDate = DateTime.Now, Frequency = Frequency.CustomDate, CreatedBy = AdminId };
            reminder.ReminderUsers.Add(new ReminderUser { UserId = userId });
            // set runs before the save, so changed frequency, dates or child rows are stored in
            // the same SaveChanges.
            set?.Invoke(reminder);
            return await WithContextAsync(async context =>
            {
                context.Reminders.Add(reminder);
                await context.SaveChangesAsync();
                return reminder;
            });
        }

        /// <summary>
        /// ReminderSchedulers rows are the per-user notifications the runs create. Their order is
        /// not fixed, so callers sort the subjects or use Single.
        /// </summary>
        private Task<List<string>> NotificationSubjectsAsync(Guid userId) =>
            WithContextAsync(context => context.ReminderSchedulers.Where(c => c.UserId == userId).Select(c => c.Subject).ToListAsync());

        /// <summary>A new user with the given number of one-time reminders of today, fired by the custom-date run.</summary>
        private async Task<Guid> UserWithNotificationsAsync(int count)
        {
            var userId = await AddUserAsync();
            for (var i = 0; i < count; i++)
            {
                // Subjects are "Notice 0", "Notice 1" and so on, which the top-10 test checks by
                // prefix.
                await AddReminderAsync($"Notice {i}", userId);
            }
            // A single custom-date run turns each reminder into one notification for this user.
            Assert.True(await SendAsync(new CustomDateReminderServicesQuery()));
            return userId;
        }

        [Fact]
        public async Task GetReminderByIdGivesTheReminderWithItsUsers()
        {
            var reminder = await AddReminderAsync("By id", AdminId);

            var response = await SendAsync(new GetReminderByIdQuery { Id = reminder.Id });

            Assert.Equal(200, response.StatusCode);
            Assert.Equal("By id", response.Data.Subject);
            Assert.Equal(AdminId, Assert.Single(response.Data.ReminderUsers).UserId);
            Assert.Equal(404, (await SendAsync(new GetReminderByIdQuery { Id = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task UpdateReplacesTheUsersAndTheDays()
        {
            var userId = await AddUserAsync();
            var reminder = await AddReminderAsync("Before update", AdminId, r =>
            {
                r.IsRepeated = true;
                r.Frequency = Frequency.Daily;
                r.DailyReminders.Add(new DailyReminder { DayOfWeek = DayOfWeek.Monday });
            });

            // The update sets the new user and day in place of the stored ones: AdminId becomes
            // userId and Monday becomes Friday, so exactly one of each remains.
            var response = await SendAsync(new UpdateReminderCommand
            {
                Id = reminder.Id, Subject = "After update", Message = "changed", StartDate = reminder.StartDate, IsRepeated = true, Frequency = Frequency.Daily,
                ReminderUsers = { new ReminderUserDto { UserId = userId } },
                DailyReminders = { new DailyReminderDto { DayOfWeek = DayOfWeek.Friday } }
            });

            // This update handler reports 201, not 200.
            Assert.Equal(201, response.StatusCode);
            var stored = (await SendAsync(new GetReminderByIdQuery { Id = reminder.Id })).Data;
            Assert.Equal("After update", stored.Subject);
            Assert.Equal(userId, Assert.Single(stored.ReminderUsers).UserId);
            Assert.Equal(DayOfWeek.Friday, Assert.Single(stored.DailyReminders).DayOfWeek);
            // An unknown id gives 404.
            Assert.Equal(404, (await SendAsync(new UpdateReminderCommand { Id = Guid.NewGuid(), Subject = "x", Message = "x" })).StatusCode);
        }

        [Fact]
        public async Task ReminderUpdatedToOneTimeFiresOnItsDayOnlyOnceAndIsEmailed()
        {
            // EventuallyAsync keeps polling until the local SMTP server accepts connections,
            // before any mail is sent.
            using var smtp = new TrainingTests.SmtpServer();
            Assert.True(await TrainingTests.EventuallyAsync(smtp.ListensAsync));
            var userId = await AddUserAsync();
            var email = await WithContextAsync(context => context.Users.Where(u => u.Id == userId).Select(u => u.Email).SingleAsync());
            // The reminder starts as a weekly repeated one from 30 days ago. The update turns it
            // into a one-time reminder for today with email notification.
            var reminder = await AddReminderAsync("Made one-time", userId, r => { r.IsRepeated = true; r.Frequency = Frequency.Weekly; r.StartDate = DateTime.Now.AddDays(-30); });
            await SendAsync(new UpdateReminderCommand
            {
                Id = reminder.Id, Subject = "Made one-time", Message = "today", StartDate = DateTime.Now, IsRepeated = false, IsEmailNotification = true,
                ReminderUsers = { new ReminderUserDto { UserId = userId } }
            });

            Assert.True(await SendAsync(new CustomDateReminderServicesQuery()));
            // The second run must not fire the reminder again. The single notification and single
            // SendEmails row below prove it fired only once.
            Assert.True(await SendAsync(new CustomDateReminderServicesQuery()));

            Assert.Equal("Made one-time", Assert.Single(await NotificationSubjectsAsync(userId)));
            Assert.Single(await WithContextAsync(context => context.SendEmails.Where(e => e.Email == email).ToListAsync()));
            await WithContextAsync(async context =>
            {
                // The IsDefault flag is cleared on every stored setting, so no earlier setting
                // stays default beside the one added next.
                await context.EmailSMTPSettings.ForEachAsync(s => s.IsDefault = false);
                return await context.SaveChangesAsync();
            });
            // The setting points at the local server's port, with an empty password.
            await SendAsync(new AddEmailSMTPSettingCommand { Host = "127.0.0.1", Port = smtp.Port, EmailServerUserName = "reminders@qms.local", EmailServerPassword = "" });
            // The scheduler sends the queued SendEmails rows. The received text is polled for the
            // To header, because delivery may finish after the command returns.
            Assert.True(await SendAsync(new SendEmailSchedulerCommand()));
            Assert.True(await TrainingTests.EventuallyAsync(() => Task.FromResult(smtp.Received.Contains($"To: {email}"))));
            Assert.Contains("Subject: Made one-time", smtp.Received);
        }

        [Fact]
        public async Task DailyRunFiresTheRepeatedRemindersDueToday()
        {
            var userId = await AddUserAsync();
            // Every start date is yesterday, so these reminders have already begun, and today's
            // weekday, month and day decide which of them are due.
            var today = DateTime.Now.Date;
            void Repeated(Reminder r, Frequency frequency)
            {
                r.IsRepeated = true;
                r.Frequency = frequency;
                r.StartDate = today.AddDays(-1);
            }
            // A daily reminder fires when today's weekday is in its DailyReminders.
            await AddReminderAsync("Daily today", userId, r => { Repeated(r, Frequency.Daily); r.DailyReminders.Add(new DailyReminder { DayOfWeek = today.DayOfWeek }); });
            await AddReminderAsync("Weekly today", userId, r => { Repeated(r, Frequency.Weekly); r.DayOfWeek = today.DayOfWeek; });
            // A quarterly reminder fires when a QuarterlyReminders entry matches today's month and
            // day.
            await AddReminderAsync("Quarterly today", userId, r => { Repeated(r, Frequency.Quarterly); r.QuarterlyReminders.Add(new QuarterlyReminder { Month = today.Month, Day = today.Day }); });
            // A weekly reminder set to tomorrow's weekday is not due today.
            await AddReminderAsync("Weekly tomorrow", userId, r => { Repeated(r, Frequency.Weekly); r.DayOfWeek = today.AddDays(1).DayOfWeek; });
            // This one has today's weekday but ended yesterday, so its EndDate keeps it from
            // firing.
            await AddReminderAsync("Daily ended", userId, r => { Repeated(r, Frequency.Daily); r.StartDate = today.AddDays(-9); r.EndDate = today.AddDays(-1); r.DailyReminders.Add(new DailyReminder { DayOfWeek = today.DayOfWeek }); });

            Assert.True(await SendAsync(new DailyReminderServicesQuery()));

            // The subjects are sorted alphabetically before the compare, so the storage order
            // doesn't matter. Only the three due reminders appear.
            Assert.Equal(new[] { "Daily today", "Quarterly today", "Weekly today" }, (await NotificationSubjectsAsync(userId)).Order());
        }

        [Fact]
        public async Task DeleteHidesTheReminderAndASecondDeleteIsNotFound()
        {
            var reminder = await AddReminderAsync("To delete", AdminId);

            Assert.Equal(200, (await SendAsync(new DeleteReminderCommand { Id = reminder.Id })).StatusCode);

            // After the delete, both a lookup and a second delete give 404.
            Assert.Equal(404, (await SendAsync(new GetReminderByIdQuery { Id = reminder.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeleteReminderCommand { Id = reminder.Id })).StatusCode);
        }

        [Fact]
        public async Task DeleteForCurrentUserRemovesOnlyTheCaller()
        {
            var otherId = await AddUserAsync();
            // The reminder has two users: the administrator, added by AddReminderAsync, and
            // otherId.
            var reminder = await AddReminderAsync("Shared", AdminId, r => r.ReminderUsers.Add(new ReminderUser { UserId = otherId }));

            // No user id is passed, so the administrator is the caller, and only the
            // administrator's ReminderUser row is removed.
            Assert.Equal(200, (await SendAsync(new DeleteReminderCurrentUserCommand { Id = reminder.Id })).StatusCode);

            Assert.Equal(otherId, Assert.Single((await SendAsync(new GetReminderByIdQuery { Id = reminder.Id })).Data.ReminderUsers).UserId);
            // The administrator is no longer on the reminder, so a repeat gives 404. An unknown
            // reminder id also gives 404.
            Assert.Equal(404, (await SendAsync(new DeleteReminderCurrentUserCommand { Id = reminder.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeleteReminderCurrentUserCommand { Id = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task CheckByDocumentTellsWhetherTheCallerHasAReminderOnIt()
        {
            var documentId = Guid.NewGuid();
            // The reminder's only user is the administrator, who is also the caller of the checks
            // below.
            await AddReminderAsync("On a document", AdminId, r => r.DocumentId = documentId);

            Assert.True((await SendAsync(new CheckReminderByDocumentCommand { DocumentId = documentId })).Data);
            Assert.False((await SendAsync(new CheckReminderByDocumentCommand { DocumentId = Guid.NewGuid() })).Data);
        }

        [Fact]
        public async Task AllRemindersAreFilteredBySubject()
        {
            // A unique subject makes the filter match exactly one row, even though the shared
            // database holds reminders from other tests. TotalCount is checked as 1 as well.
            var subject = $"Listed {Guid.NewGuid():N}";
            var reminder = await AddReminderAsync(subject, await AddUserAsync());

            var list = await SendAsync(new GetAllReminderQuery { ReminderResource = new ReminderResource { Subject = subject } });

            Assert.Equal(reminder.Id, Assert.Single(list).Id);
            Assert.Equal(1, list.TotalCount);
        }

        [Fact]
        public async Task LoginUserGetsOnlyTheRemindersTheyAreNotifiedBy()
        {
            var userId = await AddUserAsync();
            var theirs = await AddReminderAsync("For the user", userId);
            var notTheirs = await AddReminderAsync("For the admin", AdminId);

            // PageSize 100 lists all of the new user's reminders in one page, and the
            // administrator's reminder is not among them.
            var list = await SendAsync(new GetReminderForLoginUserCommand { ReminderResource = new ReminderResource { PageSize = 100 } }, userId);

            Assert.Equal(theirs.Id, Assert.Single(list).Id);
        }

        [Fact]
        public async Task NotificationCountCountsTheUnreadOnes()
        {
            var userId = await UserWithNotificationsAsync(2);
            Assert.Equal(2, await SendAsync(new GetUserNotificationCountQuery(), userId));

            // ExecuteUpdateAsync marks one notification as read with a single UPDATE and loads no
            // entities, so the unread count drops from 2 to 1.
            await WithContextAsync(context => context.ReminderSchedulers.Where(c => c.UserId == userId).Take(1).ExecuteUpdateAsync(s => s.SetProperty(c => c.IsRead, true)));

            Assert.Equal(1, await SendAsync(new GetUserNotificationCountQuery(), userId));
        }

        [Fact]
        public async Task Top10NotificationsAreAtMostTen()
        {
            // With 11 notifications there is one more than the cap, so the cap of 10 is actually
            // reached.
            var userId = await UserWithNotificationsAsync(11);

            var notifications = await SendAsync(new GetTop10ReminderNotificationQuery(), userId);

            Assert.Equal(10, notifications.Count);
            Assert.All(notifications, n => Assert.StartsWith("Notice", n.Subject));
        }

        [Fact]
        public async Task AllNotificationsComeInPages()
        {
            var userId = await UserWithNotificationsAsync(3);

            var page = await SendAsync(new GetAllReminderNotificationQuery { ReminderResource = new ReminderResource { PageSize = 2 } }, userId);

            Assert.Equal(2, page.Count);
            Assert.Equal(3, page.TotalCount);
            // Three notifications with a page size of 2 give ceil(3 / 2) = 2 pages, with 2 items
            // on the first.
            Assert.Equal(2, page.TotalPages);
        }

        [Fact]
        public async Task YearlyCalendarShowsTheReminderInItsMonth()
        {
            // The yearly reminder starts on 31 March 2020.
            var reminder = await AddReminderAsync("Yearly", AdminId, r => { r.IsRepeated = true; r.Frequency = Frequency.Yearly; r.StartDate = new DateTime(2020, 3, 31); });

            var march = await SendAsync(new GetYearlyReminderQuery { Month = 3, Year = 2030 });
            var april = await SendAsync(new GetYearlyReminderQuery { Month = 4, Year = 2030 });

            // In 2030 it falls on 31 March, with the start's day kept, and it has no entry in
            // April.
            Assert.Equal(new DateTime(2030, 3, 31), Assert.Single(march, c => c.RemiderId == reminder.Id).Start);
            Assert.DoesNotContain(april, c => c.RemiderId == reminder.Id);
        }

        [Fact]
        public async Task DailyCalendarShowsTheWeekdaysFromTheStart()
        {
            var reminder = await AddReminderAsync("Mondays", AdminId, r =>
            {
                r.IsRepeated = true;
                r.Frequency = Frequency.Daily;
                // 10 June 2030 is a Monday.
                r.StartDate = new DateTime(2030, 6, 10);
                r.DailyReminders.Add(new DailyReminder { DayOfWeek = DayOfWeek.Monday });
            });

            var june = await SendAsync(new GetDailyReminderQuery { Month = 6, Year = 2030 });

            // June 2030 has Mondays on 3, 10, 17 and 24. The 3rd comes before the start date,
            // which leaves 10, 17 and 24.
            Assert.Equal(new[] { 10, 17, 24 }, june.Where(c => c.RemiderId == reminder.Id).Select(c => c.Start.Day).Order());
        }

        [Fact]
        public async Task QuarterlyCalendarPutsALateDayOnTheLastDayOfTheMonth()
        {
            var reminder = await AddReminderAsync("Quarterly", AdminId, r =>
            {
                r.IsRepeated = true;
                r.Frequency = Frequency.Quarterly;
                r.StartDate = new DateTime(2029, 1, 1);
                // February 2030 has 28 days, so day 31 has to be placed on the 28th. The May entry
                // does not fall in February.
                r.QuarterlyReminders.Add(new QuarterlyReminder { Month = 2, Day = 31 });
                r.QuarterlyReminders.Add(new QuarterlyReminder { Month = 5, Day = 15 });
            });

            var february = await SendAsync(new GetQuarterlyReminderQuery { Month = 2, Year = 2030 });

            // There is exactly one February entry, on 28 February 2030.
            Assert.Equal(new DateTime(2030, 2, 28), Assert.Single(february, c => c.RemiderId == reminder.Id).Start);
        }

        [Fact]
        public async Task OneTimeCalendarShowsTheReminderOnItsDate()
        {
            // The one-time reminder is on 4 July 2030 at 09:00, and the calendar keeps the time of
            // day.
            var reminder = await AddReminderAsync("Once", AdminId, r => r.StartDate = new DateTime(2030, 7, 4, 9, 0, 0));

            var july = await SendAsync(new GetOneTimeReminderQuery { Month = 7, Year = 2030 });
            var august = await SendAsync(new GetOneTimeReminderQuery { Month = 8, Year = 2030 });

            Assert.Equal(new DateTime(2030, 7, 4, 9, 0, 0), Assert.Single(july, c => c.RemiderId == reminder.Id).Start);
            Assert.DoesNotContain(august, c => c.RemiderId == reminder.Id);
        }
    }
}
