using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.PropertyChanged;
using Infrastructure.DynGUI;
using Infrastructure.ORM;
using Infrastructure.Property.Model;

namespace Desktop.Common.Property
{
    /// <summary>
    /// The property grid of a pane or dialog: the groups it draws (<see cref="ElementsGroups"/>), a
    /// row per definition holding the value of the loaded items, and the save of the edited rows.
    /// With several items (<see cref="IsMultiEdit"/>) a row shows the value all items share and
    /// only the rows the user changed are written.
    /// </summary>
    public class PropertyControlViewModel : PropertyChangedImpl
    {
        private List<PropertyRow> rows = new List<PropertyRow>();
        private List<IPropertyChangedAction> changedActions = new List<IPropertyChangedAction>();

        public PropertyControlViewModel(bool isMultiEdit)
        {
            IsMultiEdit = isMultiEdit;
            Items = new List<IDisplayablePropertiesProvider>();
            SaveCommand = new DelegateCommand(o =>
            {
                if (Save())
                    SaveButtonClicked?.Invoke();
            });
        }

        public event Action<PropertyControlViewModelSaveEventArgs> Saved;

        /// <summary>Raised instead of <see cref="Saved"/> when all the items are new.</summary>
        public event Action<PropertyControlViewModelSaveEventArgs> Added;

        /// <summary>Raised after the save button saved the rows.</summary>
        public event Action SaveButtonClicked;

        /// <summary>Asks the view to put the keyboard focus into the first row.</summary>
        public event Action FocusRequested;

        public bool IsMultiEdit { get; }

        public IList<IElementsGroup> ElementsGroups { get; set; }

        public IEnumerable<IDisplayablePropertyDefinition> Definitions { get; set; }

        public IReadOnlyList<IDisplayablePropertiesProvider> Items { get; private set; }

        public IReadOnlyList<PropertyRow> Properties => rows;

        public bool HasChanges => rows.Any(row => row.HasChanged);

        public ICommand SaveCommand { get; }

        /// <summary>
        /// Shows the values of the items: a row per definition, read from the items; the rules of
        /// the first item's provider are told that the rows are loaded.
        /// </summary>
        public void LoadItem(IList<IDisplayablePropertiesProvider> items)
        {
            Items = items.ToList();
            rows.ForEach(row => row.ValueChanged -= OnRowValueChanged);
            rows = (Definitions ?? Enumerable.Empty<IDisplayablePropertyDefinition>())
                .Select(definition => new PropertyRow(definition, ReadValue(definition, Items)))
                .ToList();

            var actions = Items.FirstOrDefault()?.PropertyActions ?? new List<IPropertyAction>();
            foreach (var action in actions)
            {
                var target = RowOf(action.TargetDefinition);
                if (target == null)
                    continue;
                // The first rule of a row decides its read-only state, as the provider's IsPropertyReadOnly does.
                target.Rule ??= action;
                if (action is IPropertyChangedAction changedAction)
                    changedAction.PropertyHasBeenLoaded(target, RowsOf(changedAction.SourceDefinitions));
            }
            changedActions = actions.OfType<IPropertyChangedAction>().ToList();

            rows.ForEach(row => row.ValueChanged += OnRowValueChanged);
            Notify(nameof(Properties));
        }

        public void SetFocus()
        {
            FocusRequested?.Invoke();
        }

        /// <summary>
        /// Hands the edited items to the <see cref="Saved"/> (or, all new, <see cref="Added"/>)
        /// handler, which saves them through the callback; without a handler the callback runs
        /// directly. Rows stay marked as changed when the save was cancelled.
        /// </summary>
        public bool Save()
        {
            if (!HasChanges || Items.Count == 0)
                return true;

            var args = new PropertyControlViewModelSaveEventArgs(Items, SaveItems);
            var handler = Items.All(item => item.IsNew) && Added != null ? Added : Saved;
            if (handler != null)
                handler(args);
            else
                args.Cancel = !SaveItems(Items);

            if (args.Cancel)
                return false;

            rows.ForEach(row => row.HasChanged = false);
            return true;
        }

        private bool SaveItems(IEnumerable<IDisplayablePropertiesProvider> providers)
        {
            var items = providers.ToList();
            if (items.Count == 0)
                return true;

            foreach (var row in rows.Where(row => row.HasChanged))
            {
                foreach (var action in changedActions.Where(a => a.SourceDefinitions.Contains(row.Definition)))
                {
                    var target = RowOf(action.TargetDefinition);
                    if (target != null)
                        action.SourceChanged(row, target, RowsOf(action.SourceDefinitions), true, true);
                }
                if (!(row.Definition is IDisplayableAttributeDefinition attribute))
                    continue;
                foreach (var item in items.Select(ItemOf).OfType<IParametricItem>())
                    item.SetValue(attribute.Definition, row.Value);
            }

            return items.Count == 1 ? items[0].Save() : items[0].SaveMultiple(items);
        }

        private void OnRowValueChanged(PropertyRow source)
        {
            foreach (var action in changedActions.Where(a => a.SourceDefinitions.Contains(source.Definition)))
            {
                var target = RowOf(action.TargetDefinition);
                if (target != null)
                    action.SourceChanged(source, target, RowsOf(action.SourceDefinitions), false, source.HasChanged);
            }
        }

        private PropertyRow RowOf(IDisplayablePropertyDefinition definition) =>
            definition == null ? null : rows.FirstOrDefault(row => Equals(row.Definition, definition) || row.Definition.Id == definition.Id);

        private List<PropertyRow> RowsOf(IEnumerable<IDisplayablePropertyDefinition> definitions) =>
            (definitions ?? Enumerable.Empty<IDisplayablePropertyDefinition>()).Select(RowOf).Where(row => row != null).ToList();

        /// <summary>The value all items share (read by attribute from the items that are parametric), else null.</summary>
        private static object ReadValue(IDisplayablePropertyDefinition definition, IEnumerable<IDisplayablePropertiesProvider> items)
        {
            if (!(definition is IDisplayableAttributeDefinition attribute))
                return null;

            var values = items.Select(ItemOf).OfType<IParametricItemRead>().Select(item => item.GetValue(attribute.Definition)).Distinct().Take(2).ToList();
            return values.Count == 1 ? values[0] : null;
        }

        /// <summary>The item a provider's rows read and write: the database item it stands for, else the provider itself.</summary>
        private static object ItemOf(IDisplayablePropertiesProvider provider) =>
            provider is IDbParametricItemDisplayablePropertiesProvider itemProvider ? itemProvider.Item : provider;
    }
}
