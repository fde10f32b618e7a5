/*
 * Saves displayable property changes for a collection of providers whose items are of type T, then
 * reloads the changed attributes into those items. Fewer than 100 providers are saved directly in
 * one call. Larger sets go to the nested batch saver, which runs inside a progress dialog and a
 * single SQL transaction. It saves in chunks and reloads after each one, and it rolls back and
 * stops at the first chunk that fails. Providers become T items either by a direct cast or by
 * unwrapping a DbParametricItemDisplayablePropertiesProvider<T>, chosen once per T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Domain;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Progress;
using Infrastructure.Data;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Common.Property
{
    public sealed class DisplayablePropertySaver<T> : IDisplayablePropertySaver
        where T : DbParametricItem, new()
    {
        private readonly IDbItemBuilder<T> dbItemBuilder;
        private readonly DisplayablePropertyBatchSaver displayablePropertyBatchSaver;

        /// <summary>
        /// Worked out once per closed generic type and used to pick the conversion in
        /// ConvertPropertyProvidersToItems.
        /// </summary>
        private static readonly bool IsDisplayablePropertiesProvider =
            typeof(T).GetInterfaces().Contains(typeof(IDisplayablePropertiesProvider));

        public DisplayablePropertySaver(
            IDbItemBuilder<T> dbItemBuilder,
            ISqlExecuter sqlExecuter,
            IProgressDialogService progressDialogService)
        {
            this.dbItemBuilder = dbItemBuilder;
            this.displayablePropertyBatchSaver = new DisplayablePropertyBatchSaver(
                sqlExecuter, dbItemBuilder, progressDialogService);
        }

        public async Task<bool> SaveAsync(
            IReadOnlyCollection<IDisplayablePropertiesProvider> propertiesProviders,
            CancellationToken cancellationToken = default)
        {
            // An empty collection counts as a success and touches nothing.
            if (propertiesProviders.Count == 0)
                return true;

            // The limit is inclusive: 99 providers take the direct path, 100 or more go to the
            // batch saver.
            if (propertiesProviders.Count >= 100)
                return await displayablePropertyBatchSaver
                    .SaveWithProgressAsync(propertiesProviders, cancellationToken);

            // One provider saves itself; several are saved together through the first provider's
            // SaveMultipleAsync.
            bool wasSaved = propertiesProviders.Count == 1
                ? await propertiesProviders.First().SaveAsync(cancellationToken)
                : await propertiesProviders.First().SaveMultipleAsync(propertiesProviders, cancellationToken);

            // Definitions are fetched even when the save failed, but the reload below runs only
            // when the save worked and at least one definition came back.
            HashSet<IAttributeDefinition> attributeDefinitions =
                await DisplayablePropertyDefinitions.GetAttributeDefinitionsAsync(
                    propertiesProviders, cancellationToken);

            if (wasSaved && attributeDefinitions.Any())
            {
                List<T> itemsList = ConvertPropertyProvidersToItems(propertiesProviders);
                await dbItemBuilder.ReloadAsync(itemsList, attributeDefinitions, null, cancellationToken);
            }

            return wasSaved;
        }

        private static List<T> ConvertPropertyProvidersToItems(
            IEnumerable<IDisplayablePropertiesProvider> propertiesProviders)
        {
            // If T itself implements IDisplayablePropertiesProvider the providers are the items;
            // otherwise each must be a DbParametricItemDisplayablePropertiesProvider<T> whose Item
            // is used, and any other type makes Cast throw InvalidCastException.
            return IsDisplayablePropertiesProvider
                ? propertiesProviders.Cast<T>().ToList()
                : propertiesProviders.Cast<DbParametricItemDisplayablePropertiesProvider<T>>()
                    .Select(y => y.Item).ToList();
        }

        private sealed class DisplayablePropertyBatchSaver
        {
            private readonly IProgressDialogService progressDialogService;
            private readonly ISqlExecuter sqlExecuter;
            private readonly IDbItemBuilder<T> dbItemBuilder;

            public DisplayablePropertyBatchSaver(
                ISqlExecuter sqlExecuter,
                IDbItemBuilder<T> dbItemBuilder,
                IProgressDialogService progressDialogService)
            {
                this.sqlExecuter = sqlExecuter;
                this.dbItemBuilder = dbItemBuilder;
                this.progressDialogService = progressDialogService;
            }

            public Task<bool> SaveWithProgressAsync(
                IReadOnlyCollection<IDisplayablePropertiesProvider> propertiesProviders,
                CancellationToken cancellationToken = default)
            {
                // The dialog passes its own progress notifier and token into SaveInChunksAsync,
                // and its result becomes the result of this save.
                return CreateProgressDialog().ShowDialogAsync(
                    (progressNotifier, cancelToken) =>
                        SaveInChunksAsync(propertiesProviders, progressNotifier, cancelToken),
                    false, cancellationToken);
            }

            /// <summary>
            /// Larger sets use larger chunks: 300 providers give chunks of 50, 2000 give 100, and
            /// 10000 give 200.
            /// </summary>
            private static int DecideChunkSize(int count)
            {
                return count switch
                {
                    <= 500 => 50,
                    <= 5000 => 100,
                    _ => 200
                };
            }

            private async Task<bool> SaveInChunksAsync(
                IReadOnlyCollection<IDisplayablePropertiesProvider> propertiesProviders,
                IProgressNotifier progressNotifier,
                CancellationToken cancellationToken)
            {
                // One transaction covers every chunk, so a failing chunk rolls back the chunks
                // saved before it too.
                ISqlTransaction transaction = await sqlExecuter.BeginTransactionAsync(cancellationToken);
                try
                {
                    int chunkSize = DecideChunkSize(propertiesProviders.Count);

                    int savedChunks = 0;
                    // Progress runs from 0 to the item count, not the chunk count.
                    progressNotifier.ReportProgressRange(0, propertiesProviders.Count);

                    foreach (IDisplayablePropertiesProvider[] chunk in propertiesProviders.Chunk(chunkSize))
                    {
                        bool chunksWereSaved = await chunk.First().SaveMultipleAsync(chunk, cancellationToken);
                        HashSet<IAttributeDefinition> attributeDefinitions =
                            await DisplayablePropertyDefinitions.GetAttributeDefinitionsAsync(chunk, cancellationToken);

                        if (chunksWereSaved && attributeDefinitions.Count > 0)
                        {
                            List<T> itemsList = ConvertPropertyProvidersToItems(chunk);
                            await dbItemBuilder.ReloadAsync(itemsList, attributeDefinitions, null, cancellationToken);
                        }

                        // Despite the name this counts items: 250 providers in chunks of 50 report
                        // 50, 100, 150, 200 and 250.
                        savedChunks += chunk.Length;
                        progressNotifier.Report(new ProgressValue(savedChunks));

                        // Failure is checked after the progress report and the reload attempt;
                        // later chunks are not saved, and the error message is shown before the
                        // rollback.
                        if (!chunksWereSaved)
                        {
                            progressNotifier.Report(ProgressMessage.Error(Language.GetLang("LANG_THE_OPERATION_FAILED")));
                            await transaction.RollbackAsync(cancellationToken);
                            return false;
                        }
                    }

                    await transaction.CommitAsync(cancellationToken);
                    return true;
                }
                finally
                {
                    // Runs after commit, rollback or an exception alike, so the transaction is
                    // always disposed.
                    transaction?.Dispose();
                }
            }

            private IProgressDialogService CreateProgressDialog()
            {
                // The plural name of T is put into the dialog's main message.
                string entityPluralName = PublicNames.GetPluralNameForType<T>();
                return progressDialogService.WithOptions(options =>
                {
                    options.MainMessage = p => Language.GetLang("LANG_UPDATING_VARIABLE", entityPluralName);
                    // Shows the message of the current progress report as text.
                    options.Message = p => (string)p.Message;
                    options.ShowCancelButton = true;
                    options.ShowProgressBar = true;
                    options.CloseManuallyIfErrors = true;
                    options.CloseAutomatically = true;
                });
            }
        }
    }
}
