/*
 * CRUD contract for orders. Single-row calls return a nullable view model, and GetFilteredList
 * accepts the binding model's ids or date range as criteria.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;

namespace DinerContracts.StoragesContracts
{
    public interface IOrderStorage
    {
        List<OrderViewModel> GetFullList();
        List<OrderViewModel> GetFilteredList(OrderBindingModel model);
        OrderViewModel? GetElement(OrderBindingModel model);
        OrderViewModel? Insert(OrderBindingModel model);
        OrderViewModel? Update(OrderBindingModel model);
        OrderViewModel? Delete(OrderBindingModel model);
    }
}
