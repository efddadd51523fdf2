/*
 * CRUD contract for implementers. Every single-row call returns null or the affected row as a view
 * model; the same binding model carries new data for writes and criteria for searches.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;

namespace DinerContracts.StoragesContracts
{
    public interface IImplementerStorage
    {
        List<ImplementerViewModel> GetFullList();
        List<ImplementerViewModel> GetFilteredList(ImplementerBindingModel model);
        ImplementerViewModel? GetElement(ImplementerBindingModel model);
        ImplementerViewModel? Insert(ImplementerBindingModel model);
        ImplementerViewModel? Update(ImplementerBindingModel model);
        ImplementerViewModel? Delete(ImplementerBindingModel model);
    }
}
