/*
 * Opens a localization scope, and takes a scope back to end it.
 */
namespace Infrastructure.Framework.Localization
{
    public interface ILocalizer
    {
        LocalizationScope BeginScope();
        void EndScope(LocalizationScope scope);
    }
}
