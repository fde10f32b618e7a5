using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Desktop.Common.DynGui;
using Desktop.Common.Managers;
using Domain;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Infrastructure.Data;
using Infrastructure.DynGUI;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Common.Specification.ViewModels
{
    /// <summary>
    /// View model for the specification data of one or more selected existing equipment items,
    /// shown with the view filter of their articles; edits save via the scope's edit command.
    /// </summary>
    public class ExistingEquipmentSpecificationViewModel : DynGuiControlViewModel
    {
        private readonly ObservableCollection<ExistingEquipment> items;
        private readonly Mediator scope;
        private readonly IUser user;
        private readonly IMessageBoxService messageBoxService;
        private readonly IArticleLevelInheritedPropertiesManager filterManager;
        private readonly ISqlExecuter sqlExecuter;
        private readonly Func<IExistingEquipmentFieldDataManager> fieldDataManager;

        public ExistingEquipmentSpecificationViewModel(Mediator scope, IUser user, IEnumerable<ExistingEquipment> items, IArticleLevelInheritedPropertiesManager articleLevelInheritedPropertiesManager, IMessageBoxService messageBoxService, ISqlExecuter sqlExecuter, Func<IExistingEquipmentFieldDataManager> fieldDataManager) : base(user.ArticleSpecificationFlags)
        {
            this.scope = scope;
            this.user = user;
            this.messageBoxService = messageBoxService;
            this.items = new ObservableCollection<ExistingEquipment>(items);
            filterManager = articleLevelInheritedPropertiesManager;
            this.sqlExecuter = sqlExecuter;
            this.fieldDataManager = fieldDataManager;
        }

        /// <summary>Read-only with no selection or when the user may edit none of the items.</summary>
        public override bool IsReadOnly => items.Empty() || items.All(e => e.IsReadOnly(user));

        public override string EntityDataLabel => Language.GetLang("LANG_EXISTING_EQUIPMENT_DATA");

        public override string Label => items.Empty()
            ? Language.GetLang("LANG_NO_SELECTION")
            : string.Join(", ", items.Select(e => e.Name)).Truncate(40, "...");

        public override void AskToSave()
        {
            if (!HasUnsavedChanges() || IsReadOnly) return;
            if (messageBoxService.Confirm(Language.GetLang("LANG_DATA_CHANGED_DESC"), Language.GetLang("LANG_SPESIFICATION") + ":  " + Language.GetLang("LANG_DATA_CHANGED_CAPTION")))
            {
                DoSave();
            }

            items.Clear();
        }

        /// <summary>
        /// Items are read again with their articles (for the view filter) when a selection holds
        /// them without; then one field data manager per item and the items' ids for the form.
        /// </summary>
        public override void Load()
        {
            DbItemBuilder<ExistingEquipment>.CreateLegacy(DbItemMapperManager.GetInstance<ExistingEquipment>(), sqlExecuter).Including(x => x.Article)
                .Reload(items.Where(e => e.Article == null).ToList());

            FieldDataManagers = items.Select(e => fieldDataManager()).ToList<IFieldDataManager>();

            var articles = items.Where(e => e.Article != null).Select(e => e.Article).ToList();
            ViewFilter = articles.Empty() ? null : filterManager.GetViewFilter(articles);

            VOItems = items.Select(e => e.Id).ToList();
        }

        public override void Save()
        {
            if (!HasUnsavedChanges() || IsReadOnly) return;

            DoSave();
        }

        private bool HasUnsavedChanges()
        {
            return items.Any() && FieldDataBinder != null && FieldDataBinder.HasAnyFieldDataChanged();
        }

        private void DoSave()
        {
            var managers = FieldDataBinder.Managers.OfType<IExistingEquipmentFieldDataManager>().ToList();

            if (!scope.For<IExistingEquipmentFieldDataManager>().Edit.Execute(managers, x => FieldDataBinder.SaveItem(x), this))
            {
                messageBoxService.Error(Language.GetLang("LANG_SAVING_DYN_GUI_FAILED"));
            }
        }
    }
}
