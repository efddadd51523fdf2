/*
 * Read model for a component; snack compositions hold it through its IComponentModel interface.
 */
using DinerDataModels.Models;

namespace DinerContracts.ViewModels
{
    public class ComponentViewModel : IComponentModel
    {
        public int Id { get; set; }
        public string ComponentName { get; set; } = string.Empty;
        public double Cost { get; set; }
    }
}
