/*
 * Console demo that seeds one row of each kind through the storages the plug-in registers, prints
 * every list, and writes a backup to a folder given as the first argument. The storages are
 * resolved only after RegisterServices, because nothing else in this program registers them.
 */
using DinerContracts.BindingModels;
using DinerContracts.DI;
using DinerContracts.StoragesContracts;
using DinerDataBaseImplement;
using DinerDataModels.Enum;

// The host's part: load the plug-in, register its storages, take them from DependencyManager.
new DataBaseImplementationExtension().RegisterServices();
// Resolve throws if the plug-in did not register a storage type, as GetRequiredService does.
var components = DependencyManager.Instance.Resolve<IComponentStorage>();
var snacks = DependencyManager.Instance.Resolve<ISnackStorage>();
var clients = DependencyManager.Instance.Resolve<IClientStorage>();
var implementers = DependencyManager.Instance.Resolve<IImplementerStorage>();
var orders = DependencyManager.Instance.Resolve<IOrderStorage>();

// The ! assumes Insert returned a view model; its Id becomes a key in the snack composition below.
var bread = components.Insert(new ComponentBindingModel { ComponentName = "Хлеб", Cost = 20 })!;
var cheese = components.Insert(new ComponentBindingModel { ComponentName = "Сыр", Cost = 50 })!;
// Composition keys must be the ids that Insert just returned; values pair each component with its
// count, here one bread and two cheese.
var snack = snacks.Insert(new SnackBindingModel
{
    SnackName = "Бутерброд",
    Price = 90,
    SnackComponents = new() { [bread.Id] = (bread, 1), [cheese.Id] = (cheese, 2) }
})!;
var client = clients.Insert(new ClientBindingModel { ClientFIO = "Иванов Иван", Email = "ivanov@example.com", Password = "pass" })!;
var implementer = implementers.Insert(new ImplementerBindingModel { ImplementerFIO = "Петров Пётр", Password = "pass", WorkExperience = 3, Qualification = 2 })!;
// Sum is typed in as Price 90 × Count 2 = 180; nothing here computes it.
orders.Insert(new OrderBindingModel { SnackId = snack.Id, ClientId = client.Id, ImplementerId = implementer.Id, Count = 2, Sum = 180, Status = OrderStatus.Принят, DateCreate = DateTime.Now });

foreach (var c in components.GetFullList())
    Console.WriteLine($"Компонент {c.Id}: {c.ComponentName}, {c.Cost}");
foreach (var s in snacks.GetFullList())
    Console.WriteLine($"Блюдо {s.Id}: {s.SnackName}, {s.Price}; {string.Join(", ", s.SnackComponents.Values.Select(x => $"{x.Item1.ComponentName} x{x.Item2}"))}");
foreach (var c in clients.GetFullList())
    Console.WriteLine($"Клиент {c.Id}: {c.ClientFIO}, {c.Email}");
foreach (var i in implementers.GetFullList())
    Console.WriteLine($"Исполнитель {i.Id}: {i.ImplementerFIO}");
foreach (var o in orders.GetFullList())
    Console.WriteLine($"Заказ {o.Id}: {o.SnackName} x{o.Count} для {o.ClientFIO}, исполнитель {o.ImplementerFIO}, {o.Status}, {o.Sum}, {o.DateCreate}");

// Given a folder, also write the backup there.
if (args.Length > 0)
{
    // Creates the folder when it is missing and does nothing when it exists, so CreateBackUp
    // always receives an existing folder.
    Directory.CreateDirectory(args[0]);
    foreach (var path in DependencyManager.Instance.Resolve<IBackUpInfo>().CreateBackUp(args[0]))
        Console.WriteLine($"Резервная копия: {path}");
}
