/*
 * Turns an attribute configuration's Type string into a localized display name, falling back to
 * the raw Type when no entry matches.
 */
using System.Collections.Generic;
using Infrastructure.Extensions;
using Integration.Concepts;
using Languages;

namespace AddIns.UI.Logging.FrameWork
{
    public class AttributeConfigurationTypeToFriendlyNameMap
    {
        private readonly Dictionary<string, string> typeToFriendlyNameMap;

        public AttributeConfigurationTypeToFriendlyNameMap()
        {
            // Localized texts are fetched once here, so an existing instance keeps the language
            // active at construction; keys match case-sensitively.
            typeToFriendlyNameMap = new Dictionary<string, string>
            {
                {"revit-occurrence", Language.GetLang("LANG_OCCURRENCE")},
                {"duct_system", Language.GetLang("LANG_MECHANICAL_SYSTEMS")},
                {"piping_system", Language.GetLang("LANG_PIPING_SYSTEMS")},
                {"electrical_system", Language.GetLang("LANG_ELECTRICAL_SYSTEMS")},
                {"article", Language.GetLang("LANG_ARTICLE")}
            };
        }

        public string GetFriendlyNameFor(IAttributeConfigurationExtended attributeConfiguration)
        {
            attributeConfiguration.ThrowIfNull(nameof(attributeConfiguration));

            // A null Type makes TryGetValue throw ArgumentNullException. Example: "duct_system"
            // yields the LANG_MECHANICAL_SYSTEMS text, while an unmapped "wall" comes back
            // unchanged.
            if (!typeToFriendlyNameMap.TryGetValue(attributeConfiguration.Type, out var friendlyName))
                return attributeConfiguration.Type;

            return friendlyName;
        }
    }
}
