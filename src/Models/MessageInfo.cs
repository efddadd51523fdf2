/*
 * Entity for a received mail message, keyed by its own string MessageId. It links optionally to
 * the client who sent it. Create copies the message fields and also resolves the Client navigation
 * from the sender address. GetViewModel returns the stored fields without the navigation.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;
using DinerDataModels.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

namespace DinerDataBaseImplement.Models
{
    [DataContract]
    public class MessageInfo : IMessageInfoModel
    {
        /// <summary>
        /// [Key] makes the string MessageId the primary key, so duplicate message ids cannot both
        /// be stored.
        /// </summary>
        [DataMember]
        [Key]
        public string MessageId { get; set; } = string.Empty;

        public int? ClientId { get; set; }

        public string SenderName { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to the local time when the object is constructed.
        /// </summary>
        public DateTime DateDelivery { get; set; } = DateTime.Now;

        public string Subject { get; set; } = string.Empty;

        public string Body { get; set; } = string.Empty;

        public virtual Client Client { get; set; }

        /// <summary>
        /// Client is looked up by an email equal to SenderName, and a missing client leaves the
        /// navigation null while ClientId keeps the model's value. A null model returns null, which
        /// MessageInfoStorage.Insert would then pass to Add.
        /// </summary>
        public static MessageInfo? Create(DinerDatabase context,
        MessageInfoBindingModel model)
        {
            if (model is null)
            {
                return null;
            }

            return new MessageInfo
            {
                MessageId = model.MessageId,
                ClientId = model.ClientId,
                Client = context.Clients.FirstOrDefault(x => x.Email == model.SenderName),
                SenderName = model.SenderName,
                Body = model.Body,
                DateDelivery = model.DateDelivery,
                Subject = model.Subject
            };
        }

        /// <summary>
        /// ClientId comes from the stored key; the Client navigation is not part of the view model.
        /// </summary>
        public MessageInfoViewModel GetViewModel => new()
        {
            MessageId = MessageId,
            ClientId = ClientId,
            SenderName = SenderName,
            Body = Body,
            DateDelivery = DateDelivery,
            Subject = Subject
        };
    }
}
