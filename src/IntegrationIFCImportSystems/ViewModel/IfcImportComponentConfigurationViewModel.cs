using System;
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
    /// One component configuration: the element class names it maps from (stored as one
    /// semicolon-separated string, the form the import reads) and its instance and type attribute
    /// rules. Each change is saved at once.
    /// </summary>
    public class IfcImportComponentConfigurationViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        private readonly IUser user;
        private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;
        private readonly ISearchColumnDefinitionBuilder definitionBuilder;
        private readonly ISearchFactory searchFactory;
        private readonly IDbItemPersister<TdbIfcImportComponentConfiguration> componentConfigurationPersister;
        private readonly IDbItemPersister<TdbIfcImportComponentAttributeConfiguration> attributeConfigurationPersister;

        public IfcImportComponentConfigurationViewModel(TdbIfcImportComponentConfiguration componentConfiguration, IUser user, IItemPropertyMapperFactory itemPropertyMapperFactory, ISearchColumnDefinitionBuilder definitionBuilder, ISearchFactory searchFactory, IDbItemPersister<TdbIfcImportComponentConfiguration> componentConfigurationPersister, IDbItemPersister<TdbIfcImportComponentAttributeConfiguration> attributeConfigurationPersister)
        {
            this.IfcImportConfiguration = componentConfiguration;
            this.user = user;
            this.itemPropertyMapperFactory = itemPropertyMapperFactory;
            this.definitionBuilder = definitionBuilder;
            this.searchFactory = searchFactory;
            this.componentConfigurationPersister = componentConfigurationPersister;
            this.attributeConfigurationPersister = attributeConfigurationPersister;

            this.IfcClassesList = new ObservableCollection<IfcImportClassViewModel>(
                (componentConfiguration.IfcClasses ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(name => new IfcImportClassViewModel(name, this.IfcClassesChanged)));

            IList<TdbIfcImportComponentAttributeConfiguration> attributes = componentConfiguration.ComponentAttributeConfigurations ?? new List<TdbIfcImportComponentAttributeConfiguration>();
            this.InstanceAttributeViewModels = new ObservableCollection<IfcImportComponentAttributeConfigurationViewModel>(
                attributes.Where(a => a.TypeEnum == ConfigurationAttributeType.Instance).Select(this.NewAttributeViewModel));
            this.TypeAttributeViewModels = new ObservableCollection<IfcImportComponentAttributeConfigurationViewModel>(
                attributes.Where(a => a.TypeEnum == ConfigurationAttributeType.Type).Select(this.NewAttributeViewModel));
        }

        public TdbIfcImportComponentConfiguration IfcImportConfiguration { get; }

        public ObservableCollection<IfcImportClassViewModel> IfcClassesList { get; }

        public string IfcClassesJoined => string.Join(", ", this.IfcClassesList.Select(c => c.SelectedIfcClassName));

        public ObservableCollection<IfcImportComponentAttributeConfigurationViewModel> InstanceAttributeViewModels { get; }

        public ObservableCollection<IfcImportComponentAttributeConfigurationViewModel> TypeAttributeViewModels { get; }

        public void AddIfcClasseToList(string ifcClassName)
        {
            this.IfcClassesList.Add(new IfcImportClassViewModel(ifcClassName, this.IfcClassesChanged));
            this.IfcClassesChanged();
        }

        public void RemoveIfcClasseFromList(IfcImportClassViewModel ifcClass)
        {
            this.IfcClassesList.Remove(ifcClass);
            this.IfcClassesChanged();
        }

        public void AddInstanceAttributeViewModel(IfcImportComponentAttributeConfigurationViewModel viewModel)
        {
            this.InstanceAttributeViewModels.Add(viewModel);
            viewModel.Save();
        }

        public void AddTypeAttributeViewModel(IfcImportComponentAttributeConfigurationViewModel viewModel)
        {
            this.TypeAttributeViewModels.Add(viewModel);
            viewModel.Save();
        }

        public void RemoveInstanceAttributeViewModel(IfcImportComponentAttributeConfigurationViewModel viewModel)
        {
            this.InstanceAttributeViewModels.Remove(viewModel);
            viewModel.Delete();
        }

        public void RemoveTypeAttributeViewModel(IfcImportComponentAttributeConfigurationViewModel viewModel)
        {
            this.TypeAttributeViewModels.Remove(viewModel);
            viewModel.Delete();
        }

        public bool Save()
        {
            return this.componentConfigurationPersister.Save(this.IfcImportConfiguration);
        }

        /// <summary>
        /// The attribute rules go with it (the table's foreign key cascades).
        /// </summary>
        public bool Delete()
        {
            return this.componentConfigurationPersister.Delete(this.IfcImportConfiguration);
        }

        private IfcImportComponentAttributeConfigurationViewModel NewAttributeViewModel(TdbIfcImportComponentAttributeConfiguration attribute)
        {
            return new IfcImportComponentAttributeConfigurationViewModel(attribute, this.user, this.itemPropertyMapperFactory, this.definitionBuilder, this.searchFactory, this.attributeConfigurationPersister);
        }

        private void IfcClassesChanged()
        {
            this.IfcImportConfiguration.IfcClasses = string.Join(";", this.IfcClassesList.Select(c => c.SelectedIfcClassName));
            this.Notify("IfcClassesJoined");
            this.Save();
        }
    }
}
