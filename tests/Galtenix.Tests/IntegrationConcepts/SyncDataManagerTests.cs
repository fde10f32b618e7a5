using Galtenix.Tests.InfrastructureTests;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.Units;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ElementData;
using Integration.Concepts.Import;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syntax;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>
/// The two-way sync moves each configured value in its direction between a database item and an
/// external item and writes the key that links them.
/// </summary>
public class SyncDataManagerTests
{
    private sealed class Manager() : SyncDataManagerBase<OrmSupplier>(new Failures(), null)
    {
        public List<OrmSupplier> Saved { get; } = new();
        protected override bool Save(OrmSupplier item) { Saved.Add(item); return true; }
        protected override void CheckIfItemIsEditable(OrmSupplier item, FormattableString errorMessageIfNot) { }
    }

    private sealed class Failures : ISyncManagerFailureHandler
    {
        public bool ShouldCreateExternalAttribute(string externalApplicationName, string externalItemLabel, string attributeLabel) => false;
        public bool ShouldCancelIfDuplicateKeyValuesInGaltenix() => true;
        public bool ShouldCancelIfDuplicateExternalKeyValues(string externalApplicationName, string externalItemLabel) => true;
    }

    private sealed class ModelElement : IExternalItem
    {
        public Dictionary<string, object?> Values { get; } = new();
        public string Id => "2O2Fr$t4X7Zf8NOew3FLOH";
        public string Label => "Supplier";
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
        public string Type => "supplier";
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

    private static AttributeConfigurationElement Element(string column, string external, AttributeConfigurationElementDirection direction)
    {
        var definition = DbItemMapperManager.GetInstance<OrmSupplier>().GetAttributeDefinition(column);
        var element = new AttributeConfigurationElement { Direction = direction };
        element.SetGaltenixAttributeDefinition(definition, column, _ => Maybe<IImportAttribute>.Nothing, column);
        if (external != null)
            element.ExternalAttributeDefinition = new ExternalAttributeDefinitionCommon(external, $"{external}", $"Pset");
        return element;
    }

    private static Manager IfcManager(params IAttributeConfigurationElement[] elements)
    {
        var manager = new Manager();
        manager.SetExternalApplicationName("IFC");
        manager.SetConfiguration(new Configuration(elements));
        return manager;
    }

    [Fact]
    public void Values_move_each_in_its_direction_and_the_database_key_is_written_to_the_model()
    {
        var manager = IfcManager(
            Element("organization_no", "Tag", AttributeConfigurationElementDirection.Key),
            Element("name", "Name", AttributeConfigurationElementDirection.ToGaltenix),
            Element("organization_no", "Reference", AttributeConfigurationElementDirection.ToExternalApplication));
        var supplier = new OrmSupplier { Name = "Old name", OrganizationNo = "987654321" };
        var element = new ModelElement { Values = { ["Tag"] = null, ["Name"] = "Acme AS", ["Reference"] = null } };

        Assert.True(manager.WriteKeyData(supplier, element, null, null, overwriteExternalKey: true));
        Assert.Equal("987654321", element.Values["Tag"]);

        Assert.True(manager.SyncItemData(supplier, element, updateGaltenix: true, newGaltenixItem: false, newExternalItem: false));
        Assert.Equal("Acme AS", supplier.Name);
        Assert.Equal("987654321", element.Values["Reference"]);
    }

    [Fact]
    public void Linking_a_model_element_fails_when_the_supplier_has_no_key_to_write()
    {
        var manager = IfcManager(
            Element("organization_no", "Tag", AttributeConfigurationElementDirection.Key),
            Element("name", "Name", AttributeConfigurationElementDirection.ToGaltenix));
        var supplier = new OrmSupplier { Name = "Old name" };
        var element = new ModelElement { Values = { ["Tag"] = null, ["Name"] = "Acme AS" } };

        Assert.False(manager.Link(supplier, element, updateGaltenix: true, newExternalItem: false, newGaltenixItem: false));
        Assert.Equal("Old name", supplier.Name);
        Assert.Null(element.Values["Tag"]);
    }

    [Fact]
    public void Unlinking_without_a_database_update_keeps_a_key_that_has_no_model_attribute()
    {
        var manager = new Manager();
        manager.SetConfiguration(new Configuration(Element("organization_no", null, AttributeConfigurationElementDirection.Key)));
        var supplier = new OrmSupplier { OrganizationNo = "987654321" };

        manager.Unlink(supplier, new ModelElement(), updateGaltenix: false);

        Assert.Equal("987654321", supplier.OrganizationNo);
        Assert.Empty(manager.Saved);
    }
}
