/*
 * Entity Framework storage for implementers. Each method opens its own DinerDatabase, runs one
 * query or change, and returns Implementer.GetViewModel data, or null when nothing matches. Single
 * lookups work only by Id, and list filtering works only by FIO substring. Creation and edits go
 * through Implementer.Create and Implementer.Update.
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
    public class ImplementerStorage : IImplementerStorage
    {
        public ImplementerViewModel? Delete(ImplementerBindingModel model)
        {
            using var context = new DinerDatabase();
            // Returns the removed implementer's data, or null when model.Id matches nothing.
            Implementer? element = context.Implementers.FirstOrDefault(rec => rec.Id == model.Id);

            if (element != null)
            {
                context.Implementers.Remove(element);
                context.SaveChanges();
                return element.GetViewModel;
            }

            return null;
        }

        public ImplementerViewModel? GetElement(ImplementerBindingModel model)
        {
            if (model is null)
            {
                return null;
            }

            using var context = new DinerDatabase();

            // Only Id is considered, so a model without an Id returns null even when other fields
            // are set.
            return context.Implementers.FirstOrDefault(rec => (model.Id.HasValue && rec.Id == model.Id))?.GetViewModel;
        }

        public List<ImplementerViewModel> GetFilteredList(ImplementerBindingModel model)
        {
            using var context = new DinerDatabase();
            // A null or empty FIO returns an empty list instead of every implementer.
            if (string.IsNullOrEmpty(model.ImplementerFIO))
            {
                return new();
            }
            return context.Implementers.Where(rc => rc.ImplementerFIO.Contains(model.ImplementerFIO)).Select(x => x.GetViewModel).ToList();
        }

        public List<ImplementerViewModel> GetFullList()
        {
            using var context = new DinerDatabase();
            return context.Implementers.Select(x => x.GetViewModel).ToList();
        }

        public ImplementerViewModel? Insert(ImplementerBindingModel model)
        {
            using var context = new DinerDatabase();
            // A null model.Id becomes 0, letting the database generate the key.
            var newImplementer = Implementer.Create(model);
            if (newImplementer != null)
            {
                context.Implementers.Add(newImplementer);
                context.SaveChanges();
                return newImplementer.GetViewModel;
            }

            return null;
        }

        public ImplementerViewModel? Update(ImplementerBindingModel model)
        {
            using var context = new DinerDatabase();
            var element = context.Implementers.FirstOrDefault(rec => rec.Id == model.Id);

            if (element != null)
            {
                // The row is found by model.Id, so the Id that Implementer.Update writes back
                // equals the current one; the other four fields are overwritten.
                element.Update(model);
                context.SaveChanges();

                return element.GetViewModel;
            }

            return null;
        }
    }
}
