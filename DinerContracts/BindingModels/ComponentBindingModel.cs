/*
 * Component input for storage calls; a null Id or name lets it serve as a partial lookup key.
 */
namespace DinerContracts.BindingModels
{
    public class ComponentBindingModel
    {
        public int? Id { get; set; }
        public string? ComponentName { get; set; }
        public double Cost { get; set; }
    }
}
