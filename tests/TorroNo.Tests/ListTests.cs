/*
 * Integration tests for the community, family and house list endpoints, run through the ApiFactory
 * shared by the "api" collection. One theory registers two users who each create all three groups
 * at sign-up. It then reads one list and checks that both names appear and that no password field
 * is exposed. The other test empties the Community table first and expects a 422 refusal with
 * error code T04.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace TorroNo.Tests
{
    [Collection("api")]
    public class ListTests
    {
        private readonly ApiFactory factory;

        public ListTests(ApiFactory factory)
        {
            this.factory = factory;
        }

        [Theory]
        [InlineData("community", "communityName")]
        [InlineData("family", "familyName")]
        [InlineData("house", "houseName")]
        public async Task List_holds_what_each_user_created_at_registration(string path, string nameProperty)
        {
            var client = factory.CreateClient();
            // Both usernames carry the path, for example "list-a-family" and "list-b-family", so
            // the three theory rows register distinct users.
            foreach (var username in new[] { "list-a-" + path, "list-b-" + path })
            {
                var body = ApiFactory.SignUpBody(username);
                body["community"] = true; body["newCom"] = true; body["communityName"] = username; body["communityUsername"] = username; body["communityPassword"] = "pw";
                body["family"] = true; body["newFam"] = true; body["familyName"] = username;
                body["house"] = true; body["newHouse"] = true; body["houseName"] = username;
                (await client.PostAsJsonAsync("/api/auth/register", body)).EnsureSuccessStatusCode();
            }

            var list = await client.GetFromJsonAsync<JsonElement>("/api/" + path);
            var names = list.EnumerateArray().Select(o => o.GetProperty(nameProperty).GetString()).ToList();

            Assert.Contains("list-a-" + path, names);
            Assert.Contains("list-b-" + path, names);
            // Each community is registered with a password, so this checks that no element of the
            // list response carries that field.
            Assert.DoesNotContain(list.EnumerateArray(), o => o.TryGetProperty("communityPassword", out _));
        }

        [Fact]
        public async Task An_empty_list_is_refused()
        {
            // Every Community row is deleted through the factory's data context before the
            // request, so the endpoint sees an empty table.
            factory.WithDataContext(dataContext =>
            {
                dataContext.Community.RemoveRange(dataContext.Community);
                dataContext.SaveChanges();
            });

            var response = await factory.CreateClient().GetAsync("/api/community");

            Assert.Equal(HttpStatusCode.UnprocessableEntity, response.StatusCode);
            Assert.Equal("T04", (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errorCode").GetString());
        }
    }
}
