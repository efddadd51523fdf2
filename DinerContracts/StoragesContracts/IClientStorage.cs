/*
 * CRUD contract for clients. Single-row calls return a nullable view model, so callers must check
 * for null, and the binding model serves as both data and filter.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;

namespace DinerContracts.StoragesContracts
{
    public interface IClientStorage
    {
        List<ClientViewModel> GetFullList();
        List<ClientViewModel> GetFilteredList(ClientBindingModel model);
        ClientViewModel? GetElement(ClientBindingModel model);
        ClientViewModel? Insert(ClientBindingModel model);
        ClientViewModel? Update(ClientBindingModel model);
        ClientViewModel? Delete(ClientBindingModel model);
    }
}
