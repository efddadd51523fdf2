/*
 * Entity Framework storage for clients. Each method opens its own DinerDatabase, runs one query or
 * change, and returns Client.GetViewModel data, or null when nothing matches. Lookups are by Id,
 * or by FIO or email when no Id is given. Creation and edits go through Client.Create and
 * Client.Update.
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
    public class ClientStorage : IClientStorage
    {
        /// <summary>
        /// Returns the removed client's data, or null when no row has model.Id. Orders require a
        /// ClientId, so EF's default cascade deletes a client's orders with it.
        /// </summary>
        public ClientViewModel? Delete(ClientBindingModel model)
        {
            using var context = new DinerDatabase();
            Client? element = context.Clients.FirstOrDefault(rec => rec.Id == model.Id);

            if (element != null)
            {
                context.Clients.Remove(element);
                context.SaveChanges();
                return element.GetViewModel;
            }

            return null;
        }

        public ClientViewModel? GetElement(ClientBindingModel model)
        {
            if (model is null)
            {
                return null;
            }
            using var context = new DinerDatabase();
            // A set Id decides alone. Without an Id, a row matches on exact FIO or on email, and
            // the first row that satisfies any branch wins. With FIO "X" and email "y", that is a
            // row named X or one with email y, whichever the database returns first.
            return context.Clients.FirstOrDefault(x => (model.Id.HasValue && x.Id == model.Id) || (model.ClientFIO != null && !model.Id.HasValue && x.ClientFIO.Equals(model.ClientFIO)) || (model.Email != null && !model.Id.HasValue && model.ClientFIO != null && x.Email == model.Email) || (model.Email != null && !model.Id.HasValue && x.Email == model.Email))?.GetViewModel;
        }

        public List<ClientViewModel> GetFilteredList(ClientBindingModel model)
        {
            using var context = new DinerDatabase();
            // A null ClientFIO makes the condition false for every row, so the list is empty;
            // otherwise the match is a substring test.
            return context.Clients.Where(x => model.ClientFIO != null && x.ClientFIO.Contains(model.ClientFIO)).Select(x => x.GetViewModel).ToList();
        }

        public List<ClientViewModel> GetFullList()
        {
            using var context = new DinerDatabase();
            return context.Clients.Select(x => x.GetViewModel).ToList();
        }

        public ClientViewModel? Insert(ClientBindingModel model)
        {
            using var context = new DinerDatabase();
            // Create returns null only for a null model; a null model.Id becomes 0, so the
            // database generates the key.
            Client newClient = Client.Create(model);

            if (newClient != null)
            {
                context.Clients.Add(newClient);
                context.SaveChanges();
                return newClient.GetViewModel;
            }

            return null;
        }

        public ClientViewModel? Update(ClientBindingModel model)
        {
            using var context = new DinerDatabase();
            var element = context.Clients.FirstOrDefault(x => x.Id == model.Id);

            if (element != null)
            {
                // Update copies FIO, email and password but keeps the Id found by the lookup.
                element.Update(model);
                context.SaveChanges();

                return element.GetViewModel;
            }

            return null;
        }
    }
}
