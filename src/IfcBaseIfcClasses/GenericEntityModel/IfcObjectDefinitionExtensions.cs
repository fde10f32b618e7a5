namespace Ifc.Base.IfcClasses.GenericEntityModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Questions about an object's or type's property sets that do not depend on one IFC version.
    /// </summary>
    public static class IfcObjectDefinitionExtensions
    {
        /// <summary>
        /// Whether a property set of that name is bound to the object (IsDefinedBy) or held by the
        /// type (HasPropertySets); names compare without regard to case.
        /// </summary>
        public static bool HasPropertySet(this IfcObjectDefinition definition, string propertySetName)
        {
            IEnumerable<IfcPropertySetDefinition> sets;
            switch (definition)
            {
                case IfcObject obj:
                    sets = (obj.IsDefinedBy ?? Enumerable.Empty<IfcRelDefinesByProperties>())
                        .Select(relation => relation.RelatingPropertyDefinition)
                        .OfType<IfcPropertySetDefinition>();
                    break;
                case IfcTypeObject type:
                    sets = type.HasPropertySets ?? Enumerable.Empty<IfcPropertySetDefinition>();
                    break;
                default:
                    return false;
            }

            return sets.Any(set => set != null && string.Equals(set.Name.ToString(), propertySetName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
