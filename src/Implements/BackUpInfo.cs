/*
 * Exports the whole database as a JSON snapshot plus a readable Excel workbook, and imports such a
 * snapshot back. CreateBackUp reads every table through the shared Context into a BackUpSave
 * object, serializes it, and builds three ClosedXML sheets only when components exist. LoadBackUp
 * deserializes the same BackUpSave shape and inserts records inside one transaction in dependency
 * order: components, clients, implementers, snacks with their component links, orders, then
 * messages. Snapshot ids are remapped to database ids, and matching rows are reused instead of
 * duplicated.
 */
using DinerContracts.BindingModels;
using DinerContracts.StoragesContracts;
using DinerContracts.ViewModels;
using DinerDataBaseImplement;
using DinerDataBaseImplement.Models;
using DinerDataModels.Enum;
using DinerDataModels.Models;
using Microsoft.EntityFrameworkCore;
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace DinerDataBaseImplement.Implements
{
    public class BackUpInfo : IBackUpInfo
    {
        /// <summary>
        /// One context lives as long as this object, so both methods share its change tracker, and
        /// rows added by LoadBackUp stay tracked for later calls.
        /// </summary>
        private readonly DinerDatabase Context = new();

        /// <summary>
        /// filePath is a directory. The method returns the full paths it wrote: Backup.json in
        /// every case, and Backup.xlsx only when at least one component exists.
        /// </summary>
        public List<string> CreateBackUp(string filePath)
        {
            List<string> dirInfo = new();
            // Components are loaded into the same context before SnackComponents, so EF fixes up
            // each link's Component and each snack's Components list. Both the sheet code and the
            // JSON copy of snack.Components rely on this, although no Include is used.
            BackUpSave backUp = new()
            {
                Components = Context.Components.OrderBy(x => x.Id).ToList(),
                Snacks = Context.Snacks.OrderBy(x => x.Id).ToList(),
                SnackComponents = Context.SnackComponents.ToList(),
                Clients = Context.Clients.OrderBy(x => x.Id).ToList(),
                Orders = Context.Orders.ToList(),
                Implementers = Context.Implementers.OrderBy(x => x.Id).ToList(),
                Messages = Context.Messages.ToList()
            };

            using FileStream fs = new(Path.Combine(filePath, "Backup.json"), FileMode.Create);
            // FileMode.Create truncates an existing Backup.json. The stream stays open until the
            // method ends, after the workbook has been saved.
            JsonSerializer.Serialize(fs, backUp);

            dirInfo.Add(Path.Combine(filePath, "Backup.json"));

            // With no components the workbook is skipped entirely, even when other tables have
            // rows.
            if (backUp.Components.Count > 0)
            {
                using XLWorkbook workbook = new();

                //компоненты
                var sheet = workbook.Worksheets.Add("Компоненты");

                sheet.Cell(1, 1).Value = "Id";
                sheet.Cell(1, 2).Value = "Название компонента";
                sheet.Cell(1, 3).Value = "Цена";
                sheet.Row(1).Style.Font.SetBold();
                // row points at the next free row of the current sheet; row 1 holds the bold
                // headers.
                int row = 2;
                foreach (var component in backUp.Components)
                {
                    sheet.Cell(row, 1).Value = component.Id;
                    sheet.Cell(row, 2).Value = component.ComponentName;
                    sheet.Cell(row, 3).Value = component.Cost;
                    row++;
                }

                // Блюда и их компоненты
                sheet = workbook.Worksheets.Add("Блюда с компонентами");

                sheet.Cell(1, 1).Value = "Название блюда";
                sheet.Cell(1, 2).Value = "Цена блюда";
                sheet.Cell(1, 3).Value = "Компоненты блюда";
                sheet.Cell(1, 4).Value = "Количество";
                sheet.Row(1).Style.Font.SetBold();
                row = 2;
                foreach (var snack in backUp.Snacks)
                {
                    sheet.Cell(row, 1).Value = snack.SnackName;
                    sheet.Cell(row, 2).Value = snack.Price;
                    // A snack's own row carries its first component link, taken through the
                    // fixed-up Component navigation. A snack without links leaves columns 3 and 4
                    // empty.
                    sheet.Cell(row, 3).Value = backUp.SnackComponents.FirstOrDefault(x =>
                    x.SnackId == snack.Id)
                    ?.Component.ComponentName;
                    sheet.Cell(row, 4).Value = backUp.SnackComponents.FirstOrDefault(x =>
                    x.SnackId == snack.Id)
                    ?.Count;
                    row++;
                    var snackComponents = backUp.SnackComponents.Where(x => x.SnackId
                    == snack.Id).ToList();

                    // Skip(1) drops the link already written on the snack's row. For example, a
                    // snack with A×2 and B×1 gets row n = name, price, A, 2 and row n+1 = blank,
                    // blank, B, 1.
                    foreach (var snackComponent in snackComponents.Skip(1))
                    {
                        sheet.Cell(row, 3).Value = snackComponent.Component.ComponentName;
                        sheet.Cell(row, 4).Value = snackComponent.Count;
                        row++;
                    }
                }

                //Первый лист заказанных блюд
                sheet = workbook.Worksheets.Add("Блюда клиентов");

                sheet.Cell(1, 1).Value = "Заказчик";
                sheet.Cell(1, 2).Value = "Сотрудник, принявщий и обработавший заказ";
                sheet.Cell(1, 3).Value = "Название блюда";
                sheet.Cell(1, 4).Value = "Количество";
                sheet.Cell(1, 5).Value = "Цена";
                sheet.Cell(1, 6).Value = "Сумма";
                sheet.Cell(1, 7).Value = "Статус";
                sheet.Cell(1, 8).Value = "Дата создания заказа";
                sheet.Cell(1, 9).Value = "Дата выполнения заказа";
                sheet.Row(1).Style.Font.SetBold();
                row = 2;

                // Client, implementer and snack names are looked up by id in the snapshot lists. A
                // missing client or snack leaves its cell empty, and an order without an
                // implementer gets the placeholder text.
                foreach (var order in backUp.Orders)
                {
                    sheet.Cell(row, 1).Value = backUp.Clients.FirstOrDefault(x => x.Id == order.ClientId)?.ClientFIO;
                    sheet.Cell(row, 2).Value = backUp.Implementers.FirstOrDefault(x => x.Id == order.ImplementerId)?.ImplementerFIO ?? "Нет";
                    sheet.Cell(row, 3).Value = backUp.Snacks.FirstOrDefault(x => x.Id == order.SnackId)?.SnackName;
                    sheet.Cell(row, 4).Value = order.Count;
                    sheet.Cell(row, 5).Value = backUp.Snacks.FirstOrDefault(x => x.Id == order.SnackId)?.Price;
                    sheet.Cell(row, 6).Value = order.Sum;

                    // A status outside the three cases leaves column 7 empty.
                    switch (order.Status)
                    {
                        case OrderStatus.Принят:
                            sheet.Cell(row, 7).Value = "Принят";
                            break;
                        case OrderStatus.Выполняется:
                            sheet.Cell(row, 7).Value = "Выполняется";
                            break;
                        case OrderStatus.Выполнен:
                            sheet.Cell(row, 7).Value = "Выполнен";
                            break;
                    }

                    // Dates go in as culture-dependent text from ToShortDateString, so Excel sees
                    // strings rather than dates; a null DateImplement gets the placeholder.
                    sheet.Cell(row, 8).Value = order.DateCreate.ToShortDateString();
                    sheet.Cell(row, 9).Value = order.DateImplement is null ?
                    "Нет" : ((DateTime)order.DateImplement).ToShortDateString();
                    row++;
                }

                workbook.SaveAs(Path.Combine(filePath, "Backup.xlsx"));

                dirInfo.Add(Path.Combine(filePath, "Backup.xlsx"));
            }

            return dirInfo;
        }

        /// <summary>
        /// The file is read outside the try block, so a missing or unreadable file raises its own
        /// I/O exception instead of the wrapped one.
        /// </summary>
        public void LoadBackUp(ref string json_file)
        {
            var text = File.ReadAllText(json_file);

            try
            {
                var entity = JsonSerializer.Deserialize<BackUpSave>(text);
                // Every insert shares this transaction, which is committed only at the end. An
                // exception leaves it uncommitted, and disposing it rolls back the rows already
                // saved.
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Id в копии -> Id в базе: записи получают новые Id, а уже имеющиеся не дублируются
                    Dictionary<int, int> componentIds = new(), clientIds = new(), implementerIds = new(), snackIds = new();
                    foreach (var component in entity.Components)
                    {
                        // A component with the same name and cost is reused. Otherwise a copy
                        // without the old Id is added, and SaveChanges runs per item so the
                        // generated Id exists before it is mapped (snapshot 5 matching database
                        // row 12 stores 5 -> 12).
                        var newComponent = Context.Components.FirstOrDefault(x => x.ComponentName == component.ComponentName && x.Cost == component.Cost)
                            ?? Context.Components.Add(Component.Create(new ComponentViewModel
                        {
                            ComponentName = component.ComponentName,
                            Cost = component.Cost
                        })).Entity;
                        Context.SaveChanges();
                        componentIds[component.Id] = newComponent.Id;
                    }
                    foreach (var client in entity.Clients)
                    {
                        // Clients match on FIO plus email; a new client copies FIO, email and
                        // password.
                        var newClient = Context.Clients.FirstOrDefault(x => x.ClientFIO == client.ClientFIO && x.Email == client.Email)
                            ?? Context.Clients.Add(new Client
                        {
                            ClientFIO = client.ClientFIO,
                            Email = client.Email,
                            Password = client.Password
                        }).Entity;
                        Context.SaveChanges();
                        clientIds[client.Id] = newClient.Id;
                    }
                    foreach (var implementer in entity.Implementers)
                    {
                        // Implementers match on FIO plus password; qualification and experience
                        // are copied only for new rows.
                        var newImplementer = Context.Implementers.FirstOrDefault(x => x.ImplementerFIO == implementer.ImplementerFIO && x.Password == implementer.Password)
                            ?? Context.Implementers.Add(new Implementer
                        {
                            ImplementerFIO = implementer.ImplementerFIO,
                            Password = implementer.Password,
                            Qualification = implementer.Qualification,
                            WorkExperience = implementer.WorkExperience
                        }).Entity;
                        Context.SaveChanges();
                        implementerIds[implementer.Id] = newImplementer.Id;
                    }
                    foreach (var snack in entity.Snacks)
                    {
                        // A snack with the same name and price is reused as is, and its component
                        // links are not touched.
                        var elem = Context.Snacks.FirstOrDefault(x => x.SnackName == snack.SnackName && x.Price == snack.Price);
                        if (elem != null)
                        {
                            snackIds[snack.Id] = elem.Id;
                            continue;
                        }

                        Snack newSnack = new()
                        {
                            // как в SnackStorage.Insert, который задаёт Id сам
                            Id = Context.Snacks.Select(x => x.Id).DefaultIfEmpty().Max() + 1,
                            SnackName = snack.SnackName,
                            Price = snack.Price
                        };

                        Context.Snacks.Add(newSnack);
                        Context.SaveChanges();
                        snackIds[snack.Id] = newSnack.Id;

                        // Links come from the JSON copy of snack.Components. Each component id is
                        // translated through componentIds, and an id absent from the snapshot's
                        // components throws KeyNotFoundException, which aborts the whole load.
                        foreach (var component in snack.Components)
                        {
                            Context.SnackComponents.Add(new SnackComponent
                            {
                                ComponentId = componentIds[component.Component.Id],
                                SnackId = newSnack.Id,
                                Count = component.Count
                            });
                            Context.SaveChanges();
                        }
                    }

                    foreach (var order in entity.Orders)
                    {
                        // An order already exists when the remapped client, the remapped snack and
                        // the exact creation time all match; such orders are skipped.
                        if (Context.Orders.Any(x => x.ClientId == clientIds[order.ClientId] && x.SnackId == snackIds[order.SnackId] && x.DateCreate == order.DateCreate))
                        {
                            continue;
                        }

                        // The binding model leaves Id unset, so Order.Create gives 0 and the
                        // database generates the key. Status, sum and both dates are copied as
                        // stored, and a null implementer stays null.
                        Context.Orders.Add(Order.Create(new OrderBindingModel
                        {
                            ClientId = clientIds[order.ClientId],
                            ImplementerId = order.ImplementerId is null ? null : implementerIds[order.ImplementerId.Value],
                            SnackId = snackIds[order.SnackId],
                            Count = order.Count,
                            Sum = order.Sum,
                            Status = order.Status,
                            DateCreate = order.DateCreate,
                            DateImplement = order.DateImplement
                        }));
                        Context.SaveChanges();
                    }
                    foreach (var message in entity.Messages)
                    {
                        // Messages keep their own string key, so an id already present is skipped;
                        // a non-null ClientId is remapped through clientIds.
                        if (Context.Messages.Any(x => x.MessageId == message.MessageId))
                        {
                            continue;
                        }

                        Context.Messages.Add(new MessageInfo
                        {
                            MessageId = message.MessageId,
                            ClientId = message.ClientId is null ? null : clientIds[message.ClientId.Value],
                            SenderName = message.SenderName,
                            Body = message.Body,
                            DateDelivery = message.DateDelivery,
                            Subject = message.Subject
                        });
                        Context.SaveChanges();
                    }
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {

                // Any failure inside the try, including a deserialization error, is rethrown as a
                // plain Exception whose message is a fixed prefix plus the original message.
                throw new Exception($"Ошибка при загрузке резервной копии {ex.Message}");
            }
        }
    }

}
