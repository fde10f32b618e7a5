/*
 * Exposes an initialization flag and an Initialize method for callers to invoke.
 */
namespace Frontend.Infrastructure.Initialization
{
    public interface INeedExternalInitialization
    {
        bool IsInitialized { get; }

        void Initialize();
    }
}
