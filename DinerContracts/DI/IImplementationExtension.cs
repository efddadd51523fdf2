/*
 * Plug-in contract with a Priority and a RegisterServices call that a host makes before resolving
 * storages.
 */
namespace DinerContracts.DI
{
    public interface IImplementationExtension
    {
        int Priority { get; }
        void RegisterServices();
    }
}
