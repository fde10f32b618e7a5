using Galtenix.Tests.InfrastructureTests;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ElementData;
using Integration.Concepts.Import;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syncing.Executer;
using Integration.Concepts.Syntax;
using Ninject;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>
/// A sync run (as the Bimplus room sync runs it): items are matched by the configuration's key,
/// linked pairs get their values copied and saved, and the items found on one side only go to
/// the run's own steps.
/// </summary>
public class SyncExecuterTests
{
    private sealed class Failures : ISyncManagerFailureHandler
    {
        public bool ShouldCreateExternalAttribute(string externalApplicationName, string externalItemLabel, string attributeLabel) => false;
        public bool ShouldCancelIfDuplicateKeyValuesInGaltenix() => true;
        public bool ShouldCancelIfDuplicateExternalKeyValues(string externalApplicationName, string externalItemLabel) => true;
    }

    private sealed class Persisters : IDbItemPersisterFactory
    {
        public List<object> Saved { get; } = new();

        public IDbItemPersister<TItem> Get<TItem>() where TItem : DbParametricItem, new() => new Persister<TItem>(Saved);

        private sealed class Persister<TItem>(List<object> saved) : IDbItemPersister<TItem> where TItem : DbParametricItem
        {
            public bool Save(TItem item) { saved.Add(item); return true; }
            public bool Save(IEnumerable<TItem> items) => items.All(Save);
            public Task<bool> SaveAsync(TItem item, CancellationToken cancellationToken = default) => Task.FromResult(Save(item));
            public bool Delete(TItem item) => throw new NotSupportedException();
            public Task<bool> DeleteAsync(TItem item, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        }
    }

    private sealed class ModelElement(string id) : IExternalItem
    {
        public Dictionary<string, object?> Values { get; } = new();
        public string Id => id;
        public string Label => id;
        public bool IsKeyParamDefined => true;
        public bool IsEditable => true;
        public bool ElementHasParam(IExternalAttributeDefinition definition) => Values.ContainsKey(definition.StringId);
        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition) => new(Values[fromDefinition.StringId]);
        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition, IGetElementValueRequestType requestType) => GetElementValue(fromDefinition);
        public bool CommitChanges(bool skipMissingAttributes = false, bool skipReadOnlyAttributes = false) => true;

        public bool SetElementValue(ElementValue value, IExternalAttributeDefinition toDefinition, bool skipMissingParam = false, bool skipReadOnlyParam = false, Action<string>? onError = null)
        {
            Values[toDefinition.StringId] = value.Value;
            return true;
        }
    }

    private sealed class Configuration(params IAttributeConfigurationElement[] elements) : IAttributeConfiguration
    {
        public int Id => 1;
        public string Name => "Suppliers";
        public string Type => "Supplier <-> Model";
        public bool IsDefault => true;
        public bool IsReadOnly => false;
        public bool IsValid => true;
        public string ValidateErrorMessages => string.Empty;
        public IEnumerable<IAttributeConfigurationElement> Elements => elements;
        public IAttributeConfigurationElement KeyAttributeDefinition => elements.First(e => e.Direction == AttributeConfigurationElementDirection.Key);
        public IAttributeDefinition GaltenixAttributeKeyDefinition => KeyAttributeDefinition.GaltenixAttributeDefinition;
        public IExternalAttributeDefinition ExternalAttributeKeyDefinition => KeyAttributeDefinition.ExternalAttributeDefinition;
        public IEnumerable<IAttributeDefinition> AllGaltenixDbAttributes => elements.Select(e => e.GaltenixAttributeDefinition);
        public bool HasApplicableToLimitation => false;
        public IIdentifierCollection ApplicableTo => new IdentifierCollection(Array.Empty<IIdentifier>());
        public ConfigMatchType IsMatch(IHaveCategory externalItem) => ConfigMatchType.NoMatch;
    }

    /// <summary>Creates a supplier for each model-only element and leaves database-only suppliers alone.</summary>
    private sealed class SupplierSync(ISyncMatchFactory factory) : SyncExecuter<ModelElement, OrmSupplier>(factory)
    {
        public List<OrmSupplier> OnlyInDatabase { get; } = new();

        protected override bool OnExistsOnlyInExternalSystem(ModelElement item, ISyncManager<ModelElement, OrmSupplier> syncManager, SyncExecuterOptions options, SyncExecuterResult<ModelElement, OrmSupplier> result)
        {
            var supplier = new OrmSupplier();
            if (!syncManager.SyncItemData(supplier, item, true, true, false))
                return false;
            result.AddedToGaltenix.Add(LinkedItem.Create(item, supplier));
            return true;
        }

        protected override bool OnExistsOnlyInGaltenix(OrmSupplier item, ISyncManager<ModelElement, OrmSupplier> syncManager, SyncExecuterOptions options, SyncExecuterResult<ModelElement, OrmSupplier> result)
        {
            OnlyInDatabase.Add(item);
            return true;
        }
    }

    private static AttributeConfigurationElement Element(string column, string external, AttributeConfigurationElementDirection direction)
    {
        var definition = DbItemMapperManager.GetInstance<OrmSupplier>().GetAttributeDefinition(column);
        var element = new AttributeConfigurationElement { Direction = direction };
        element.SetGaltenixAttributeDefinition(definition, column, _ => Maybe<IImportAttribute>.Nothing, column);
        element.ExternalAttributeDefinition = new ExternalAttributeDefinitionCommon(external, $"{external}", $"Pset");
        return element;
    }

    [Fact]
    public void Linked_items_are_synced_and_saved_and_items_on_one_side_only_go_to_their_steps()
    {
        var persisters = new Persisters();
        using var kernel = new StandardKernel();
        // No unit preferences: the values here carry no units.
        kernel.Bind<ISyncManager<ModelElement, OrmSupplier>>().ToMethod(_ => new SyncManager<ModelElement, OrmSupplier>(new Failures(), null, persisters));
        var configuration = new Configuration(
            Element("organization_no", "Tag", AttributeConfigurationElementDirection.Key),
            Element("name", "Name", AttributeConfigurationElementDirection.ToGaltenix));

        var acme = new OrmSupplier { Name = "Old name", OrganizationNo = "111" };
        var other = new OrmSupplier { Name = "Only here", OrganizationNo = "222" };
        var linked = new ModelElement("a") { Values = { ["Tag"] = "111", ["Name"] = "Acme AS" } };
        var modelOnly = new ModelElement("b") { Values = { ["Tag"] = "333", ["Name"] = "New AS" } };
        var progress = new List<double>();

        var run = new SupplierSync(new SyncMatchFactory(kernel));
        var result = run.Execute(new[] { acme, other }, new[] { linked, modelOnly },
            new SyncExecuterOptions { UpdateGaltenix = true, AttributeConfiguration = configuration },
            new SynchronousProgress(p => progress.Add(p.Percentage)));

        Assert.Equal("Acme AS", acme.Name);
        var added = Assert.Single(result.AddedToGaltenix);
        Assert.Same(modelOnly, added.ExternalElement);
        Assert.Equal("New AS", added.GaltenixItem.Name);
        Assert.Equal(new object[] { acme, added.GaltenixItem }, persisters.Saved.Distinct());
        Assert.Equal(new[] { other }, run.OnlyInDatabase);
        Assert.Equal(100d, progress.Last());
    }

    private sealed class SynchronousProgress(Action<SyncExecuterProgress> report) : IProgress<SyncExecuterProgress>
    {
        public void Report(SyncExecuterProgress value) => report(value);
    }
}
