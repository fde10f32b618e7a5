using System.Resources;
using System.Reflection;

namespace Languages
{
    public class ResourceLanguageLoader : ILanguageLoader
    {
        private static readonly ResourceManager Resources = new ResourceManager("Language", typeof(ILanguageLoader).GetTypeInfo().Assembly);

        public void SetCultureProvider(ICultureProvider newCultureProvider)
        {
            _cultureProvider = newCultureProvider;
        }

        private ICultureProvider CultureProvider => _cultureProvider;
        private ICultureProvider _cultureProvider = new CurrentUICultureProvider();

        public bool TryLoad(string name, out string translation)
        {
            try
            {
                // GetString can return null when the key is absent from otherwise found resources;
                // only a missing resource set reaches the catch, so an absent key falls back to
                // the key here.
                translation = Resources.GetString(name, CultureProvider.GetCulture());
                if (translation == null)
                {
                    translation = name;
                    return false;
                }
                return true;
            }
            catch (MissingManifestResourceException)
            {
                // Falling back to the key keeps the interface showing text when no resources
                // exist.
                translation = name;
                return false;
            }
        }
    }
}
