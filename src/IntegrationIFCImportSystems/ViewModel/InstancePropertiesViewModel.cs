/*
 * Shows one component instance's properties, built by the instance itself from the component
 * configuration that matches its type and instance, or an empty list while the instance or
 * ImportConfiguration is missing.
 */
using System.Collections.Generic;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class InstancePropertiesViewModel : PropertiesViewModel
    {
        private ComponentInstanceViewModel instance;

        public ComponentInstanceViewModel Instance
        {
            get => this.instance;
            set
            {
                this.instance = value;
                // The value must not be null, because its name and class are read here for the
                // caption.
                this.PropertiesInfo = this.instance.InstanceName + " " + this.instance.InstanceClass;
                this.UpdateProperties();
            }
        }

        protected override List<PropertyViewModel> BuildProperties()
        {
            if (this.Instance != null && this.ImportConfiguration != null)
            {
                var tdbImportComponentConfiguration = this.ImportConfiguration.GetComponentConfiguration(this.instance.Type, this.instance.Instance);

                return this.Instance.GetProperties(tdbImportComponentConfiguration, true);
            }

            return new List<PropertyViewModel>();
        }
    }
}
