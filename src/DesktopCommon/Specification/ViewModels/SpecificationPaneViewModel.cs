/*
 * Pane that shows the dynamic-GUI specification of the selected article, product or existing
 * equipment. A sub-article selection shows an empty specification. Selection, edit and focus
 * events call RefreshPane, which asks the current specification to save, builds a new one, loads
 * it asynchronously, then raises change notifications and restores the last chosen tab. Events are
 * ignored while the pane is hidden, and showing the pane reloads from the focused entity type. The
 * public properties delegate to the current specification, which is why RefreshView re-notifies
 * them after each swap.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using Desktop.Common.DynGui;
using Desktop.Common.MainViews;
using Desktop.Common.Managers;
using Desktop.Common.PaneTitles;
using Desktop.Common.Panes;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Infrastructure.Data;
using Infrastructure.DynGUI;
using Languages;
using IUser = Domain.IUser;

namespace Desktop.Common.Specification.ViewModels
{
    public class SpecificationPaneViewModel : BasePaneViewModel<SpecificationPaneView>
    {
        private readonly IMessageBoxService messageBoxService;
        private readonly ITitleGenerationRules titleGenerationRules;
        private readonly IUser user;
        private readonly IAsyncHelper asyncHelper;
        private readonly SelectionEventHandler selectionEventHandler;
        private readonly IArticleLevelInheritedPropertiesManager propertiesManager;
        /// <summary>
        /// These factories are passed unchanged to the specification view models and are not
        /// invoked in this class.
        /// </summary>
        private readonly Func<IArticleFieldDataManager> articleFieldDataManager;
        private readonly ISqlExecuter sqlExecuter;
        private readonly Func<IProductFieldDataManager> productFieldDataManager;
        private readonly Func<IExistingEquipmentFieldDataManager> existingEquipmentFieldDataManager;

        /// <summary>
        /// The specification currently shown. It starts as an empty specification and is replaced
        /// by each refresh.
        /// </summary>
        private DynGuiControlViewModel specification;
        /// <summary>
        /// The tab last chosen in the view. It is reapplied after every load, so switching entities
        /// keeps the same tab open.
        /// </summary>
        private IFlagDefinition selectedFlag;

        public SpecificationPaneViewModel(Mediator scope, IUser user, IAsyncHelper asyncHelper, IPerspectiveModule currentModule,
                                          IArticleLevelInheritedPropertiesManager propertiesManager, 
            Func<IArticleFieldDataManager> articleFieldDataManager, Func<IExistingEquipmentFieldDataManager> existingEquipmentFieldDataManager, IWindowCacheProvider windowCacheProvider, 
            ISqlExecuter sqlExecuter, IMessageBoxService messageBoxService,
                                          ITitleGenerationRules titleGenerationRules, Func<IProductFieldDataManager> productFieldDataManager)
            : base(new SpecificationPaneView(), scope, currentModule)
        {
            this.messageBoxService = messageBoxService;
            this.titleGenerationRules = titleGenerationRules;
            this.user = user;
            this.asyncHelper = asyncHelper;
            this.propertiesManager = propertiesManager;
            this.articleFieldDataManager = articleFieldDataManager;
            this.existingEquipmentFieldDataManager = existingEquipmentFieldDataManager;
            WindowCache = windowCacheProvider.ArticleTypeWindowCache;
            this.sqlExecuter = sqlExecuter;
            this.productFieldDataManager = productFieldDataManager;

            SaveCommand = new DelegateCommand(o =>
                                              {
                                                  SaveVOItems();
                                              });

            // Tab changes in the view are only recorded here. They are applied again in
            // RefreshPane.
            View.GuiControl.SelectedTabChanged += OnSelectedFlagChanged;

            selectionEventHandler = new SelectionEventHandler(scope, GetType(), new List<Type>());
            specification = new EmptyDynGuiControlViewModel();
        }

        public DelegateCommand SaveCommand { get; }

        public WindowCache WindowCache { get; }

        #region BasePaneViewModel Overrides

        public override PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.BottomOfMainList;

        #endregion BasePaneViewModel Overrides

        #region Public Properties

        /// <summary>
        /// The setter writes to the current specification only. A value set here does not carry
        /// over to the specification built by the next refresh.
        /// </summary>
        public FieldDataBinder FieldDataBinder
        {
            get {
                return specification.FieldDataBinder;
            }
            set
            {
                specification.FieldDataBinder = value;
            }
        }

        public IList<IFieldDataManager> FieldDataManagers => specification.FieldDataManagers;

        public bool IsSaveButtonEnabled => !specification.IsReadOnly;

        public IViewFilter ViewFilter => specification.ViewFilter;


        public IList<int> VOItems => specification.VOItems;

        #endregion Public Properties

        #region Protected Properties

        protected override String PaneName => Language.GetLang("LANG_ARTICLE_SPECIFICATION");

        #endregion Protected Properties

        #region Public Methods

        /// <summary>
        /// Only becoming visible triggers work. Events that arrived while the pane was hidden were
        /// skipped, and OnShown reloads from the current selection.
        /// </summary>
        public override void OnIsVisibleChanged()
        {
            if (IsPaneVisible)
            {
                OnShown();
            }
        }

        #endregion Public Methods

        #region Protected Methods

        protected override void Focused()
        {
            Scope.Focus.Set(GetType(), Scope.Focus.GetFocusedEntityType());
        }

        protected override void OnSubscribeToEvents()
        {
            base.OnSubscribeToEvents();

            // Each entity type has its own selection handler. An Article edit also reloads the
            // article specification.
            selectionEventHandler.Add<Article>(OnArticleSelectionChanged);
            selectionEventHandler.Add<Product>(OnProductSelectionChanged);
            selectionEventHandler.Add<ExistingEquipment>(OnExistingEquipmentChanged);             
            selectionEventHandler.Add<SubArticle>(OnSubArticleSelectionChanged);

            selectionEventHandler.FocusChangedWithNoSelectionChange += OnlyFocusChanged;

            Scope.For<Article>().Edit.After += OnArticleSelectionChanged;
        }

        protected override void OnUnsubscribeFromEvents()
        {
            base.OnUnsubscribeFromEvents();

            // Handlers are removed per entity type, along with the article edit handler added in
            // OnSubscribeToEvents.
            Scope.For<Article>().Edit.After -= OnArticleSelectionChanged;
            selectionEventHandler.RemoveAllHandlersFor<Article>();
            selectionEventHandler.RemoveAllHandlersFor<Product>();
            selectionEventHandler.RemoveAllHandlersFor<ExistingEquipment>();
            selectionEventHandler.RemoveAllHandlersFor<SubArticle>();

            selectionEventHandler.FocusChangedWithNoSelectionChange.RemoveHandler(OnlyFocusChanged);
        }

        protected override ITitleBuilder CreateTitleController()
        {
            return new PaneNameSelectionAndSearchTitleBuilder(PaneName, SupportsMultiSelection.Yes, titleGenerationRules);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The focused entity type decides what to show. Any type other than Product or
            // ExistingEquipment, sub-articles included, falls back to the article selection.
            if (Scope.Focus.GetFocusedEntityType() == typeof(Product))
            {
                OnProductSelectionChanged(Scope.For<Product>().Selection.Get());
            }
            else if (Scope.Focus.GetFocusedEntityType() == typeof(ExistingEquipment))
            {
                OnExistingEquipmentChanged(Scope.For<ExistingEquipment>().Selection.Get());
            }
            else
            {
                OnArticleSelectionChanged(Scope.For<Article>().Selection.Get());
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// A focus change with no selection change rebuilds the pane only when the current
        /// specification does not match the focused type. Any other type is ignored.
        /// </summary>
        private void OnlyFocusChanged(Type focusedType)
        {
            if (focusedType == typeof(Article) && !(specification is ArticleSpecificationViewModel))
            {
                OnArticleSelectionChanged(Scope.For<Article>().Selection.Get());
            }
            else if (focusedType == typeof(Product) && !(specification is ProductSpecificationViewModel))
            {
                OnProductSelectionChanged(Scope.For<Product>().Selection.Get());
            }
            else if (focusedType == typeof(SubArticle) && !(specification is EmptyDynGuiControlViewModel))
            {
                OnSubArticleSelectionChanged(Scope.For<SubArticle>().Selection.Get());
            }
            else if (focusedType == typeof(ExistingEquipment) && !(specification is ExistingEquipmentSpecificationViewModel))
            {
                OnExistingEquipmentChanged(Scope.For<ExistingEquipment>().Selection.Get());
            }
        }

        private void OnArticleSelectionChanged(IEnumerable<Article> selection)
        {
            // The specification is built inside a factory, so nothing is constructed when
            // RefreshPane returns early for a hidden pane.
            RefreshPane(() => new ArticleSpecificationViewModel(Scope, user, selection, propertiesManager, messageBoxService, articleFieldDataManager));
        }

        private void OnProductSelectionChanged(IEnumerable<Product> selection)
        {
            RefreshPane(() => new ProductSpecificationViewModel(Scope, user, selection, propertiesManager, messageBoxService, sqlExecuter, productFieldDataManager));
        }

        private void OnExistingEquipmentChanged(IEnumerable<ExistingEquipment> selection)
        {
            RefreshPane(() => new ExistingEquipmentSpecificationViewModel(Scope, user, selection, propertiesManager, messageBoxService, sqlExecuter, existingEquipmentFieldDataManager));
        }

        private void RefreshPane(Func<DynGuiControlViewModel> getSpec)
        {
            if (!IsPaneVisible)
            {
                return;
            }

            // The old specification is asked to save before it is replaced, so unsaved edits are
            // offered for saving first.
            specification.AskToSave();

            var newSpecification = getSpec();
            // The field switches to the new specification right away, but the notifications wait
            // until Load completes.
            specification = newSpecification;

            // Load runs through the async helper. The completion callback raises the notifications
            // and reapplies the remembered tab.
            asyncHelper.Async(View, () => newSpecification.Load(), () =>
            {
                RefreshView();

                if (selectedFlag != null)
                {
                    View.GuiControl.SetSelectedTab(selectedFlag);
                }
            });
        }

        /// <summary>
        /// A sub-article gets an empty specification directly, with no asynchronous load. The old
        /// one is still asked to save first.
        /// </summary>
        private void OnSubArticleSelectionChanged(IEnumerable<SubArticle> subs)
        {
            if (!IsPaneVisible)
            {
                return;
            }

            specification.AskToSave();

            specification = new EmptyDynGuiControlViewModel();

            RefreshView();
        }

        private void OnSelectedFlagChanged(IFlagDefinition flag)
        {
            selectedFlag = flag;
        }

        /// <summary>
        /// Each delegated property is notified so bindings read the new specification. The title
        /// then takes its pane name and selection text from that specification.
        /// </summary>
        private void RefreshView()
        {
            Notify(() => FieldDataBinder);
            Notify(() => FieldDataManagers);
            Notify(() => ViewFilter);
            Notify(() => VOItems);
            Notify(() => Title);
            Notify(() => IsSaveButtonEnabled);
            Title.PaneName = specification.EntityDataLabel;
            Title.SelectionTitle = specification.Label;
        }

        /// <summary>
        /// Saves whichever specification is current when the command runs.
        /// </summary>
        private void SaveVOItems()
        {
            specification.Save();
        }

        #endregion Private Methods
    }
}
