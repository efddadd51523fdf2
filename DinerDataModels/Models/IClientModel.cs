/*
 * Read-only client shape that ClientViewModel implements.
 */
namespace DinerDataModels.Models
{
    public interface IClientModel
    {
        int Id { get; }
        string ClientFIO { get; }
        string Email { get; }
        string Password { get; }
    }
}
