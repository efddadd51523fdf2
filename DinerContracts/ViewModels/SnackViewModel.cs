/*
 * Read model for a snack; SnackComponents maps a component id to that component and its count, for
 * example bread with 1.
 */
using DinerDataModels.Models;

namespace DinerContracts.ViewModels
{
    public class SnackViewModel : ISnackModel
    {
        public int Id { get; set; }
        public string SnackName { get; set; } = string.Empty;
        public double Price { get; set; }
        public Dictionary<int, (IComponentModel, int)> SnackComponents { get; set; } = new();
    }
}
