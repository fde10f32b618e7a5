/*
 * Property panel for one system: assigning System sets the header text from the system's label and
 * IFC class name, then rebuilds the rows from that IFC system's properties.
 */
using System.Collections.Generic;
using Ifc.Base;
using Integration.Ifc;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class SystemPropertiesViewModel : PropertiesViewModel
    {
        private SystemViewModel system;

        public SystemViewModel System
        {
            // used for 2 way data binding
            get
            {
                return this.system;
            }

            set
            {
                this.system = value;
                if (this.system != null && this.system.IfcSystem != null)
                {
                    this.PropertiesInfo = this.system.Label + " (" + this.system.IfcSystem.ClassName + ")";
                }
                else
                {
                    this.PropertiesInfo = string.Empty;
                }

                this.UpdateProperties();
            }
        }

        protected override List<PropertyViewModel> BuildProperties()
        {
            // No system, or a system without an IFC system, yields an empty list, so the panel
            // shows no rows.
            if (this.System == null || this.System.IfcSystem == null)
            {
                return new List<PropertyViewModel>();
            }

            List<PropertyViewModel> properties = new List<PropertyViewModel>();
            foreach (IExProperty property in this.System.IfcSystem.GetAllProperties())
            {
                // Only keys that IfcConfigKey.IsTypeKey accepts are shown, and values whose text
                // is empty or "-" are dropped.
                if (!IfcConfigKey.IsTypeKey(property.Name))
                {
                    continue;
                }

                string val = property.Value.ToString();
                if (string.IsNullOrEmpty(val) || val == "-")
                {
                    continue;
                }

                // With a null component configuration, these rows are never marked as grouped and
                // have no import target.
                properties.Add(new PropertyViewModel(null, this.System.IfcSystem, property.Name, property.Value));
            }

            return properties;
        }
    }
}
