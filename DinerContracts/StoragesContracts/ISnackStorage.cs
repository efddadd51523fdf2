/*
 * CRUD contract for snacks and their compositions. Single-row calls return a nullable view model
 * that callers must null-check; filters reuse the binding model.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;

namespace DinerContracts.StoragesContracts
{
    public interface ISnackStorage
    {
        List<SnackViewModel> GetFullList();
        List<SnackViewModel> GetFilteredList(SnackBindingModel model);
        SnackViewModel? GetElement(SnackBindingModel model);
        SnackViewModel? Insert(SnackBindingModel model);
        SnackViewModel? Update(SnackBindingModel model);
        SnackViewModel? Delete(SnackBindingModel model);
    }
}
