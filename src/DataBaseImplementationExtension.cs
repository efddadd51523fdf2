using DinerContracts.DI;
using DinerContracts.StoragesContracts;
using DinerDataBaseImplement.Implements;
using DinerDataBaseImplement.Models;

namespace DinerDataBaseImplement
{
    public class DataBaseImplementationExtension : IImplementationExtension
    {
        public int Priority => 2;
        public void RegisterServices()
        {
            {
                var _dependencyManager = DependencyManager.Instance;
                _dependencyManager.RegisterType<IClientStorage, ClientStorage>();
                _dependencyManager.RegisterType<IComponentStorage, ComponentStorage>();
                _dependencyManager.RegisterType<IImplementerStorage, ImplementerStorage>();
                _dependencyManager.RegisterType<IMessageInfoStorage, MessageInfoStorage>();
                _dependencyManager.RegisterType<IOrderStorage, OrderStorage>();
                _dependencyManager.RegisterType<ISnackStorage, SnackStorage>();
                _dependencyManager.RegisterType<IBackUpInfo, BackUpInfo>();
                using var context = new DinerDatabase();
                context.Database.EnsureCreated();
            }
        }
    }
}
