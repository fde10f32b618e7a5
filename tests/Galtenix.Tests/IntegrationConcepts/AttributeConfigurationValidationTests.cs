using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Import;
using Integration.Concepts.Syntax;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

public class AttributeConfigurationValidationTests
{
    private sealed class DatabaseAttribute : IAttributeDefinition
    {
        public DatabaseAttribute(string id) => StringId = id;

        public string StringId { get; }

        public string PublicId => StringId;

        public FormattableString LabelFormat => $"{StringId}";

        public string Label => StringId;

        public AttributeType AttributeType => null;

        public bool IsReadOnly => false;

        public IEnumerable<DbAttributeDefinition> ToDbAttributes() => Enumerable.Empty<DbAttributeDefinition>();
    }

    private sealed class ImportAttribute : IImportAttribute
    {
        public string StringId => "name";

        public AttributeDefinition AttributeDefinition => null;

        public IImportValueConverter Converter => null;

        public IImportValidator Validator => null;

        public string LabelShort => "Name";

        public string LabelLong => "Name";
    }

    private static AttributeConfigurationElement Element(string galtenixId, string externalId, AttributeConfigurationElementDirection direction,
        bool externalReadOnly = false, bool writable = true)
    {
        var element = new AttributeConfigurationElement { Direction = direction };
        element.SetGaltenixAttributeDefinition(new DatabaseAttribute(galtenixId), galtenixId,
            _ => writable ? Maybe.AThing<IImportAttribute>(new ImportAttribute()) : Maybe<IImportAttribute>.Nothing, galtenixId);
        element.ExternalAttributeDefinition = new ExternalAttributeDefinitionCommon(externalId, $"{externalId}", $"General") { IsReadOnly = externalReadOnly };
        return element;
    }

    private sealed class Configuration : IAttributeConfiguration
    {
        public Configuration(params IAttributeConfigurationElement[] elements) => Elements = elements;

        public int Id => 1;
        public string Name => "Rooms";
        public string Type => "Room";
        public bool IsDefault => true;
        public bool IsReadOnly => false;
        public bool IsValid => true;
        public string ValidateErrorMessages => string.Empty;
        public IEnumerable<IAttributeConfigurationElement> Elements { get; }
        public IAttributeConfigurationElement KeyAttributeDefinition => Elements.FirstOrDefault(e => e.Direction == AttributeConfigurationElementDirection.Key);
        public IAttributeDefinition GaltenixAttributeKeyDefinition => KeyAttributeDefinition?.GaltenixAttributeDefinition;
        public IExternalAttributeDefinition ExternalAttributeKeyDefinition => KeyAttributeDefinition?.ExternalAttributeDefinition;
        public IEnumerable<IAttributeDefinition> AllGaltenixDbAttributes => Elements.Select(e => e.GaltenixAttributeDefinition);
        public bool HasApplicableToLimitation => false;
        public IIdentifierCollection ApplicableTo => new IdentifierCollection(Array.Empty<IIdentifier>());
        public ConfigMatchType IsMatch(IHaveCategory externalItem) => ApplicableTo.IsMatch(externalItem);
    }

    [Fact]
    public void A_configuration_with_one_key_and_consistent_directions_is_valid()
    {
        var configuration = new Configuration(
            Element("number", "GlobalId", AttributeConfigurationElementDirection.Key, externalReadOnly: true),
            Element("name", "Name", AttributeConfigurationElementDirection.ToGaltenix),
            Element("area", "Area", AttributeConfigurationElementDirection.ToExternalApplication));

        Assert.True(new AttributeConfigurationValidator(AttributeConfigurationKeyOption.Definitive).Validate(configuration, out var message), message);
        Assert.Equal(string.Empty, message);
    }

    [Fact]
    public void Key_count_read_only_targets_and_repeated_external_attributes_are_each_reported()
    {
        var noKey = new Configuration(Element("name", "Name", AttributeConfigurationElementDirection.ToGaltenix));
        var twoKeys = new Configuration(
            Element("number", "GlobalId", AttributeConfigurationElementDirection.Key),
            Element("name", "Tag", AttributeConfigurationElementDirection.Key));
        var readOnlyTargets = new Configuration(
            Element("calc", "Area", AttributeConfigurationElementDirection.FromModel, writable: false),
            Element("name", "GlobalId", AttributeConfigurationElementDirection.ToModel, externalReadOnly: true));
        var repeated = new Configuration(
            Element("name", "Name", AttributeConfigurationElementDirection.ToGaltenix),
            Element("description", "Name", AttributeConfigurationElementDirection.ToExternalApplication));
        var validator = new AttributeConfigurationValidator(AttributeConfigurationKeyOption.Definitive);

        Assert.False(validator.Validate(noKey, out _));
        Assert.False(validator.Validate(twoKeys, out _));
        Assert.True(new AttributeConfigurationValidator(AttributeConfigurationKeyOption.None).Validate(noKey, out _));
        Assert.False(new AttributeConfigurationValidator(AttributeConfigurationKeyOption.None).Validate(readOnlyTargets, out var readOnlyMessage));
        Assert.Equal(2, readOnlyMessage.Split("LANG_IS_SET_TO_BE_OVERWRITTEN_WITH_DATA_BUT_IT_IS_MARKED_AS_READ_ONLY").Length - 1);
        Assert.False(new AttributeConfigurationValidator(AttributeConfigurationKeyOption.None).Validate(repeated, out var repeatedMessage));
        Assert.Contains("LANG_PARAMETER_NAME_IS_NOT_UNIQUE", repeatedMessage);
    }

    [Fact]
    public void Stored_direction_numbers_keep_their_meaning_under_every_name()
    {
        Assert.Equal(1, (int)AttributeConfigurationElementDirection.ToExternal);
        Assert.Equal(AttributeConfigurationElementDirection.ToExternalApplication, AttributeConfigurationElementDirection.Galtenix_to_External);
        Assert.Equal(2, (int)AttributeConfigurationElementDirection.ExternalToGaltenix);
        Assert.Equal(AttributeConfigurationElementDirection.ToGaltenix, AttributeConfigurationElementDirection.FromModel);
        Assert.Equal(AttributeConfigurationElementDirection.ToGaltenix, new AttributeConfigurationElement { DbDirection = 2 }.Direction);
    }
}
