using Infrastructure.ORM;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Services
{
  /// <summary>
  /// The IFC GUIDs the occurrence persister stored for occurrences (occurrence_guid), read through
  /// <see cref="IOccurrenceIfcGuidProvider"/>.
  /// </summary>
  public class ArticleOccurrenceService : IArticleOccurrenceService
  {
    private readonly IOccurrenceIfcGuidProvider guidProvider;
    private readonly IDbItemBuilderFactory builderFactory;

    public ArticleOccurrenceService(IOccurrenceIfcGuidProvider guidProvider, IDbItemBuilderFactory builderFactory)
    {
      this.guidProvider = guidProvider;
      this.builderFactory = builderFactory;
    }

    public IEnumerable<string> GetGuidsForOccurrences(IEnumerable<Occurrence> occurrences)
    {
      return occurrences.SelectMany(guidProvider.GetIfcGuids).Distinct().ToList();
    }
  
    /// <summary>
    /// A project's occurrences are those of its database (see OccurrenceMapperBuilder); the
    /// occurrences are given the articles asked for, and share one room object per room.
    /// </summary>
    public IEnumerable<Occurrence> GetOccurrencesWithRoomFor(IProject project, List<Article> articles, List<IAttributeDefinition> articleAttributeDefinitions)
    {
      if (!articles.Any())
        return new List<Occurrence>();

      var occurrences = builderFactory.Get<Occurrence>().Filter(OccurrenceFilters.GetForArticles(articles)).Including(o => o.Room).Get();
      var rooms = occurrences.Where(o => o.Room != null).GroupBy(o => o.Room.Id).ToDictionary(g => g.Key, g => g.First().Room);
      foreach (var occurrence in occurrences)
      {
        occurrence.Article = articles.First(a => a.Id == occurrence.ArticleId);
        if (occurrence.Room != null)
          occurrence.Room = rooms[occurrence.Room.Id];
      }
      return occurrences;
    }

    /// <summary>
    /// The occurrences are given the rooms asked for, and share one article object per article.
    /// </summary>
    public IEnumerable<Occurrence> GetOccurrencesWithArticleFor(IProject project, List<Room> rooms, List<IAttributeDefinition> articleAttributeDefinitions)
    {
      if (!rooms.Any())
        return new List<Occurrence>();

      var roomIds = rooms.Select(r => r.Id).ToList();
      var occurrences = builderFactory.Get<Occurrence>().Filter(f => f.Where(o => o.RoomId).In(roomIds)).Get();
      var articleIds = occurrences.Select(o => o.ArticleId).Distinct().ToList();
      var articles = articleIds.Any()
        ? builderFactory.Get<Article>().GetItems(DbFilter.For<Article>(f => f.Where(a => a.Id).In(articleIds)),
            articleAttributeDefinitions.SelectMany(d => d.ToDbAttributes()).Distinct().ToList())
        : new List<Article>();
      foreach (var occurrence in occurrences)
      {
        occurrence.Article = articles.First(a => a.Id == occurrence.ArticleId);
        occurrence.Room = rooms.First(r => r.Id == occurrence.RoomId);
      }
      return occurrences;
    }
  }
}
