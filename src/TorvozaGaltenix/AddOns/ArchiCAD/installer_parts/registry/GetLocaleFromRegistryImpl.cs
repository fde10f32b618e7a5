/*
 * Reads an ArchiCAD instance's locale from the "language" value under its registry subkey.
 */
using System;
using Integration.Concepts.Syntax;
using Microsoft.Win32;
using Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts.localization;

namespace Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts.registry
{
    internal class GetLocaleFromRegistryImpl
    {
        private const string REG_VALUE_LANGUAGE = "language";
        private readonly RegistryKey productKey;

        public GetLocaleFromRegistryImpl(RegistryKey productKey)
        {
            this.productKey = productKey;
        }

        public Maybe<Locale> GetLocale(string acInstanceName)
        {
            string localeKeyValue;
            using (RegistryKey acInstanceKey = productKey.OpenSubKey(acInstanceName))
            {
                // The as cast turns a non-string value into null, which is then handled like a
                // missing value.
                localeKeyValue = acInstanceKey == null ? null : acInstanceKey.GetValue(REG_VALUE_LANGUAGE) as string;
            }
            if (string.IsNullOrWhiteSpace(localeKeyValue))
            {
                return Maybe<Locale>.Nothing;
            }

            // Parsing ignores case, so "ger" yields GER; any text that matches no member gives
            // Nothing instead of an error.
            if (!Enum.TryParse(localeKeyValue, true, out Locale locale))
            {
                return Maybe<Locale>.Nothing;
            }

            return Maybe.AThing(locale);
        }
    }
}
