/*
 * Checks that the generated SQL script for all migrations builds the schema on a freshly created
 * MySQL database. It counts the seeded rows, inserts a worker to test identity numbering, and
 * provokes a duplicate voltage name. It also reads the migrations history, using its own scratch
 * database rather than the API factory.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage;
using TorroNo.Data;

namespace TorroNo.Tests
{
    public class MigrationTests
    {
        private const string ScratchConnection = "server=localhost;database=fenmebex_migration;user=fenmebex;password=fenmebex";

        [Fact]
        public void Migration1_script_applies_to_an_empty_database_with_its_seed_rows_identity_columns_and_unique_voltage_names()
        {
            using var dataContext = new DataContext(new DbContextOptionsBuilder<DataContext>().UseMySQL(ScratchConnection).Options);
            dataContext.Database.EnsureDeleted();
            // Create makes an empty database with no tables, unlike EnsureCreated, which would
            // build the schema from the model and leave the script nothing to apply.
            dataContext.GetService<IRelationalDatabaseCreator>().Create();

            dataContext.Database.ExecuteSqlRaw(dataContext.GetService<IMigrator>().GenerateScript());
            dataContext.Database.ExecuteSql($"INSERT INTO Workers (FirstName, LastName, Gender, Login, Id_number) VALUES ({"New"}, {"Worker"}, {1}, {"new"}, {"0004"})");

            Assert.Equal(3, dataContext.Database.SqlQueryRaw<int>("SELECT COUNT(*) AS Value FROM Schedules").Single());
            Assert.Equal(3, dataContext.Database.SqlQueryRaw<int>("SELECT COUNT(*) AS Value FROM SystemInstallations").Single());
            // The worker insert gives no WorkerId, so a maximum of 4 shows the new row received
            // the next identity value after the seeded workers.
            Assert.Equal(4, dataContext.Database.SqlQueryRaw<int>("SELECT MAX(WorkerId) AS Value FROM Workers").Single());
            Assert.ThrowsAny<Exception>(() => dataContext.Database.ExecuteSql($"INSERT INTO AcVoltages (ACName, Voltage) VALUES ({"АБ_Абз.12"}, {380.0})"));
            Assert.Equal("20230106203007_Migration1", dataContext.Database.SqlQueryRaw<string>("SELECT MigrationId AS Value FROM __EFMigrationsHistory").Single());
        }
    }
}
