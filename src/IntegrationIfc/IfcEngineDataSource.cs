using System;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Integration.ConnectionStatus;
using Ifc.Base;
using Infrastructure.ORM;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.Model;
using Integration.Ifc.Occurrences;

namespace Integration.Ifc
{
    /// <summary>
    /// The IFC model as the program's external data source. The model is kept in the PostgreSQL
    /// tables of database/schema.sql (section 008) and read through one <see cref="IfcObjectStore"/>
    /// while connected; the IFC jobs get that store through the bound Func&lt;IIfcObjectStore&gt;.
    /// The client's property pane reads the properties of a selected element from it.
    /// </summary>
    public class IfcEngineDataSource : IIfcDataSource, IFrontendExternalDataSource
    {
        private readonly Lazy<IfcOccurrenceHandler> occurrenceHandler;
        private readonly Lazy<Room.IfcRoomHandler> roomHandler;
        private readonly Lazy<Systems.IfcSystemHandler> systemHandler;
        private readonly Lazy<Articles.IfcArticleHandler> articleHandler;
        private IIfcObjectStore objectStore;

        public IfcEngineDataSource(Lazy<IfcOccurrenceHandler> occurrenceHandler, Lazy<Room.IfcRoomHandler> roomHandler,
            Lazy<Systems.IfcSystemHandler> systemHandler, Lazy<Articles.IfcArticleHandler> articleHandler)
        {
            this.occurrenceHandler = occurrenceHandler;
            this.roomHandler = roomHandler;
            this.systemHandler = systemHandler;
            this.articleHandler = articleHandler;
        }

        public string Name => "IFC";

        public string ModelName { get; private set; }

        public bool IsConnected => objectStore != null && !objectStore.IsClosed;

        public event Action<IExternalDataSource> ConnectionChanged;

        /// <summary>
        /// The store of the connected model.
        /// </summary>
        public IIfcObjectStore ObjectStore => IsConnected
            ? objectStore
            : throw new InvalidOperationException("No IFC model is connected.");

        /// <summary>
        /// Opens the model kept in the database the connection string names.
        /// </summary>
        public void Connect(string connectionString, string modelName)
        {
            objectStore?.Close();
            objectStore = new IfcObjectStore(connectionString);
            ModelName = modelName;
            FireConnectionChanged();
        }

        public void Disconnect()
        {
            if (objectStore == null)
                return;

            objectStore.Close();
            objectStore = null;
            ModelName = null;
            FireConnectionChanged();
        }

        /// <summary>
        /// Instances read under the old attribute configurations are dropped, so they are read
        /// again under the new ones.
        /// </summary>
        public void RefreshWhenAttributeConfigurationsChanged()
        {
            if (IsConnected)
                objectStore.ClearCache();
        }

        public bool SupportsFeature(ExternalDataSourceFeatures feature) => feature == ExternalDataSourceFeatures.GET_ELEMENT_PROPERTIES;

        public void FireConnectionChanged() => ConnectionChanged?.Invoke(this);

        public Task FireConnectionChangedAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            FireConnectionChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The handler of the kind asked for: occurrences (the model's elements), rooms (its
        /// spaces), systems or articles; null for any other kind.
        /// </summary>
        public IExternalObjectHandler<TItem, TExternalItem> GetObjectHandler<TItem, TExternalItem>()
            where TItem : DbParametricItem
            where TExternalItem : class, IExternalItem
        {
            if (typeof(TItem) == typeof(Domain.Room))
                return roomHandler.Value as IExternalObjectHandler<TItem, TExternalItem>;
            if (typeof(TItem) == typeof(Domain.System))
                return systemHandler.Value as IExternalObjectHandler<TItem, TExternalItem>;
            if (typeof(TItem) == typeof(Domain.Article))
                return articleHandler.Value as IExternalObjectHandler<TItem, TExternalItem>;
            return occurrenceHandler.Value as IExternalObjectHandler<TItem, TExternalItem>;
        }
    }
}
