/*
 * Read-only order shape; ImplementerId and DateImplement are nullable, so an order can be stored
 * with no implementer or completion time yet.
 */
using DinerDataModels.Enum;

namespace DinerDataModels.Models
{
    public interface IOrderModel
    {
        int Id { get; }
        int ClientId { get; }
        int? ImplementerId { get; }
        int SnackId { get; }
        int Count { get; }
        double Sum { get; }
        OrderStatus Status { get; }
        DateTime DateCreate { get; }
        DateTime? DateImplement { get; }
    }
}
