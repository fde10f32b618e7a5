using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;
using Integration.Concepts.Model;

namespace Integration.Concepts.Syncing.Executer
{
    /// <summary>
    /// One sync run between database items and the items of an external application: the items
    /// are matched by the configuration's key, then each linked pair, each item found only in the
    /// external application and each item found only in the database is handed to its step.
    /// </summary>
    public abstract class SyncExecuter<TExternalElement, TDbItem>
        where TExternalElement : IExternalItem
        where TDbItem : IParametricItem
    {
        private readonly ISyncMatchFactory syncMatchFactory;

        protected SyncExecuter(ISyncMatchFactory syncMatchFactory)
        {
            this.syncMatchFactory = syncMatchFactory ?? throw new ArgumentNullException(nameof(syncMatchFactory));
        }

        /// <summary>
        /// Progress is reported after each item; the external items found only there include
        /// those with an empty key.
        /// </summary>
        public SyncExecuterResult<TExternalElement, TDbItem> Execute(IEnumerable<TDbItem> items, IEnumerable<TExternalElement> externalItems,
            SyncExecuterOptions options, IProgress<SyncExecuterProgress> progress)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            var syncManager = syncMatchFactory.GetSyncManager<TExternalElement, TDbItem>(options.AttributeConfiguration);
            var matchResult = syncManager.Match(items, externalItems, false);
            var result = new SyncExecuterResult<TExternalElement, TDbItem>();

            var onlyExternal = matchResult.AllOnlyExternalApplication.ToList();
            int steps = matchResult.Linked.Count + onlyExternal.Count + matchResult.OnlyGaltenix.Count;
            int step = 0;

            foreach (var linkedItem in matchResult.Linked)
            {
                OnLinked(linkedItem, syncManager, options, result);
                progress?.Report(new SyncExecuterProgress(++step, steps));
            }

            foreach (var externalItem in onlyExternal)
            {
                OnExistsOnlyInExternalSystem(externalItem, syncManager, options, result);
                progress?.Report(new SyncExecuterProgress(++step, steps));
            }

            foreach (var item in matchResult.OnlyGaltenix)
            {
                OnExistsOnlyInGaltenix(item, syncManager, options, result);
                progress?.Report(new SyncExecuterProgress(++step, steps));
            }

            return result;
        }

        /// <summary>
        /// Copies the configured values of a linked pair in the directions the options allow.
        /// </summary>
        protected virtual bool OnLinked(ILinkedItem<TExternalElement, TDbItem> item, ISyncManager<TExternalElement, TDbItem> syncManager,
            SyncExecuterOptions options, SyncExecuterResult<TExternalElement, TDbItem> result)
        {
            return syncManager.SyncItemData(item.GaltenixItem, item.ExternalElement, null, options.UpdateGaltenix, options.UpdateModel, false, false);
        }

        /// <summary>
        /// Returns whether the item was handled.
        /// </summary>
        protected abstract bool OnExistsOnlyInExternalSystem(TExternalElement item, ISyncManager<TExternalElement, TDbItem> syncManager,
            SyncExecuterOptions options, SyncExecuterResult<TExternalElement, TDbItem> result);

        /// <summary>
        /// Returns whether the item was handled.
        /// </summary>
        protected abstract bool OnExistsOnlyInGaltenix(TDbItem item, ISyncManager<TExternalElement, TDbItem> syncManager,
            SyncExecuterOptions options, SyncExecuterResult<TExternalElement, TDbItem> result);
    }
}
