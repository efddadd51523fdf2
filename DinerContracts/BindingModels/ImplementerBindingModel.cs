/*
 * Implementer input for storage calls; experience and qualification stay 0 when left unset, which
 * the tests rely on.
 */
namespace DinerContracts.BindingModels
{
    public class ImplementerBindingModel
    {
        public int? Id { get; set; }
        public string? ImplementerFIO { get; set; }
        public string Password { get; set; } = string.Empty;
        public int WorkExperience { get; set; }
        public int Qualification { get; set; }
    }
}
