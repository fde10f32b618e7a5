/*
 * Backs a dialog where the user picks an article level in a tree, a responsibility, and optionally
 * item-number and system-number giving classification entries, then confirms. Choosing a level
 * loads default classification entries for it from the database. An entry picked in a
 * classification dialog overrides the default until it is cleared. Callers read the combined
 * Selected properties, which are notified whenever either source changes. OK sets DialogResult to
 * true and closes, and it is enabled only for a leaf level or a collapsed tree.
 */
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Classification;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Preferences;
using Frontend.Infrastructure.Registry;
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModel;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using Domain;
using Domain.Services;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.ORM;
using MIDAFEN2;
using System.Windows;
using Frontend.Infrastructure;
using Desktop.Common.Articles;
using Frontend.Infrastructure.Notification;
using ArticleLevel = Domain.ArticleLevel;

namespace Torvoza.Galtenix.ViewModel
{
    public class NewArticleViewModel : ViewModelBase
    {
        private readonly IArticleLevelService articleLevelService;
        private ClassificationEntry userSelectedItemNumberGivingClassification;
        private ClassificationEntry userSelectedSystemNumberGivingClassification;
        private ClassificationEntry defaultItemNumberGivingClassification;
        private ClassificationEntry defaultSystemNumberGivingClassification;
        private bool? uploadFamilySymbol;

        public NewArticleViewModel(
            IDbItemBuilderFactory itemBuilderFactory,
            IArticleLevelService articleLevelService,
            IClassificationTreeWidgetBoldManager boldManager,
            IColumnBuilderFactory columnBuilderFactory,
            IItemPropertyMapperFactory itemPropertyMapperFactory,
            bool showUploadFamilySymbolChkBox = false
        )
        {
            // CanClickOk depends on SelectedLevel, so the level-change handler must call
            // RaiseCanExecuteChanged for the button state to follow.
            OkCommand = new DelegateCommand(OnOkClicked, CanClickOk);
            TreeView = new ArticleLevelTreeWidgetViewModel(itemBuilderFactory.Get<ArticleLevel>(), itemPropertyMapperFactory, true);
            TreeView.SelectionChanged += OnSelectedArticleLevelChanged;
            TreeView.ReloadItems();

            TreeVisibility = Visibility.Visible;

            // Only responsibilities the current user can write for articles are offered; the first
            // is preselected, or null when the list is empty.
            Responsibilities = ProjectBase.CurrentInstance.CurrentUser.WritableResponsibilitiesForArticles.ToList();
            SelectedResponsibility = Responsibilities.FirstOrDefault();

            // The first cached type flagged as item-number giving is used; when none is flagged
            // this stays null, and default loading then skips this type.
            ItemNumberGivingClassificationType = ProjectBase.CurrentInstance.Cache.Items<ClassificationType>().FirstOrDefault(x => x.IsItemNumberGivingClassification);

            // Both Set commands below capture these instances, so each classification dialog opens
            // with the same services.
            var preferenceService = ProjectBase.CurrentInstance.AppData;
            var sqlExecuter = Library.QueryLegacy.GetExecuterUI();
            var itemCache = ProjectBase.CurrentInstance.Cache;

            this.articleLevelService = articleLevelService;

            SetItemNumberGivingClassificationCommand = new DelegateCommand(__ =>
            {
                // The owner window is looked up for this view model each time the command runs.
                var owner = ((DialogService)DialogServiceBase.CommonDialogService).FindOwnerWindow(this);

                var classificationType = ItemNumberGivingClassificationType;
                global::MIDAFEN2.Dialogs.ClassificationSingle(
                    owner,
                    classificationType,
                    res => UserSelectedItemNumberGivingClassification = res,
                    preferenceService,
                    sqlExecuter,
                    boldManager,
                    itemCache,
                    columnBuilderFactory,
                    itemPropertyMapperFactory
                );
            });
            // Clearing the user choice makes the Selected property fall back to the level default
            // rather than to null.
            ClearItemNumberGivingClassificationCommand = new DelegateCommand(_ => UserSelectedItemNumberGivingClassification = null);

            SystemNumberGivingClassificationType = ProjectBase.CurrentInstance.Cache.Items<ClassificationType>().FirstOrDefault(t => t.IsItemSystemNumberGivingClassification);
            SetSystemNumberGivingClassificationCommand = new DelegateCommand(__ =>
            {
                var owner = ((DialogService)DialogServiceBase.CommonDialogService).FindOwnerWindow(this);
                var classificationType = SystemNumberGivingClassificationType;
                Dialogs.ClassificationSingle(
                    owner,
                    classificationType,
                    res => UserSelectedSystemNumberGivingClassification = res,
                    preferenceService,
                    sqlExecuter,
                    boldManager,
                    itemCache,
                    columnBuilderFactory,
                    itemPropertyMapperFactory
                );
            });
            ClearSystemNumberGivingClassificationCommand = new DelegateCommand(_ => UserSelectedSystemNumberGivingClassification = null);

            ShowUploadFamilySymbolChkBox = showUploadFamilySymbolChkBox;
        }

