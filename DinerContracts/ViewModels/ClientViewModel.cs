/*
 * Read model for a client returned by the storages; its strings start empty rather than null, and
 * it implements IClientModel.
 */
using DinerDataModels.Models;

namespace DinerContracts.ViewModels
{
    public class ClientViewModel : IClientModel
    {
        public int Id { get; set; }
        public string ClientFIO { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
    }
}
