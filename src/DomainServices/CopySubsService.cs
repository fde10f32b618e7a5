using System.Collections.Generic;
using Infrastructure.Data;

namespace Domain.Services
{
    /// <summary>
    /// Gives each target article the sub-articles of the source article, with their quantities;
    /// a sub-article the target already has is kept as it is.
    /// </summary>
    public class CopySubsService : ICopySubsService
    {
        private readonly ISqlExecuter executer;

        public CopySubsService(ISqlExecuter executer)
        {
            this.executer = executer;
        }

        public void CopySubs(Article from, IEnumerable<Article> to)
        {
            foreach (var article in to)
            {
                executer.ExecuteNonQuery("INSERT INTO article_sub_article (parent_id, sub_id, quantity, quantity_calculate)" +
                                         " SELECT :target, sub_id, quantity, quantity_calculate FROM article_sub_article WHERE parent_id = :source" +
                                         " ON CONFLICT DO NOTHING",
                    new ParamDictionary { { "target", article.Id }, { "source", from.Id } });
            }
        }
    }
}
