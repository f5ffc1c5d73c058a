/*
 * End-to-end tests of registration, login, token refresh and logout, driven over HTTP against the
 * shared test host and checked through the responses and the database. Because the database
 * persists across tests, each test registers its own usernames. Repeated registrations of the same
 * name are expected to fail without stopping the test. Error codes in the JSON errorCode field are
 * asserted alongside the status codes.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using TorroNo.Helpers;

namespace TorroNo.Tests
{
    [Collection("api")]
    public class AuthTests
    {
        private readonly ApiFactory factory;

        public AuthTests(ApiFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task Register_stores_user_with_dashboard_wallet_catalog_and_new_family_house_community()
        {
            var body = ApiFactory.SignUpBody("reg-new");
            // These flags and names make registration create a family, a house and a community, as
            // the assertions below check.
            body["family"] = true; body["newFam"] = true; body["familyName"] = "Fam"; body["member1"] = "Kid";
            body["house"] = true; body["newHouse"] = true; body["houseName"] = "Home";
            body["community"] = true; body["newCom"] = true; body["communityName"] = "Com"; body["communityPassword"] = "compw";

            var response = await factory.CreateClient().PostAsJsonAsync("/api/auth/register", body);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            factory.WithDataContext(dataContext =>
            {
                var user = dataContext.FenmebexUsers.Single(u => u.Username == "reg-new");
                Assert.Equal("Fam", dataContext.Family.Single(f => f.FamilyId == user.FamilyId).FamilyName);
                Assert.Equal("Kid", dataContext.UserFamily.Single(f => f.userId == user.userId && f.FamilyId == user.FamilyId).Member1);
                Assert.Equal("Home", dataContext.House.Single(h => h.HouseId == user.HouseId).HouseName);
                var community = dataContext.Community.Single(c => c.CommunityId == user.CommunityId);
                Assert.Equal("Com", community.CommunityName);
                // The community password is checked by rehashing compw with the stored salt, so it
                // must be stored hashed and not as plain text.
                Assert.Equal(PasswordHelper.HashUsingPbkdf2("compw", Convert.FromBase64String(community.CommunityPasswordSalt!)), community.CommunityPassword);
                // A fresh account starts with a carbon balance of 1000 and a wallet balance of
                // 5000.
                Assert.Equal(1000, dataContext.Dashboard.Single(d => d.userId == user.userId).CarbonBalance);
                Assert.Equal(5000, dataContext.Wallet.Single(w => w.userId == user.userId).Balance);
                // The counts are compared with the seeded catalog of two rows each, so one
                // per-user row is expected for each training and each appliance.
                Assert.Equal(dataContext.Training.Count(), dataContext.UserTraining.Count(t => t.userId == user.userId));
                Assert.Equal(dataContext.Appliances.Count(), dataContext.UserAppliance.Count(a => a.userId == user.userId));
            });
        }

        [Fact]
        public async Task Register_refuses_a_taken_username_and_missing_fields()
        {
            var client = factory.CreateClient();
            // The first registration creates the name, and its result is not checked.
            await client.PostAsJsonAsync("/api/auth/register", ApiFactory.SignUpBody("reg-taken"));

            var taken = await client.PostAsJsonAsync("/api/auth/register", ApiFactory.SignUpBody("reg-taken"));
            var missing = await client.PostAsJsonAsync("/api/auth/register", new { username = "reg-missing" });

            Assert.Equal(HttpStatusCode.UnprocessableEntity, taken.StatusCode);
            Assert.Equal("S02", (await taken.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errorCode").GetString());
            // A body holding only a username must be refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, missing.StatusCode);
        }

        [Fact]
        public async Task Login_gives_an_access_token_that_opens_authorized_endpoints()
        {
            var client = await factory.SignedInClient("login-ok");

            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/dashboard")).StatusCode);
            // A client without the header must get 401 on the same endpoint.
            Assert.Equal(HttpStatusCode.Unauthorized, (await factory.CreateClient().GetAsync("/api/dashboard")).StatusCode);
        }

        /// <summary>
        /// A wrong password gives 401 with L03, an unregistered name gives 401 with L02, and an
        /// empty username gives 400 with L01.
        /// </summary>
        [Theory]
        [InlineData("login-ok2", "wrong", HttpStatusCode.Unauthorized, "L03")]
        [InlineData("login-nobody", "secret", HttpStatusCode.Unauthorized, "L02")]
        [InlineData("", "secret", HttpStatusCode.BadRequest, "L01")]
        public async Task Login_refuses_wrong_password_unknown_user_and_empty_username(string username, string password, HttpStatusCode status, string errorCode)
        {
            var client = factory.CreateClient();
            // Each of the three cases registers login-ok2 again; after the first run that call
            // returns 422 and is ignored, since only the account's existence matters.
            await client.PostAsJsonAsync("/api/auth/register", ApiFactory.SignUpBody("login-ok2"));

            var response = await client.PostAsJsonAsync("/api/auth/login", new { username, password });

            Assert.Equal(status, response.StatusCode);
            Assert.Equal(errorCode, (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errorCode").GetString());
        }

        [Fact]
        public async Task Refresh_token_gives_a_new_working_pair_and_refuses_wrong_or_missing_tokens()
        {
            var client = factory.CreateClient();
            await client.PostAsJsonAsync("/api/auth/register", ApiFactory.SignUpBody("refresh"));
            var login = await factory.Login(client, "refresh");
            var userId = UserId("refresh");

            // The login's refresh token yields a new pair of access and refresh tokens.
            var refreshed = await client.PostAsJsonAsync("/api/auth/refresh_token", new { userId, refreshToken = login.GetProperty("refreshToken").GetString() });
            var pair = await refreshed.Content.ReadFromJsonAsync<JsonElement>();
            // This call uses the refreshed pair's token, which must be accepted in turn.
            var again = await client.PostAsJsonAsync("/api/auth/refresh_token", new { userId, refreshToken = pair.GetProperty("refreshToken").GetString() });
            var wrong = await client.PostAsJsonAsync("/api/auth/refresh_token", new { userId, refreshToken = "wrong" });
            // User id 0 matches no account.
            var noUser = await client.PostAsJsonAsync("/api/auth/refresh_token", new { userId = 0, refreshToken = "wrong" });
            // A body without refreshToken must come back with error code R01.
            var noToken = await client.PostAsJsonAsync("/api/auth/refresh_token", new { userId });

            Assert.Equal(HttpStatusCode.OK, refreshed.StatusCode);
            var request = new HttpRequestMessage(HttpMethod.Get, "/api/dashboard");
            request.Headers.Authorization = new("Bearer", pair.GetProperty("accessToken").GetString());
            // The access token from the refresh must open the dashboard.
            Assert.Equal(HttpStatusCode.OK, (await client.SendAsync(request)).StatusCode);
            Assert.Equal(HttpStatusCode.OK, again.StatusCode);
            Assert.Equal(HttpStatusCode.UnprocessableEntity, wrong.StatusCode);
            // An unknown user id returns 400, while a wrong token for a real user returns 422.
            Assert.Equal(HttpStatusCode.BadRequest, noUser.StatusCode);
            Assert.Equal("R01", (await noToken.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errorCode").GetString());
        }

        [Fact]
        public async Task Logout_ends_the_refresh_token()
        {
            var client = await factory.SignedInClient("logout");
            // A second login supplies a refresh token to try after logout, while the client keeps
            // the first login's access token for the logout call.
            var login = await factory.Login(client, "logout");

            var logout = await client.PostAsync("/api/auth/logout", null);
            var refresh = await client.PostAsJsonAsync("/api/auth/refresh_token", new { userId = UserId("logout"), refreshToken = login.GetProperty("refreshToken").GetString() });

            Assert.Equal(HttpStatusCode.OK, logout.StatusCode);
            // After logout the refresh token must be refused with 422.
            Assert.Equal(HttpStatusCode.UnprocessableEntity, refresh.StatusCode);
        }

        /// <summary>
        /// Looks up a user id directly in the database, assigning it from inside the callback
        /// because WithDataContext takes an Action that returns nothing.
        /// </summary>
        private int UserId(string username)
        {
            var userId = 0;
            factory.WithDataContext(dataContext => userId = dataContext.FenmebexUsers.Single(u => u.Username == username).userId);
            return userId;
        }
    }
}
