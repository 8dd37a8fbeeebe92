/*
 * Drives the client API over HTTP: each test adds a client through the shared factory's
 * ClientForAsync client, then reads, lists, changes or deletes it and checks status codes and
 * stored fields. Two further tests check empty-name validation and refusal of a caller without
 * claims. Every test in the "api" collection receives the same injected factory, so records made
 * by other tests can be present, and checks therefore look for the added id rather than exact
 * contents.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace QualityManagement.Tests
{
    [Collection("api")]
    public class ClientTests
    {
        private readonly ApiFactory _factory;

        public ClientTests(ApiFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Posts a new client and returns the same HttpClient together with the id read from the
        /// 201 response body, so the caller keeps using one session for its follow-up calls; the
        /// status check stops the test early if adding is refused.
        /// </summary>
        private async Task<(HttpClient Client, string Id)> AddClientAsync(string companyName)
        {
            var client = await _factory.ClientForAsync();
            var response = await client.PostAsJsonAsync("api/client", new { companyName, email = "quality@example.test" });
            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            return (client, (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString());
        }

        [Fact]
        public async Task AddedClientIsStored()
        {
            var (client, id) = await AddClientAsync("Acme Add");

            var stored = await client.GetFromJsonAsync<JsonElement>($"api/client/{id}");
            Assert.Equal("Acme Add", stored.GetProperty("companyName").GetString());
            Assert.Equal("quality@example.test", stored.GetProperty("email").GetString());
        }

        [Fact]
        public async Task ListHoldsTheAddedClient()
        {
            var (client, id) = await AddClientAsync("Acme List");

            var clients = await client.GetFromJsonAsync<JsonElement>("api/client");
            // Contains is used instead of comparing the whole list because other tests sharing the
            // factory may have added clients too.
            Assert.Contains(clients.EnumerateArray(), c => c.GetProperty("id").GetString() == id);
        }

        [Fact]
        public async Task UpdateChangesTheClient()
        {
            var (client, id) = await AddClientAsync("Acme Old");

            // The body repeats the id given in the route; the record is read back afterwards to
            // show the change was stored and not only acknowledged.
            var response = await client.PutAsJsonAsync($"api/client/{id}", new { id, companyName = "Acme New" });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var stored = await client.GetFromJsonAsync<JsonElement>($"api/client/{id}");
            Assert.Equal("Acme New", stored.GetProperty("companyName").GetString());
        }

        [Fact]
        public async Task DeleteRemovesTheClientAndASecondDeleteIsNotFound()
        {
            var (client, id) = await AddClientAsync("Acme Delete");

            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/client/{id}")).StatusCode);
            // A read of a deleted client is asserted as 204 with no content, while the second
            // delete of the same id gives 404.
            Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync($"api/client/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/client/{id}")).StatusCode);
        }

        [Fact]
        public async Task EmptyCompanyNameIsUnprocessable()
        {
            var client = await _factory.ClientForAsync();

            var response = await client.PostAsJsonAsync("api/client", new { companyName = "" });

            Assert.Equal(HttpStatusCode.UnprocessableEntity, response.StatusCode);
        }

        [Fact]
        public async Task CallerWithoutTheClaimIsForbidden()
        {
            // This client comes from the factory without claims, so a valid body still gets 403
            // instead of 201.
            var client = await _factory.ClientWithoutClaimsAsync("noclaims@qms.local");

            var response = await client.PostAsJsonAsync("api/client", new { companyName = "Forbidden" });

            Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
        }
    }
}
