/*
 * Read-only implementer shape, implemented by ImplementerViewModel, with integer experience and
 * qualification.
 */
namespace DinerDataModels.Models
{
    public interface IImplementerModel
    {
        int Id { get; }
        string ImplementerFIO { get; }
        string Password { get; }
        int WorkExperience { get; }
        int Qualification { get; }
    }
}
