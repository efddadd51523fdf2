/*
 * Integration tests that run every storage contract and the backup against a real database through
 * DependencyManager, the same path a host uses. Each test inserts rows, edits them, looks them up
 * by id, name or filter, deletes, and checks what is left; the backup test also wipes the
 * database, seeds other rows and loads one backup twice. Parallel runs are disabled because all
 * tests share one database and one container, so one test's EmptyDatabase would wipe another
 * test's rows.
 */
using DinerContracts.BindingModels;
using DinerContracts.DI;
using DinerContracts.StoragesContracts;
using DinerContracts.ViewModels;
using DinerDataBaseImplement;
using DinerDataModels.Enum;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DinerTests
{
    // Each test starts on an empty database, made anew by the plug-in's RegisterServices, as a host calls it.
    public class StorageTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test.
        /// </summary>
        public StorageTests() => EmptyDatabase();

        /// <summary>
        /// The backup test also calls this midway, to clear the data between saving and loading.
        /// </summary>
        private static void EmptyDatabase()
        {
            // The context is disposed right after the drop, before RegisterServices runs.
            using (var context = new DinerDatabase())
            {
                context.Database.EnsureDeleted();
            }
            new DataBaseImplementationExtension().RegisterServices();
        }

        /// <summary>
        /// Resolves again on every call instead of caching, so a test picks up the registrations
        /// made by a mid-test EmptyDatabase.
        /// </summary>
        private static T Resolve<T>() where T : notnull => DependencyManager.Instance.Resolve<T>();

        /// <summary>
        /// The ! assumes Insert succeeded; a null would surface as a NullReferenceException at the
        /// caller's first use.
        /// </summary>
        private static ComponentViewModel AddComponent(string name, double cost) =>
            Resolve<IComponentStorage>().Insert(new ComponentBindingModel { ComponentName = name, Cost = cost })!;

        /// <summary>
        /// Composition keyed by component id: one bread and two cheese at price 90; tests read it
        /// back through Describe.
        /// </summary>
        private static SnackViewModel AddSandwich(ComponentViewModel bread, ComponentViewModel cheese) =>
            Resolve<ISnackStorage>().Insert(new SnackBindingModel
            {
                SnackName = "Бутерброд",
                Price = 90,
                SnackComponents = new() { [bread.Id] = (bread, 1), [cheese.Id] = (cheese, 2) }
            })!;

        /// <summary>
        /// Sorts by component id so the text does not depend on dictionary order; with bread
        /// inserted before cheese, the result is "Хлеб x1, Сыр x2".
        /// </summary>
        private static string Describe(SnackViewModel snack) =>
            string.Join(", ", snack.SnackComponents.OrderBy(x => x.Key).Select(x => $"{x.Value.Item1.ComponentName} x{x.Value.Item2}"));

        [Fact]
        public void Components_AddEditFindFilterDelete()
        {
            var storage = Resolve<IComponentStorage>();
            var bread = AddComponent("Хлеб", 20);
            AddComponent("Сыр", 50);

            // Update takes the full new state by Id and returns it.
            var edited = storage.Update(new ComponentBindingModel { Id = bread.Id, ComponentName = "Батон", Cost = 25 })!;
            Assert.Equal(("Батон", 25.0), (edited.ComponentName, edited.Cost));
            Assert.Equal("Батон", storage.GetElement(new ComponentBindingModel { Id = bread.Id })!.ComponentName);
            // A lookup by the exact new name must find the renamed row.
            Assert.Equal(bread.Id, storage.GetElement(new ComponentBindingModel { ComponentName = "Батон" })!.Id);
            // "Сы" matches only the cheese, and the renamed bread matches nothing.
            Assert.Equal(new[] { "Сыр" }, storage.GetFilteredList(new ComponentBindingModel { ComponentName = "Сы" }).Select(x => x.ComponentName));

            // Delete returns the removed row; after that the id lookup yields null and one
            // component remains.
            Assert.NotNull(storage.Delete(new ComponentBindingModel { Id = bread.Id }));
            Assert.Null(storage.GetElement(new ComponentBindingModel { Id = bread.Id }));
            Assert.Single(storage.GetFullList());
        }

        [Fact]
        public void Snacks_AddWithComponentsGetFilterDelete()
        {
            var storage = Resolve<ISnackStorage>();
            var bread = AddComponent("Хлеб", 20);
            var cheese = AddComponent("Сыр", 50);

            // Key 999 names a component that the fresh database lacks, and the test expects Insert
            // to return null; the final Single count shows no row was left behind.
            Assert.Null(storage.Insert(new SnackBindingModel { SnackName = "Пусто", SnackComponents = new() { [999] = (new ComponentViewModel(), 1) } }));
            var snack = AddSandwich(bread, cheese);
            storage.Insert(new SnackBindingModel { SnackName = "Гренки", Price = 40, SnackComponents = new() { [bread.Id] = (bread, 3) } });

            // Reading back by id must rebuild the composition from the stored links, not from the
            // inserted object.
            var stored = storage.GetElement(new SnackBindingModel { Id = snack.Id })!;
            Assert.Equal(("Бутерброд", 90.0), (stored.SnackName, stored.Price));
            Assert.Equal("Хлеб x1, Сыр x2", Describe(stored));
            // The fragment "Грен" picks only the second snack.
            Assert.Equal(new[] { "Гренки" }, storage.GetFilteredList(new SnackBindingModel { SnackName = "Грен" }).Select(x => x.SnackName));

            Assert.NotNull(storage.Delete(new SnackBindingModel { Id = snack.Id }));
            Assert.Null(storage.GetElement(new SnackBindingModel { Id = snack.Id }));
            Assert.Single(storage.GetFullList());
        }

        [Fact]
        public void Snacks_EditDropsChangesAndAddsComponents()
        {
            var storage = Resolve<ISnackStorage>();
            var bread = AddComponent("Хлеб", 20);
            var cheese = AddComponent("Сыр", 50);
            var ham = AddComponent("Ветчина", 70);
            var snack = AddSandwich(bread, cheese);

            // Sends the full new composition: bread is absent, cheese goes from 2 to 5 and ham is
            // new, so one call must drop, change and add links.
            var updated = storage.Update(new SnackBindingModel
            {
                Id = snack.Id,
                SnackName = "Бутерброд с ветчиной",
                Price = 120,
                SnackComponents = new() { [cheese.Id] = (cheese, 5), [ham.Id] = (ham, 3) }
            });

            Assert.NotNull(updated);
            Assert.Equal("Бутерброд с ветчиной", updated.SnackName);
            // Cheese was inserted before ham and so has the lower id, which puts it first.
            Assert.Equal("Сыр x5, Ветчина x3", Describe(updated));
            // Re-read from storage to prove that the link changes were saved, not just echoed
            // back.
            Assert.Equal("Сыр x5, Ветчина x3", Describe(storage.GetElement(new SnackBindingModel { Id = snack.Id })!));
        }

        [Fact]
        public void Clients_AddEditFindFilterDelete()
        {
            var storage = Resolve<IClientStorage>();
            var ivanov = storage.Insert(new ClientBindingModel { ClientFIO = "Иванов Иван", Email = "ivanov@example.com", Password = "1" })!;
            storage.Insert(new ClientBindingModel { ClientFIO = "Петров Пётр", Email = "petrov@example.com", Password = "2" });

            // Every field changes, including the password, so each one must be written.
            var edited = storage.Update(new ClientBindingModel { Id = ivanov.Id, ClientFIO = "Иванов Илья", Email = "ilya@example.com", Password = "3" })!;
            Assert.Equal(("Иванов Илья", "ilya@example.com", "3"), (edited.ClientFIO, edited.Email, edited.Password));
            // Lookups by email and by full name both see the updated values.
            Assert.Equal(ivanov.Id, storage.GetElement(new ClientBindingModel { Email = "ilya@example.com" })!.Id);
            Assert.Equal(ivanov.Id, storage.GetElement(new ClientBindingModel { ClientFIO = "Иванов Илья" })!.Id);
            // A surname fragment returns only the untouched second client.
            Assert.Equal(new[] { "Петров Пётр" }, storage.GetFilteredList(new ClientBindingModel { ClientFIO = "Петров" }).Select(x => x.ClientFIO));

            Assert.NotNull(storage.Delete(new ClientBindingModel { Id = ivanov.Id }));
            Assert.Null(storage.GetElement(new ClientBindingModel { Id = ivanov.Id }));
            Assert.Single(storage.GetFullList());
        }

        [Fact]
        public void Implementers_AddEditGetFilterDelete()
        {
            var storage = Resolve<IImplementerStorage>();
            var cook = storage.Insert(new ImplementerBindingModel { ImplementerFIO = "Повар Пётр", Password = "1", WorkExperience = 2, Qualification = 3 })!;
            // Experience and qualification are left out, so they stay 0.
            storage.Insert(new ImplementerBindingModel { ImplementerFIO = "Официант Олег", Password = "2" });

            var edited = storage.Update(new ImplementerBindingModel { Id = cook.Id, ImplementerFIO = "Шеф Пётр", Password = "4", WorkExperience = 5, Qualification = 6 })!;
            Assert.Equal(("Шеф Пётр", 5, 6), (edited.ImplementerFIO, edited.WorkExperience, edited.Qualification));
            Assert.Equal("Шеф Пётр", storage.GetElement(new ImplementerBindingModel { Id = cook.Id })!.ImplementerFIO);
            Assert.Equal(new[] { "Официант Олег" }, storage.GetFilteredList(new ImplementerBindingModel { ImplementerFIO = "Олег" }).Select(x => x.ImplementerFIO));
            // An empty name filter is expected to return nothing rather than every row.
            Assert.Empty(storage.GetFilteredList(new ImplementerBindingModel { ImplementerFIO = "" }));

            Assert.NotNull(storage.Delete(new ImplementerBindingModel { Id = cook.Id }));
            Assert.Null(storage.GetElement(new ImplementerBindingModel { Id = cook.Id }));
            Assert.Single(storage.GetFullList());
        }

        [Fact]
        public void Orders_AddUpdateFilterDelete()
        {
            var bread = AddComponent("Хлеб", 20);
            var snack = Resolve<ISnackStorage>().Insert(new SnackBindingModel { SnackName = "Гренки", Price = 40, SnackComponents = new() { [bread.Id] = (bread, 3) } })!;
            var clients = Resolve<IClientStorage>();
            var ivanov = clients.Insert(new ClientBindingModel { ClientFIO = "Иванов Иван", Email = "ivanov@example.com" })!;
            var petrov = clients.Insert(new ClientBindingModel { ClientFIO = "Петров Пётр", Email = "petrov@example.com" })!;
            var cook = Resolve<IImplementerStorage>().Insert(new ImplementerBindingModel { ImplementerFIO = "Повар Пётр" })!;
            var storage = Resolve<IOrderStorage>();

            // Status is not set, so it holds the default Принят, which the next assertion checks.
            var order = storage.Insert(new OrderBindingModel { SnackId = snack.Id, ClientId = ivanov.Id, Count = 2, Sum = 80, DateCreate = new DateTime(2026, 12, 1, 10, 0, 0) })!;
            // Created four days after the first order, so only this one falls inside the later
            // date range below.
            storage.Insert(new OrderBindingModel { SnackId = snack.Id, ClientId = petrov.Id, Count = 1, Sum = 40, DateCreate = new DateTime(2026, 12, 5, 10, 0, 0) });
            Assert.Equal(("Гренки", "Иванов Иван", OrderStatus.Принят), (order.SnackName, order.ClientFIO, order.Status));
            // No implementer yet, so the joined name is null.
            Assert.Null(order.ImplementerFIO);

            // Only Id, Status and ImplementerId are set; the test expects Sum to stay 80 and the
            // implementer's name to be joined in, so the zero Sum in this model must not overwrite
            // the stored one.
            var updated = storage.Update(new OrderBindingModel { Id = order.Id, Status = OrderStatus.Выполняется, ImplementerId = cook.Id })!;
            Assert.Equal((OrderStatus.Выполняется, 80.0, "Повар Пётр"), (updated.Status, updated.Sum, updated.ImplementerFIO));

            Assert.Equal(new[] { order.Id }, storage.GetFilteredList(new OrderBindingModel { ClientId = ivanov.Id }).Select(x => x.Id));
            Assert.Equal(new[] { order.Id }, storage.GetFilteredList(new OrderBindingModel { ImplementerId = cook.Id }).Select(x => x.Id));
            // A range that starts the day after the first order's creation keeps only the second
            // order.
            Assert.Equal(new[] { "Петров Пётр" }, storage.GetFilteredList(new OrderBindingModel { DateFrom = new DateTime(2026, 12, 2), DateTo = new DateTime(2026, 12, 31) }).Select(x => x.ClientFIO));

            Assert.NotNull(storage.Delete(new OrderBindingModel { Id = order.Id }));
            Assert.Null(storage.GetElement(new OrderBindingModel { Id = order.Id }));
            Assert.Single(storage.GetFullList());
        }

        [Fact]
        public void Messages_InsertOnceLinkToSenderListAndGet()
        {
            var client = Resolve<IClientStorage>().Insert(new ClientBindingModel { ClientFIO = "Иванов Иван", Email = "ivanov@example.com" })!;
            var storage = Resolve<IMessageInfoStorage>();

            // The sender equals the client's email, and the test later expects this message to
            // carry that client's id.
            storage.Insert(new MessageInfoBindingModel { MessageId = "m1", SenderName = "ivanov@example.com", Subject = "Заказ", Body = "Когда?", DateDelivery = new DateTime(2026, 12, 1) });
            // The same MessageId again: the test expects this insert to be ignored, keeping the
            // first subject.
            storage.Insert(new MessageInfoBindingModel { MessageId = "m1", SenderName = "other@example.com", Subject = "Дубль" });
            // This sender matches no client, so its ClientId stays null.
            storage.Insert(new MessageInfoBindingModel { MessageId = "m2", SenderName = "stranger@example.com", Subject = "Реклама" });

            var byClient = Assert.Single(storage.GetFilteredList(new MessageInfoBindingModel { ClientId = client.Id }));
            Assert.Equal(("m1", "Заказ", client.Id), (byClient.MessageId, byClient.Subject, byClient.ClientId));
            var second = storage.GetElement(new MessageInfoBindingModel { MessageId = "m2" })!;
            Assert.Equal(("Реклама", (int?)null), (second.Subject, second.ClientId));
            // Two, not three, because the duplicate was dropped.
            Assert.Equal(2, storage.GetFullList().Count);
        }

        [Fact]
        public void BackUp_CreateThenLoadTwiceBesideOtherRows()
        {
            var bread = AddComponent("Хлеб", 20);
            var cheese = AddComponent("Сыр", 50);
            // The rename comes before the backup, so restored rows must show "Батон" at cost 25.
            Resolve<IComponentStorage>().Update(new ComponentBindingModel { Id = bread.Id, ComponentName = "Батон", Cost = 25 });
            var snack = AddSandwich(bread, cheese);
            var client = Resolve<IClientStorage>().Insert(new ClientBindingModel { ClientFIO = "Иванов Иван", Email = "ivanov@example.com", Password = "1" })!;
            var cook = Resolve<IImplementerStorage>().Insert(new ImplementerBindingModel { ImplementerFIO = "Повар Пётр", Password = "2", WorkExperience = 3, Qualification = 4 })!;
            Resolve<IOrderStorage>().Insert(new OrderBindingModel
            {
                SnackId = snack.Id, ClientId = client.Id, ImplementerId = cook.Id, Count = 2, Sum = 180,
                Status = OrderStatus.Выполнен, DateCreate = new DateTime(2026, 12, 1, 10, 0, 0), DateImplement = new DateTime(2026, 12, 1, 11, 0, 0)
            });
            Resolve<IMessageInfoStorage>().Insert(new MessageInfoBindingModel { MessageId = "m1", SenderName = "ivanov@example.com", Subject = "Заказ", Body = "Спасибо", DateDelivery = new DateTime(2026, 12, 2) });
            // A fresh temporary folder, so files from earlier runs cannot satisfy the existence
            // checks.
            var folder = Directory.CreateTempSubdirectory().FullName;

            var files = Resolve<IBackUpInfo>().CreateBackUp(folder);

            // JSON first, spreadsheet second; the load below relies on files[0] being the JSON.
            Assert.Equal(new[] { Path.Combine(folder, "Backup.json"), Path.Combine(folder, "Backup.xlsx") }, files);
            Assert.All(files, file => Assert.True(File.Exists(file)));

            // Wipes everything, then seeds different rows, so restored rows must be added beside
            // them under new ids.
            EmptyDatabase();
            var salt = AddComponent("Соль", 5);
            Resolve<ISnackStorage>().Insert(new SnackBindingModel { SnackName = "Гренки", Price = 40, SnackComponents = new() { [salt.Id] = (salt, 1) } });
            Resolve<IClientStorage>().Insert(new ClientBindingModel { ClientFIO = "Петров Пётр", Email = "petrov@example.com" });
            Resolve<IImplementerStorage>().Insert(new ImplementerBindingModel { ImplementerFIO = "Официант Олег" });
            // Copied into a local because LoadBackUp takes the path by ref, and a list element
            // cannot be passed by ref.
            var json = files[0];
            Resolve<IBackUpInfo>().LoadBackUp(ref json);
            // The second load must add nothing, and every count below matches a single restore.
            Resolve<IBackUpInfo>().LoadBackUp(ref json);

            // Salt was inserted first after the wipe and keeps the lowest id; the two restored
            // components follow it, giving three rows, not five.
            Assert.Equal(new[] { ("Соль", 5.0), ("Батон", 25.0), ("Сыр", 50.0) }, Resolve<IComponentStorage>().GetFullList().OrderBy(x => x.Id).Select(x => (x.ComponentName, x.Cost)));
            // The restored sandwich's links point at the new ids of Батон and Сыр, so Describe
            // yields "Батон x1, Сыр x2".
            Assert.Equal(new[] { ("Гренки", 40.0, "Соль x1"), ("Бутерброд", 90.0, "Батон x1, Сыр x2") },
                Resolve<ISnackStorage>().GetFullList().OrderBy(x => x.Id).Select(x => (x.SnackName, x.Price, Describe(x))));
            // The restored client was added after the seeded one, so it has the highest id.
            var restoredClient = Resolve<IClientStorage>().GetFullList().OrderBy(x => x.Id).Last();
            Assert.Equal(("Иванов Иван", "ivanov@example.com", "1"), (restoredClient.ClientFIO, restoredClient.Email, restoredClient.Password));
            Assert.Equal(2, Resolve<IClientStorage>().GetFullList().Count);
            // The seeded implementer keeps its empty password and zero ratings; the restored one
            // keeps all four backed-up fields.
            Assert.Equal(new[] { ("Официант Олег", "", 0, 0), ("Повар Пётр", "2", 3, 4) },
                Resolve<IImplementerStorage>().GetFullList().OrderBy(x => x.Id).Select(x => (x.ImplementerFIO, x.Password, x.WorkExperience, x.Qualification)));
            // Only the restored order exists, and its snack, client and implementer resolve to the
            // restored rows.
            var order = Assert.Single(Resolve<IOrderStorage>().GetFullList());
            Assert.Equal(("Бутерброд", "Иванов Иван", "Повар Пётр", 2, 180.0, OrderStatus.Выполнен), (order.SnackName, order.ClientFIO, order.ImplementerFIO, order.Count, order.Sum, order.Status));
            Assert.Equal((new DateTime(2026, 12, 1, 10, 0, 0), (DateTime?)new DateTime(2026, 12, 1, 11, 0, 0)), (order.DateCreate, order.DateImplement));
            var message = Assert.Single(Resolve<IMessageInfoStorage>().GetFullList());
            // ClientId must equal the restored client's id in the new database.
            Assert.Equal(("m1", restoredClient.Id, "Заказ", "Спасибо"), (message.MessageId, message.ClientId, message.Subject, message.Body));
        }
    }
}
