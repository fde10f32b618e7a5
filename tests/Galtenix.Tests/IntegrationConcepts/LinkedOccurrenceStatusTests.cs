using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.Grouping;
using Integration.Concepts.Components.LinkedDataModel;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

public class LinkedOccurrenceStatusTests
{
    private static LinkedArticle Article(string planned, string modelled) => new()
    {
        Planned = new PlannedArticleInfo { Id = planned, Status = RequestStatus.Existing },
        Modelled = new ModelledArticleInfo { Id = modelled, Status = RequestStatus.Existing },
    };

    private static LinkedInstanceOccurrence Link(string occurrence, string instance, string plannedArticleOfPlanned, string plannedArticleOfModelled) => new()
    {
        Planned = new PlannedLink
        {
            Occurrence = new PlannedOccurrenceInfo { Id = occurrence, Status = RequestStatus.Existing },
            Article = Article(plannedArticleOfPlanned, "m-a"),
        },
        Modelled = new ModelledLink
        {
            Instance = new ModelledInstanceInfo { Id = instance, Status = RequestStatus.Existing },
            Article = Article(plannedArticleOfModelled, "m-a"),
        },
    };

    [Fact]
    public void An_occurrence_and_its_instance_are_linked_when_both_point_at_the_same_planned_article()
    {
        Assert.Equal(RelationshipStatus.Linked, Link("1", "i1", "a1", "a1").ArticleStatus);
        Assert.Equal(RelationshipStatus.LinkedWithMismatch, Link("1", "i1", "a1", "a2").ArticleStatus);
        Assert.Equal(RelationshipStatus.PlannedOnly, Link("1", "", "a1", "a1").ArticleStatus);
        Assert.Equal(RelationshipStatus.Error, Link("", "", "a1", "a1").ArticleStatus);
        Assert.Equal(RelationshipStatus.Unknown, new LinkedInstanceOccurrence { Planned = new PlannedLink(), Modelled = Link("1", "i1", "a1", "a1").Modelled }.ArticleStatus);

        var group = new[] { Link("1", "i1", "a1", "a1"), Link("2", "i2", "a1", "a2") };
        Assert.True(group.IsLinkedWithArticleMismatch());
        Assert.False(group.IsLinkedWithArticleMatch());
        Assert.Equal("m-a", group.GetModelledArticle().Id.Value);
    }
}
