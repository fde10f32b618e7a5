using System;
using System.Collections;
using System.Collections.Generic;
using Infrastructure.ORM;
using Infrastructure.TypeDiscovery;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.Model;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>The registry of external data sources: one source at a time is the current one.</summary>
public class ExternalDataSourceRegistryTests
{
    private sealed class DataSource : IExternalDataSource
    {
        public DataSource(string name) => Name = name;

        public string Name { get; }

        public string ModelName => string.Empty;

        public bool IsConnected { get; private set; }

        public event Action<IExternalDataSource> ConnectionChanged;

        public void SetConnected(bool connected)
        {
            IsConnected = connected;
            ConnectionChanged?.Invoke(this);
        }

        public IExternalObjectHandler<TItem, TExternalItem> GetObjectHandler<TItem, TExternalItem>()
            where TItem : DbParametricItem
            where TExternalItem : class, IExternalItem => null;
    }

    private sealed class Sources : IInstancesOf<IExternalDataSource>
    {
        private readonly IExternalDataSource[] sources;

        public Sources(params IExternalDataSource[] sources) => this.sources = sources;

        public IEnumerator<IExternalDataSource> GetEnumerator() => ((IEnumerable<IExternalDataSource>)sources).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [Fact]
    public void The_source_that_connects_becomes_current_and_listeners_hear_of_it()
    {
        var ifc = new DataSource("IFC");
        var bimplus = new DataSource("Bimplus");
        var registry = new ExternalDataSourceRegistry(new Sources(ifc, bimplus));
        var changes = 0;
        Action listener = () => changes++;
        registry.ConnectionChanged += listener;

        Assert.False(registry.IsConnected);
        Assert.Null(registry.GetCurrent());

        bimplus.SetConnected(true);
        Assert.True(registry.IsConnected);
        Assert.Same(bimplus, registry.GetCurrent());

        bimplus.SetConnected(false);
        Assert.Null(registry.GetCurrent());
        Assert.Equal(2, changes);
        GC.KeepAlive(listener);
    }

    [Fact]
    public void A_second_source_cannot_connect_and_a_source_already_connected_at_start_is_current()
    {
        var ifc = new DataSource("IFC");
        ifc.SetConnected(true);
        var bimplus = new DataSource("Bimplus");
        var registry = new ExternalDataSourceRegistry(new Sources(ifc, bimplus));

        Assert.Same(ifc, registry.GetCurrent());
        Assert.Throws<NotSupportedException>(() => bimplus.SetConnected(true));
        Assert.Same(ifc, registry.GetCurrent());
    }
}
