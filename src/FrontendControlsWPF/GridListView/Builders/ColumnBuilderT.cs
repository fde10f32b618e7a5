using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Frontend.Controls.WPF.GridListView.Builders
{
    /// <summary>
    /// Column builder of a list of items: each default column shows one attribute, in the order
    /// set; the item's other attributes are offered as columns the user may add.
    /// </summary>
    public class ColumnBuilder<T> : ColumnBuilder, IColumnBuilder<T> where T : DbParametricItem
    {
        private readonly IItemPropertyMapper<T> propertyMapper;

        public ColumnBuilder(IItemPropertyMapperFactory propertyMapperFactory, IUserPreferenceService preferenceService)
            : base(preferenceService)
        {
            propertyMapper = propertyMapperFactory.Get<T>();
        }

        public void SetDefaultColumn<TProperty>(Expression<Func<T, TProperty>> property, int width = 0)
        {
            AddDefaultColumn(propertyMapper.GetProperty(property), width);
        }

        public void SetDefaultColumn(string stringId, int width = 0)
        {
            AddDefaultColumn(propertyMapper.GetPropertyRecursiveById(stringId), width);
        }

        public void SetDefaultColumn<TRelated, TValue>(Expression<Func<T, TRelated>> relation,
            Expression<Func<TRelated, TValue>> property, int width = 0)
            where TRelated : DbParametricItem, new()
        {
            AddDefaultColumn(propertyMapper.GetRelatedMapper(relation).GetProperty(property), width);
        }

        public IEnumerable<DbAttributeDefinition> GetAttributesForColumnDefinitions(IEnumerable<IGridListViewColumnDefinition> columns)
        {
            return columns
                .Where(c => c.IsIncluded)
                .Select(c => propertyMapper.TryGetPropertyRecursiveById(c.StringId, out var attribute) ? attribute : null)
                .Where(a => a != null)
                .SelectMany(a => a.ToDbAttributes())
                .Distinct();
        }

        protected override IEnumerable<IGridListViewColumnDefinition> GetOtherColumns()
        {
            var defaultIds = new HashSet<string>(DefaultColumns.Select(c => c.StringId));
            return propertyMapper.GetAllProperties()
                .Where(a => !defaultIds.Contains(a.StringId))
                .Select(a => new AttributeGridListViewColumnDefinition(a)
                {
                    IncludeOption = ListViewColumnIncludeOption.CAN_BE_INCLUDED,
                    IsIncluded = false
                });
        }

        private void AddDefaultColumn(AttributeDefinition attribute, int width)
        {
            DefaultColumns.Add(new AttributeGridListViewColumnDefinition(attribute)
            {
                DefaultPosition = DefaultColumns.Count + 1,
                DefaultWidth = width
            });
        }
    }
}
