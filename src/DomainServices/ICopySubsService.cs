using System.Collections.Generic;

namespace Domain.Services
{
    /// <summary>Copies an article's sub-articles onto other articles (the article make-child command).</summary>
    public interface ICopySubsService
    {
        void CopySubs(Article from, IEnumerable<Article> to);
    }
}
