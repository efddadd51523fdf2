/*
 * Entity Framework storage for orders. Every read eagerly loads Client, Implementer and Snack,
 * because Order.GetViewModel reads Snack.SnackName and Client.ClientFIO directly and would throw
 * without them. Insert and Update save the change and then reload the order the same way, so
 * callers get names as well as ids. Lists filter by client, by implementer, or by creation date
 * range.
 */
using DinerContracts.BindingModels;
using DinerContracts.StoragesContracts;
using DinerContracts.ViewModels;
using DinerDataBaseImplement.Models;
using DinerDataModels.Enum;
using DinerDataModels.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;

namespace DinerDataBaseImplement.Implements
{
    public class OrderStorage : IOrderStorage
    {
        public OrderViewModel? Delete(OrderBindingModel model)
        {
            using var context = new DinerDatabase();
            // Returns the deleted order with its names filled, or null when model.Id matches
            // nothing.
            Order? element = context.Orders.Include(rec => rec.Client).Include(rec => rec.Implementer).Include(rec => rec.Snack).FirstOrDefault(rec => rec.Id == model.Id);

            if (element != null)
            {
                context.Orders.Remove(element);
                context.SaveChanges();
                return element.GetViewModel;
            }

            return null;
        }

        public OrderViewModel? GetElement(OrderBindingModel model)
        {
            if (model is null)
            {
                return null;
            }
            using var context = new DinerDatabase();
            // A match requires model.Id to be set and model.ImplementerId to be unset; a model
            // carrying an implementer id returns null even for a valid Id.
            return context.Orders.Include(rec => rec.Client).Include(rec => rec.Implementer).Include(rec => rec.Snack).FirstOrDefault(rec => !model.ImplementerId.HasValue && (model.Id.HasValue && rec.Id == model.Id))?.GetViewModel;
        }

        public List<OrderViewModel> GetFilteredList(OrderBindingModel model)
        {
            using var context = new DinerDatabase();
            if (model is null)
            {
                return new();
            }
            // Filters are tried in order, and only the first one present is used: client, then
            // implementer, then the inclusive DateFrom–DateTo range on DateCreate.
            if (model.ClientId.HasValue)
            {
                return context.Orders.Include(rec => rec.Client).Include(rec => rec.Implementer).Include(rec => rec.Snack).Where(rec => rec.ClientId == model.ClientId).Select(x => x.GetViewModel).ToList();
            }
            else if (model.ImplementerId.HasValue)
            {
                return context.Orders.Include(rec => rec.Client).Include(rec => rec.Implementer).Include(rec => rec.Snack).Where(rec => rec.ImplementerId == model.ImplementerId).Select(x => x.GetViewModel).ToList();
            }
            return context.Orders.Include(rec => rec.Client).Include(rec => rec.Implementer).Include(rec => rec.Snack).Where(rec => rec.DateCreate >= model.DateFrom && rec.DateCreate <= model.DateTo).Select(x => x.GetViewModel).ToList();
        }

        public List<OrderViewModel> GetFullList()
        {
            using var context = new DinerDatabase();
            return context.Orders.Include(rec => rec.Client).Include(rec => rec.Implementer).Include(rec => rec.Snack).Select(x => x.GetViewModel).ToList();
        }

        public OrderViewModel? Insert(OrderBindingModel model)
        {
            using var context = new DinerDatabase();
            // Order.Create returns null only for a null model; a null ClientId becomes 0.
            var newOrder = Order.Create(model);

            if (newOrder != null)
            {
                context.Orders.Add(newOrder);
                context.SaveChanges();
                // The order is queried again after saving, because the new entity has no
                // navigations loaded and the database has now filled its Id.
                return context.Orders.Include(rec => rec.Client).Include(rec => rec.Implementer).Include(rec => rec.Snack).FirstOrDefault(rec => rec.Id == newOrder.Id)?.GetViewModel;
            }

            return null;
        }

        public OrderViewModel? Update(OrderBindingModel model)
        {
            using var context = new DinerDatabase();
            var element = context.Orders.Include(rec => rec.Client).Include(rec => rec.Implementer).Include(rec => rec.Snack).FirstOrDefault(rec => rec.Id == model.Id);
            if (element != null)
            {
                // Order.Update changes only status, implementer, completion date and a non-zero
                // sum.
                element.Update(model);
                context.SaveChanges();
                // The fresh binding model has only Id set, so the ImplementerId guard in
                // GetElement passes; it opens a new context and reloads all navigations.
                return GetElement(new OrderBindingModel { Id = element.Id });
            }

            return null;
        }
    }
}
