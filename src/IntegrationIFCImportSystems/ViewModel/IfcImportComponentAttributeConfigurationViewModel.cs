using Desktop.Common.Filter;
using Domain;
using Domain.Ifc;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;

namespace Integration.IFCImport.Systems.ViewModel
{
    /// <summary>
    /// One attribute rule of a component configuration: the IFC attribute (instance or type) read
    /// and the attribute it is written to. Each change is saved at once.
    /// </summary>
    public class IfcImportComponentAttributeConfigurationViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        private readonly IDbItemPersister<TdbIfcImportComponentAttributeConfiguration> attributeConfigurationPersister;

        public IfcImportComponentAttributeConfigurationViewModel(TdbIfcImportComponentAttributeConfiguration attributeConfiguration, IUser user, IItemPropertyMapperFactory itemPropertyMapperFactory, ISearchColumnDefinitionBuilder definitionBuilder, ISearchFactory searchFactory, IDbItemPersister<TdbIfcImportComponentAttributeConfiguration> attributeConfigurationPersister)
        {
            this.AttributeConfiguration = attributeConfiguration;
            this.attributeConfigurationPersister = attributeConfigurationPersister;
        }

        public TdbIfcImportComponentAttributeConfiguration AttributeConfiguration { get; }

        public string IfcAttribute
        {
            get => this.AttributeConfiguration.IfcAttribute;
            set
            {
                this.AttributeConfiguration.IfcAttribute = value;
                this.Notify("IfcAttribute");
                this.Save();
            }
        }

        public string GaltenixAttribute
        {
            get => this.AttributeConfiguration.GaltenixAttribute;
            set
            {
                this.AttributeConfiguration.GaltenixAttribute = value;
                this.Notify("GaltenixAttribute");
                this.Save();
            }
        }

        public bool Save()
        {
            return this.attributeConfigurationPersister.Save(this.AttributeConfiguration);
        }

        public bool Delete()
        {
            return this.attributeConfigurationPersister.Delete(this.AttributeConfiguration);
        }
    }
}
