/*
 * Backs a dynamic-GUI specification panel for one or more products, deriving read-only state,
 * label, field data managers, view filter and item ids from the current product list. Load fetches
 * any missing Article, then builds one field data manager per product and a view filter from their
 * articles; LoadProducts replaces the list, runs Load and announces the rebuilt properties. Saving
 * goes through the mediator's edit command for the binder's product managers.
 */
using Domain;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Languages;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Desktop.Common.DynGui;
using Desktop.Common.Managers;

namespace Desktop.Common.Specification.ViewModels
{
    public class ProductSpecificationViewModel : DynGuiControlViewModel
    {
        private readonly ObservableCollection<Product> products;
        private readonly Mediator scope;
        private readonly IMessageBoxService messageBoxService;
        private readonly ISqlExecuter sqlExecuter;
        private readonly Func<IProductFieldDataManager> productFieldDataManager;

        public ProductSpecificationViewModel(Mediator scope, IUser user, IEnumerable<Product> products, IArticleLevelInheritedPropertiesManager articleLevelInheritedPropertiesManager, IMessageBoxService messageBoxService, ISqlExecuter sqlExecuter, Func<IProductFieldDataManager> productFieldDataManager) : base(user.ArticleSpecificationFlags)
        {
            this.scope = scope;
            this.messageBoxService = messageBoxService;
            this.products = new ObservableCollection<Product>(products);
            FilterManager = articleLevelInheritedPropertiesManager;
            this.sqlExecuter = sqlExecuter;
            this.productFieldDataManager = productFieldDataManager;
        }

        public IArticleLevelInheritedPropertiesManager FilterManager { get; private set; }

        /// <summary>
        /// An empty selection is read-only; otherwise the panel becomes editable as soon as any
        /// product reports HasLimitedPermission.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                if (!products.Empty())
                {
                    return !products.Any(a => a.ProductUserPermission.HasLimitedPermission());
                }
                return true;
            }
        }

        public override string EntityDataLabel => Language.GetLang("LANG_PRODUCT_DATA");

        
        public override string Label
        {
            get
            {
                if (products.Empty())
                    return Language.GetLang("LANG_NO_SELECTION");

                // Up to two products show number and name, more show numbers only; e.g. three
                // products numbered A1, B2, C3 give "A1, B2, C3", and the joined text is then
                // truncated to 40 characters with "...".
                return string.Join(", ", products.Count <= 2 ? products.Select(a => a.NumberAndName): products.Select(a => a.Number)).Truncate(40, "...");
            }
        }

        public override void AskToSave()
        {
            if (!HasUnsavedChanges() || IsReadOnly) return;
            if (messageBoxService.Confirm(Language.GetLang("LANG_DATA_CHANGED_DESC"), Language.GetLang("LANG_SPESIFICATION") + ":  " + Language.GetLang("LANG_DATA_CHANGED_CAPTION")))
            {
                DoSave();
            }

            // clear products so we don't make multiple save attempts.
            products.Clear();
        }

        public override void Load()
        {
            // Only products without an Article are reloaded, with the Article included, so
            // products already carrying one are not queried again.
            DbItemBuilder<Product>.CreateLegacy(DbItemMapperManager.GetInstance<Product>(), sqlExecuter).Including(x => x.Article)
                .Reload(products.Where(p => p.Article == null).ToList());

            // If any Article is still missing, Load stops and the managers, filter and ids from
            // the previous load remain. With an empty list the check passes, giving empty lists
            // and a null filter.
            if (!AllProductsHaveArticle()) return;

            FieldDataManagers = products.Select(a => productFieldDataManager()).ToList<IFieldDataManager>();

            ViewFilter = GetViewFilter(products.Select(p => p.Article).ToList());

            VOItems = products.Select(p => p.Id).ToList();
        }

        public void LoadProducts(IEnumerable<Product> newProducts)
        {
            products.Clear();
            products.AddRangeUnique(newProducts);

            Load();

            // Tells the bindings about the three properties Load rebuilt.
            Notify(() => FieldDataManagers);
            Notify(() => ViewFilter);
            Notify(() => VOItems);
        }

        public override void Save()
        {
            if (!HasUnsavedChanges() || IsReadOnly) return;

            DoSave();
        }

        public bool HasUnsavedChanges()
        {
            // False with no products or before a binder is attached, so Save and AskToSave then do
            // nothing.
            return products.Any() && FieldDataBinder != null && FieldDataBinder.HasAnyFieldDataChanged();
        }

        private bool AllProductsHaveArticle()
        {
            return products.All(product => product.Article != null);
        }

        private IViewFilter GetViewFilter(IList<Article> currentArticles)
        {
            if (currentArticles.Empty()) return null;
            return FilterManager.GetViewFilter(currentArticles);
        }

        private void DoSave()
        {
            var p = FieldDataBinder.Managers.OfType<IProductFieldDataManager>().ToList();

            // Execute gets the managers and a delegate that saves each through the binder; a false
            // result only shows an error, with no retry.
            if (!scope.For<IProductFieldDataManager>().Edit.Execute(p, x => FieldDataBinder.SaveItem(x), this))
            {
                messageBoxService.Error(Language.GetLang("LANG_SAVING_DYN_GUI_FAILED"));
            }
        }
    }
}
