/*
 * Message store with no update or delete; Insert returns nothing, so callers read back with
 * GetElement by MessageId to see what was kept.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;

namespace DinerContracts.StoragesContracts
{
    public interface IMessageInfoStorage
    {
        List<MessageInfoViewModel> GetFullList();
        List<MessageInfoViewModel> GetFilteredList(MessageInfoBindingModel model);
        MessageInfoViewModel? GetElement(MessageInfoBindingModel model);
        void Insert(MessageInfoBindingModel model);
    }
}
