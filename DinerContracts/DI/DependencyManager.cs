/*
 * Process-wide container: RegisterType adds a transient mapping and clears the cached provider,
 * and Resolve rebuilds the provider on its next call, so registrations made after an earlier
 * resolve still take effect.
 */
using Microsoft.Extensions.DependencyInjection;

namespace DinerContracts.DI
{
    public class DependencyManager
    {
        private readonly ServiceCollection _services = new();

        private ServiceProvider? _provider;

        public static DependencyManager Instance { get; } = new();

        public void RegisterType<TInterface, TImplementation>() where TInterface : class where TImplementation : class, TInterface
        {
            _services.AddTransient<TInterface, TImplementation>();
            _provider = null;
        }

        public T Resolve<T>() where T : notnull
        {
            _provider ??= _services.BuildServiceProvider();
            // Throws if T was never registered; for an interface registered twice, the later
            // mapping is returned.
            return _provider.GetRequiredService<T>();
        }
    }
}
