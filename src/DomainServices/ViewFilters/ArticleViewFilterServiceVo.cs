using Infrastructure.Data;
using Infrastructure.ORM;
using System;

namespace Domain.Services.ViewFilters
{
  /// <summary>
  /// Use this Service for VO views
  /// </summary>
  [Obsolete("Used by Vulcan")]
  public class ArticleViewFilterServiceVo : ArticleViewFilterService
  {
    /// <summary>
    /// Builders are created here from the shared mapper factory instead of being injected.
    /// </summary>
    public ArticleViewFilterServiceVo(IItemCache itemCache, ISqlExecuter executer) :
      base(DbItemBuilder<Article>.CreateInternal(DbItemMapperFactory.Instance.Get<Article>(), executer),
        DbItemBuilder<ArticleViewFilterElement>.CreateInternal(DbItemMapperFactory.Instance.Get<ArticleViewFilterElement>(), executer),
        itemCache)
    { }
  }
}
