/*
 * Order input and search criteria for IOrderStorage: ClientId and ImplementerId are nullable so
 * they can be left out of a filter, and DateFrom and DateTo bound a creation-time range that the
 * view model does not carry.
 */
using DinerDataModels.Enum;

namespace DinerContracts.BindingModels
{
    public class OrderBindingModel
    {
        public int? Id { get; set; }
        public int? ClientId { get; set; }
        public int? ImplementerId { get; set; }
        public int SnackId { get; set; }
        public int Count { get; set; }
        public double Sum { get; set; }
        public OrderStatus Status { get; set; }
        public DateTime DateCreate { get; set; }
        public DateTime? DateImplement { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
    }
}
