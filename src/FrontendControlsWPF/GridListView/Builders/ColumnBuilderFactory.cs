using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;

namespace Frontend.Controls.WPF.GridListView.Builders
{
    public class ColumnBuilderFactory : IColumnBuilderFactory
    {
        private readonly IItemPropertyMapperFactory propertyMapperFactory;
        private readonly IUserPreferenceService preferenceService;

        public ColumnBuilderFactory(IItemPropertyMapperFactory propertyMapperFactory, IUserPreferenceService preferenceService)
        {
            this.propertyMapperFactory = propertyMapperFactory;
            this.preferenceService = preferenceService;
        }

        public IColumnBuilder<T> Create<T>() where T : DbParametricItem
        {
            return new ColumnBuilder<T>(propertyMapperFactory, preferenceService);
        }
    }
}
