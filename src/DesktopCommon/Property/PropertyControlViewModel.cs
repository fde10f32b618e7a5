using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.PropertyChanged;
using Frontend.WPF.Services;
using Infrastructure.DynGUI;
using Infrastructure.ORM;
using Infrastructure.Property.Model;
using Languages;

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
        private readonly IMessageBoxService messageBoxService;

        public PropertyControlViewModel(bool isMultiEdit)
        {
            IsMultiEdit = isMultiEdit;
            Items = new List<IDisplayablePropertiesProvider>();
            SaveCommand = new AsyncDelegateCommand(async cancellationToken =>
            {
                if (await SaveAsync(cancellationToken))
                    SaveButtonClicked?.Invoke();
            });
            ResetCommand = new AsyncDelegateCommand(cancellationToken =>
            {
                LoadItem(Items.ToList());
                return Task.CompletedTask;
            });
        }

        /// <param name="messageBoxService">Asks whether to save the changes (<see cref="AskToSaveOrCancel"/>, <see cref="AskToSaveAsync"/>).</param>
        public PropertyControlViewModel(bool isMultiEdit, IMessageBoxService messageBoxService)
            : this(isMultiEdit)
        {
            this.messageBoxService = messageBoxService;
        }

        public PropertyControlSaveEvent Saved { get; set; } = new PropertyControlSaveEvent();

        /// <summary>Raised instead of <see cref="Saved"/> when all the items are new.</summary>
        public PropertyControlSaveEvent Added { get; set; } = new PropertyControlSaveEvent();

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

        /// <summary>Discards the changes: the rows show the items' values again.</summary>
        public AsyncCommand ResetCommand { get; }

        /// <summary>True while the rows are being saved.</summary>
        public bool IsSaving { get; private set; }

        /// <summary>
        /// Shows the values of the items: a row per definition, read from the items (read-only where
        /// a provider of the items forbids editing it); the rules of the first item's provider are
        /// told that the rows are loaded.
        /// </summary>
        public void LoadItem(IList<IDisplayablePropertiesProvider> items)
        {
            Items = items.ToList();
            rows.ForEach(row => row.ValueChanged -= OnRowValueChanged);
            rows = (Definitions ?? Enumerable.Empty<IDisplayablePropertyDefinition>())
                .Select(definition => new PropertyRow(definition, ReadValue(definition, Items),
                    Items.OfType<IDbParametricItemDisplayablePropertiesProvider>().Any(provider => provider.IsPropertyReadOnly(definition))))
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

        public Task LoadItemAsync(IList<IDisplayablePropertiesProvider> items, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            LoadItem(items);
            return Task.CompletedTask;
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
            return SaveAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// <see cref="Save"/> for handlers that save asynchronously: the edited rows are written to
        /// the items before such a handler stores them.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken cancellationToken = default)
        {
            if (!HasChanges || Items.Count == 0)
                return true;

            var args = new PropertyControlViewModelSaveEventArgs(Items, SaveItems);
            var handler = Items.All(item => item.IsNew) && Added.HasHandlers ? Added : Saved;
            IsSaving = true;
            try
            {
                if (handler.HasHandlers)
                {
                    if (handler.HasAsyncHandlers)
                        WriteRows(Items);
                    await handler.RaiseAsync(args, cancellationToken);
                }
                else
                    args.Cancel = !SaveItems(Items);
            }
            finally
            {
                IsSaving = false;
            }

            if (args.Cancel)
                return false;

            rows.ForEach(row => row.HasChanged = false);
            return true;
        }

        /// <summary>Asks whether to save the changes: yes, no (discard) or cancel. No changes: no.</summary>
        public AskResult AskToSaveOrCancel()
        {
            if (!HasChanges)
                return AskResult.No;

            switch (messageBoxService.YesNoCancel(Language.GetLang("LANG_DATA_CHANGED_DESC"), Language.GetLang("LANG_DATA_CHANGED_CAPTION")))
            {
                case System.Windows.MessageBoxResult.Yes:
                    return AskResult.Yes;
                case System.Windows.MessageBoxResult.No:
                    return AskResult.No;
                default:
                    return AskResult.Cancel;
            }
        }

        /// <summary>With changes, asks whether to save them: saves on yes, discards them otherwise.</summary>
        public async Task AskToSaveAsync(CancellationToken cancellationToken = default)
        {
            if (!HasChanges)
                return;

            if (messageBoxService.YesNo(Language.GetLang("LANG_DATA_CHANGED_DESC"), Language.GetLang("LANG_DATA_CHANGED_CAPTION")) == System.Windows.MessageBoxResult.Yes)
                await SaveAsync(cancellationToken);
            else
                await ResetCommand.ExecuteAsync(null, cancellationToken);
        }

        private bool SaveItems(IEnumerable<IDisplayablePropertiesProvider> providers)
        {
            var items = providers.ToList();
            if (items.Count == 0)
                return true;

            WriteRows(items);
            return items.Count == 1 ? items[0].Save() : items[0].SaveMultiple(items);
        }

        /// <summary>Writes the changed rows to the items (the rules of the rows first).</summary>
        private void WriteRows(IEnumerable<IDisplayablePropertiesProvider> providers)
        {
            var items = providers.ToList();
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
