/*
 * Base class for panels that show a grouped and sorted list of property rows for one selected
 * item. A subclass supplies the rows through BuildProperties. UpdateProperties rebuilds them and
 * sets grouping and sorting on the WPF default collection view. Setting a new configuration or the
 * instance-properties switch starts such a rebuild, and the configuration is exposed to the
 * subclass while it builds.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Frontend.WPF.ViewModels;
using Integration.IFCImport.Systems.ImportConfiguration;

namespace Integration.IFCImport.Systems.ViewModel
{
    public abstract class PropertiesViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        private List<PropertyViewModel> properties;
        private TdbImportConfiguration importConfiguration;
        private string propertiesInfo;
        private bool showInstanceProperties;

        public string PropertiesInfo
        {
            // Info about selected object
            get
            {
                return this.propertiesInfo;
            }

            protected set
            {
                this.propertiesInfo = value;
                this.Notify("PropertiesInfo");
            }
        }

        public List<PropertyViewModel> Properties
        {
            // IView
            get
            {
                return this.properties;
            }
        }

        /// <summary>
        /// Setting this always rebuilds the rows, even when the value is unchanged or no list is
        /// shown yet.
        /// </summary>
        public bool GetInstanceProperties
        {
            get
            {
                return this.showInstanceProperties;
            }

            set
            {
                this.showInstanceProperties = value;
                this.UpdateProperties();
            }
        }

        protected TdbImportConfiguration ImportConfiguration
        {
            get
            {
                return this.importConfiguration;
            }
        }

        protected abstract List<PropertyViewModel> BuildProperties();

        public void SetCurrentConfiguration(TdbImportConfiguration configuration)
        {
            this.importConfiguration = configuration;
            // Rows on display are rebuilt so they reflect the new configuration.
            if (this.properties != null)
            {
                this.UpdateProperties();
            }
        }

        /// <summary>
        /// With the list set to null, a later SetCurrentConfiguration stores the configuration but
        /// no longer rebuilds until UpdateProperties runs again.
        /// </summary>
        public void ClearProperties()
        {
            this.PropertiesInfo = string.Empty;
            this.properties = null;
            this.Notify("Properties");
        }

        protected void UpdateProperties()
        {
            this.properties = this.BuildProperties();
            // Each rebuild creates a new list, and the default view belongs to that list instance,
            // so grouping and sorting have to be set again every time.
            ICollectionView propertiesView = System.Windows.Data.CollectionViewSource.GetDefaultView(this.properties);
            // DeferRefresh makes the view refresh once when the block ends rather than after each
            // description change.
            using (propertiesView.DeferRefresh())
            {
                propertiesView.GroupDescriptions.Clear();
                propertiesView.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("GroupLabel"));
                propertiesView.SortDescriptions.Clear();
                // Rows sort by GroupOrder first and by Label within equal weights, so groups
                // appear in weight order.
                propertiesView.SortDescriptions.Add(new SortDescription("GroupOrder", ListSortDirection.Ascending));
                propertiesView.SortDescriptions.Add(new SortDescription("Label", ListSortDirection.Ascending));
            }

            this.Notify("Properties");
        }
    }
}
