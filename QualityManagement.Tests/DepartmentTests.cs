/*
 * Covers the department API over HTTP. Each test adds a department with the factory's
 * ClientForAsync client and checks storage, listing, renaming, deletion, case-insensitive name
 * conflicts and empty-name validation. The last test uses a client created without ClientForAsync
 * and checks that it is refused. The injected factory is shared by the whole "api" collection, so
 * the list check looks for the new id instead of an exact list.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class DepartmentTests
    {
        private readonly ApiFactory _factory;

        public DepartmentTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Returns the client together with the new id so the same session makes the follow-up
        /// calls; the 201 check fails the test early if adding is refused.
        /// </summary>
        private async Task<(HttpClient Client, string Id)> AddDepartmentAsync(string name)
        {
            var client = await _factory.ClientForAsync();
            var response = await client.PostAsJsonAsync("api/department", new { name, description = "made by a test" });
            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            return (client, (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString());
        }

        [Fact]
        public async Task AddedDepartmentIsStored()
        {
            var (client, id) = await AddDepartmentAsync("Production");

            var stored = await client.GetFromJsonAsync<JsonElement>($"api/department/{id}");
            Assert.Equal("Production", stored.GetProperty("name").GetString());
            // The description posted by the helper is stored and returned alongside the name.
            Assert.Equal("made by a test", stored.GetProperty("description").GetString());
        }

        [Fact]
        public async Task ListHoldsTheAddedDepartment()
        {
            var (client, id) = await AddDepartmentAsync("Logistics");

            var departments = await client.GetFromJsonAsync<JsonElement>("api/department");
            Assert.Contains(departments.EnumerateArray(), d => d.GetProperty("id").GetString() == id);
        }

        [Fact]
        public async Task UpdateChangesTheDepartment()
        {
            var (client, id) = await AddDepartmentAsync("Purchasing");

            // The update sends only a name; the stored name is read back to show the change was
            // saved.
            var response = await client.PutAsJsonAsync($"api/department/{id}", new { name = "Procurement" });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var stored = await client.GetFromJsonAsync<JsonElement>($"api/department/{id}");
            Assert.Equal("Procurement", stored.GetProperty("name").GetString());
        }

        [Fact]
        public async Task DeleteRemovesTheDepartment()
        {
            var (client, id) = await AddDepartmentAsync("Maintenance");

            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/department/{id}")).StatusCode);
            // A second delete of the same id gives 404, which shows that the first delete removed
            // the record.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/department/{id}")).StatusCode);
        }

        [Fact]
        public async Task NameThatExistsInAnyCaseIsAConflict()
        {
            var (client, id) = await AddDepartmentAsync("Engineering");
            // Two departments are needed: one whose name is reused and one that is renamed into
            // it.
            var (_, otherId) = await AddDepartmentAsync("Research");

            // Upper-case and lower-case forms of an existing name both conflict, whether a
            // department is added or another department is renamed.
            Assert.Equal(HttpStatusCode.Conflict, (await client.PostAsJsonAsync("api/department", new { name = "ENGINEERING" })).StatusCode);
            Assert.Equal(HttpStatusCode.Conflict, (await client.PutAsJsonAsync($"api/department/{otherId}", new { name = "engineering" })).StatusCode);
            // Saving a department under its own name is accepted, so the uniqueness check leaves
            // out the department being updated.
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsJsonAsync($"api/department/{id}", new { name = "Engineering", description = "same name, same department" })).StatusCode);
        }

        [Fact]
        public async Task EmptyNameIsUnprocessable()
        {
            // A department is added first so that the empty-name PUT targets a real id and fails
            // on validation.
            var (client, id) = await AddDepartmentAsync("Finance");

            Assert.Equal(HttpStatusCode.UnprocessableEntity, (await client.PostAsJsonAsync("api/department", new { name = "" })).StatusCode);
            Assert.Equal(HttpStatusCode.UnprocessableEntity, (await client.PutAsJsonAsync($"api/department/{id}", new { name = "" })).StatusCode);
        }

        [Fact]
        public async Task CallWithoutTokenIsUnauthorized()
        {
            // CreateClient is called directly instead of ClientForAsync, and the list request gets
            // 401.
            var response = await _factory.CreateClient().GetAsync("api/department");

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }
    }
}
