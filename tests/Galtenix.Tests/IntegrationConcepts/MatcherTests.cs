using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ElementData;
using Integration.Concepts.Model;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

public class MatchedRoom : DbParametricItem
{
    public int Id { get; set; }
    public string? Number { get; set; }
}

public class MatchedRoomMapper : DbItemMapper<MatchedRoom>
{
    public MatchedRoomMapper() : base(new Builder()) { }

    private sealed class Builder : DbItemMapperBuilderBase<MatchedRoom>
    {
        public Builder() : base("matched_room") { }

        public override void Build()
        {
            SerialId("id").BindTo(x => x.Id);
            Value("number").BindTo(x => x.Number);
        }
    }
}

public class MatcherTests
{
    private static readonly AttributeDefinition NumberAttribute = new MatchedRoomMapper().GetProperty(x => x.Number);
    private static readonly ExternalAttributeDefinitionCommon RoomNumberParameter = new("Number", $"Number", $"General");

    private sealed class Space : IExternalItem
    {
        private readonly string number;

        public Space(string id, string number)
        {
            Id = id;
            this.number = number;
        }

        public string Id { get; }
        public string Label => Id;
        public bool IsKeyParamDefined => number != null;
        public bool IsEditable => true;
        public bool ElementHasParam(IExternalAttributeDefinition definition) => number != null && definition.StringId == "Number";
        public ElementValue GetElementValue(IExternalAttributeDefinition definition) => ElementHasParam(definition) ? new ElementValue(number) : ElementValue.Empty;
        public ElementValue GetElementValue(IExternalAttributeDefinition definition, IGetElementValueRequestType requestType) => GetElementValue(definition);
        public bool CommitChanges(bool skipMissingAttributes = false, bool skipReadOnlyAttributes = false) => true;
        public bool SetElementValue(ElementValue value, IExternalAttributeDefinition toDefinition, bool skipMissingParam = false, bool skipReadOnlyParam = false, Action<string>? onError = null) => false;
    }

    private sealed class KeyConfiguration : IAttributeConfiguration
    {
        private readonly AttributeConfigurationElement key = new() { Direction = AttributeConfigurationElementDirection.Key };

        public KeyConfiguration()
        {
            key.SetGaltenixAttributeDefinition(NumberAttribute, "Number", null, "number");
            key.ExternalAttributeDefinition = RoomNumberParameter;
        }

        public int Id => 1;
        public string Name => "Rooms";
        public string Type => "Room";
        public bool IsDefault => true;
        public bool IsReadOnly => false;
        public bool IsValid => true;
        public string ValidateErrorMessages => string.Empty;
        public IEnumerable<IAttributeConfigurationElement> Elements => new[] { key };
        public IAttributeConfigurationElement KeyAttributeDefinition => key;
        public IAttributeDefinition GaltenixAttributeKeyDefinition => key.GaltenixAttributeDefinition;
        public IExternalAttributeDefinition ExternalAttributeKeyDefinition => key.ExternalAttributeDefinition;
        public IEnumerable<IAttributeDefinition> AllGaltenixDbAttributes => new[] { key.GaltenixAttributeDefinition };
        public bool HasApplicableToLimitation => false;
        public IIdentifierCollection ApplicableTo => new IdentifierCollection(Array.Empty<IIdentifier>());
        public ConfigMatchType IsMatch(IHaveCategory externalItem) => ConfigMatchType.None;
    }

    private static MatchedRoom Room(string number)
    {
        var room = new MatchedRoom();
        room.SetValue(NumberAttribute, number);
        return room;
    }

    [Fact]
    public void Rooms_and_spaces_pair_by_key_ignoring_case_and_blanks_and_the_rest_is_sorted_by_why()
    {
        var r1 = Room("A-101");
        var r2 = Room("A-102");
        var r3 = Room(null);
        var r4 = Room("B-1");
        var r5 = Room("b-1");
        var s1 = new Space("s1", " a-101 ");
        var s2 = new Space("s2", "C-7");
        var s3 = new Space("s3", null);

        var result = new Matcher<Space, MatchedRoom>(new KeyConfiguration()).Match(new[] { r1, r2, r3, r4, r5 }, new[] { s1, s2, s3 });

        var linked = Assert.Single(result.Linked);
        Assert.Same(r1, linked.GaltenixItem);
        Assert.Same(s1, linked.ExternalElement);
        Assert.Equal(LinkedItemStates.Linked, linked.State);
        Assert.Equal(new[] { r2 }, result.OnlyGaltenix);
        Assert.Equal(new[] { s2 }, result.OnlyExternalApplication);
        Assert.Equal(new[] { r3 }, result.EmptyKeyParameterItemsGaltenix);
        Assert.Equal(new[] { s3 }, result.EmptyKeyParameterItemsExternalApplication);
        Assert.Equal(new[] { r4, r5 }, result.DuplicateKeyGaltenix);
        Assert.Equal(new[] { s2, s3 }, result.AllOnlyExternalApplication);
    }

    [Fact]
    public void Several_spaces_on_one_key_link_to_one_room_only_when_one_to_many_is_allowed()
    {
        var room = Room("A-101");
        var spaces = new[] { new Space("s1", "A-101"), new Space("s2", "A-101") };
        var matcher = new Matcher<Space, MatchedRoom>(new KeyConfiguration());

        var oneToOne = matcher.Match(new[] { room }, spaces);
        var oneToMany = matcher.Match(new[] { room }, spaces, oneToMany: true);

        Assert.Empty(oneToOne.Linked);
        Assert.Equal(spaces, oneToOne.DuplicateKeyExternalApplication);
        var linked = Assert.Single(oneToMany.Linked);
        Assert.Equal(LinkedItemStates.LinkedOneToMany, linked.State);
        Assert.Equal(spaces, linked.AllExternalItems);
    }
}
