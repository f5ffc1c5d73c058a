/*
 * Tests of the user record endpoints under /api/fenmebexuser: listing, lookup by username, create,
 * update, balance top-up and delete, plus the refusal of anonymous calls. Each test signs in its
 * own freshly registered user through the shared factory. Where a test needs the user id, it reads
 * it back from the lookup endpoint. Results are checked through later HTTP reads or directly in
 * the database.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace TorroNo.Tests
{
    [Collection("api")]
    public class FenmebexUserTests
    {
        private readonly ApiFactory factory;

        public FenmebexUserTests(ApiFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task Users_are_listed_and_found_by_username()
        {
            var client = await factory.SignedInClient("record-find");

            var list = await client.GetFromJsonAsync<JsonElement>("/api/fenmebexuser");
            var found = await client.GetFromJsonAsync<JsonElement>("/api/fenmebexuser/record-find");
            // A name that was never registered must give 400 with the plain-text body "User Not
            // Found."
            var unknown = await client.GetAsync("/api/fenmebexuser/record-nobody");

            Assert.Contains(list.EnumerateArray(), u => u.GetProperty("username").GetString() == "record-find");
            Assert.Equal("record-find", found.GetProperty("username").GetString());
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            Assert.Equal("User Not Found.", await unknown.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task Post_adds_a_user_record()
        {
            var client = await factory.SignedInClient("record-poster");

            // The post response is the user list as a JSON array, and it must include the new
            // record.
            var response = await client.PostAsJsonAsync("/api/fenmebexuser", new { username = "record-posted", firstName = "P", passwordSalt = "salt" });

            Assert.Contains((await response.Content.ReadFromJsonAsync<JsonElement>()).EnumerateArray(), u => u.GetProperty("username").GetString() == "record-posted");
        }

        [Fact]
        public async Task User_records_are_refused_to_anonymous_callers()
        {
            var client = factory.CreateClient();
            // The body's contents do not matter; with no Bearer header, each verb must get 401.
            var body = new { userId = 1, firstName = "X", balance = 100, passwordSalt = "salt" };

            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/api/fenmebexuser")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsJsonAsync("/api/fenmebexuser", body)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.PutAsJsonAsync("/api/fenmebexuser/50", body)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.DeleteAsync("/api/fenmebexuser/1")).StatusCode);
        }

        [Fact]
        public async Task Put_renames_a_user_and_refuses_an_unknown_one()
        {
            var client = await factory.SignedInClient("record-rename");
            var userId = (await client.GetFromJsonAsync<JsonElement>("/api/fenmebexuser/record-rename")).GetProperty("userId").GetInt32();

            // Updates go to the route without an id, so the user is chosen by the userId in the
            // body.
            await client.PutAsJsonAsync("/api/fenmebexuser", new { userId, firstName = "Renamed", lastName = "User", passwordSalt = "salt" });
            // An id that no account has must give 400.
            var unknown = await client.PutAsJsonAsync("/api/fenmebexuser", new { userId = 999999, firstName = "X", passwordSalt = "salt" });

            Assert.Equal("Renamed", (await client.GetFromJsonAsync<JsonElement>("/api/fenmebexuser/record-rename")).GetProperty("firstName").GetString());
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
        }

        [Fact]
        public async Task Put_with_an_amount_adds_it_to_the_stored_balance_not_the_sent_one()
        {
            var client = await factory.SignedInClient("record-balance");
            var userId = (await client.GetFromJsonAsync<JsonElement>("/api/fenmebexuser/record-balance")).GetProperty("userId").GetInt32();

            // The route's 50 is added to the stored balance, and the body's balance of 100 is
            // ignored.
            await client.PutAsJsonAsync("/api/fenmebexuser/50", new { userId, firstName = "B", balance = 100, passwordSalt = "salt" });

            // Registration starts the user at 5000, so the expected result is 5000 + 50 = 5050
            // rather than 100 + 50 = 150.
            Assert.Equal(5050, (await client.GetFromJsonAsync<JsonElement>("/api/fenmebexuser/record-balance")).GetProperty("balance").GetDouble());
        }

        [Fact]
        public async Task Delete_removes_a_signed_in_user_with_its_rows_and_refuses_an_unknown_id()
        {
            var client = await factory.SignedInClient("record-delete");
            var userId = (await client.GetFromJsonAsync<JsonElement>("/api/fenmebexuser/record-delete")).GetProperty("userId").GetInt32();

            // The signed-in user deletes its own record; the next request for an unknown id uses
            // the same client and must still get 400, not 401.
            var deleted = await client.DeleteAsync("/api/fenmebexuser/" + userId);
            var unknown = await client.DeleteAsync("/api/fenmebexuser/999999");

            Assert.Equal(HttpStatusCode.OK, deleted.StatusCode);
            factory.WithDataContext(dataContext =>
            {
                Assert.False(dataContext.FenmebexUsers.Any(u => u.userId == userId));
                // Deletion must also remove the user's refresh token rows.
                Assert.False(dataContext.RefreshTokens.Any(t => t.userId == userId));
            });
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
        }
    }
}
