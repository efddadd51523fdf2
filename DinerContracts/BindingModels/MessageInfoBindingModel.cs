/*
 * Message input for IMessageInfoStorage; MessageId identifies the message, and the nullable
 * ClientId is left unset on insert and used as a filter.
 */
namespace DinerContracts.BindingModels
{
    public class MessageInfoBindingModel
    {
        public string MessageId { get; set; } = string.Empty;
        public int? ClientId { get; set; }
        public string SenderName { get; set; } = string.Empty;
        public DateTime DateDelivery { get; set; }
        public string Subject { get; set; } = string.Empty;
        public string Body { get; set; } = string.Empty;
    }
}
