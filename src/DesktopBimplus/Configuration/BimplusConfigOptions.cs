/*
 * Supplies the Bimplus configuration on demand. Each read of Value builds a new object with the
 * fixed application id and the server URL currently stored in the database preferences.
 */
using Infrastructure.Preferences;
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Options;
using Ninject;

namespace Desktop.Bimplus.Configuration
{
    public class BimplusConfigOptions : IOptions<BimplusConfiguration>
    {
        private readonly IKernel kernel;
        private IDbPreferenceService? dbPreferencesService;

        public BimplusConfigOptions(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public BimplusConfiguration Value
        {
            get
            {
                // The preference service is resolved from the kernel on first read and cached, so
                // it is not needed when this object is built.
                dbPreferencesService ??= kernel.Get<IDbPreferenceService>();

                return new BimplusConfiguration
                {
                    ApplicationId = BimplusConfiguration.GaltenixBimplusApplicationId,
                    Server = dbPreferencesService.GetBimplusServerUrl()
                };
            }
        }
    }
}
