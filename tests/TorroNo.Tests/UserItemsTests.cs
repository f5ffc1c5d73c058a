/*
 * Integration tests for the signed-in user's dashboard, owned items and wallet. Each test signs in
 * its own username through ApiFactory and sometimes alters rows directly through WithDataContext.
 * It then calls the API and checks status codes, error codes or messages, and the returned JSON.
 * CatalogId finds catalog rows by a distinctive credit or price value rather than by fixed keys.
 * The wallet test ties the others together, checking that credits add to the caller's balance and
 * that rents and purchases subtract from it, and only for that caller.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using TorroNo.Models;

namespace TorroNo.Tests
{
    [Collection("api")]
    public class UserItemsTests
    {
        private readonly ApiFactory factory;

        public UserItemsTests(ApiFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task Dashboard_shows_the_user_and_pays_a_service_once()
        {
            var client = await factory.SignedInClient("dash");

            var dashboard = await client.GetFromJsonAsync<JsonElement>("/api/dashboard");
            // Paying Energy twice checks the one-time rule: the second call must be refused, while
            // an unknown category such as Gas is refused with a different message.
            var paid = await client.PutAsync("/api/dashboard/Energy", null);
            var again = await client.PutAsync("/api/dashboard/Energy", null);
            var unknown = await client.PutAsync("/api/dashboard/Gas", null);

            Assert.Equal(1000, dashboard.GetProperty("carbonBalance").GetInt32());
            Assert.Equal(1000, dashboard.GetProperty("bioMass").GetInt32());
            Assert.True((await paid.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("dashboard").GetProperty("energy").GetBoolean());
            Assert.Equal(HttpStatusCode.UnprocessableEntity, again.StatusCode);
            Assert.Equal("User has already paid", (await again.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("error").GetString());
            Assert.Equal("Wrong input in category", (await unknown.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("error").GetString());
        }

        [Fact]
        public async Task Dashboard_of_a_user_without_one_is_refused()
        {
            var client = await factory.SignedInClient("dash-none");
            factory.WithDataContext(dataContext =>
            {
                // Only this user's dashboard row is removed, so both the read and the payment take
                // the no-dashboard path.
                dataContext.Dashboard.RemoveRange(dataContext.Dashboard.Where(d => d.Username == "dash-none"));
                dataContext.SaveChanges();
            });

            var get = await client.GetAsync("/api/dashboard");
            var put = await client.PutAsync("/api/dashboard/Energy", null);

            Assert.Equal(HttpStatusCode.UnprocessableEntity, get.StatusCode);
            Assert.Equal("T05", (await get.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errorCode").GetString());
            Assert.Equal(HttpStatusCode.UnprocessableEntity, put.StatusCode);
            Assert.Equal("User has no dashboard", (await put.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("error").GetString());
        }

        [Theory]
        [InlineData("training", "userTraining", "completed")]
        [InlineData("education", "userEducation", "completed")]
        [InlineData("emobility", "userEMobility", "rent")]
        [InlineData("userappliances", "userAppliance", "bought")]
        public async Task Items_are_listed_and_taken_once_and_an_id_the_user_lacks_is_refused(string path, string item, string flag)
        {
            var client = await factory.SignedInClient("items-" + path);

            var list = await client.GetFromJsonAsync<JsonElement>("/api/" + path);
            // The id comes from the first property whose name ends in "Id" and is not "userId", so
            // one lookup serves all four item types without naming their keys.
            var firstId = list[0].EnumerateObject().First(p => p.Name.EndsWith("Id") && p.Name != "userId").Value.GetInt32();
            var taken = await client.PutAsync("/api/" + path + "/" + firstId, null);
            var again = await client.PutAsync("/api/" + path + "/" + firstId, null);
            // This relies on no item with id 99999 belonging to the user, so the request must be
            // refused with 422.
            var lacking = await client.PutAsync("/api/" + path + "/99999", null);

            // The item starts unflagged, so the true value read later is the effect of the first
            // PUT.
            Assert.False(list[0].GetProperty(flag).GetBoolean());
            Assert.Equal(HttpStatusCode.OK, taken.StatusCode);
            Assert.True((await taken.Content.ReadFromJsonAsync<JsonElement>()).GetProperty(item).GetProperty(flag).GetBoolean());
            Assert.Equal(HttpStatusCode.UnprocessableEntity, again.StatusCode);
            Assert.Equal("T05", (await again.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errorCode").GetString());
            Assert.Equal(HttpStatusCode.UnprocessableEntity, lacking.StatusCode);
        }

        [Fact]
        public async Task Purchases_and_rents_beyond_the_balance_are_refused()
        {
            var client = await factory.SignedInClient("short");
            factory.WithDataContext(dataContext =>
            {
                // A balance of 6 is below every cost tried below: appliances at 300 and 900 and a
                // rent of 8.
                dataContext.FenmebexUsers.Single(u => u.Username == "short").Balance = 6;
                dataContext.SaveChanges();
            });

            var bought = await client.PutAsync("/api/userappliances/" + CatalogId("appliance", 300), null);
            var posted = await client.PostAsJsonAsync("/api/userappliances", new { applianceId = CatalogId("appliance", 900), name = "Oven", price = 900 });
            var rented = await client.PutAsync("/api/emobility/" + CatalogId("emobility", 8), null);
            var wallet = await client.GetFromJsonAsync<JsonElement>("/api/wallet");

            Assert.Equal("T14", (await bought.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errorCode").GetString());
            Assert.Equal("T14", (await posted.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errorCode").GetString());
            Assert.Equal("T14", (await rented.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errorCode").GetString());
            // Zero consumption in the wallet confirms that none of the refused requests was
            // charged.
            Assert.Equal(0, wallet.GetProperty("appliancesCons").GetInt32() + wallet.GetProperty("eMobCons").GetInt32());
        }

        [Fact]
        public async Task Wallet_sums_credits_rents_and_purchases_of_its_user_only()
        {
            var client = await factory.SignedInClient("wallet");
            var other = await factory.SignedInClient("wallet-other");
            // Set inside the callback once SaveChanges has written the new Heater row and filled
            // in its generated key.
            var newApplianceId = 0;
            factory.WithDataContext(dataContext =>
            {
                var appliance = new Appliances { Name = "Heater", Price = 150 };
                dataContext.Appliances.Add(appliance);
                dataContext.SaveChanges();
                newApplianceId = appliance.ApplianceId;
            });

            await client.PutAsync("/api/training/" + CatalogId("training", 25), null);
            await client.PutAsync("/api/education/" + CatalogId("education", 20), null);
            await client.PutAsync("/api/emobility/" + CatalogId("emobility", 8), null);
            await client.PutAsync("/api/userappliances/" + CatalogId("appliance", 300), null);
            // Posting an appliance buys the new catalog item, so the response is expected to be
            // marked bought.
            var added = await client.PostAsJsonAsync("/api/userappliances", new { applianceId = newApplianceId, name = "Heater", price = 150 });
            var wallet = await client.GetFromJsonAsync<JsonElement>("/api/wallet");
            var otherWallet = await other.GetFromJsonAsync<JsonElement>("/api/wallet");

            Assert.True((await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("bought").GetBoolean());
            // The balance starts at 5000, as the other user's wallet shows; credits add and costs
            // subtract: 5000 + 25 + 20 - 8 - 300 - 150 = 4587.
            Assert.Equal(4587, wallet.GetProperty("balance").GetDouble());
            Assert.Equal(25, wallet.GetProperty("trainingCreds").GetInt32());
            Assert.Equal(20, wallet.GetProperty("educationCreds").GetInt32());
            Assert.Equal(8, wallet.GetProperty("eMobCons").GetInt32());
            // Appliance consumption sums both purchases: 300 + 150 = 450.
            Assert.Equal(450, wallet.GetProperty("appliancesCons").GetInt32());
            Assert.Equal(5000, otherWallet.GetProperty("balance").GetDouble());
            // A client without sign-in gets 401, so the wallet is tied to the signed-in user.
            Assert.Equal(HttpStatusCode.Unauthorized, (await factory.CreateClient().GetAsync("/api/wallet")).StatusCode);
        }

        /// <summary>
        /// Returns the id of the single catalog row matching value: training and education by
        /// credits, e-mobility by rent price, and any other catalog name by appliance price. Single
        /// throws when no row or several rows match, which fails the test.
        /// </summary>
        private int CatalogId(string catalog, int value)
        {
            var id = 0;
            factory.WithDataContext(dataContext => id = catalog switch
            {
                "training" => dataContext.Training.Single(t => t.TrainingCredits == value).TrainingId,
                "education" => dataContext.Education.Single(e => e.EducationCredits == value).EducationId,
                "emobility" => dataContext.EMobility.Single(e => e.RentPrice == value).EMobilityId,
                _ => dataContext.Appliances.Single(a => a.Price == value).ApplianceId
            });
            return id;
        }
    }
}