        private void OnOkClicked(object obj)
        {
            DialogResult = true;
            Close();
        }

        private bool CanClickOk(object obj)
        {
            // && binds tighter than ||, so OK is allowed whenever the tree is collapsed; otherwise
            // it needs a selected level that articleLevelService reports as having no children.
            return TreeVisibility == Visibility.Collapsed ||
                   SelectedLevel != null && !articleLevelService.HasChildren(SelectedLevel);
        }

        private void OnSelectedArticleLevelChanged(IEnumerable<object> selectedItems)
        {
            var oldLevel = SelectedLevel;
            // Only the first ArticleLevel in the selection counts.
            SelectedLevel = selectedItems.OfType<ArticleLevel>().ToList().FirstOrDefault();

            // An unchanged level skips both the command refresh and the database query.
            if (Equals(SelectedLevel, oldLevel))
            {
                return;
            }

            OkCommand.RaiseCanExecuteChanged();

            // Changing to no selection keeps the defaults loaded for the previous level.
            if (SelectedLevel != null)
            {
                LoadDefaultClassificationsForLevelId(SelectedLevel.Id);
            }
        }

        public ClassificationType ItemNumberGivingClassificationType { get; private set; }
        public ClassificationEntry SelectedItemNumberGivingClassification
        {
            get
            {
                // The user choice wins. For example, with default D and user entry U this returns
                // U, and after Clear it returns D again. An entry lacking its type gets the
                // configured type assigned on the entry object itself.
                var res = this.UserSelectedItemNumberGivingClassification ?? this.DefaultItemNumberGivingClassification;
                if (res != null && res.ClassificationType == null)
                {
                    res.ClassificationType = ItemNumberGivingClassificationType;
                }
                return res;
            }
        }
        public DelegateCommand SetSystemNumberGivingClassificationCommand { get; private set; }
        public DelegateCommand ClearSystemNumberGivingClassificationCommand { get; private set; }
        public ClassificationType SystemNumberGivingClassificationType { get; private set; }
        public ClassificationEntry SelectedSystemNumberGivingClassification
        {
            get
            {
                var res = this.UserSelectedSystemNumberGivingClassification ?? this.DefaultSystemNumberGivingClassification;
                if (res != null && res.ClassificationType == null)
                {
                    res.ClassificationType = SystemNumberGivingClassificationType;
                }
                return res;
            }
        }
        public DelegateCommand SetItemNumberGivingClassificationCommand { get; private set; }
        public DelegateCommand ClearItemNumberGivingClassificationCommand { get; private set; }

        public ArticleLevel SelectedLevel { get; private set; }

        public ArticleLevelTreeWidgetViewModel TreeView { get; private set; }

        public Visibility TreeVisibility { get; set; }

        public ICollection<string> Responsibilities { get; set; }
        public string SelectedResponsibility { get; set; }

        public DelegateCommand OkCommand { get; private set; }

