namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Key value of a planned article, matched against a modelled article key.
    /// </summary>
    public class PlannedArticleKey : ArticleKey
    {
        public PlannedArticleKey(object value) : base(value) { }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly PlannedArticleKey Empty = new PlannedArticleKey(null);
    }
}
