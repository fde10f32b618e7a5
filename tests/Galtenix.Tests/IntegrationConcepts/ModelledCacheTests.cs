using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Loading.Modelled;
using Integration.Concepts.Components.Loading.Planned;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>
/// The components layer keeps the rooms it loaded from the model in a cache keyed by their
/// external id, and resolves between the cache's ids, the external ids and the match keys.
/// </summary>
public class ModelledCacheTests
{
    private sealed class Room(string extId, string key) : IModelledRoomContainer
    {
        public ModelledRoomExtId ExtID { get; } = extId;
        public ModelledRoomKey Key { get; } = new(key);
        public ModelledInstanceExtId InstanceExtId => null!;
        public string Description => key;
    }

    [Fact]
    public void Rooms_are_stored_once_per_external_id_and_resolved_both_ways()
    {
        var cache = new ModelledRoomsCache<Room>();
        var office = new Room("2O2Fr$t4X7Zf8NOew3FLOH", "1.01");
        var officeAgain = new Room("2O2Fr$t4X7Zf8NOew3FLOH", "1.01 (copy)");
        var kitchen = new Room("0wQ8rJ3sH1pBfgR7sLq9Xa", "1.02");

        var id = cache.Store(office);
        Assert.Equal(id, cache.Store(officeAgain));
        cache.Store(kitchen);

        Assert.Same(office, cache.Retrieve(id));
        Assert.Equal(new[] { office, kitchen }, cache.Items);
        Assert.Same(kitchen, cache.GetByExtId("0wQ8rJ3sH1pBfgR7sLq9Xa"));
        Assert.Equal(id, cache.ResolveToId("2O2Fr$t4X7Zf8NOew3FLOH"));
        Assert.Equal(office.Key, cache.ResolveToKey(id));
    }

    [Fact]
    public void Misses_give_empty_values_or_refuse_as_each_lookup_says()
    {
        var cache = new ModelledRoomsCache<Room>();
        cache.Store(new Room("2O2Fr$t4X7Zf8NOew3FLOH", "1.01"));

        Assert.Throws<ArgumentException>(() => cache.Store(new Room(string.Empty, "1.03")));
        Assert.Null(cache.GetByExtId("unknown"));
        Assert.False(cache.HasAnyInStorage("unknown"));
        Assert.Equal(ModelledRoomExtId.Empty, cache.ResolveToExtId("unknown"));
        Assert.Equal(ModelledRoomKey.Empty, cache.ResolveToKey("unknown"));
        Assert.Throws<NotSupportedException>(() => cache.ResolveToId("unknown"));
        Assert.Throws<KeyNotFoundException>(() => cache.Retrieve("unknown"));
    }

    private sealed class Article(int extId, string key) : IPlannedArticleContainer
    {
        public PlannedArticleExtId ExtID { get; } = extId;
        public PlannedArticleKey Key { get; } = new(key);
        public string Description => key;
        public Domain.Article Native => null!;
    }

    [Fact]
    public void A_planned_article_stored_again_under_a_new_key_is_found_by_that_key_only()
    {
        var cache = new PlannedArticlesCache<Article>();
        cache.Store(new Article(7, "AHU-1"));
        var renamed = new Article(7, "AHU-2");
        cache.Store(renamed);

        Assert.Empty(cache.Retrieve(new ModelledArticleKey("AHU-1")));
        Assert.Same(renamed, Assert.Single(cache.Retrieve(new ModelledArticleKey("AHU-2"))));
    }
}
