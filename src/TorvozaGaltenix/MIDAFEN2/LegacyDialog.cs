/*
 * Forwards each selection request to the static MIDAFEN2.Dialogs helpers and adds the preference,
 * column-builder, property-mapper and other services captured in the constructor, so callers pass
 * only the dialog-specific arguments. Results come back through the caller's callback; only
 * SelectClassification turns that callback into a return value. Methods without an owner parameter
 * open over the window the GetMainWindow delegate returns at the moment of the call.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Desktop.Common;
using Desktop.Common.Classification;
using Desktop.Common.CommonDialogs;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Preferences;
using Infrastructure.Data;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Torvoza.Galtenix.MIDAFEN2
{
    public sealed class LegacyDialog : ILegacyDialog
    {
        /// <summary>
        /// Holds a delegate rather than a window, and it is invoked on every dialog call, so the
        /// owner is whatever main window exists when that dialog opens.
        /// </summary>
        private readonly GetMainWindow getMainWindow;
        /// <summary>
        /// The executer, bold manager and item cache are handed to the classification dialog only;
        /// no other forwarder uses them.
        /// </summary>
        private readonly ISqlExecuter executer;
        private readonly IUserPreferenceService preferenceService;
        private readonly IItemCache itemCache;
        private readonly IClassificationTreeWidgetBoldManager boldManager;
        private readonly IColumnBuilderFactory columnBuilderFactory;
        private readonly IItemPropertyMapperFactory propertyMapperFactory;

        /// <summary>
        /// The constructor only stores references, and no dialog is built until one of the methods
        /// runs.
        /// </summary>
        public LegacyDialog(
            GetMainWindow getMainWindow,
            ISqlExecuter executer,
            IProject project,
            IUserPreferenceService preferenceService,
            IItemCache itemCache,
            IClassificationTreeWidgetBoldManager boldManager,
            IColumnBuilderFactory columnBuilderFactory,
            IItemPropertyMapperFactory propertyMapperFactory)
        {
            this.getMainWindow = getMainWindow;
            this.executer = executer;

            this.preferenceService = preferenceService;
            this.itemCache = itemCache;

            this.boldManager = boldManager;
            this.columnBuilderFactory = columnBuilderFactory;
            this.propertyMapperFactory = propertyMapperFactory;
        }

        /// <summary>
        /// Uses the caller's owner window, and passes limitTo and defaultSelection through as
        /// given.
        /// </summary>
        public void FileClassificationMultiple(Window owner,
            System.Action<IList<FileClassification>> callback,
            List<FileClassification> limitTo,
            IEnumerable<FileClassification> defaultSelection)
        {
            global::MIDAFEN2.Dialogs.FileClassificationMultiple(owner, callback, preferenceService, columnBuilderFactory, propertyMapperFactory, limitTo, defaultSelection);
        }

        /// <summary>
        /// canOkCallback and minimumPermission go to the dialog together with the article and
        /// responsibility limits, under the caller's owner window.
        /// </summary>
        public void ArticleMultipleWithPermission(Window owner, System.Action<IList<Article>> callback, System.Func<IList<Article>, bool> canOkCallback, PermissionLevel minimumPermission, List<Article> limitTo, IEnumerable<string> limitToResponsibilities, IList<Article> defaultSelection)
        {
            global::MIDAFEN2.Dialogs.ArticleMultipleWithPermission(owner, callback, canOkCallback, minimumPermission, preferenceService, columnBuilderFactory, propertyMapperFactory, limitTo, limitToResponsibilities, defaultSelection);
        }

        public void ProductMultipleWithPermission(Window owner, System.Action<IList<Product>> callback, System.Func<IList<Product>, bool> canOkCallback, PermissionLevel minimumPermission, IList<Product> defaultSelection)
        {
            global::MIDAFEN2.Dialogs.ProductMultipleWithPermission(owner, callback, canOkCallback, minimumPermission, preferenceService, columnBuilderFactory, propertyMapperFactory, defaultSelection);
        }

        /// <summary>
        /// Takes no owner and opens over the main window; the leaf, search-filter and reload
        /// delegates and the file-count attribute are passed straight through.
        /// </summary>
        public void FileMultiple(string title, System.Action<IList<FileMeta>> callback, System.Func<FileClassification, IList<FileMeta>> leavesFunc, System.Func<string, SortDescriptionCollection, ICollection<AttributeDefinition>, IList<FileMeta>> searchFilter, DbSelectAttributeDefinition filesCountAttribute, System.Action<IList<FileMeta>, ICollection<AttributeDefinition>> reloadAction, bool fade)
        {
            global::MIDAFEN2.Dialogs.FileMultiple(getMainWindow(), title, callback, leavesFunc, searchFilter, filesCountAttribute, reloadAction, fade, columnBuilderFactory, propertyMapperFactory, preferenceService);
        }

        /// <summary>
        /// Read permission is the default, so entries are selectable unless the caller asks for a
        /// stricter level.
        /// </summary>
        /// <summary>
        /// The classification dialog over the main window; its callback runs only when the user
        /// confirms a choice.
        /// </summary>
        public SelectSingleEntityResultSet<ClassificationEntry> SelectClassification(ClassificationType classificationType)
        {
            // Both locals are captured by the callback and read as soon as ClassificationSingle
            // returns, so the result reflects only a confirmation made during that call; if the
            // callback never runs, the result carries false and null.
            var userClickedOk = false;
            ClassificationEntry selected = null;
            ClassificationSingle(classificationType, entry =>
            {
                userClickedOk = true;
                selected = entry;
            });
            return new SelectSingleEntityResultSet<ClassificationEntry>(userClickedOk, selected);
        }

        /// <summary>
        /// This is the only forwarder that hands over the SQL executer, the bold manager and the
        /// item cache.
        /// </summary>
        public void ClassificationSingle(ClassificationType classificationType, System.Action<ClassificationEntry> callback, PermissionLevel permissionLevel = PermissionLevel.Read)
        {
            global::MIDAFEN2.Dialogs.ClassificationSingle(getMainWindow(), classificationType, callback, preferenceService, executer, boldManager, itemCache, columnBuilderFactory, propertyMapperFactory, permissionLevel);
        }

        public void SelectSingleArticleWithSubArticles(System.Action<Article> callback)
        {
            global::MIDAFEN2.Dialogs.ArticleWithSubArticlesSingle(getMainWindow(), callback, preferenceService, columnBuilderFactory, propertyMapperFactory);
        }

        public void SelectTenderGroupEntry(System.Action<TenderGroup> callback)
        {
            // Only the TenderGroup mapper is resolved from the factory, once per call; no
            // preference or column services are passed.
            global::MIDAFEN2.Dialogs.TenderGroupSingle(getMainWindow(), callback, propertyMapperFactory.Get<TenderGroup>());
        }
    }
}
