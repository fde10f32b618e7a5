using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.DynGui;
using Desktop.Common.Managers;
using Domain;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Infrastructure.DynGUI;
using Languages;

namespace Desktop.Common.Specification.ViewModels
{
    /// <summary>
    /// The specification form of one or more selected items of one kind: changed values are saved
    /// through the scope's edit command of their field data managers, and asked to be saved before
    /// the selection is left.
    /// </summary>
    public abstract class SpecificationViewModelBase<TItem, TManager> : DynGuiControlViewModel
        where TManager : IFieldDataManager
    {
        private readonly Mediator scope;
        private readonly IMessageBoxService messageBoxService;

        protected SpecificationViewModelBase(Mediator scope, IUser user, IEnumerable<TItem> items, IArticleLevelInheritedPropertiesManager filterManager, IMessageBoxService messageBoxService) : base(user.ArticleSpecificationFlags)
        {
            this.scope = scope;
            this.messageBoxService = messageBoxService;
            Items = new ObservableCollection<TItem>(items);
            FilterManager = filterManager;
        }

        protected ObservableCollection<TItem> Items { get; }

        protected IArticleLevelInheritedPropertiesManager FilterManager { get; }

        public override void AskToSave()
        {
            if (!HasUnsavedChanges() || IsReadOnly) return;
            if (messageBoxService.Confirm(Language.GetLang("LANG_DATA_CHANGED_DESC"), Language.GetLang("LANG_SPESIFICATION") + ":  " + Language.GetLang("LANG_DATA_CHANGED_CAPTION")))
            {
                DoSave();
            }

            Items.Clear();
        }

        public override void Save()
        {
            if (!HasUnsavedChanges() || IsReadOnly) return;

            DoSave();
        }

        /// <summary>Shows the specification of <paramref name="items"/> instead of the items shown so far.</summary>
        public Task LoadArticlesAsync(IEnumerable<TItem> items, CancellationToken cancellationToken = default)
        {
            Items.Clear();
            foreach (var item in items)
                Items.Add(item);
            Load();
            return Task.CompletedTask;
        }

        public Task SaveAsync(CancellationToken cancellationToken = default)
        {
            Save();
            return Task.CompletedTask;
        }

        public bool HasUnsavedChanges()
        {
            return Items.Any() && FieldDataBinder != null && FieldDataBinder.HasAnyFieldDataChanged();
        }

        private void DoSave()
        {
            var managers = FieldDataBinder.Managers.OfType<TManager>().ToList();

            if (!scope.For<TManager>().Edit.Execute(managers, x => FieldDataBinder.SaveItem(x), this))
            {
                messageBoxService.Error(Language.GetLang("LANG_SAVING_DYN_GUI_FAILED"));
            }
        }
    }
}
