using System;
using System.Collections.Generic;
using System.Linq;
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
    public class ExistingEquipmentSpecificationViewModel : SpecificationViewModelBase<ExistingEquipment, IExistingEquipmentFieldDataManager>
    {
        private readonly IUser user;
        private readonly ISqlExecuter sqlExecuter;
        private readonly Func<IExistingEquipmentFieldDataManager> fieldDataManager;

        public ExistingEquipmentSpecificationViewModel(Mediator scope, IUser user, IEnumerable<ExistingEquipment> items, IArticleLevelInheritedPropertiesManager articleLevelInheritedPropertiesManager, IMessageBoxService messageBoxService, ISqlExecuter sqlExecuter, Func<IExistingEquipmentFieldDataManager> fieldDataManager)
            : base(scope, user, items, articleLevelInheritedPropertiesManager, messageBoxService)
        {
            this.user = user;
            this.sqlExecuter = sqlExecuter;
            this.fieldDataManager = fieldDataManager;
        }

        /// <summary>Read-only with no selection or when the user may edit none of the items.</summary>
        public override bool IsReadOnly => Items.Empty() || Items.All(e => e.IsReadOnly(user));

        public override string EntityDataLabel => Language.GetLang("LANG_EXISTING_EQUIPMENT_DATA");

        public override string Label => Items.Empty()
            ? Language.GetLang("LANG_NO_SELECTION")
            : string.Join(", ", Items.Select(e => e.Name)).Truncate(40, "...");

        /// <summary>
        /// Items are read again with their articles (for the view filter) when a selection holds
        /// them without; then one field data manager per item and the items' ids for the form.
        /// </summary>
        public override void Load()
        {
            DbItemBuilder<ExistingEquipment>.CreateLegacy(DbItemMapperManager.GetInstance<ExistingEquipment>(), sqlExecuter).Including(x => x.Article)
                .Reload(Items.Where(e => e.Article == null).ToList());

            FieldDataManagers = Items.Select(e => fieldDataManager()).ToList<IFieldDataManager>();

            var articles = Items.Where(e => e.Article != null).Select(e => e.Article).ToList();
            ViewFilter = articles.Empty() ? null : FilterManager.GetViewFilter(articles);

            VOItems = Items.Select(e => e.Id).ToList();
        }
    }
}
