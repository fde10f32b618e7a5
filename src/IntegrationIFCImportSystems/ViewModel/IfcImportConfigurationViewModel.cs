using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Desktop.Common.Filter;
using Domain;
using Domain.Ifc;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;

namespace Integration.IFCImport.Systems.ViewModel
{
    /// <summary>
    /// One import configuration (domain and name) and its component configurations. A rename is
    /// saved at once.
    /// </summary>
    public class IfcImportConfigurationViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        private readonly IDbItemPersister<TdbIfcImportConfiguration> importConfigurationPersister;

        public IfcImportConfigurationViewModel(TdbIfcImportConfiguration importConfiguration, IUser user, IItemPropertyMapperFactory itemPropertyMapperFactory, ISearchColumnDefinitionBuilder definitionBuilder, ISearchFactory searchFactory, IDbItemPersister<TdbIfcImportConfiguration> importConfigurationPersister, IDbItemPersister<TdbIfcImportComponentConfiguration> componentConfigurationPersister, IDbItemPersister<TdbIfcImportComponentAttributeConfiguration> attributeConfigurationPersister)
        {
            this.TdbIfcImportConfiguration = importConfiguration;
            this.importConfigurationPersister = importConfigurationPersister;
            this.ComponentConfigurationViewModels = new ObservableCollection<IfcImportComponentConfigurationViewModel>(
                (importConfiguration.TdbIfcImportComponentConfigurations ?? new List<TdbIfcImportComponentConfiguration>())
                    .Select(c => new IfcImportComponentConfigurationViewModel(c, user, itemPropertyMapperFactory, definitionBuilder, searchFactory, componentConfigurationPersister, attributeConfigurationPersister)));
        }

        public TdbIfcImportConfiguration TdbIfcImportConfiguration { get; }

        public ObservableCollection<IfcImportComponentConfigurationViewModel> ComponentConfigurationViewModels { get; }

        public string DomainAndName => $"{this.TdbIfcImportConfiguration.Domain}: {this.TdbIfcImportConfiguration.Name}";

        public string Name
        {
            get => this.TdbIfcImportConfiguration.Name;
            set
            {
                this.TdbIfcImportConfiguration.Name = value;
                this.Notify("Name");
                this.Notify("DomainAndName");
                this.Save();
            }
        }

        public string Domain
        {
            get => this.TdbIfcImportConfiguration.Domain;
            set
            {
                this.TdbIfcImportConfiguration.Domain = value;
                this.Notify("Domain");
                this.Notify("DomainAndName");
                this.Save();
            }
        }

        public bool Save()
        {
            return this.importConfigurationPersister.Save(this.TdbIfcImportConfiguration);
        }

        /// <summary>
        /// Its component and attribute rules go with it (the tables' foreign keys cascade).
        /// </summary>
        public bool Delete()
        {
            return this.importConfigurationPersister.Delete(this.TdbIfcImportConfiguration);
        }
    }
}
