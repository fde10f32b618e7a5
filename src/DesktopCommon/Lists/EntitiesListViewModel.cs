/*
 * Shows a list of database items in a grid whose columns are configured by the caller, and loads
 * the attributes those columns need. SetupColumns must run first, because it creates
 * ColumnDefinitions, which ReloadAll reads. ChangeList then stores the new items, updates
 * HasChanged, reloads attributes for the visible columns and notifies the view. The RebuildItems
 * command repeats that reload without replacing the list. Setting SelectedValue raises
 * SelectionChanged.
 */
using System.Collections.Generic;
using System.Linq;
using Frontend.Controls.WPF.GridListView;
using Frontend.Controls.WPF.GridListView.AddRemoveColumns;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.ViewModels;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Common.Lists
{
    public sealed class EntitiesListViewModel<T> : ViewModel<EntitiesListView>, IEntitiesListViewModel<T> where T : DbParametricItem, new()
    {
        private readonly IDbItemBuilderFactory builderFactory;
        private readonly IItemPropertyMapper<T> itemPropertyMapper;
        private readonly IColumnBuilder<T> columnBuilder;
        private IEnumerable<T> values;
        private T selectedValue;
        private IColumnManager columnDefinitions;



        public WeakEvent<T> SelectionChanged { get; set; } = new WeakEvent<T>();

        public EntitiesListViewModel(
            EntitiesListView view,
            IDbItemBuilderFactory builderFactory,
            IItemPropertyMapper<T> itemPropertyMapper,
            IColumnBuilder<T> columnBuilder) : base(view)
        {
            this.builderFactory = builderFactory;
            this.itemPropertyMapper = itemPropertyMapper;
            this.columnBuilder = columnBuilder;
            // The command ignores its parameter and calls ChangeList's reload path, so it assumes
            // both the columns and a list already exist.
            RebuildItems = new DelegateCommand(o =>
            {
                ReloadAll();
            });
        }

        public IColumnManager ColumnDefinitions { get => columnDefinitions; private set
            {
                columnDefinitions = value; Notify(nameof(ColumnDefinitions));
            }
        }

        public DelegateCommand RebuildItems { get; set; }

        public bool HasChanged { get; private set; }

        public IEnumerable<T> Values => values;

        public T SelectedValue
        {
            set
            {
                selectedValue = value;
                // Fires on every assignment, including a repeat of the same item or null.
                SelectionChanged.Fire(selectedValue);
            }
            get => selectedValue;
        }

        public void SetupColumns(System.Action<IColumnBuilder<T>> configureColumnsCallback)
        {
            configureColumnsCallback.Invoke(columnBuilder);
            // The manager key combines the class name and item type, so each entity type gets its
            // own column setup.
            ColumnDefinitions = columnBuilder.CreateColumnManager($"{nameof(EntitiesListViewModel<T>)}<{typeof(T)}>");
        }

        public void ChangeList(IEnumerable<T> newValues, bool reset = false)
        {
            // The first load leaves HasChanged false and later loads set it true. For example,
            // load A gives false, then load B gives true, and load C with reset gives false again.
            if (values != null) HasChanged = true;
            if (reset) HasChanged = false;
            // A null argument becomes an empty list, so Values is never null after this call.
            values = (newValues ?? Enumerable.Empty<T>()).CopyList();
            ReloadAll();
            Notify(nameof(Values));
        }

        private void ReloadAll()
        {
            var builder = this.builderFactory.Get<T>();
            // Only attributes for the current columns are loaded into the items, and
            // ColumnDefinitions must already be set.
            builder.Reload(Values.AsList(), GetAttributeDefinitionsForVisibleColumns(ColumnDefinitions.ColumnCollection));
        }

        private IReadOnlyCollection<AttributeDefinition> GetAttributeDefinitionsForVisibleColumns(
            IEnumerable<IGridListViewColumnDefinition> columnDefinitions)
        {
            // Each column's StringId is resolved through the mapper, and the LINQ Cast throws if a
            // resolved property is not an AttributeDefinition.
            return columnDefinitions
                .Select(col => col.StringId)
                .Select(id => itemPropertyMapper.GetPropertyRecursiveById(id))
                .Cast<AttributeDefinition>()
                .AsList().AsReadOnly();
        }
    }
}
