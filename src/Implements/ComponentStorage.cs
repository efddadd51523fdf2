/*
 * Entity Framework storage for components. Each method opens its own DinerDatabase, runs one query
 * or change, and returns Component.GetViewModel data, or null when nothing matches. Lookups are by
 * Id, or by exact name when no Id is given. Creation and edits go through Component.Create and
 * Component.Update.
 */
using DinerContracts.BindingModels;
using DinerContracts.StoragesContracts;
using DinerContracts.ViewModels;
using DinerDataBaseImplement.Models;
using DinerDataModels.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DinerDataBaseImplement.Implements
{
    public class ComponentStorage : IComponentStorage
    {
        public ComponentViewModel? Delete(ComponentBindingModel model)
        {
            using var context = new DinerDatabase();
            // Returns the removed component's data, or null when model.Id matches nothing.
            // SnackComponent.ComponentId is required, so EF's default cascade also deletes this
            // component's snack links.
            Component? element = context.Components.FirstOrDefault(rec => rec.Id == model.Id);

            if (element != null)
            {
                context.Components.Remove(element);
                context.SaveChanges();

                return element.GetViewModel;
            }

            return null;
        }

        public ComponentViewModel? GetElement(ComponentBindingModel model)
        {
            if (model is null)
            {
                return null;
            }

            using var context = new DinerDatabase();

            // A set Id decides alone; without one, the name must equal ComponentName exactly, and
            // a model with neither returns null.
            return context.Components.FirstOrDefault(rec => (
            model.Id.HasValue && rec.Id == model.Id) ||
            (model.ComponentName != null && !model.Id.HasValue &&
            rec.ComponentName.Equals(model.ComponentName))
            )?.GetViewModel;
        }

        public List<ComponentViewModel> GetFilteredList(ComponentBindingModel model)
        {
            using var context = new DinerDatabase();
            // A null ComponentName gives an empty list rather than all components; otherwise the
            // name is matched as a substring.
            return context.Components.Where(x => model.ComponentName != null && x.ComponentName.Contains(model.ComponentName)).Select(x => x.GetViewModel).ToList();
        }

        public List<ComponentViewModel> GetFullList()
        {
            using var context = new DinerDatabase();
            return context.Components.Select(x => x.GetViewModel).ToList();
        }

        public ComponentViewModel? Insert(ComponentBindingModel model)
        {
            using var context = new DinerDatabase();
            // A null model.Id becomes 0, so the database assigns the key on SaveChanges.
            Component newComponent = Component.Create(model);

            if (newComponent != null)
            {
                context.Components.Add(newComponent);
                context.SaveChanges();
                return newComponent.GetViewModel;
            }

            return null;
        }

        public ComponentViewModel? Update(ComponentBindingModel model)
        {
            using var context = new DinerDatabase();
            var component = context.Components.FirstOrDefault(rec => rec.Id == model.Id);

            if (component != null)
            {
                // Update changes name and cost only; the row keeps the Id it was found by.
                component.Update(model);
                context.SaveChanges();

                return component.GetViewModel;
            }

            return null;
        }
    }
}
