/*
 * Removes the seeded catalog rows from three tables and puts them back on rollback. Up deletes
 * three Educations rows, one EMobilities row and four Trainings rows, each by its primary key
 * value. Down inserts the same rows with the same keys, names and credit or price values, so
 * running Up and then Down leaves the seed data as it was. Neither method changes the schema.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Fenmebex.Api.Migrations.MariaDb
{
    /// <inheritdoc />
    public partial class NameChangeToFenmebexUserFinal : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DeleteData matches on a single key column, so only the row with EducationId 1 is
            // removed and any other rows in the table stay.
            migrationBuilder.DeleteData(
                table: "Educations",
                keyColumn: "EducationId",
                keyValue: 1);

            migrationBuilder.DeleteData(
                table: "Educations",
                keyColumn: "EducationId",
                keyValue: 2);

            migrationBuilder.DeleteData(
                table: "Educations",
                keyColumn: "EducationId",
                keyValue: 3);

            migrationBuilder.DeleteData(
                table: "EMobilities",
                keyColumn: "EMobilityId",
                keyValue: 1);

            migrationBuilder.DeleteData(
                table: "Trainings",
                keyColumn: "TrainingId",
                keyValue: 1);

            migrationBuilder.DeleteData(
                table: "Trainings",
                keyColumn: "TrainingId",
                keyValue: 2);

            migrationBuilder.DeleteData(
                table: "Trainings",
                keyColumn: "TrainingId",
                keyValue: 3);

            migrationBuilder.DeleteData(
                table: "Trainings",
                keyColumn: "TrainingId",
                keyValue: 4);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // With a two-dimensional array, each inner set becomes one row in the column order
            // given, so { 1, 10, ... } becomes EducationId 1 with EducationCredits 10.
            migrationBuilder.InsertData(
                table: "Educations",
                columns: new[] { "EducationId", "EducationCredits", "EducationName" },
                values: new object[,]
                {
                    { 1, 10, "Primary School" },
                    { 2, 20, "High School" },
                    { 3, 30, "University" }
                });

            // A single row uses a flat object array instead of a two-dimensional one.
            migrationBuilder.InsertData(
                table: "EMobilities",
                columns: new[] { "EMobilityId", "EMobilityName", "RentPrice" },
                values: new object[] { 1, "Electric Scooter", 5 });

            // Keys are given explicitly, so the restored rows get back the ids 1 through 4 that Up
            // deleted.
            migrationBuilder.InsertData(
                table: "Trainings",
                columns: new[] { "TrainingId", "TrainingCredits", "TrainingName" },
                values: new object[,]
                {
                    { 1, 5, "Lezgi Programming for Dummies" },
                    { 2, 10, "Solar Panel Maintenance" },
                    { 3, 25, "When Is Recycling Collection Day Again" },
                    { 4, 15, "Growing Potato's From A Tupperware Within Your Closet" }
                });
        }
    }
}
