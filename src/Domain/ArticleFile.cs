namespace Domain
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A file attached to articles (table article_file; links in article_file_map).
    /// </summary>
    public class ArticleFile : FileMeta, ISupportFileFor<ArticleFile, Article>
    {
        /// <summary>Files of this kind are read by users who may read the equipment.</summary>
        public override bool HasReadPermission(IUserPermission user) => user.EquipmentRights.HasReadPermission();

        public IList<Article> Articles { get; set; } = new List<Article>();
    }

    public class ArticleFileMapper : FileMapper<ArticleFile>
    {
        public ArticleFileMapper()
            : base("article_file")
        {
            this.HasMany(x => x.Articles)
                .Through("article_file_map")
                .ParentKey("fileid")
                .ChildKey("article_id");
            this.HasMany(x => x.Classifications)
                .Through("article_file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
