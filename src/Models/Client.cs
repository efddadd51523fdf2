/*
 * Entity and mapping logic for a client. It persists FIO, email and password, and links to the
 * client's orders and messages through ClientId. Create builds an entity from a binding or view
 * model, Update copies edited fields onto a tracked row, and GetViewModel projects it for callers.
 * Both collections are excluded from JSON, so serializing a client does not pull in its orders.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;
using DinerDataModels;
using DinerDataModels.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace DinerDataBaseImplement.Models
{
    [DataContract]
    public class Client : IClientModel
    {
        [DataMember]
        public int Id { get; set; }

        [Required]
        [DataMember]
        public string ClientFIO { get; set; } = string.Empty;

        [Required]
        [DataMember]
        public string Email { get; set; } = string.Empty;

        [Required]
        [DataMember]
        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// ForeignKey on the collection names Order.ClientId as the key of this relationship;
        /// JsonIgnore stops backup serialization from looping between client and orders.
        /// </summary>
        [ForeignKey("ClientId")]
        [JsonIgnore]
        public virtual List<Order> Orders { get; set; } = new();

        [ForeignKey("ClientId")]
        [JsonIgnore]
        public virtual List<MessageInfo> MessageInfos { get; set; } = new();

        /// <summary>
        /// Returns null for a null model. A null Id becomes 0, so the database generates the key on
        /// insert.
        /// </summary>
        public static Client Create(ClientBindingModel? model)
        {
            if (model is null)
            {
                return null;
            }

            return new()
            {
                Id = model.Id ?? 0,
                ClientFIO = model.ClientFIO,
                Email = model.Email,
                Password = model.Password
            };
        }

        /// <summary>
        /// Keeps the view model's Id, so the result refers to an existing row rather than asking
        /// for a new key.
        /// </summary>
        public static Client Create(ClientViewModel model)
        {
            return new()
            {
                Id = model.Id,
                ClientFIO = model.ClientFIO,
                Email = model.Email,
                Password = model.Password,
            };
        }

        /// <summary>
        /// Leaves Id untouched; a null model changes nothing.
        /// </summary>
        public void Update(ClientBindingModel? model)
        {
            if (model is null)
            {
                return;
            }

            ClientFIO = model.ClientFIO;
            Email = model.Email;
            Password = model.Password;
        }

        /// <summary>
        /// The projection includes Password, so callers receive the stored password.
        /// </summary>
        public ClientViewModel GetViewModel => new()
        {
            Id = Id,
            ClientFIO = ClientFIO,
            Email = Email,
            Password = Password
        };
    }
}
