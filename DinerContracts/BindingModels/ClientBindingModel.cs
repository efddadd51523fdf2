/*
 * Client input for storage calls; its nullable fields let one object also serve as a partial
 * filter.
 */
namespace DinerContracts.BindingModels
{
    public class ClientBindingModel
    {
        public int? Id { get; set; }
        public string? ClientFIO { get; set; }
        public string? Email { get; set; }
        public string Password { get; set; } = string.Empty;
    }
}
