using System.Collections;
using System.ComponentModel;
using Desktop.Common.Occurrences.ExternalComparison;
using Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations;
using Desktop.Common.Perspective;
using Domain;
using Infrastructure.ORM;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ElementData;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Model;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>
/// The occurrence comparison list with the IFC model (its selections drive the viewer's
/// highlight): a row each for a match, for model instances of a type only and for a planned
/// occurrence only, read by the keys of the current configurations, sorted by status code.
/// The rows' factory reads its status icons from the WPF resources, so it can't run here.
/// </summary>
public class OccurrenceComparisonRowsTests
{
    private sealed class ModelItem(string id, string label, string? key) : IExternalOccurrence, IExternalArticle, IExternalRoom
    {
        public string Id => id;
        public string Label => label;
        public string Name => label;
        public string Number => "number-" + id;
        public bool IsKeyParamDefined => key != null;
        public bool IsEditable => false;
        public bool ElementHasParam(IExternalAttributeDefinition definition) => definition.StringId == "Type:Tag" && key != null;
        public ElementValue GetElementValue(IExternalAttributeDefinition definition) => ElementHasParam(definition) ? new ElementValue(key) : ElementValue.Empty;
        public ElementValue GetElementValue(IExternalAttributeDefinition definition, IGetElementValueRequestType requestType) => GetElementValue(definition);
        public bool CommitChanges(bool skipMissingAttributes = false, bool skipReadOnlyAttributes = false) => false;
        public bool SetElementValue(ElementValue value, IExternalAttributeDefinition toDefinition, bool skipMissingParam = false, bool skipReadOnlyParam = false, Action<string>? onError = null) => false;
    }

    private sealed class Group(IExternalArticle article, IExternalRoom? room, params IExternalOccurrence[] instances) : IInstanceGroupedForType
    {
        public IExternalArticle Article => article;
        public IExternalRoom Room => room!;
        public IEnumerable<IExternalOccurrence> Instances => instances;
    }

    /// <summary>A configuration keyed on the model's "Type:Tag".</summary>
    private sealed class KeyedOnTag : IAttributeConfiguration
    {
        public int Id => 1;
        public string Name => "ifc";
        public string Type => "ifc-article";
        public bool IsDefault => true;
        public bool IsReadOnly => true;
        public bool IsValid => true;
        public string ValidateErrorMessages => string.Empty;
        public IEnumerable<IAttributeConfigurationElement> Elements => Array.Empty<IAttributeConfigurationElement>();
        public IAttributeConfigurationElement KeyAttributeDefinition => null!;
        public IAttributeDefinition GaltenixAttributeKeyDefinition => null!;
        public IExternalAttributeDefinition ExternalAttributeKeyDefinition { get; } = new ExternalAttributeDefinitionCommon("Type:Tag", $"Tag", $"Type");
        public IEnumerable<IAttributeDefinition> AllGaltenixDbAttributes => Array.Empty<IAttributeDefinition>();
        public bool HasApplicableToLimitation => false;
        public IIdentifierCollection ApplicableTo => new IdentifierCollection(Array.Empty<IIdentifier>());
        public ConfigMatchType IsMatch(IHaveCategory externalItem) => ConfigMatchType.NoMatch;
    }

    [Fact]
    public void Matched_model_only_and_planned_only_rows_show_their_article_room_and_quantities_and_sort_by_status_code()
    {
        var configuration = new KeyedOnTag();
        var chair = new Article { Id = 1, Number = "A-1", Name = "Chair", ToBeModeled = true };
        var office = new Room { Id = 7, RoomFunctionNumber = "1.07", Name = "Office" };
        var modelOffice = new ModelItem("space", "Office", null);
        var planned = new Occurrence { Article = chair, Room = office, Quantity = 3 };
        var match = new OccurrenceMatchResult(OccurrenceMatchResultType.OccurrenceQuantityMismatch, chair, new[] { planned }, modelOffice,
            new[] { new ModelItem("g1", "Chair:1", "A-1"), new ModelItem("g2", "Chair:2", "A-1") });

        var matched = new OccurrenceMatchResultRowViewModel(match, configuration, configuration, 2, "quantity", null!, ModuleType.Midafen);
        Assert.Same(match, matched.MatchResult);
        Assert.Equal(("A-1", "number-space"), (matched.ArticleNumber, matched.RoomNumber));
        Assert.Equal((3m, 2), (matched.PlannedQuantity, matched.ModelledQuantity));

        // Model instances of one type outside any room: the article is named by the model's key.
        var lamp = new ModelItem("type", "Lamp", "L-9");
        var modelOnly = new ExternalOccurrencesOnlyRowViewModel(new Group(lamp, null, new ModelItem("g3", "Lamp:1", "L-9")), configuration, configuration, 3, "model only", null!, ModuleType.Midafen);
        Assert.Null(modelOnly.MatchResult);
        Assert.Empty(modelOnly.Occurrences);
        Assert.Equal(("L-9", "Lamp", null), (modelOnly.ArticleNumber, modelOnly.ArticleName, modelOnly.RoomNumber));
        Assert.Equal("g3", Assert.Single(modelOnly.ExternalInstances).Id);

        // A match with no model room shows the planned room; a planned-only row has no instances.
        var unplaced = new OccurrenceMatchResultRowViewModel(new OccurrenceMatchResult(OccurrenceMatchResultType.OccurrenceMatch, chair, new[] { planned }, null!, null!),
            configuration, configuration, 1, "ok", null!, ModuleType.Midafen);
        Assert.Equal(("1.07", "Office", 0), (unplaced.RoomNumber, unplaced.RoomName, unplaced.ModelledQuantity));
        var plannedOnly = new GaltenixOccurrencesOnlyRowViewModel(planned, 11, "a galteNix only", null!, ModuleType.Midafen);
        Assert.Empty(plannedOnly.ExternalInstances);
        Assert.Equal(3m, plannedOnly.PlannedQuantity);

        var rows = new List<BaseRowViewModel> { plannedOnly, matched, modelOnly, unplaced };
        var sorter = new OccurrenceComparisionListCustomSorterProvider();
        rows.Sort((x, y) => sorter.GetSorter(nameof(BaseRowViewModel.StatusMessage), ListSortDirection.Ascending).Compare(x, y));
        Assert.Equal(new[] { 1, 2, 3, 11 }, rows.Select(r => r.StatusCode));
        rows.Sort((x, y) => sorter.GetSorter(nameof(BaseRowViewModel.PlannedQuantity), ListSortDirection.Descending).Compare(x, y));
        Assert.Equal(new[] { 1, 2, 11, 3 }, rows.Select(r => r.StatusCode));
        Assert.Null(sorter.GetSorter("attribute__no", ListSortDirection.Ascending));
    }
}
