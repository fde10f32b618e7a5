using System;
using System.Collections.Generic;
using System.Linq;
using Ifc.Base;
using Ifc.Base.IfcClasses;

namespace Integration.Ifc
{
    /// <summary>
    /// Reads a value of an IFC object or type by the name an import configuration gives: an
    /// attribute of the entity ("Name"), or a property as "property set.property" (e.g.
    /// "Pset_DoorCommon.IsExternal"); an object's sets come through IsDefinedBy, a type's through
    /// HasPropertySets.
    /// </summary>
    public static class IfcPropertyExtensions
    {
        /// <summary>
        /// The named value as text; null when the object has no such attribute or property or it
        /// holds no value.
        /// </summary>
        public static string GetExPropertyStringValue(this IfcObjectDefinition definition, string name)
        {
            if (definition == null || string.IsNullOrEmpty(name))
                return null;
            var value = name.Contains('.') ? FindProperty(definition, name)?.NominalValue : definition.GetAttribute(name);
            return value == null ? null : Convert.ToString(value);
        }

        /// <summary>
        /// The named attribute or property (a dotted name: set.property) of the object or type; null
        /// when it has none or it holds no value.
        /// </summary>
        public static IExProperty GetExProperty(this IfcObjectDefinition definition, string name)
        {
            if (definition == null || string.IsNullOrEmpty(name))
                return null;
            var value = name.Contains('.') ? FindProperty(definition, name)?.NominalValue : definition.GetAttribute(name);
            return value == null ? null : new ExProperty(name, value);
        }

        /// <summary>
        /// Whether the named property holds true (written True or .T.); false when it is missing.
        /// </summary>
        public static bool GetExPropertyBoolValue(this IfcObjectDefinition definition, string name)
        {
            var value = definition.GetExPropertyStringValue(name);
            if (value == null)
                return false;
            return bool.TryParse(value, out var flag) ? flag : value.Trim().Equals(".T.", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The value the key names (see <see cref="IfcConfigKey"/>), as a property of that name; a
        /// type key reads the object's type. The value is null when there is none.
        /// </summary>
        public static IExProperty GetValueFromKey(this IfcObjectDefinition definition, string key)
        {
            var name = IfcConfigKey.ToOldFormat(key);
            var source = IfcConfigKey.IsTypeKey(key) ? TypeOf(definition) : definition;
            object value = null;
            if (source != null && !string.IsNullOrEmpty(name))
                value = name.Contains('.') ? FindProperty(source, name)?.NominalValue : source.GetAttribute(name);
            return new ExProperty(key, value);
        }

        private static IfcObjectDefinition TypeOf(IfcObjectDefinition definition)
        {
            if (definition is IfcTypeObject)
                return definition;
            return (definition as IfcObject)?.IsTypedBy?.Select(relation => relation.RelatingType).FirstOrDefault(type => type != null);
        }

        private static IfcPropertySingleValue FindProperty(IfcObjectDefinition definition, string name)
        {
            // The property set's name runs to the last dot: the property's name follows it.
            var dot = name.LastIndexOf('.');
            var setName = name.Substring(0, dot);
            var propertyName = name.Substring(dot + 1);

            return PropertySets(definition)
                .Where(set => string.Equals(set.Name.ToString(), setName, StringComparison.OrdinalIgnoreCase))
                .SelectMany(set => set.HasProperties ?? Enumerable.Empty<IfcProperty>())
                .OfType<IfcPropertySingleValue>()
                .FirstOrDefault(property => string.Equals(property.Name.ToString(), propertyName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The property sets of an object (through its defining relations) or of a type.</summary>
        internal static IEnumerable<IfcPropertySet> PropertySets(IfcObjectDefinition definition)
        {
            switch (definition)
            {
                case IfcObject obj:
                    return (obj.IsDefinedBy ?? Enumerable.Empty<IfcRelDefinesByProperties>())
                        .Select(relation => relation.RelatingPropertyDefinition)
                        .OfType<IfcPropertySet>();
                case IfcTypeObject type:
                    return (type.HasPropertySets ?? Enumerable.Empty<IfcPropertySetDefinition>()).OfType<IfcPropertySet>();
                default:
                    return Enumerable.Empty<IfcPropertySet>();
            }
        }
    }
}
