/*
 * Represents one row of a property panel: a named value read from an IFC object, optionally linked
 * to an import attribute of a component configuration. The constructor marks the row as grouped
 * when that configuration holds an attribute setting for this object and property. AddValue
 * gathers further distinct values so the row can show that objects differ. GroupLabel and
 * GroupOrder, which the panel uses for grouping and sorting, both come from these two flags.
 */
using System.Collections.Generic;
using System.Text;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Ifc;
using Integration.IFCImport.Systems.ImportConfiguration;
using Languages;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class PropertyViewModel
    {
        private readonly bool isGroupedBy;
        private readonly IfcObjectDefinition ifcObject;
        private readonly TdbImportComponentConfiguration componentConfiguration;
        private bool hasManyValues;
        private object value;
        private List<object> values;

        public PropertyViewModel(TdbImportComponentConfiguration componentConfiguration, IfcObjectDefinition ifcObject, string propertyName, object value)
        {
            this.componentConfiguration = componentConfiguration;
            this.ifcObject = ifcObject;
            // Name holds the display label from KeyToLabel, while the raw propertyName is used for
            // the configuration lookup below.
            this.Name = IfcConfigKey.KeyToLabel(propertyName);
            this.Value = value;
            
            // Without a component configuration the row is never grouped and ImportDataTo stays
            // null.
            if (this.componentConfiguration != null)
            {
                TdbImportComponentAttributeConfiguration cfg = this.componentConfiguration.GetAttributeConfiguration(this.ifcObject, propertyName);
                if (cfg != null)
                {
                    this.ImportDataTo = cfg.TdbAttribute;
                    this.isGroupedBy = true;
                }
            }
        }

        public string GroupLabel
        {
            get
            {
                if (this.IsGroupedBy)
                {
                    return Language.GetLang("LANG_GROUPED_VALUES");
                }

                if (this.hasManyValues)
                {
                    return Language.GetLang("LANG_DIFFERENT_VALUES");
                }

                return Language.GetLang("LANG_THE_REST");
            }
        }

        /// <summary>
        /// Returns a weight factor for ordering the properties according to their use.
        /// </summary>
        public int GroupOrder
        {
            get
            {
                // Lower weights sort first. A grouped row with an import target and many values
                // gives 0 + 1 + 0 = 1. An ungrouped row with no target and one value gives 10 + 0
                // + 5 = 15.
                return 0
                    + (this.IsGroupedBy ? 0 : 10)
                    + (string.IsNullOrEmpty(this.ImportDataTo) ? 0 : +1)
                    + (this.hasManyValues ? 0 : 5);
            }
        }

        public bool HasManyValues
        {
            get
            {
                return this.hasManyValues;
            }
        }

        public IfcObjectDefinition IfcObject
        {
            get
            {
                return this.ifcObject;
            }
        }

        public string ImportDataTo { get; private set; }

        public bool IsGroupedBy
        {
            get
            {
                return this.isGroupedBy;
            }
        }

        public bool IsTypeProperty
        {
            get
            {
                return this.ifcObject is IfcTypeObject;
            }
        }

        public string Label
        {
            get
            {
                // The prefix text comes from LANG_TYPE or LANG_INSTANCE, depending on whether the
                // object is an IfcTypeObject.
                return (this.IsTypeProperty ? Language.GetLang("LANG_TYPE") : Language.GetLang("LANG_INSTANCE")) + ": " + this.Name;
            }
        }

        public string Name { get; private set; }
        public object Value
        {
            get
            {
                if (this.values != null)
                {
                    // Each value is followed by ", ", so the text ends with a trailing separator.
                    // The first value passed to the constructor is the first entry in this list.
                    StringBuilder x = new StringBuilder();
                    foreach (object val in this.values)
                    {
                        x.AppendFormat("{0}, ", val);
                    }

                    return x.ToString();
                }

                return this.value;
            }

            private set
            {
                this.value = value;
            }
        }

        internal void AddValue(object newValue)
        {
            // newValue must not be null, since Equals is called on it. A value equal to the
            // current Value adds nothing.
            if (newValue.Equals(this.Value))
            {
                return;
            }

            if (this.values == null)
            {
                this.values = new List<object> { this.value };
            }

            // Duplicates are not stored again, but hasManyValues is set for any value that
            // differed from Value.
            if (!this.values.Contains(newValue))
            {
                this.values.Add(newValue);
            }

            this.hasManyValues = true;
        }
    }
}
