/*
 * Wraps one IFC object and its optional type object for the import view, and records their names
 * and IFC class names once, at construction. GetProperties turns their properties into
 * PropertyViewModel entries for a component configuration. GetInstanceProperty reads one named
 * value, and GetTdbProperty maps a target attribute name through the configuration to an IFC value
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Ifc;
using Integration.IFCImport.Systems.ImportConfiguration;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Languages;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class ComponentInstanceViewModel
    {
        #region Properties

        /// <summary>
        /// Property names listed here are skipped in both loops of GetProperties.
        /// </summary>
        private static readonly string[] propertiesBlackList = new string[0];

        public IfcObject Instance { get; private set; }
        public IfcTypeObject Type { get; private set; }
        public string InstanceName { get; private set; }
        public string InstanceClass { get; private set; }
        public string TypeName { get; private set; }
        public string TypeClass { get; private set; }

        #endregion Properties

        #region Methods

        public ComponentInstanceViewModel(IfcObject instance, IfcTypeObject type)
        {
            Type = type;
            Instance = instance;

            InstanceName = (string)Instance.Name;
            InstanceClass = Instance.ClassName;

            // With no type assigned, TypeName shows "-" and TypeClass shows the localized no-type
            // text in brackets.
            if (type != null)
            {
                TypeName = (string)Type.Name;
                TypeClass = Type.ClassName;
            }
            else
            {
                TypeName = "-";
                TypeClass = string.Format("[{0}]", Language.GetLang("LANG_NO_TYPE_ASSIGNED"));
            }
        }

        /// <summary>
        /// Returns null when the instance holds no value under the given key, so callers must check
        /// the result before using it.
        /// </summary>
        internal PropertyViewModel GetInstanceProperty(string name, TdbImportComponentConfiguration config)
        {
            var ifcProperty = Instance.GetValueFromKey(name);
            var value = ifcProperty.Value;

            if (value != null)
                return new PropertyViewModel(config, Instance, name, value);
            else
                return null;
        }

        /// <summary>
        /// Type properties come first, then instance properties. In both, type keys and values that
        /// are null, empty or "-" are skipped, and each name is converted with
        /// IfcConfigKey.ToOldFormat before its entry is built.
        /// </summary>
        internal List<PropertyViewModel> GetProperties(TdbImportComponentConfiguration config, bool instanceProperties)
        {
            var result = new List<PropertyViewModel>();

            if (Type != null)
            {
                foreach (var property in Type.GetAllProperties())
                {
                    if (propertiesBlackList.Contains(property.Name))
                        continue;

                    if (IfcConfigKey.IsTypeKey(property.Name))
                        continue;

                    var value = Convert.ToString(property.Value);

                    if (string.IsNullOrEmpty(value) || value == "-")
                        continue;

                    result.Add(new PropertyViewModel(config, Type, IfcConfigKey.ToOldFormat(property.Name), property.Value));
                }
            }

            // Instance properties are left out only when a configuration is given, it maps no
            // instance attributes and instanceProperties is false. A null config always includes
            // them.
            if (config != null && config.InstanceAttributes.Count == 0 && !instanceProperties)
            {
                return result;
            }

            foreach (var property in Instance.GetAllProperties())
            {
                if (propertiesBlackList.Contains(property.Name))
                    continue;

                if (IfcConfigKey.IsTypeKey(property.Name))
                    continue;

                var value = property.Value?.ToString();

                if (string.IsNullOrEmpty(value) || value == "-")
                    continue;

                result.Add(new PropertyViewModel(config, Instance, IfcConfigKey.ToOldFormat(property.Name), property.Value));
            }

            return result;
        }

        /// <summary>
        /// Matches name against TdbAttribute without regard to case, first in the type attributes
        /// and then in the instance attributes, and reads the mapped IfcAttribute as a string.
        /// </summary>
        internal string GetTdbProperty(string name, TdbImportComponentConfiguration config)
        {
            if (config != null)
            {
                var attr = config.TypeAttributes.FirstOrDefault(a => string.Compare(a.TdbAttribute, name, System.StringComparison.CurrentCultureIgnoreCase) == 0);
                // A type-attribute match is used only when a type object exists; otherwise the
                // search goes on in the instance attributes, even after a match.
                if (attr != null && Type != null)
                {
                    return Type.GetExPropertyStringValue(attr.IfcAttribute);
                }
                else
                {
                    attr = config.InstanceAttributes.FirstOrDefault(a => string.Compare(a.TdbAttribute, name, System.StringComparison.CurrentCultureIgnoreCase) == 0);
                    if (attr != null)
                    {
                        return Instance.GetExPropertyStringValue(attr.IfcAttribute);
                    }
                }
            }
            // Null means there is no configuration or no matching attribute.
            return null;
        }

        #endregion Methods
    }
}
