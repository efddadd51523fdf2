/*
 * Snack input whose composition maps a component id to that component and the count used in one
 * snack.
 */
using DinerDataModels.Models;

namespace DinerContracts.BindingModels
{
    public class SnackBindingModel
    {
        public int? Id { get; set; }
        public string? SnackName { get; set; }
        public double Price { get; set; }
        public Dictionary<int, (IComponentModel, int)> SnackComponents { get; set; } = new();
    }
}
