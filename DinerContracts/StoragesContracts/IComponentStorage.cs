/*
 * CRUD contract for components. GetElement, Insert, Update and Delete return a nullable view
 * model, and GetFilteredList takes a partially filled binding model as its filter.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;

namespace DinerContracts.StoragesContracts
{
    public interface IComponentStorage
    {
        List<ComponentViewModel> GetFullList();
        List<ComponentViewModel> GetFilteredList(ComponentBindingModel model);
        ComponentViewModel? GetElement(ComponentBindingModel model);
        ComponentViewModel? Insert(ComponentBindingModel model);
        ComponentViewModel? Update(ComponentBindingModel model);
        ComponentViewModel? Delete(ComponentBindingModel model);
    }
}