        public bool UploadFamilySymbol
        {
            get
            {
                // Read from the registry once, on first access, and served from the field
                // afterwards; the setter writes the registry only when the value actually changes.
                if (uploadFamilySymbol == null)
                {
                    uploadFamilySymbol = Registry.ReadBoolean(Registry.Key.ArticleSyncUploadFamilyFiles);
                }
                return uploadFamilySymbol.GetValueOrDefault();
            }
            set
            {
                if (uploadFamilySymbol == value)
                    return;

                Registry.WriteBoolean(Registry.Key.ArticleSyncUploadFamilyFiles, value);
                uploadFamilySymbol = value;
            }
        }

        public bool ShowUploadFamilySymbolChkBox { get; set; }

        /// <summary>
        /// Each private setter notifies the combined Selected property, because bindings read that
        /// rather than the private parts.
        /// </summary>
        private ClassificationEntry DefaultSystemNumberGivingClassification
        {
            get { return defaultSystemNumberGivingClassification; }
            set
            {
                defaultSystemNumberGivingClassification = value;
                Notify(() => SelectedSystemNumberGivingClassification);
            }
        }

        private ClassificationEntry UserSelectedSystemNumberGivingClassification
        {
            get { return userSelectedSystemNumberGivingClassification; }
            set
            {
                userSelectedSystemNumberGivingClassification = value;
                Notify(() => SelectedSystemNumberGivingClassification);
            }
        }

        private ClassificationEntry DefaultItemNumberGivingClassification
        {
            get { return defaultItemNumberGivingClassification; }
            set
            {
                defaultItemNumberGivingClassification = value;
                Notify(() => SelectedItemNumberGivingClassification);
            }
        }
        private ClassificationEntry UserSelectedItemNumberGivingClassification
        {
            get { return userSelectedItemNumberGivingClassification; }
            set
            {
                userSelectedItemNumberGivingClassification = value;
                Notify(() => SelectedItemNumberGivingClassification);
            }
        }

        private void LoadDefaultClassificationsForLevelId(int articleLevelId)
        {

            // There is nothing to look up when neither classification type is configured.
            if (SystemNumberGivingClassificationType == null &&
                ItemNumberGivingClassificationType == null)
            {
                return;
            }

            // The query takes classifications assigned to the level itself or to levels linked as
            // parent_id to it in article_func_structure_tree_helper. It numbers them per type by
            // descending article_level_depth and keeps row 1, so each type yields the entry from
            // the level with the largest depth value. Example: if levels 1 and 3 both assign a
            // type A entry and level 3 is deeper, level 3's entry is returned. The level id is
            // bound as :levelId.
            var subQuery = $@"SELECT cls.entry_id FROM
                    (SELECT *, article_level_depth(level_id) AS depth,
                    row_number() over(partition by type_id order by article_level_depth(level_id) DESC) as rowno
                    FROM article_level_classification c LEFT JOIN article_func_structure_tree_helper h ON(c.level_id = h.parent_id)
                    WHERE h.child_id = :levelId OR c.level_id = :levelId) AS cls
                WHERE rowno = 1";

            // Entries are loaded by those ids together with their ClassificationType, which the
            // matching below compares by Id.
            var classifications = new DbItemMapperBuilder<ClassificationEntry>()
                .Filter(w => w.Where(e => e.Id).In(subQuery, new KeyValuePair<string, object>("levelId", articleLevelId)))
                .Including(e => e.ClassificationType)
                .Get()
                .ToList();

            if (SystemNumberGivingClassificationType != null)
            {
                // This is assigned even when no match is found, so a level without an entry of
                // this type resets the default to null.
                this.DefaultSystemNumberGivingClassification = classifications.FirstOrDefault(e => e.ClassificationType.Id == SystemNumberGivingClassificationType.Id);
            }

            if (ItemNumberGivingClassificationType != null)
            {
                this.DefaultItemNumberGivingClassification = classifications.FirstOrDefault(e => e.ClassificationType.Id == ItemNumberGivingClassificationType.Id);
            }

        }
    }
}
