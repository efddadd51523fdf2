/*
 * Entity Framework storage for mail messages, keyed by their string MessageId. Each method opens
 * its own DinerDatabase. Insert skips ids already stored and builds new rows through
 * MessageInfo.Create, which also resolves the sending client. Reads return
 * MessageInfo.GetViewModel data.
 */
using DinerContracts.BindingModels;
using DinerContracts.StoragesContracts;
using DinerContracts.ViewModels;
using DinerDataBaseImplement.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;

namespace DinerDataBaseImplement.Implements
{
    public class MessageInfoStorage : IMessageInfoStorage
    {
        public MessageInfoViewModel? GetElement(MessageInfoBindingModel model)
        {
            if (model == null)
            {
                return null;
            }

            using var context = new DinerDatabase();

            return context.Messages.FirstOrDefault(rec => rec.MessageId == model.MessageId)?.GetViewModel;
        }

        public List<MessageInfoViewModel> GetFilteredList(MessageInfoBindingModel model)
        {
            using var context = new DinerDatabase();
            // EF Core compares nullable values with C# semantics here, so a null model.ClientId
            // returns the messages that have no client.
            return context.Messages.Where(rec => rec.ClientId == model.ClientId).Select(x => x.GetViewModel).ToList();
        }

        public List<MessageInfoViewModel> GetFullList()
        {
            using var context = new DinerDatabase();

            return context.Messages.Select(rec => rec.GetViewModel)
                .ToList();
        }

        public void Insert(MessageInfoBindingModel model)
        {
            using var context = new DinerDatabase();
            // An existing MessageId makes Insert return quietly without changes, so delivering the
            // same message twice stores it once.
            MessageInfo? element = context.Messages.FirstOrDefault(rec => rec.MessageId == model.MessageId);

            if (element != null)
            {
                return;
            }

            context.Messages.Add(MessageInfo.Create(context, model));
            context.SaveChanges();
        }
    }
}
