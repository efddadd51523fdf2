/*
 * Entity Framework storage for snacks and their component lists. Reads include Components and each
 * link's Component, because Snack.GetViewModel builds its component dictionary from them. Insert
 * assigns the next Id itself and builds the links through Snack.Create. Update changes the snack's
 * fields and then its links through Snack.UpdateComponents inside one transaction.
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
    public class SnackStorage : ISnackStorage
    {
        public SnackViewModel? Delete(SnackBindingModel model)
        {
            using var context = new DinerDatabase();
            // Components are not loaded, so the returned view model has an empty component
            // dictionary. Links and orders require a SnackId, so EF's default cascade removes them
            // with the snack.
            Snack? element = context.Snacks.FirstOrDefault(rec => rec.Id == model.Id);

            if (element != null)
            {
                context.Snacks.Remove(element);
                context.SaveChanges();
                return element.GetViewModel;
            }

            return null;
        }

        public SnackViewModel? GetElement(SnackBindingModel model)
        {
            if (model is null)
            {
                return null;
            }

            using var context = new DinerDatabase();

            // Only Id is used for lookup; a model without an Id returns null.
            return context.Snacks.Include(x => x.Components).ThenInclude(x => x.Component).FirstOrDefault(rec => model.Id.HasValue && rec.Id == model.Id)?.GetViewModel;
        }

        public List<SnackViewModel> GetFilteredList(SnackBindingModel model)
        {
            using var context = new DinerDatabase();
            // A null SnackName returns every snack; otherwise the name is matched as a substring.
            return context.Snacks.Include(x => x.Components).ThenInclude(x => x.Component).Where(rec => model.SnackName == null || rec.SnackName.Contains(model.SnackName)).Select(x => x.GetViewModel).ToList();
        }

        public List<SnackViewModel> GetFullList()
        {
            using var context = new DinerDatabase();
            return context.Snacks.Include(rec => rec.Components).ThenInclude(x => x.Component).Select(rec => rec.GetViewModel).ToList();
        }

        public SnackViewModel? Insert(SnackBindingModel model)
        {
            using var context = new DinerDatabase();
            // The Id is computed here rather than generated by the database: max existing Id + 1,
            // or 1 when the table is empty.
            int maxSnackId = context.Snacks.Select(x => x.Id).DefaultIfEmpty().Max();
            // This check passes when at least one key names an existing component. Snack.Create
            // then looks up every key with First, which throws for an unknown id.
            if (!context.Components.Any(x => model.SnackComponents.Keys.Contains(x.Id)))
            {
                return null;
            }

            // The computed Id is written into the caller's model as well.
            model.Id = maxSnackId + 1;
            Snack newSnack = Snack.Create(context, model);
            context.Snacks.Add(newSnack);
            context.SaveChanges();

            return newSnack.GetViewModel;
        }

        public SnackViewModel? Update(SnackBindingModel model)
        {
            using var context = new DinerDatabase();
            // Links are included so that Snack.UpdateComponents and the component check work on
            // loaded data.
            Snack? element = context.Snacks.Include(x => x.Components).FirstOrDefault(x => x.Id == model.Id);

            if (element is null || !context.Components.Any(x => model.SnackComponents.Keys.Contains(x.Id)))
            {
                return null;
            }

            // UpdateComponents calls SaveChanges several times. The transaction makes the field
            // update and the link changes succeed or roll back together, and any exception returns
            // null.
            using var transaction = context.Database.BeginTransaction();

            try
            {
                element.Update(model);
                context.SaveChanges();
                element.UpdateComponents(context, model);
                transaction.Commit();

                // A new context reloads the snack, so the returned components reflect the rows
                // just saved.
                return GetElement(new SnackBindingModel { Id = element.Id });
            }
            catch
            {
                transaction.Rollback();
                return null;
            }
            
        }
    }
}
