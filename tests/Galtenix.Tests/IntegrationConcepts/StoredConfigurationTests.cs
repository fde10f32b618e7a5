using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Configurations.SyncSetup;
using Ninject;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>
/// Attribute configurations and sync setups as stored in their tables, written and read through
/// their mappers.
/// </summary>
public sealed class StoredConfigurationTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public StoredConfigurationTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    private sealed class Persisters(ISqlExecuter executer) : IDbItemPersisterFactory
    {
        public IDbItemPersister<TItem> Get<TItem>() where TItem : DbParametricItem, new() =>
            new DbItemPersisterBase<TItem>(DbItemMapperManager.GetInstance<TItem>(), executer);
    }

    /// <summary>Reads each type from the database once, until its cache is cleared.</summary>
    private sealed class Cache(ISqlExecuter executer) : IItemCache
    {
        private readonly Dictionary<Type, object> items = new();

        public List<Type> Cleared { get; } = new();

        public IEnumerable<T> Items<T>() where T : DbParametricItem, new()
        {
            if (!items.TryGetValue(typeof(T), out var cached))
                items[typeof(T)] = cached = new DbItemBuilder<T>(DbItemMapperManager.GetInstance<T>(), executer).Get().ToList();
            return (IEnumerable<T>)cached;
        }

        public void Preload<T>() where T : DbParametricItem, new() => Items<T>();

        public bool ClearCache<T>() where T : DbParametricItem, new()
        {
            Cleared.Add(typeof(T));
            return items.Remove(typeof(T));
        }
    }

    private sealed class Model : IExternalAttributeManager
    {
        public List<IAttributeConfigurationElement> NotFound { get; } = new();

        public bool SupportsAttributeCreation => false;

        public IEnumerable<IExternalAttributeDefinition> GetAllExternalAttributeDefinitions() => new[]
        {
            new ExternalAttributeDefinitionCommon("GlobalId", $"GlobalId", $"IfcRoot") { IsReadOnly = true },
            new ExternalAttributeDefinitionCommon("Name", $"Name", $"IfcRoot"),
            new ExternalAttributeDefinitionCommon("LongName", $"Long name", $"IfcSpace"),
        };

        public void HandleNotFoundExternalAttribute(IAttributeConfigurationElement element) => NotFound.Add(element);
    }

    [Fact]
    public void A_stored_configuration_is_read_back_and_built_against_the_models_attributes()
    {
        var persisters = new Persisters(executer);
        var configuration = new AttributeConfiguration
        {
            Name = "IFC rooms", Type = "ifc-room", AvailableToUsers = true, IsDefault = true,
            DbApplicableTo = new[] { "IfcSpace#Office" },
        };
        Assert.True(persisters.Get<AttributeConfiguration>().Save(configuration));
        foreach (var (galtenix, external, direction) in new[]
                 {
                     ("number", "GlobalId", AttributeConfigurationElementDirection.Key),
                     ("name", "Name", AttributeConfigurationElementDirection.ToGaltenix),
                     ("area", "NetFloorArea", AttributeConfigurationElementDirection.ToExternalApplication),
                 })
        {
            Assert.True(persisters.Get<AttributeConfigurationElement>().Save(new AttributeConfigurationElement
            {
                Configuration = configuration.Id, GaltenixAttributeId = galtenix, ExternalAttributeId = external, Direction = direction,
            }));
        }
        // The direction is stored as its number.
        Assert.Equal(new[] { 0, 2, 1 }, ReadDirections(configuration.Id));

        var cache = new Cache(executer);
        var read = Assert.Single(cache.Items<AttributeConfiguration>(), c => c.Id == configuration.Id);
        read.Elements = cache.Items<AttributeConfigurationElement>().Where(e => e.Configuration == read.Id)
            .Cast<IAttributeConfigurationElement>().ToList();
        var model = new Model();
        read.BuildAndValidateElements(model);

        Assert.Equal(("IFC rooms", "ifc-room", true), (read.Name, read.Type, read.IsDefault));
        Assert.Equal("Office", Assert.Single(read.ApplicableTo).Parts[1]);
        Assert.True(read.HasApplicableToLimitation);
        Assert.Equal("GlobalId", read.KeyAttributeDefinition.ExternalAttributeDefinition.StringId);
        Assert.Equal("NetFloorArea", Assert.Single(model.NotFound).ExternalAttributeId);
        Assert.Equal(new[] { "LongName", "current-datetime-fromrevit", "current-date-fromrevit" },
            read.NotLinkedModelElements.Select(a => a.StringId));
    }

    private int[] ReadDirections(int configurationId)
    {
        var directions = new List<int>();
        executer.ExecuteToReader($"SELECT direction FROM external_app_configuration_element WHERE configuration = {configurationId} ORDER BY id",
            reader => { while (reader.Read()) directions.Add(reader.GetInt32(0)); }, null!);
        return directions.ToArray();
    }

    // The named sync setups, as the integration module binds them.
    [Fact]
    public void A_sync_setup_is_saved_with_its_options_and_read_anew_after_each_write()
    {
        var cache = new Cache(executer);
        using var kernel = new StandardKernel(new Frontend.Integration.FrontendIntegrationModule());
        kernel.Bind<IItemCache>().ToConstant(cache);
        kernel.Bind<IDbItemPersisterFactory>().ToConstant(new Persisters(executer));
        var builder = kernel.Get<ISyncSetupBuilder>();
        var persister = kernel.Get<ISyncSetupPersister>();

        var setup = builder.CreateNewSyncSetup();
        setup.Name = "Rooms from the architect";
        Assert.True(persister.Save(setup));
        Assert.Equal(new[] { "Rooms from the architect" }, builder.GetAllSyncSetups().Select(s => s.Name));

        var option = new SyncSetupOption { SyncSetup = setup, OptionKey = "room", OptionValue = "IFC rooms", OptionType = SyncSetupOptionType.AttributeConfigurations };
        Assert.True(persister.Save(option));
        Assert.True(persister.Save(new SyncSetupOption { SyncSetup = setup, OptionKey = "delete-missing", OptionValue = "false", OptionType = SyncSetupOptionType.OtherOptions }));
        persister.ClearCache();

        var read = Assert.Single(builder.GetAllSyncSetups());
        Assert.False(read.IsDefault);
        Assert.Equal(new[] { ("delete-missing", "Other Options"), ("room", "Attribute Configurations") },
            read.SyncSetupOptions.Select(o => (o.OptionKey, o.OptionType)).OrderBy(o => o.OptionKey));

        Assert.True(persister.Delete(option));
        Assert.True(persister.Delete(setup));
        persister.ClearCache();
        Assert.Empty(builder.GetAllSyncSetups());
        Assert.Equal(0L, executer.ExecuteScalar("SELECT count(*) FROM sync_setup_option", null!));
    }
}
