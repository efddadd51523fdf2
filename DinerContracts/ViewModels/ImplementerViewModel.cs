/*
 * Read model for an implementer that implements IImplementerModel; its strings start empty and the
 * two integer ratings start at 0.
 */
using DinerDataModels.Models;

namespace DinerContracts.ViewModels
{
    public class ImplementerViewModel : IImplementerModel
    {
        public int Id { get; set; }
        public string ImplementerFIO { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public int WorkExperience { get; set; }
        public int Qualification { get; set; }
    }
}
