/*
 * Read-only snack shape whose composition maps a component id to that component and its count.
 */
namespace DinerDataModels.Models
{
    public interface ISnackModel
    {
        int Id { get; }
        string SnackName { get; }
        double Price { get; }
        Dictionary<int, (IComponentModel, int)> SnackComponents { get; }
    }
}
