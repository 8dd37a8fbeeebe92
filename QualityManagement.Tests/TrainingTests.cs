/*
 * Exercises the training features end to end: courses, sessions, quizzes, chunked session media,
 * employee assignments and progress, signup, and the email schedulers. Most calls are MediatR
 * commands sent through the shared ApiFactory. A few go over HTTP, either with an authenticated
 * client or with an anonymous one for the public course link. Small helpers create users, courses,
 * sessions and media rows with Guid-based names, so each test works on its own rows in a database
 * that other tests also use. The email tests start a local SMTP process through SmtpServer and
 * poll its captured output with EventuallyAsync, because messages are printed asynchronously.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;
using QualityManagement.MediatR.CourseSessionMedias.DownloadSessionMedia;
using QualityManagement.MediatR.EmployeeCourses;
using QualityManagement.MediatR.EmployeeCoursesSessionMedias;
using UglyToad.PdfPig;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class TrainingTests
    {
        /// <summary>
        /// This user is assigned courses alongside a new employee in the completion test; its
        /// progress and certificate are then checked.
        /// </summary>
        private static readonly Guid AdminId = ApiFactory.AdminId;
        private readonly ApiFactory _factory;

        public TrainingTests(ApiFactory factory)
        {
            _factory = factory;
        }

        private Task<T> SendAsync<T>(IRequest<T> request) => _factory.SendAsync(request);

        /// <summary>
        /// Runs the given work against a QMSDbContext from the factory and returns its result, so
        /// tests can seed or inspect rows outside the handlers.
        /// </summary>
        private Task<TResult> WithContextAsync<TResult>(Func<QMSDbContext, Task<TResult>> work) => _factory.WithContextAsync(work);

        /// <summary>
        /// Creates the user through UserManager so that Identity validation and password hashing
        /// apply. A null password creates an account without one, which the signup test relies on.
        /// </summary>
        private async Task<User> AddUserAsync(string password = "Employee@123")
        {
            using var scope = _factory.Services.CreateScope();
            // The N format gives 32 hex digits, so each run gets a unique user name and email.
            var name = $"employee{Guid.NewGuid():N}@qms.local";
            // "employee" has 8 characters, so name[..16] is "employee" followed by the first 8 hex
            // digits, for example "employee1a2b3c4d". That unique last name is what the search
            // test queries.
            var user = new User { UserName = name, Email = name, FirstName = "Emma", LastName = name[..16] };
            var userManager = scope.ServiceProvider.GetRequiredService<UserManager<User>>();
            // Asserting Succeeded makes a rejected user fail here, not later with a confusing
            // missing-row error.
            Assert.True((password == null ? await userManager.CreateAsync(user) : await userManager.CreateAsync(user, password)).Succeeded);
            return user;
        }

        private async Task<Guid> AddCourseAsync() =>
            (await SendAsync(new AddCourseCommand { Title = $"Course {Guid.NewGuid():N}" })).Data.Id;

        private async Task<(Guid Course, Guid Session)> AddCourseWithSessionAsync()
        {
            var course = await AddCourseAsync();
            return (course, (await SendAsync(new AddCourseSessionCommand { CourseId = course, Title = "Session" })).Data.Id);
        }

        /// <summary>
        /// Inserts the media row directly, marked as chunked and with its own key and IV, but with
        /// no file content. Tests upload chunks against the returned id.
        /// </summary>
        private async Task<Guid> AddMediaAsync(Guid session)
        {
            var (key, iv) = KeyGenerator.GenerateKeyAndIV();
            var media = new CourseSessionMedia { CourseSessionId = session, Name = "notes.txt", Url = "notes.txt", Extension = ".txt", IsChunk = true, Key = key, IV = iv };
            return await WithContextAsync(async context =>
            {
                context.CourseSessionMedias.Add(media);
                await context.SaveChangesAsync();
                return media.Id;
            });
        }

        /// <summary>
        /// SingleAsync throws if there is no assignment or more than one, so callers also check
        /// that assigning twice does not duplicate the row.
        /// </summary>
        private async Task<EmployeeCourse> EmployeeCourseAsync(Guid course, Guid employee) =>
            await WithContextAsync(context => context.EmployeeCourses.SingleAsync(c => c.CourseId == course && c.EmployeeId == employee));

        private static QuizQuestionOptionDto Option(string text, bool isCorrect) => new() { OptionText = text, IsCorrect = isCorrect };

        /// <summary>
        /// Wraps raw bytes as a form file, which is how chunk upload commands receive their
        /// content.
        /// </summary>
        private static IFormFile File(byte[] bytes) => new FormFile(new MemoryStream(bytes), 0, bytes.Length, "file", "chunk");

        [Fact]
        public async Task CourseIsAddedUpdatedListedChangedAndDeletedWithUniqueTitles()
        {
            var title = $"Safety {Guid.NewGuid():N}";
            var added = await SendAsync(new AddCourseCommand { Title = title, Description = "Basics" });
            var other = (await SendAsync(new AddCourseCommand { Title = title + " other" })).Data;

            Assert.Equal(201, added.StatusCode);
            Assert.Equal(CourseStatus.Active, added.Data.CourseStatus);
            // The upper-cased title still conflicts, so the title check ignores case.
            Assert.Equal(409, (await SendAsync(new AddCourseCommand { Title = title.ToUpper() })).StatusCode);
            // Renaming another course to a title already in use is rejected the same way as adding
            // it.
            Assert.Equal(409, (await SendAsync(new UpdateCourseCommand { Id = other.Id, Title = title })).StatusCode);
            Assert.Equal("Advanced", (await SendAsync(new UpdateCourseCommand { Id = added.Data.Id, Title = title + " v2", Description = "Advanced" })).Data.Description);
            Assert.Equal(title + " v2", (await SendAsync(new GetCourseCommand { Id = added.Data.Id })).Data.Title);
            // Both courses contain the original title as a substring: one as "... v2" after the
            // rename, one as "... other". The dropdown query therefore returns 2.
            Assert.Equal(2, (await SendAsync(new GetCourseForDropdownCommand { Query = title })).Count);

            Assert.Equal(204, (await SendAsync(new ChangeCourseStatusCommand { Id = added.Data.Id, CourseStatus = CourseStatus.Inactive })).StatusCode);
            var inactive = await SendAsync(new GetCourseListCommand { CourseResource = new CourseResource { Title = title, CourseStatus = CourseStatus.Inactive } });
            Assert.Equal(added.Data.Id, Assert.Single(inactive).Id);
            Assert.Equal(1, inactive.TotalCount);

            Assert.Equal(204, (await SendAsync(new DeleteCourseCommand { Id = other.Id })).StatusCode);
            // Deleting the same id a second time is expected to return 404.
            Assert.Equal(404, (await SendAsync(new DeleteCourseCommand { Id = other.Id })).StatusCode);
        }

        [Fact]
        public async Task SessionsOfACourseAreAddedUpdatedListedAndDeletedWithUniqueTitles()
        {
            var course = await AddCourseAsync();
            var first = await SendAsync(new AddCourseSessionCommand { CourseId = course, Title = "Intro" });
            var second = (await SendAsync(new AddCourseSessionCommand { CourseId = course, Title = "Practice" })).Data;
            await SendAsync(new CreateQuizQuestionCommand { CourseSessionId = second.Id, QuestionText = "Done?", QuizQuestionOptions = [Option("Yes", true)] });

            // Adding a session returns 200, whereas adding a course returns 201.
            Assert.Equal(200, first.StatusCode);
            // Session titles are also unique within the course regardless of case: "INTRO" clashes
            // with "Intro".
            Assert.Equal(409, (await SendAsync(new AddCourseSessionCommand { CourseId = course, Title = "INTRO" })).StatusCode);
            Assert.Equal(409, (await SendAsync(new UpdateCourseSessionCommand { Id = second.Id, CourseId = course, Title = "intro" })).StatusCode);
            Assert.Equal("Exercises", (await SendAsync(new UpdateCourseSessionCommand { Id = second.Id, CourseId = course, Title = "Exercises", Description = "Hands on" })).Data.Title);
            var stored = (await SendAsync(new GetCourseSessionCommand { Id = second.Id })).Data;
            Assert.Equal(("Hands on", true), (stored.Description, stored.HasQuiz));
            Assert.StartsWith("Course ", stored.CourseName);
            var listed = await SendAsync(new GetCourseSessionByCourseCommand { CourseId = course });
            // Order sorts the tuples by title first, so the comparison does not depend on the
            // order the list is returned in.
            Assert.Equal(new[] { ("Exercises", true), ("Intro", false) }, listed.Select(s => (s.Title, s.HasQuiz)).Order());
            Assert.All(listed, s => Assert.Equal(stored.CourseName, s.CourseName));

            Assert.Equal(200, (await SendAsync(new DeleteCourseSessionCommand { Id = first.Data.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeleteCourseSessionCommand { Id = first.Data.Id })).StatusCode);
        }

        [Fact]
        public async Task QuizQuestionsShareTheSessionQuizAndAreUpdatedOrderedAndDeleted()
        {
            var (_, session) = await AddCourseWithSessionAsync();
            var second = (await SendAsync(new CreateQuizQuestionCommand { CourseSessionId = session, QuestionText = "Second?", OrderNo = 2, QuizQuestionOptions = [Option("Yes", true), Option("No", false)] })).Data;
            var first = (await SendAsync(new CreateQuizQuestionCommand { CourseSessionId = session, QuestionText = "First?", OrderNo = 1, QuizQuestionOptions = [Option("A", true)] })).Data;
            var yes = second.QuizQuestionOptions.Single(o => o.OptionText == "Yes");

            var updated = await SendAsync(new UpdateQuizeQuestionCommand { Id = second.Id, QuestionText = "Second, changed?", OrderNo = 2, QuizQuestionOptions = [new() { Id = yes.Id, OptionText = "Yes!", IsCorrect = true }, Option("Maybe", false)] });
            var unchanged = await SendAsync(new UpdateQuizeQuestionCommand { Id = first.Id, QuestionText = "First?", OrderNo = 1 });
            Assert.Equal(200, (await SendAsync(new SaveCourseSessionQuizCommand { CourseSessionId = session, PassingScore = 2 })).StatusCode);
            var quiz = (await SendAsync(new GetCourseSessionQuizCommand { CourseSessionId = session })).Data;

            // Both questions share one CourseSessionQuizId, so the session's quiz is reused, not
            // created per question.
            Assert.Equal(first.CourseSessionQuizId, second.CourseSessionQuizId);
            Assert.Equal(new[] { "Maybe", "Yes!" }, updated.Data.QuizQuestionOptions.Select(o => o.OptionText).Order());
            Assert.Equal("A", Assert.Single(unchanged.Data.QuizQuestionOptions).OptionText);
            Assert.Equal(2, quiz.PassingScore);
            Assert.Equal(new[] { "First?", "Second, changed?" }, quiz.QuizQuestions.Select(q => q.QuestionText));
            // Index 1 is the "Second, changed?" question after ordering, so its options are the
            // updated ones.
            Assert.Equal(new[] { "Maybe", "Yes!" }, quiz.QuizQuestions[1].QuizQuestionOptions.Select(o => o.OptionText).Order());

            Assert.Equal(200, (await SendAsync(new DeleteQuizQuestionCommand { Id = first.Id })).StatusCode);
            Assert.Equal(404, (await SendAsync(new DeleteQuizQuestionCommand { Id = first.Id })).StatusCode);
            // After deleting the first question, only the second remains in the session quiz.
            Assert.Single((await SendAsync(new GetCourseSessionQuizCommand { CourseSessionId = session })).Data.QuizQuestions);
        }

        [Fact]
        public async Task MediaChunksAreUploadedMarkedListedAndDownloaded()
        {
            var (_, session) = await AddCourseWithSessionAsync();
            var media = await AddMediaAsync(session);
            // Two byte arrays form the chunks; their concatenation is "first part, second part".
            byte[][] parts = ["first part, "u8.ToArray(), "second part"u8.ToArray()];
            for (var i = 0; i < parts.Length; i++)
            {
                // Each chunk is sent with its index and a TotalChunks of 2; Size is the chunk's
                // own byte length.
                Assert.Equal(200, (await SendAsync(new UploadSessionMediaChunkCommand { CourseSessionMediaId = media, File = File(parts[i]), ChunkIndex = i, TotalChunks = 2, Size = parts[i].Length, Extension = ".txt" })).StatusCode);
            }

            // A command with only the media id and no file or index is expected to be refused with
            // 409.
            Assert.Equal(409, (await SendAsync(new UploadSessionMediaChunkCommand { CourseSessionMediaId = media })).StatusCode);
            Assert.True((await SendAsync(new MarkMediaChunksUploadedCommand { CourseSessionMediaId = media, status = true })).Data.Status);
            Assert.True((await SendAsync(new CheckMideaStoreAsChunkCommand { SessionMediaId = media })).Data);
            Assert.Equal(media, Assert.Single(await SendAsync(new GetSessionMediaCommand { CourseSessionId = session })).Id);
            // Chunks are listed by ChunkIndex, 0 then 1.
            Assert.Equal(new[] { 0, 1 }, (await SendAsync(new GetSessionMediaChunksCommand { SessionMediaId = media })).Data.Select(c => c.ChunkIndex));
            Assert.Equal(parts[1], Convert.FromBase64String((await SendAsync(new GetCourseSessionMediaChunkCommand { CourseSessionMediaId = media, ChunkIndex = 1 })).Data.Data));
            var whole = (await SendAsync(new DownloadSessionMediaCommand { SessionMediaId = media })).Data;
            // The whole download joins the chunks in index order and must equal the two parts
            // concatenated.
            Assert.Equal(parts[0].Concat(parts[1]), whole.Data);
            // The content type follows the ".txt" extension.
            Assert.Equal("text/plain", whole.ContentType);
            // ExecuteUpdateAsync writes straight to the database, bypassing change tracking, and
            // points chunk 1 at a file name that was never stored.
            await WithContextAsync(context => context.CourseSessionMediaChunks.Where(c => c.CourseSessionMediaId == media && c.ChunkIndex == 1).ExecuteUpdateAsync(c => c.SetProperty(x => x.Url, "missing")));
            // With one chunk unreadable, the whole download is expected to return 404 instead of
            // partial content.
            Assert.Equal(404, (await SendAsync(new DownloadSessionMediaCommand { SessionMediaId = media })).StatusCode);
        }

        [Fact]
        public async Task AnUploadWithChunksMissingIsDeletedWhenMarked()
        {
            var (_, session) = await AddCourseWithSessionAsync();
            var media = await AddMediaAsync(session);
            // Only chunk 0 of 3 is uploaded; Size 9 is the byte length of "only part".
            await SendAsync(new UploadSessionMediaChunkCommand { CourseSessionMediaId = media, File = File("only part"u8.ToArray()), ChunkIndex = 0, TotalChunks = 3, Size = 9, Extension = ".txt" });

            Assert.Equal(500, (await SendAsync(new MarkMediaChunksUploadedCommand { CourseSessionMediaId = media, status = true })).StatusCode);
            Assert.Equal(404, (await SendAsync(new CheckMideaStoreAsChunkCommand { SessionMediaId = media })).StatusCode);
            Assert.Empty((await SendAsync(new GetSessionMediaChunksCommand { SessionMediaId = media })).Data);
        }

        [Fact]
        public async Task AnAssignedCourseIsCompletedByReadingItsMediaAndGivesACertificate()
        {
            // This client is authenticated, unlike the CreateClient calls further down, which
            // reach the public link without a login.
            var client = await _factory.ClientForAsync();
            var (course, session) = await AddCourseWithSessionAsync();
            var media = await AddMediaAsync(session);
            // A second session with its own media means the course is complete only after both
            // media are read.
            var laterMedia = await AddMediaAsync((await SendAsync(new AddCourseSessionCommand { CourseId = course, Title = "Later" })).Data.Id);
            var employee = await AddUserAsync();
            var assignment = new { courseId = course, employeeIds = new[] { employee.Id, AdminId } };

            // A newly added course with no sessions is expected to be refused with Conflict when
            // assigned.
            Assert.Equal(HttpStatusCode.Conflict, (await client.PostAsJsonAsync("api/EmployeeCourse", new { courseId = await AddCourseAsync(), employeeIds = new[] { employee.Id } })).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsJsonAsync("api/EmployeeCourse", assignment)).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsJsonAsync("api/EmployeeCourse", assignment)).StatusCode);
            var employees = await client.GetAsync($"api/EmployeeCourse/{course}/employees");
            Assert.Equal(2, (await employees.Content.ReadFromJsonAsync<JsonElement>()).GetArrayLength());
            Assert.Contains((await client.GetFromJsonAsync<JsonElement>("api/EmployeeCourse/assignedCourses?pageSize=1000")).EnumerateArray(), c => c.GetProperty("employeeId").GetGuid() == employee.Id);
            var mine = (await client.GetFromJsonAsync<JsonElement>($"api/EmployeeCourse/{AdminId}")).EnumerateArray().Single(c => c.GetProperty("courseId").GetGuid() == course);
            Assert.Contains((await client.GetFromJsonAsync<JsonElement>("api/EmployeeCourse/my-courses/pending")).EnumerateArray(), c => c.GetProperty("courseId").GetGuid() == course);
            // Both the new employee and the admin are pending, so the pending count is 2.
            Assert.Equal(2, (await client.GetFromJsonAsync<JsonElement>($"api/EmployeeCourse/{course}/counts")).GetProperty("coursesPendingCount").GetInt32());
            var id = mine.GetProperty("id").GetGuid();
            // The link of the admin's assignment opens the course without authentication and lists
            // its sessions.
            var detail = await _factory.CreateClient().GetFromJsonAsync<JsonElement>($"api/EmployeeCourse/link/{mine.GetProperty("link").GetString()}");
            Assert.Contains(detail.GetProperty("courseSessions").EnumerateArray(), s => s.GetProperty("id").GetGuid() == session);
            Assert.Equal(HttpStatusCode.NotFound, (await _factory.CreateClient().GetAsync("api/EmployeeCourse/link/unknown")).StatusCode);
            // A certificate cannot be downloaded before the course is complete.
            Assert.Equal(HttpStatusCode.Conflict, (await client.GetAsync($"api/EmployeeCourse/{id}/download-certificate")).StatusCode);

            Assert.True((await SendAsync(new MarkSessionMediaAsReadCommand { MediaId = media, EmployeeCourseId = id })).Success);
            // One of two media read moves the assignment from pending to InProgress.
            Assert.Equal(EmployeeCourseStatus.InProgress, (await EmployeeCourseAsync(course, AdminId)).Status);
            await SendAsync(new MarkSessionMediaAsReadCommand { MediaId = laterMedia, EmployeeCourseId = id });

            // Reading the later session's media completes every session, so the assignment becomes
            // Completed.
            Assert.Equal(EmployeeCourseStatus.Completed, (await EmployeeCourseAsync(course, AdminId)).Status);
            var counts = await client.GetFromJsonAsync<JsonElement>($"api/EmployeeCourse/{course}/counts");
            Assert.Equal(1, counts.GetProperty("coursesCompleteCount").GetInt32());
            var completed = (await client.GetFromJsonAsync<JsonElement>("api/EmployeeCourse/my-courses/completed")).EnumerateArray().Single(c => c.GetProperty("courseId").GetGuid() == course);
            // Both sessions count as completed.
            Assert.Equal(2, completed.GetProperty("totalCompletedSessionCount").GetInt32());
            // Once complete, the course must appear in neither the in-progress nor the pending
            // list.
            await Assert.AllAsync(new[] { "in-progress", "pending" }, async list => Assert.DoesNotContain((await client.GetFromJsonAsync<JsonElement>($"api/EmployeeCourse/my-courses/{list}")).EnumerateArray(), c => c.GetProperty("courseId").GetGuid() == course));
            var certificate = await client.GetAsync($"api/EmployeeCourse/{id}/download-certificate");
            Assert.Equal("application/pdf", certificate.Content.Headers.ContentType.MediaType);
            using var pdf = PdfDocument.Open(await certificate.Content.ReadAsByteArrayAsync());
            // PdfPig extracts the first page's text, which is expected to contain the admin's full
            // name.
            Assert.Contains("Admin Admin", pdf.GetPage(1).Text);
        }

        [Fact]
        public async Task QuizAnswersAreScoredAgainstTheCorrectOptionsAndThePassingScore()
        {
            var (course, session) = await AddCourseWithSessionAsync();
            var laterMedia = await AddMediaAsync((await SendAsync(new AddCourseSessionCommand { CourseId = course, Title = "Later" })).Data.Id);
            var questions = new List<QuizQuestionDto>();
            foreach (var text in new[] { "One?", "Two?" })
            {
                // Each question has two correct options and one wrong one; scoring is per
                // question, based on the selected set.
                questions.Add((await SendAsync(new CreateQuizQuestionCommand { CourseSessionId = session, QuestionText = text, QuizQuestionOptions = [Option("Right", true), Option("Also right", true), Option("Wrong", false)] })).Data);
            }
            var employee = await AddUserAsync();
            Assert.True((await SendAsync(new AssignCourseToEmployeeCommand { CourseId = course, IsAssignToAllEmployee = true })).Success);
            var link = (await EmployeeCourseAsync(course, employee.Id)).Link;
            Guid OptionId(int question, string text) => questions[question].QuizQuestionOptions.Single(o => o.OptionText == text).Id.Value;
            // The first question is always answered with both correct options; the second gets
            // whatever options the caller lists.
            CreateEmployeeCourseSessionQuizAnswerCommand Answers(params string[] second) => new()
            {
                Link = link,
                CourseSessionId = session,
                EmployeeCourseSessionQuizQuestions = [new() { QuestionId = questions[0].Id, SelectedOptionIds = [OptionId(0, "Right"), OptionId(0, "Also right")] }, new() { QuestionId = questions[1].Id, SelectedOptionIds = second.Select(o => OptionId(1, o)).ToList() }]
            };

            await SendAsync(new SaveCourseSessionQuizCommand { CourseSessionId = session, PassingScore = 50 });
            // Selecting only "Right" on the second question leaves it unmatched. One of two
            // questions correct gives 50, which meets a passing score of 50.
            var passed = (await SendAsync(Answers("Right"))).Data;
            Assert.True(passed.IsPassed);
            Assert.Equal(50, passed.ScorePercentage);
            // Passing this session's quiz does not finish the course, because the "Later" session
            // is not yet done.
            Assert.Equal(EmployeeCourseStatus.Pending, (await EmployeeCourseAsync(course, employee.Id)).Status);
            await SendAsync(new MarkSessionMediaAsReadCommand { MediaId = laterMedia, EmployeeCourseId = (await EmployeeCourseAsync(course, employee.Id)).Id });
            Assert.Equal(EmployeeCourseStatus.Completed, (await EmployeeCourseAsync(course, employee.Id)).Status);

            await SendAsync(new SaveCourseSessionQuizCommand { CourseSessionId = session, PassingScore = 75 });
            // Also selecting "Wrong" makes the second question incorrect, so the score is 50,
            // below the passing score of 75.
            Assert.False((await SendAsync(Answers("Right", "Also right", "Wrong"))).Data.IsPassed);
            // A failed attempt puts the completed assignment back to Pending.
            Assert.Equal(EmployeeCourseStatus.Pending, (await EmployeeCourseAsync(course, employee.Id)).Status);
            var pending = (await _factory.SendAsync(new GetEmployeeAsignAllPendingCoursesCommand(), employee.Id)).Data.Single(c => c.CourseId == course);
            // Two sessions in total; only the "Later" session, whose media was read, still counts
            // as completed.
            Assert.Equal((2, 1), (pending.TotalSessionCount, pending.TotalCompletedSessionCount));
            // An unknown link is refused with 409.
            Assert.Equal(409, (await SendAsync(new CreateEmployeeCourseSessionQuizAnswerCommand { Link = "unknown", CourseSessionId = session })).StatusCode);
            // A course with assignments and stored quiz answers can still be deleted.
            Assert.Equal(204, (await SendAsync(new DeleteCourseCommand { Id = course })).StatusCode);
        }

        [Fact]
        public async Task AnEmployeeCourseSessionIsStartedOnce()
        {
            var (_, session) = await AddCourseWithSessionAsync();
            var employee = await AddUserAsync();

            var started = await SendAsync(new CreateEmployeeCourseSessionCommand { EmployeeId = employee.Id, CourseSessionId = session });
            // Starting the same session again returns the existing record instead of creating a
            // second one.
            var again = await SendAsync(new CreateEmployeeCourseSessionCommand { EmployeeId = employee.Id, CourseSessionId = session });

            Assert.Equal(200, started.StatusCode);
            Assert.Equal(started.Data.Id, again.Data.Id);
        }

        [Fact]
        public async Task AnEmployeesCourseSessionsShowTheProgressAndOneIsReadById()
        {
            var (course, started) = await AddCourseWithSessionAsync();
            var media = await AddMediaAsync(started);
            var notStarted = (await SendAsync(new AddCourseSessionCommand { CourseId = course, Title = "Later" })).Data.Id;
            var employee = await AddUserAsync();
            await SendAsync(new AssignCourseToEmployeeCommand { CourseId = course, EmployeeIds = [employee.Id] });
            var employeeSession = (await SendAsync(new CreateEmployeeCourseSessionCommand { EmployeeId = employee.Id, CourseSessionId = started })).Data;
            // Reading the started session's only media marks that session as passed for the
            // employee.
            await SendAsync(new MarkSessionMediaAsReadCommand { MediaId = media, EmployeeCourseId = (await EmployeeCourseAsync(course, employee.Id)).Id });

            var sessions = (await SendAsync(new GetEmployeeCourseSessionByCourseIdCommand { CourseId = course, EmployeeId = employee.Id })).Data;
            var detail = (await SendAsync(new GetEmployeeCourseSessionByIdCommand { Id = employeeSession.Id })).Data;

            var passed = sessions.Single(c => c.CourseSessionId == started);
            Assert.Equal((employeeSession.Id, true), (passed.EmployeeCourseSessionId, passed.IsPassed));
            // A session the employee never started has no employee session id.
            Assert.Null(sessions.Single(c => c.CourseSessionId == notStarted).EmployeeCourseSessionId);
            Assert.Equal(("Session", employee.Id), (detail.Title, detail.EmployeeId));
            // An unknown employee-session id gives 404.
            Assert.Equal(404, (await SendAsync(new GetEmployeeCourseSessionByIdCommand { Id = Guid.NewGuid() })).StatusCode);
        }

        [Fact]
        public async Task EmployeesAreSearchedByNameOrEmail()
        {
            var employee = await AddUserAsync();
            var client = await _factory.ClientForAsync();

            var found = await client.GetFromJsonAsync<JsonElement>($"api/EmployeeCourse?searchQuery={employee.LastName}");
            var byEmail = await client.GetFromJsonAsync<JsonElement>($"api/EmployeeCourse?searchQuery={employee.Email}");

            Assert.Equal(employee.Id, found.EnumerateArray().Single().GetProperty("id").GetGuid());
            Assert.Equal(employee.Id, byEmail.EnumerateArray().Single().GetProperty("id").GetGuid());
        }

        [Fact]
        public async Task AnEmployeeSignsUpWithAPasswordTheirDetailsAndTheEmployeeRole()
        {
            // The user has no password yet, matching an invited employee who has not signed up.
            var employee = await AddUserAsync(password: null);

            var response = await SendAsync(new RegisterEmployeeUserCommand { Id = employee.Id, FirstName = "Ella", LastName = "Signed", Password = "Signed@123", Address = "1 Main Street" });

            Assert.True(response.Success);
            // Logging in with the new password shows the signup set it.
            Assert.Equal(HttpStatusCode.OK, (await _factory.LoginAsync(employee.UserName, "Signed@123")).StatusCode);
            var stored = await WithContextAsync(context => context.Users.SingleAsync(u => u.Id == employee.Id));
            Assert.True(stored.IsSignup);
            Assert.Equal(("Ella", "1 Main Street"), (stored.FirstName, stored.Address));
            // Joins UserRoles to Roles to confirm the user now holds the "Employee" role.
            Assert.True(await WithContextAsync(context => context.UserRoles.AnyAsync(r => r.UserId == employee.Id && context.Roles.Any(x => x.Id == r.RoleId && x.Name == "Employee"))));
            // Signing up with an id that has no user is refused with 409.
            Assert.Equal(409, (await SendAsync(new RegisterEmployeeUserCommand { Id = Guid.NewGuid(), FirstName = "No", LastName = "One" })).StatusCode);
        }

        [Fact]
        public async Task AssignmentEmailsGoOutThroughTheDefaultSmtpSettingAndAreMarkedSent()
        {
            using var smtp = new SmtpServer();
            // The SMTP process starts asynchronously, so the test waits until its port accepts
            // connections.
            Assert.True(await EventuallyAsync(smtp.ListensAsync));
            var (course, _) = await AddCourseWithSessionAsync();
            var employee = await AddUserAsync();
            // This second employee gets an invalid email below, so sending to them fails while the
            // first send succeeds.
            var unreachable = await AddUserAsync();
            await SendAsync(new AssignCourseToEmployeeCommand { CourseId = course, EmployeeIds = [employee.Id, unreachable.Id] });
            await WithContextAsync(async context =>
            {
                // The address is changed after assignment, so that employee's email is pending but
                // cannot be delivered.
                await context.Users.Where(u => u.Id == unreachable.Id).ExecuteUpdateAsync(u => u.SetProperty(e => e.Email, "no address"));
                // Assignments of other courses, possibly left by other tests, are marked Sent so
                // the scheduler only handles this course's emails.
                await context.EmployeeCourses.Where(c => c.CourseId != course).ExecuteUpdateAsync(c => c.SetProperty(e => e.EmailStatus, EmailStatus.Sent));
                await context.EmailSMTPSettings.ForEachAsync(s => s.IsDefault = false);
                return await context.SaveChangesAsync();
            });
            Assert.True((await SendAsync(new AddEmailSMTPSettingCommand { Host = "127.0.0.1", Port = smtp.Port, EmailServerUserName = "training@qms.local", EmailServerPassword = "" })).Data.IsDefault);

            // The scheduler reports true even though one of the two sends fails.
            Assert.True(await SendAsync(new SendEmailSchedulerAssignCourseCommand()));

            Assert.Equal(EmailStatus.Sent, (await EmployeeCourseAsync(course, employee.Id)).EmailStatus);
            // The failed recipient stays Pending, so it can be retried on a later run.
            Assert.Equal(EmailStatus.Pending, (await EmployeeCourseAsync(course, unreachable.Id)).EmailStatus);
            // The server prints messages asynchronously, so the recipient header is polled for.
            Assert.True(await EventuallyAsync(() => Task.FromResult(smtp.Received.Contains($"To: {employee.Email}"))));
            Assert.Contains("Subject: Training Assignment Notification", smtp.Received);
            Assert.Contains("From: training@qms.local", smtp.Received);
            // Removing "=" plus newline undoes quoted-printable soft line breaks, which can split
            // the long course link in the captured text.
            Assert.Contains($"http://127.0.0.1:4200/course/{(await EmployeeCourseAsync(course, employee.Id)).Link}", smtp.Received.Replace("=\n", ""));
        }

        [Fact]
        public async Task QueuedEmailsGoOutThroughTheDefaultSmtpSettingAndAreMarkedSent()
        {
            using var smtp = new SmtpServer();
            Assert.True(await EventuallyAsync(smtp.ListensAsync));
            var queued = new SendEmail { Id = Guid.NewGuid(), Email = "auditor@qms.local", Subject = "Queued notice", Message = "<p>Audit</p>", CreatedDate = DateTime.UtcNow };
            await WithContextAsync(async context =>
            {
                // As in the assignment test, every other default is cleared so only the local
                // server's setting is default.
                await context.EmailSMTPSettings.ForEachAsync(s => s.IsDefault = false);
                context.EmailSMTPSettings.Add(new EmailSMTPSetting { Host = "127.0.0.1", Port = smtp.Port, EmailServerUserName = "", EmailServerPassword = "", FromEmail = "qms@qms.local", IsDefault = true });
                context.SendEmails.Add(queued);
                return await context.SaveChangesAsync();
            });

            Assert.True(await SendAsync(new SendEmailSchedulerCommand()));

            // After sending, the queued row is flagged IsSend.
            Assert.True((await WithContextAsync(context => context.SendEmails.SingleAsync(e => e.Id == queued.Id))).IsSend);
            Assert.True(await EventuallyAsync(() => Task.FromResult(smtp.Received.Contains("Subject: Queued notice"))));
        }

        /// <summary>Debian's python3-aiosmtpd on a free loopback port; it prints each message it receives.</summary>
        internal sealed class SmtpServer : IDisposable
        {
            /// <summary>
            /// The aiosmtpd child process, killed on Dispose.
            /// </summary>
            private readonly Process _process;
            /// <summary>
            /// Holds the process's standard output; it is written from the output event thread, so
            /// every access locks on it.
            /// </summary>
            private readonly StringBuilder _received = new();

            public SmtpServer()
            {
                // Binding port 0 lets the OS choose a free loopback port. The listener is stopped
                // right away so the child process can bind the same port.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // -u turns off Python's output buffering, so each printed line reaches
                // OutputDataReceived without waiting for a buffer to fill.
                _process = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-u -m aiosmtpd -n -l 127.0.0.1:{Port}") { RedirectStandardOutput = true });
                _process.OutputDataReceived += (_, e) => { lock (_received) _received.AppendLine(e.Data); };
                // Starts the asynchronous reading that raises OutputDataReceived for each line.
                _process.BeginOutputReadLine();
            }

            public int Port { get; }

            /// <summary>
            /// Returns a snapshot of everything printed so far, taken under the same lock as the
            /// writer.
            /// </summary>
            public string Received { get { lock (_received) return _received.ToString(); } }

            /// <summary>
            /// Returns true once a TCP connect to the port succeeds; a refused connection surfaces
            /// as SocketException and gives false.
            /// </summary>
            public async Task<bool> ListensAsync()
            {
                try
                {
                    using var probe = new TcpClient();
                    await probe.ConnectAsync(IPAddress.Loopback, Port);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }

            public void Dispose()
            {
                // Kill(true) ends the whole process tree, not only the direct child.
                _process.Kill(true);
                _process.Dispose();
            }
        }

        /// <summary>Whether the condition comes true within five seconds.</summary>
        internal static async Task<bool> EventuallyAsync(Func<Task<bool>> condition)
        {
            for (var i = 0; i < 50 && !await condition(); i++)
            {
                await Task.Delay(100);
            }
            return await condition();
        }
    }
}
