/*
 * Builds the Entity Framework Core model. Each entity gets a DbSet, and OnModelCreating links
 * FenmebexUser to Training, Appliances, Education and EMobility through four many-to-many
 * relations. Each relation goes through an explicit join entity whose key is a pair of ids.
 * OnModelCreating also shapes the RefreshToken table and its link to a user.
 */
using TorroNo.Models;
using Microsoft.EntityFrameworkCore;

namespace TorroNo.Data
{
    public class DataContext: DbContext
    {
        /// <summary>
        /// Takes the provider and connection settings from whoever builds the context and passes
        /// them to DbContext unchanged.
        /// </summary>
        public DataContext(DbContextOptions<DataContext> options) : base(options)
        {

        }

        public DbSet<FenmebexUser> FenmebexUsers => Set<FenmebexUser>();
        public DbSet<Dashboard> Dashboard => Set<Dashboard>();
        public DbSet<Training> Training => Set<Training>();
        public DbSet<Education> Education => Set<Education>();
        public DbSet<EMobility> EMobility => Set<EMobility>();
        public DbSet<Appliances> Appliances => Set<Appliances>();
        public DbSet<Family> Family => Set<Family>();
        public DbSet<Community> Community => Set<Community>();
        public DbSet<House> House => Set<House>();
        public DbSet<Prices> Prices => Set<Prices>();
        public DbSet<Wallet> Wallet => Set<Wallet>();
        public DbSet<RefreshToken> RefreshTokens { get; set; } = null!;
        public DbSet<UserTraining> UserTraining => Set<UserTraining>();
        public DbSet<UserAppliance> UserAppliance => Set<UserAppliance>();
        public DbSet<UserEducation> UserEducation => Set<UserEducation>();
        public DbSet<UserEMobility> UserEMobility => Set<UserEMobility>();
        public DbSet<UserFamily> UserFamily => Set<UserFamily>();

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // In UsingEntity, the first lambda links each join row to its Training and the second
            // to its user. The foreign keys are TrainingId and userId. The third lambda configures
            // the join row itself.
            modelBuilder.Entity<FenmebexUser>()
            .HasMany(p => p.Trainings)
            .WithMany(p => p.FenmebexUsers)
            .UsingEntity<UserTraining>(
                j => j
                .HasOne(pt => pt.Training)
                .WithMany(t => t.UserTrainings)
                .HasForeignKey(pt => pt.TrainingId),
                j => j
                .HasOne(pt => pt.FenmebexUser)
                .WithMany(p => p.UserTrainings)
                .HasForeignKey(pt => pt.userId),
                j =>
                {
                    // Inserting a UserTraining with takeTraining left at its CLR default lets the
                    // database stamp the current time.
                    j.Property(pt => pt.takeTraining).HasDefaultValueSql("CURRENT_TIMESTAMP");
                    // The composite key permits one row per user and training pair. Adding the
                    // same pair twice breaks the key on save.
                    j.HasKey(t => new { t.userId, t.TrainingId });
                });

            modelBuilder.Entity<FenmebexUser>()
            .HasMany(p => p.Appliances)
            .WithMany(p => p.FenmebexUsers)
            .UsingEntity<UserAppliance>(
                j => j
                .HasOne(pt => pt.Appliance)
                .WithMany(t => t.UserAppliances)
                .HasForeignKey(pt => pt.ApplianceId),
                j => j
                .HasOne(pt => pt.FenmebexUser)
                .WithMany(p => p.UserAppliances)
                .HasForeignKey(pt => pt.userId),
                j =>
                {
                    // The same one-row-per-pair rule applies to appliances, educations and
                    // e-mobilities. Unlike trainings, those join rows get no default timestamp.
                    j.HasKey(t => new { t.userId, t.ApplianceId });
                });

            modelBuilder.Entity<FenmebexUser>()
            .HasMany(p => p.Educations)
            .WithMany(p => p.FenmebexUsers)
            .UsingEntity<UserEducation>(
                j => j
                .HasOne(pt => pt.Education)
                .WithMany(t => t.UserEducations)
                .HasForeignKey(pt => pt.EducationId),
                j => j
                .HasOne(pt => pt.FenmebexUser)
                .WithMany(p => p.UserEducations)
                .HasForeignKey(pt => pt.userId),
                j =>
                {
                    j.HasKey(t => new { t.userId, t.EducationId });
                });

            modelBuilder.Entity<FenmebexUser>()
            .HasMany(p => p.EMobilities)
            .WithMany(p => p.FenmebexUsers)
            .UsingEntity<UserEMobility>(
                j => j
                .HasOne(pt => pt.EMobility)
                .WithMany(t => t.UserEMobilites)
                .HasForeignKey(pt => pt.EMobilityId),
                j => j
                .HasOne(pt => pt.FenmebexUser)
                .WithMany(p => p.UserEMobilites)
                .HasForeignKey(pt => pt.userId),
                j =>
                {
                    j.HasKey(t => new { t.userId, t.EMobilityId });
                });

            modelBuilder.Entity<RefreshToken>(entity =>
            {
                // datetime keeps whole seconds; MariaDB has no smalldatetime.
                entity.Property(e => e.ExpiryDate).HasColumnType("datetime");

                // IsRequired makes the column NOT NULL. Values longer than 1000 characters do not
                // fit the column.
                entity.Property(e => e.TokenHash)
                    .IsRequired()
                    .HasMaxLength(1000);

                entity.Property(e => e.TokenSalt)
                    .IsRequired()
                    .HasMaxLength(1000);

                // The property Ts is stored in a column named TS.
                entity.Property(e => e.Ts)
                    .HasColumnType("datetime")
                    .HasColumnName("TS");

                // Cascade lets the database delete a user's tokens with the user.
                entity.HasOne(d => d.FenmebexUser)
                    .WithMany(p => p.RefreshTokens)
                    .HasForeignKey(d => d.userId)
                    .OnDelete(DeleteBehavior.Cascade)
                    .HasConstraintName("FK_RefreshToken_User");

                // Without this, the table name would follow the DbSet name RefreshTokens.
                entity.ToTable("RefreshToken");

            });
            
        
        }

    }
}
