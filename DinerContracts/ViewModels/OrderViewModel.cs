/*
 * Read model for an order: besides the IOrderModel ids it carries nullable SnackName, ClientFIO
 * and ImplementerFIO for display, and these stay null when, for example, no implementer is
 * assigned. ClientId is non-nullable here, unlike in the binding model.
 */
using DinerDataModels.Enum;
using DinerDataModels.Models;

namespace DinerContracts.ViewModels
{
    public class OrderViewModel : IOrderModel
    {
        public int Id { get; set; }
        public int ClientId { get; set; }
        public int? ImplementerId { get; set; }
        public int SnackId { get; set; }
        public int Count { get; set; }
        public double Sum { get; set; }
        public OrderStatus Status { get; set; }
        public DateTime DateCreate { get; set; }
        public DateTime? DateImplement { get; set; }
        public string? SnackName { get; set; }
        public string? ClientFIO { get; set; }
        public string? ImplementerFIO { get; set; }
    }
}
