/*
 * Read-only message shape; ClientId is nullable, so a message can exist without a client.
 */
namespace DinerDataModels.Models
{
    public interface IMessageInfoModel
    {
        string MessageId { get; }
        int? ClientId { get; }
        string SenderName { get; }
        DateTime DateDelivery { get; }
        string Subject { get; }
        string Body { get; }
    }
}
