/*
 * Entity for a customer's order of a snack. It stores the counts, the sum, the status and the
 * dates, and holds foreign keys to the client, the snack and an optional implementer. Most setters
 * are private, so values change only through Create and the narrow Update, while JsonInclude still
 * lets backups read them back. GetViewModel adds display names from the navigations, so callers
 * must load Snack and Client first.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;
using DinerDataModels;
using DinerDataModels.Enum;
using DinerDataModels.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace DinerDataBaseImplement.Models
{
    [DataContract]
    public class Order : IOrderModel
    {
        /// <summary>
        /// Private setters plus JsonInclude allow System.Text.Json to populate orders when a backup
        /// is deserialized.
        /// </summary>
        [DataMember]
        [JsonInclude]
        public int Id { get; private set; }

        [Required]
        [DataMember]
        [JsonInclude]
        public int ClientId { get; private set; }

        /// <summary>
        /// Null means no implementer has taken the order.
        /// </summary>
        [DataMember]
        [JsonInclude]
        public int? ImplementerId { get; private set; }

        [Required]
        [DataMember]
        [JsonInclude]
        public int SnackId { get; private set; }

        [Required]
        [DataMember]
        [JsonInclude]
        public int Count { get; private set; }

        [Required]
        [DataMember]
        [JsonInclude]
        public double Sum { get; private set; }

        [Required]
        [DataMember]
        [JsonInclude]
        public OrderStatus Status { get; private set; }

        [Required]
        [DataMember]
        [JsonInclude]
        public DateTime DateCreate { get; private set; }

        [DataMember]
        [JsonInclude]
        public DateTime? DateImplement { get; private set; }

        public virtual Snack Snack { set; get; }

        public virtual Client Client { set; get; }

        /// <summary>
        /// The private setter means this navigation is set only by EF loading or fixup.
        /// </summary>
        public virtual Implementer Implementer { private set; get; }

        /// <summary>
        /// A null model returns null, and null Id or ClientId values become 0.
        /// </summary>
        public static Order? Create(OrderBindingModel? model)
        {
            if (model is null)
            {
                return null;
            }

            return new()
            {
                Id = model.Id ?? 0,
                SnackId = model.SnackId,
                ClientId = model.ClientId ?? 0,
                ImplementerId = model.ImplementerId,
                Count = model.Count,
                Sum = model.Sum,
                Status = model.Status,
                DateCreate = model.DateCreate,
                DateImplement = model.DateImplement
            };
        }

        /// <summary>
        /// Sum changes only when the model's sum is non-zero, so 0 keeps the stored value. Status,
        /// DateImplement and ImplementerId are always overwritten, including with null. Client,
        /// snack, count and creation date never change.
        /// </summary>
        public void Update(OrderBindingModel? model)
        {
            if (model is null)
            {
                return;
            }
            if (model.Sum != 0)
            {
                Sum = model.Sum;
            }
            Status = model.Status;
            DateImplement = model.DateImplement;
            ImplementerId = model.ImplementerId;
        }

        /// <summary>
        /// Snack and Client are read without null checks and must be loaded; Implementer may be
        /// missing, which gives a null ImplementerFIO.
        /// </summary>
        public OrderViewModel GetViewModel => new()
        {
            Id = Id,
            SnackId = SnackId,
            ClientId = ClientId,
            ImplementerId = ImplementerId,
            Count = Count,
            Sum = Sum,
            Status = Status,
            DateCreate = DateCreate,
            DateImplement = DateImplement,
            SnackName = Snack.SnackName,
            ClientFIO = Client.ClientFIO,
            ImplementerFIO = Implementer?.ImplementerFIO,
        };
    }
}
