/*
 * Entity Framework Core context for the diner data, with one DbSet per entity. When no options
 * come from outside, it configures itself for PostgreSQL through Npgsql. Storage methods mostly
 * create their own instance with new DinerDatabase(), so each instance tracks only what that call
 * loads or adds.
 */
using Microsoft.EntityFrameworkCore;
using DinerDataBaseImplement.Models;

namespace DinerDataBaseImplement
{
    public class DinerDatabase : DbContext
    {
        protected override void OnConfiguring(DbContextOptionsBuilder
        optionsBuilder)
        {
            // The built-in setup runs only when no options were supplied, for example when the
            // context was not built from external DbContextOptions. The legacy timestamp switch
            // lets Npgsql store DateTime values of any Kind, such as the local times in Order and
            // MessageInfo.
            if (!optionsBuilder.IsConfigured)
            {
                // PostgreSQL stands in for SQL Server Express, which can't run here
                AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
                optionsBuilder.UseNpgsql("Host=localhost;Database=DinerDatabase;Username=postgres;Password=postgres");
            }
            base.OnConfiguring(optionsBuilder);
        }

        public virtual DbSet<Component> Components { set; get; }
        public virtual DbSet<Snack> Snacks { set; get; }
        public virtual DbSet<SnackComponent> SnackComponents { set; get; }
        public virtual DbSet<Order> Orders { set; get; }
        public virtual DbSet<Client> Clients { set; get; }
        public virtual DbSet<Implementer> Implementers { set; get; }
        /// <summary>
        /// Messages are keyed by their string MessageId, not by a generated integer.
        /// </summary>
        public virtual DbSet<MessageInfo> Messages { set; get; }
    }
}
