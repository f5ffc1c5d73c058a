/*
 * Test host for the real application on a dedicated MySQL database, seeded with a small catalog,
 * with helpers to register, log in and query the database. Construction drops the database. The
 * first use of Services then starts Program, whose EnsureCreated rebuilds the schema before the
 * seed rows are added. Every test class in the "api" collection shares this one instance and its
 * data.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using TorroNo.Data;
using TorroNo.Models;

namespace TorroNo.Tests
{
    // Runs the real Program against fenmebex_test, which starts empty on each run
    public class ApiFactory : WebApplicationFactory<Program>
    {
        public const string TestConnection = "server=localhost;database=fenmebex_test;user=fenmebex;password=fenmebex";

        public ApiFactory()
        {
            using (var dataContext = new DataContext(new DbContextOptionsBuilder<DataContext>().UseMySQL(TestConnection).Options))
            {
                // The database is dropped through a separate context because using Services here
                // would start the host, and Program's EnsureCreated would then run against the old
                // schema.
                dataContext.Database.EnsureDeleted();
            }

            // The catalog is filled once the program has created the schema, as the README's SQL does
            WithDataContext(dataContext =>
            {
                // Two rows per catalog table; AuthTests expects registration to give each new user
                // one row per training and appliance.
                dataContext.Training.AddRange(new Training { TrainingName = "Solar", TrainingCredits = 10 }, new Training { TrainingName = "Recycling", TrainingCredits = 25 });
                dataContext.Education.AddRange(new Education { EducationName = "School", EducationCredits = 20 }, new Education { EducationName = "University", EducationCredits = 30 });
                dataContext.EMobility.AddRange(new EMobility { EMobilityName = "Scooter", RentPrice = 5 }, new EMobility { EMobilityName = "E-bike", RentPrice = 8 });
                dataContext.Appliances.AddRange(new Appliances { Name = "Fridge", Price = 300 }, new Appliances { Name = "Oven", Price = 900 });
                dataContext.SaveChanges();
            });
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Points Program's DefaultConnection at the test database, which Program reads inside
            // its DbContext options.
            builder.UseSetting("ConnectionStrings:DefaultConnection", TestConnection);
        }

        /// <summary>
        /// Each call gets its own scope and its own DataContext, so it sees rows that earlier
        /// requests committed.
        /// </summary>
        public void WithDataContext(Action<DataContext> action)
        {
            using var scope = Services.CreateScope();
            action(scope.ServiceProvider.GetRequiredService<DataContext>());
        }

        public static Dictionary<string, object> SignUpBody(string username)
        {
            return new Dictionary<string, object>
            {
                ["username"] = username, ["password"] = "secret", ["confirmPassword"] = "secret",
                ["firstName"] = "First", ["lastName"] = "Last", ["phoneNumber"] = "123", ["email"] = username + "@example.org",
                ["dateofBirth"] = "2000-01-01", ["country"] = "DE", ["region"] = "Berlin"
            };
        }

        public async Task<JsonElement> Login(HttpClient client, string username)
        {
            // The password matches the one that SignUpBody sets; a non-success status throws here.
            var response = await client.PostAsJsonAsync("/api/auth/login", new { username, password = "secret" });
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<JsonElement>();
        }

        // Registers the user and returns a client that carries its access token
        public async Task<HttpClient> SignedInClient(string username, Dictionary<string, object>? signUpBody = null)
        {
            var client = CreateClient();
            (await client.PostAsJsonAsync("/api/auth/register", signUpBody ?? SignUpBody(username))).EnsureSuccessStatusCode();
            var login = await Login(client, username);
            // The access token from the login JSON becomes the default Bearer header for every
            // later request on this client.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.GetProperty("accessToken").GetString());
            return client;
        }
    }

    /// <summary>
    /// Tests in this collection run one after another and share a single ApiFactory.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFactory>
    {
    }
}
