/*
 * Builds and shows pick-lists for articles, products, classification entries, tender groups, files
 * and file classifications. Each public method fills a TreeListSelectionDialogParameters through
 * one of the private Get*Params helpers. The helper sets three parts: a tree of parents, a
 * searchable list of children, and a leaves function that loads the items under one parent. The
 * public method then wraps the parameters in a single- or multiple-selection view model and shows
 * its view. The picked items reach the caller only through the callback the view model was given.
 * Every helper call builds new parameters and loaders, so no state is shared between dialogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Domain;
using Domain.Services.Files;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.Lists;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Preferences;
using Frontend.WPF.Dialogs;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;
using JetBrains.Annotations;
using Languages;
using Desktop.Common.Classification;
using Desktop.Common.Classification.Search;
using Desktop.Common.Search;
using Desktop.Common.SearchLegacy;
using Desktop.Common.TreeGridDefinition;
using Desktop.Common.TreeGridView.Builders;
using Torvoza.Galtenix;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.ORM;
using Torvoza.Galtenix.MIDAFEN2.ViewModels.TenderGroup;
using Torvoza.Galtenix.MIDAFEN2.Views.TenderGroup;
using Article = Domain.Article;
using ArticleLevel = Domain.ArticleLevel;
using TenderGroup = Domain.TenderGroup;
using DbFilter = Infrastructure.ORM.DbFilter;
using Container = Frontend.Infrastructure.DI.Container;

namespace MIDAFEN2
{
    public static class Dialogs
    {
        /// <summary>
        /// Lists only articles that appear as parent_id in at least one article_sub_article row.
        /// The raw SQL subquery correlates on article.article_id, so it needs the outer query to
        /// expose the article table under that name. The level counts come from the mapper's
        /// matching count definition, not from this filter.
        /// </summary>
        public static void ArticleWithSubArticlesSingle(Window owner, Action<Article> callback,
            IUserPreferenceService preferenceService, IColumnBuilderFactory columnBuilderFactory,
            IItemPropertyMapperFactory propertyMapperFactory)
        {
            var filter = new DbFilter("(SELECT COUNT(*) FROM article_sub_article WHERE parent_id= article.article_id) > 0");
            TreeListSelectionDialogParameters<ArticleLevel, Article> articleParams = GetArticleParams(((ArticleLevelMapper) DbItemMapperManager.GetInstance<ArticleLevel>()).GetArticleWithSubArticlesCountAttributeDefinition(), propertyMapperFactory.Get<Article>(), filter);
            var dialog = new SearchSingleDialogViewModel<ArticleLevel, Article>(new SearchSingleDialogView(owner), callback, articleParams, columnBuilderFactory, propertyMapperFactory, preferenceService);

            // The third argument is the same flag that FileMultiple passes as fade.
            DialogHelper.ShowModal(dialog.View, owner, true);
        }

        /// <summary>
        /// One article over which the signed-in user has at least the permission, of those the
        /// filter (if any) reads.
        /// </summary>
        public static void ArticleSingleWithPermission(Window owner, Action<Article> callback, PermissionLevel minimumPermission, DbFilter filter,
            IUserPreferenceService preferenceService, IColumnBuilderFactory columnBuilderFactory,
            IItemPropertyMapperFactory propertyMapperFactory)
        {
            // The cast throws InvalidCastException if the mapper registered for ArticleLevel is
            // not an ArticleLevelMapper.
            var mapper = (ArticleLevelMapper) DbItemMapperManager.GetInstance<ArticleLevel>();
            // Compares the UserPermission database column with "<=" against minimumPermission, so
            // the order of the PermissionLevel values decides which articles pass.
            var permissionFilter = new DbFilter(new DbFilterAttribute(propertyMapperFactory.Get<Article>().GetDbProperty(a => a.UserPermission), "<=", minimumPermission));
            // A null caller filter leaves the permission filter alone; otherwise the two are
            // ANDed. GetArticleParams appends the result to both the text search and the per-level
            // leaf query, so both honour it.
            var articleParams = GetArticleParams(mapper.GetArticleCountWithPermissionAttributeDefinition(minimumPermission), propertyMapperFactory.Get<Article>(),
                filter == null ? permissionFilter : filter.And(permissionFilter));
            var dialog = new SearchSingleDialogViewModel<ArticleLevel, Article>(new SearchSingleDialogView(owner), callback, articleParams, columnBuilderFactory, propertyMapperFactory, preferenceService);

            DialogHelper.ShowModal(dialog.View, owner, true);
        }

        /// <summary>
        /// With no responsibilities given, or an empty sequence, no restriction applies. For
        /// example, with ["A","B"] the level counts use the by-responsibilities definition and the
        /// leaves and search add Responsibility IN (A, B).
        /// </summary>
        public static void ArticleMultiple(Window owner, [NotNull] Action<IList<Article>> callback,
            IUserPreferenceService preferenceService, IColumnBuilderFactory columnBuilderFactory,
            IItemPropertyMapperFactory propertyMapperFactory,
            List<Article> limitTo = null, IEnumerable<string> limitToResponsibilities = null)
        {
            var mapper = (ArticleLevelMapper) DbItemMapperManager.GetInstance<ArticleLevel>();
            // Materialised once, because the sequence is enumerated by Any and again by both the
            // count definition and the IN filter.
            var responsibilities = limitToResponsibilities == null ? null : limitToResponsibilities.ToList();
            TreeListSelectionDialogParameters<ArticleLevel, Article> parameters =
                responsibilities == null || !responsibilities.Any()
                    ? GetArticleParams(mapper.GetArticleCountAttributeDefinition(), propertyMapperFactory.Get<Article>())
                    : GetArticleParams(mapper.GetArticleCountByResponsibilitiesAttributeDefinition(responsibilities),
                        propertyMapperFactory.Get<Article>(),
                        DbFilter.For<Article>(f => f.Where(x => x.Responsibility).In(responsibilities)));
            // A missing limitTo becomes an empty list, so LimitTo never receives null.
            var limit = limitTo ?? new List<Article>();
            parameters.Children.LimitTo(limit);
            // A non-empty limit switches the dialog to its list-only mode; an empty one keeps the
            // level tree.
            if (limit.Any())
            {
                parameters.ShowListOnly();
            }

            // Starts with nothing selected.
            var dialog = new SearchMultipleDialogViewModel<ArticleLevel, Article>(new SearchMultipleDialogView(owner, Language.GetLang("LANG_SELECT_ARTICLES")), callback, parameters, new List<Article>(), preferenceService, columnBuilderFactory, propertyMapperFactory);

            // Shown with ShowDialog directly rather than DialogHelper.ShowModal, so owner is used
            // only when the view is constructed.
            dialog.View.ShowDialog();
        }

        /// <summary>
        /// Like ArticleMultiple, but the permission filter is ANDed into both branches.
        /// canOkCallback is passed on to the view model, and defaultSelection pre-selects items.
        /// </summary>
        public static void ArticleMultipleWithPermission(Window owner, Action<IList<Article>> callback,
            Func<IList<Article>, bool> canOkCallback,
            PermissionLevel minimumPermission, IUserPreferenceService preferenceService, IColumnBuilderFactory columnBuilderFactory,
            IItemPropertyMapperFactory propertyMapperFactory,
            List<Article> limitTo = null, IEnumerable<string> limitToResponsibilities = null,
            IList<Article> defaultSelection = null)
        {
            var mapper = (ArticleLevelMapper) DbItemMapperManager.GetInstance<ArticleLevel>();
            var responsibilities = limitToResponsibilities == null ? null : limitToResponsibilities.ToList();
            // Built once and reused in both branches below.
            var permissionFilter = new DbFilter(new DbFilterAttribute(propertyMapperFactory.Get<Article>().GetDbProperty(a => a.UserPermission), "<=", minimumPermission));
            // An empty or missing responsibility list falls back to the permission-only count and
            // filter. Otherwise both the count definition and the filter combine responsibilities
            // with minimumPermission.
            TreeListSelectionDialogParameters<ArticleLevel, Article> parameters =
                responsibilities == null || !responsibilities.Any()
                    ? GetArticleParams(mapper.GetArticleCountWithPermissionAttributeDefinition(minimumPermission), propertyMapperFactory.Get<Article>(), permissionFilter)
                    : GetArticleParams(mapper.GetArticleCountByResponsibilitiesWithPermissionAttributeDefinition(responsibilities, minimumPermission),
                        propertyMapperFactory.Get<Article>(),
                        DbFilter.For<Article>(f => f.Where(x => x.Responsibility).In(responsibilities)).And(permissionFilter));
            var limit = limitTo ?? new List<Article>();
            parameters.Children.LimitTo(limit);
            if (limit.Any())
            {
                parameters.ShowListOnly();
            }

            // A null defaultSelection becomes an empty list, so the dialog opens with nothing
            // selected.
            var dialog = new SearchMultipleDialogViewModel<ArticleLevel, Article>(new SearchMultipleDialogView(owner, Language.GetLang("LANG_SELECT_ARTICLES")), callback, canOkCallback, parameters,
                defaultSelection ?? new List<Article>(), preferenceService, columnBuilderFactory, propertyMapperFactory);
            dialog.View.ShowDialog();
        }

        /// <summary>
        /// Products are grouped under article levels and filtered by ProductUserPermission. No
        /// limit or responsibility options exist here.
        /// </summary>
        public static void ProductMultipleWithPermission(Window owner, Action<IList<Product>> callback,
            Func<IList<Product>, bool> canOkCallback,
            PermissionLevel minimumPermission, IUserPreferenceService preferenceService,
            IColumnBuilderFactory columnBuilderFactory, IItemPropertyMapperFactory propertyMapperFactory,
            IList<Product> defaultSelection = null)
        {
            var mapper = (ArticleLevelMapper) DbItemMapperManager.GetInstance<ArticleLevel>();
            // Uses the product mapper's ProductUserPermission column with the same "<=" comparison
            // as the article variants.
            var permissionFilter = new DbFilter(new DbFilterAttribute(propertyMapperFactory.Get<Product>().GetDbProperty(a => a.ProductUserPermission), "<=", minimumPermission));
            // The cast mapper supplies a product count per level for the parent labels and
            // bolding.
            TreeListSelectionDialogParameters<ArticleLevel, Product> parameters = GetProductParams(mapper.GetProductsCountWithPermissionAttributeDefinition(minimumPermission), propertyMapperFactory.Get<Product>(), permissionFilter);

            var dialog = new SearchMultipleDialogViewModel<ArticleLevel, Product>(new SearchMultipleDialogView(owner, Language.GetLang("LANG_PRODUCTS")), callback, canOkCallback, parameters,
                defaultSelection ?? new List<Product>(), preferenceService, columnBuilderFactory, propertyMapperFactory);
            dialog.View.ShowDialog();
        }



        /// <summary>
        /// Lets the user pick one entry of one classification type, restricted by the
        /// user-classification filter for permissionLevel (Read by default).
        /// </summary>
        public static void ClassificationSingle(Window owner, ClassificationType classificationType, Action<ClassificationEntry> callback,
            IUserPreferenceService preferenceService, ISqlExecuter sqlExecuter, IClassificationTreeWidgetBoldManager boldManager, IItemCache itemCache,
            IColumnBuilderFactory columnBuilderFactory, IItemPropertyMapperFactory propertyMapperFactory, PermissionLevel permissionLevel = PermissionLevel.Read)

        {
            // Returns a new one-element list on each call, always holding the single requested
            // type.
            Func<IEnumerable<ClassificationType>> classificationTypes = () => new List<ClassificationType>
            {
                classificationType
            };
            // The restriction passed here drives the FilterBy that GetClassificationParams
            // installs.
            TreeListSelectionDialogParameters<ClassificationEntry, ClassificationEntry> parameters =
                GetClassificationParams(ClassificationEntryFilters.GetUserClassificationFilter(permissionLevel), propertyMapperFactory.Get<ClassificationEntry>());

            // Sets another FilterBy on the same Children after GetClassificationParams has set
            // one. This one adds an equality test on classificationType, and it matches searchTerm
            // with Contains on name, code or description. The results are materialised with
            // ToList.
            parameters.Children.FilterBy((searchTerm, sortDescription, attributesToLoad) => DbItemMapperBuilder.Create<ClassificationEntry>()
                .Filter(DbFilter.For<ClassificationEntry>(f => f.Where(e => e.ClassificationType).IsEqualTo(classificationType))
                    .And(ClassificationEntryFilters.GetUserClassificationFilter(permissionLevel))
                    .And(DbFilter.For<ClassificationEntry>(f => f.Where(e => e.Name).Contains(searchTerm).Or(e => e.Code).Contains(searchTerm).Or(e => e.Description)
                        .Contains(searchTerm))))
                .WithAttributes(attributesToLoad).SortBy(sortDescription.ToOrderByCollection()).Get().ToList());
            
            // The view model receives the user-classification filter a third time, separately from
            // the one inside the parameters.
            var dialog = new SearchClassificationSingleDialogViewModel<ClassificationEntry, ClassificationEntry>(new SearchSingleDialogView(owner), callback, parameters,
                classificationTypes, sqlExecuter, itemCache, boldManager, preferenceService, columnBuilderFactory, propertyMapperFactory, 
                ClassificationEntryFilters.GetUserClassificationFilter(permissionLevel));

            dialog.View.ShowDialog();
        }

        /// <summary>
        /// Needs no tree parameters; the TenderGroupEntryDialog gets only the view, the callback
        /// and the tender-group property mapper.
        /// </summary>
        public static void TenderGroupSingle(Window owner, Action<TenderGroup> callback,
            IItemPropertyMapper<TenderGroup> tenderGroupPropertyMapper)

        {
            var dialog = new TenderGroupEntryDialog(new SelectTenderGroupEntryDialogView(owner), callback, tenderGroupPropertyMapper);
            dialog.View.ShowDialog();
        }

        /// <summary>
        /// The caller supplies all data access: leavesFunc loads the files of a classification
        /// (null means uncategorized), searchFilter answers text searches, filesCountAttribute
        /// gives the per-classification counts, and reloadAction refreshes loaded files.
        /// </summary>
        public static void FileMultiple(Window owner, string title, Action<IList<FileMeta>> callback, 
            Func<FileClassification, IList<FileMeta>> leavesFunc, Func<string, SortDescriptionCollection, ICollection<AttributeDefinition>, IList<FileMeta>> searchFilter,
            DbSelectAttributeDefinition filesCountAttribute, Action<IList<FileMeta>, ICollection<AttributeDefinition>> reloadAction, bool fade,
            IColumnBuilderFactory columnBuilderFactory, IItemPropertyMapperFactory propertyMapperFactory, IUserPreferenceService preferenceService)
        {
            var parameters = GetFileParams(leavesFunc, searchFilter, filesCountAttribute, reloadAction);
            var dialog = new SearchMultipleDialogViewModel<FileClassification, FileMeta>(new SearchMultipleDialogView(owner, title), callback, parameters,
                new List<FileMeta>(), preferenceService, columnBuilderFactory, propertyMapperFactory);
            // A null owner shows the dialog modelessly, passing false as the last flag, and fade
            // is ignored. With an owner, it is shown modally with the requested fade.
            if (owner != null)
            {
                DialogHelper.ShowModal(dialog.View, owner, fade);
            }
            else
            {
                DialogHelper.Show(dialog.View, dialog, false);
            }

        }

        /// <summary>
        /// A null defaultSelection becomes an empty selection. A non-empty limitTo switches to
        /// list-only mode, as in the article dialogs.
        /// </summary>
        public static void FileClassificationMultiple(Window owner, [NotNull] Action<IList<FileClassification>> callback,
            IUserPreferenceService preferenceService, IColumnBuilderFactory columnBuilderFactory, IItemPropertyMapperFactory propertyMapperFactory,
            List<FileClassification> limitTo = null, IEnumerable<FileClassification> defaultSelection = null)
        {
            TreeListSelectionDialogParameters<FileClassification, FileClassification> parameters = GetFileClassificationParams();
            var limit = limitTo ?? new List<FileClassification>();
            parameters.Children.LimitTo(limit);
            if (limit.Any())
            {
                parameters.ShowListOnly();
            }

            var defaults = defaultSelection != null ? defaultSelection.ToList() : new List<FileClassification>();
            // TreeLoadingStrategy.Eager is passed only here, among the dialogs in this class.
            var dialog = new SearchMultipleDialogViewModel<FileClassification, FileClassification>(
                new SearchMultipleDialogView(owner, Language.GetLang("LANG_CHOOSE_FILE_CLASSIFICATIONS")),
                callback, parameters, defaults,
                preferenceService, columnBuilderFactory, propertyMapperFactory, TreeLoadingStrategy.Eager);

            dialog.View.ShowDialog();            
        }

        /// <summary>
        /// TFile must derive from FileMeta and have a parameterless constructor. Files with no
        /// classification are shown under a pseudo classification whose Id is -1.
        /// </summary>
        private static TreeListSelectionDialogParameters<FileClassification, TFile> GetFileParams<TFile>(Func<FileClassification, IList<TFile>> leavesFunc,
            Func<string, SortDescriptionCollection, ICollection<AttributeDefinition>, IList<TFile>> searchFilter, DbSelectAttributeDefinition filesCountAttribute,
            Action<IList<TFile>, ICollection<AttributeDefinition>> reloadAction)
            where TFile : FileMeta, new()

        {
            var parameters = new TreeListSelectionDialogParameters<FileClassification, TFile>(QueryLegacy.GetExecuterUI(), ProjectBase.CurrentInstance);
            // leavesFunc(null) runs once, while the parameters are built. Its result is kept in
            // Files, so later uncategorized files are not seen until the dialog is rebuilt. The
            // Position 1000 decides where this node sorts by Position relative to the other
            // classifications.
            var uncategorized = new FileClassification
            {
                Name = $"[{Language.GetLang("LANG_UNCATEGORIZED")}]",
                Position = 1000,
                Files = leavesFunc(null).Cast<FileMeta>().AsList(),
                Id = -1
            };
            // Loaded once here with the count attribute attached. UsingSource then returns this
            // same list, so the counts in the labels reflect the moment the dialog was built.
            var allClassifications = DbItemMapperBuilder.Create<FileClassification>().WithRuntimeAttribute(filesCountAttribute).Get().Union(new[]
            {
                uncategorized
            }).AsList();
            // Id -1 is the only marker that tells the pseudo node apart from database
            // classifications.
            Func<FileClassification, bool> isUncategorizedFileClassification = fc => fc.Id == -1;

            // The pseudo node counts its cached files; every other node unboxes the loaded count
            // attribute to int. For example, a classification named Plans with count 3 is labelled
            // "Plans (3)" and drawn bold.
            Func<FileClassification, int> getCount = fc => isUncategorizedFileClassification(fc) ? fc.Files.Count : (int) fc.GetValue(filesCountAttribute);

            // The parent search lower-cases both the FullName and the term, so it ignores case.
            parameters.Parents
                .UsingSource(() => allClassifications)
                .WithDescription(x => "{0} ({1})".FormatWith(x.FullName, getCount(x)))
                .SearchBy((x, searchTerm) => x.FullName.ToLower().Contains(searchTerm.ToLower()))
                .RootName(Language.GetLang("LANG_MIDAFEN_FOLDERS_CATEGORY"))
                .RootLevelSelector(x => x.ParentId == 0)
                .ChildrenSelector((parent, child) => parent.Id == child.ParentId)
                .SortBy(x => x.Position)
                .BoldWhen(x => getCount(x) > 0);

            // Every child row is drawn italic, because the predicate always returns true.
            parameters.Children
                .WithDescription(x => x.Name)
                .SearchBy((x, searchTerm) => x.Name.ToLower().Contains(searchTerm.ToLower()))
                .SortBy(x => x.Name)
                .DefaultColumns(cb => cb.SetDefaultColumn<string>(x => x.Name))
                .FilterBy(searchFilter)
                .ReloadBy(reloadAction)
                .ItalicWhen(x => true);

            // The pseudo node returns its cached files cast to TFile, and Cast throws if one of
            // them is not a TFile. Other nodes call leavesFunc on every request.
            parameters.Leaves(fc => isUncategorizedFileClassification(fc)
                    ? fc.Files.Cast<TFile>().AsList()
                    : leavesFunc(fc))
                .NoSearch();

            return parameters;
        }

        /// <summary>
        /// Parents have no UsingSource here. Leaves are always empty, so the entries appear only as
        /// tree nodes and as search results in the list.
        /// </summary>
        private static TreeListSelectionDialogParameters<ClassificationEntry, ClassificationEntry> GetClassificationParams(DbFilter entryRestrictionFilter, IItemPropertyMapper<ClassificationEntry> classificationEntryPropertyMapper)
        {
            var parameters = new TreeListSelectionDialogParameters<ClassificationEntry, ClassificationEntry>(QueryLegacy.GetExecuterUI(), ProjectBase.CurrentInstance);

            parameters.Parents
                .WithDescription(x => x.CodeAndName)
                .SearchBy((x, searchTerm) => x.CodeAndName.ToLower().Contains(searchTerm.ToLower()))
                .RootName(Language.GetLang("LANG_CLASSIFICATION_LEVELS"))
                .RootLevelSelector(x => !x.ParentId.HasValue)
                .ChildrenSelector((parent, child) => parent.Id == child.ParentId)
                .SortBy(x => x.CodeAndName);

            parameters.Children
                .WithDescription(x => x.CodeAndName)
                .SearchBy((x, searchTerm) => x.CodeAndName.ToLower().Contains(searchTerm.ToLower()))
                .SortBy(x => x.Code)
                .DefaultColumns(cb =>
                {
                    cb.SetDefaultColumn<string>(x => x.Code);
                    cb.SetDefaultColumn<string>(x => x.Name);
                    cb.SetDefaultColumn<string>(x => x.Description);
                })
                .FilterBy((searchTerm, sortDescription, attributesToLoad) => DbItemMapperBuilder.Create<ClassificationEntry>()
                    .GetItems(attributesToLoad,
                    ClassificationRestrictionAndSearchFilter(entryRestrictionFilter, searchTerm, classificationEntryPropertyMapper),
                    sortBy: sortDescription.ToOrderByCollection()));

            // Returns a new empty list for any parent, so no leaf rows load under a tree node.
            parameters.Leaves(x => new List<ClassificationEntry>())
                .NoSearch();

            return parameters;
        }

        /// <summary>
        /// Produces restriction AND (Name ILIKE %t% OR Code ILIKE %t% OR Description ILIKE %t%).
        /// For the term "wall" each pattern is "%wall%". ILIKE is PostgreSQL's case-insensitive
        /// LIKE, and an empty term gives "%%", which matches every non-null value.
        /// </summary>
        private static DbFilter ClassificationRestrictionAndSearchFilter(DbFilter entryRestrictionFilter, string searchTerm, IItemPropertyMapper<ClassificationEntry> classificationEntryPropertyMapper)
        {
            return 
                DbFilter.And(entryRestrictionFilter, new DbFilter(new DbFilterAttribute(classificationEntryPropertyMapper.GetDbProperty(x => x.Name), "ILIKE", "%" + searchTerm + "%"))
                    .Or(new DbFilterAttribute(classificationEntryPropertyMapper.GetDbProperty(x => x.Code), "ILIKE", "%" + searchTerm + "%"))
                    .Or(new DbFilterAttribute(classificationEntryPropertyMapper.GetDbProperty(x => x.Description), "ILIKE", "%" + searchTerm + "%")));
        }

        /// <summary>
        /// Parent levels are loaded with countDef attached as a runtime attribute. The same
        /// countDef feeds the labels, the bolding and the ChildrenCount of each level, so it should
        /// count what filter lets through.
        /// </summary>
        private static TreeListSelectionDialogParameters<ArticleLevel, Article> GetArticleParams(DbSelectAttributeDefinition countDef,
            IItemPropertyMapper<Article> mapper, DbFilter filter = null)
        {
            var parameters = new TreeListSelectionDialogParameters<ArticleLevel, Article>(QueryLegacy.GetExecuterUI(), ProjectBase.CurrentInstance);
            // A null filter is replaced by an empty DbFilter, so the And(filter) calls below never
            // receive null.
            filter = filter ?? new DbFilter();
            parameters.Parents
                .UsingSource(() => DbItemMapperBuilder.Create<ArticleLevel>().WithRuntimeAttribute(countDef).Get().AsList())
                .WithDescription(x => "{0} ({1})".FormatWith(x.Number + "- " + x.Name, x.GetValue(countDef)))
                .SearchBy((x, searchTerm) => x.Name.ToLower().Contains(searchTerm.ToLower()))
                .RootName(Language.GetLang("LANG_REPORT_ARTICLE_LEVEL"))
                .RootLevelSelector(x => !x.ParentId.HasValue)
                .ChildrenSelector((parent, child) => parent.Id == child.ParentId)
                .SortBy(x => x.Number)
                .BoldWhen(x => (int) x.GetValue(countDef) > 0);

            // ORs ILIKE matches on Name, Number and BimId, then appends And(filter). The caller's
            // permission or responsibility restriction therefore also applies to the text search.
            Func<string, DbFilter> searchItemsDbFilterFunc = searchTerm =>
                new DbFilter(new DbFilterAttribute(mapper.GetDbProperty(x => x.Name), 
                "ILIKE", "%" + searchTerm + "%")).Or(new DbFilterAttribute(mapper.GetDbProperty(x => x.Number), 
                "ILIKE", "%" + searchTerm + "%")
                ).Or(new DbFilterAttribute(mapper.GetDbProperty(x => x.BimId), "ILIKE", "%" + searchTerm + "%")
                ).And(filter);
            parameters.Children
                .WithDescription(x => x.NumberAndName)
                .SearchBy((x, searchTerm) => x.NumberAndName.ToLower().Contains(searchTerm.ToLower()))
                .SortBy(x => x.Number)
                .DefaultColumns(cb =>
                {
                    cb.SetDefaultColumn<string>(x => x.Number);
                    cb.SetDefaultColumn<string>(x => x.Name);
                    // The third column shows the article's Responsibility through its Code.
                    cb.SetDefaultColumn<Responsibility, string>(x => x.Responsibility, r => r.Code);                    
                })
                .FilterBy((searchTerm, sortDescription, attributesToLoad) => DbItemMapperBuilder.Create<Article>()
                    .GetItems(attributesToLoad, searchItemsDbFilterFunc(searchTerm), sortBy: sortDescription.ToOrderByCollection()));

            // One builder serves every leaf load, and each call reads the articles of one level
            // with their default attributes.
            var builder = DbItemMapperBuilder.Create<Article>();
            // The leaf query is level_id equal to the level's Id, ANDed with filter.
            Func<ArticleLevel, DbFilter> filterFunc = x => new DbFilter("(level_id = {0})".FormatWith(x.Id)).And(filter);
            parameters.Leaves(x => builder.GetItems(builder.GetDefaultAttributeDefinitions(), filterFunc(x)))
                .ChildrenCount(x => (int) x.GetValue(countDef))
                .NoSearch();
            
            return parameters;
        }

        /// <summary>
        /// Mirrors GetArticleParams for products. The differences: countDef is a
        /// DbContextSelectAttributeDefinition, search covers only Name and Number, and children are
        /// sorted by Name rather than Number.
        /// </summary>
        private static TreeListSelectionDialogParameters<ArticleLevel, Product> GetProductParams(DbContextSelectAttributeDefinition countDef,
            IItemPropertyMapper<Product> mapper, DbFilter filter = null)
        {
            var parameters = new TreeListSelectionDialogParameters<ArticleLevel, Product>(QueryLegacy.GetExecuterUI(), ProjectBase.CurrentInstance);
            filter = filter ?? new DbFilter();
            parameters.Parents
                .UsingSource(() => DbItemMapperBuilder.Create<ArticleLevel>().WithRuntimeAttribute(countDef).Get().AsList())
                .WithDescription(x => "{0} ({1})".FormatWith(x.Number + "- " + x.Name, x.GetValue(countDef)))
                .SearchBy((x, searchTerm) => x.Name.ToLower().Contains(searchTerm.ToLower()))
                .RootName(Language.GetLang("LANG_REPORT_ARTICLE_LEVEL"))
                .RootLevelSelector(x => !x.ParentId.HasValue)
                .ChildrenSelector((parent, child) => parent.Id == child.ParentId)
                .SortBy(x => x.Number)
                .BoldWhen(x => (int)x.GetValue(countDef) > 0);

            // Same shape as the article search filter, without BimId.
            Func<string, DbFilter> searchProductsDbFilterFunc = searchTerm =>
                new DbFilter(new DbFilterAttribute(mapper.GetDbProperty(x => x.Name),
                "ILIKE", "%" + searchTerm + "%")).Or(new DbFilterAttribute(mapper.GetDbProperty(x => x.Number),
                "ILIKE", "%" + searchTerm + "%")
                ).And(filter);
            parameters.Children
                .WithDescription(x => x.NumberAndName)
                .SearchBy((x, searchTerm) => x.NumberAndName.ToLower().Contains(searchTerm.ToLower()))
                .SortBy(x => x.Name)
                .DefaultColumns(cb =>
                {
                    cb.SetDefaultColumn<string>(x => x.Number);
                    cb.SetDefaultColumn<string>(x => x.Name);
                })
                .FilterBy((searchTerm, sortDescription, attributesToLoad) => DbItemMapperBuilder.Create<Product>()
                .GetItems(attributesToLoad, searchProductsDbFilterFunc(searchTerm), sortBy: sortDescription.ToOrderByCollection()));

            var builder = DbItemMapperBuilder.Create<Product>();
            // Selects products whose article_id belongs to an article on level x.Id, ANDed with
            // filter. The level Id is formatted into the SQL text.
            Func<ArticleLevel, DbFilter> filterFunc = x => new DbFilter("product.article_id IN (select a.article_id FROM article a WHERE a.level_id =" + x.Id.ToString() + ")").And(filter);
            parameters.Leaves(x => builder.GetItems(builder.GetDefaultAttributeDefinitions(), filterFunc(x)))
                .ChildrenCount(x => (int) x.GetValue(countDef))
                .NoSearch();
            return parameters;
        }

        /// <summary>
        /// Parents and children are both file classifications. A parent's leaves are its
        /// SubClassifications, and no counts or bolding are used.
        /// </summary>
        private static TreeListSelectionDialogParameters<FileClassification, FileClassification>  GetFileClassificationParams()
        {
            var parameters = new TreeListSelectionDialogParameters<FileClassification, FileClassification>(QueryLegacy.GetExecuterUI(), ProjectBase.CurrentInstance);
            // Resolved once from the DI container when the parameters are built, then reused by
            // the source lambda.
            var service = Container.Instance.Get<IFileClassificationService>();

            parameters.Parents
                .UsingSource(() => service.GetAll().AsList())
                .RootLevelSelector(x => x.ParentId == 0)
                .SortBy(x => x.Position)
                .WithDescription(x => x.Name)
                .SearchBy((x, searchTerm) => x.Name.ToLower().Contains(searchTerm.ToLower()))
                .RootName(Language.GetLang("LANG_FILE_CLASSIFICATION"));

            parameters.Children
                .SortBy(x => x.Name)
                .DefaultColumns(cb =>
                {
                    cb.SetDefaultColumn<string>(x => x.Name);
                })
                .WithDescription(x => x.Name)
                .SearchBy((fc, term) => fc.Name.Contains(term));

            // No database query is made here; it reads the SubClassifications already held by each
            // parent object.
            parameters.Leaves(parent => parent.SubClassifications);

            return parameters;
        }
    }
}
