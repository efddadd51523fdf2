/*
 * Read-only component shape; snack compositions store values of this type.
 */
namespace DinerDataModels.Models
{
    public interface IComponentModel
    {
        int Id { get; }
        string ComponentName { get; }
        double Cost { get; }
    }
}
