/*
 * Registers the database-backed storage classes with the shared DependencyManager and prepares the
 * database. RegisterServices maps each storage contract to its Entity Framework implementation. It
 * then opens a short-lived DinerDatabase so the schema exists before any registered storage opens
 * its own context.
 */
using DinerContracts.DI;
using DinerContracts.StoragesContracts;
using DinerDataBaseImplement.Implements;
using DinerDataBaseImplement.Models;

namespace DinerDataBaseImplement
{
    public class DataBaseImplementationExtension : IImplementationExtension
    {
        /// <summary>
        /// Fixed priority value this extension reports through IImplementationExtension.
        /// </summary>
        public int Priority => 2;
        public void RegisterServices()
        {
            var dependencyManager = DependencyManager.Instance;
            dependencyManager.RegisterType<IClientStorage, ClientStorage>();
            dependencyManager.RegisterType<IComponentStorage, ComponentStorage>();
            dependencyManager.RegisterType<IImplementerStorage, ImplementerStorage>();
            dependencyManager.RegisterType<IMessageInfoStorage, MessageInfoStorage>();
            dependencyManager.RegisterType<IOrderStorage, OrderStorage>();
            dependencyManager.RegisterType<ISnackStorage, SnackStorage>();
            dependencyManager.RegisterType<IBackUpInfo, BackUpInfo>();
            // The context is disposed when the method returns. EnsureCreated builds the database
            // and every table for the DbSets only when the database is missing; it leaves an
            // existing database untouched, so later model changes are not applied to it.
            using var context = new DinerDatabase();
            context.Database.EnsureCreated();
        }
    }
}
