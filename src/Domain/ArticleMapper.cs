using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps articles with their responsibility.</summary>
    public class ArticleMapper : DbItemMapper<Article>
    {
        public ArticleMapper()
            : base(new ArticleMapperBuilder())
        {
        }

        private sealed class ArticleMapperBuilder : DbItemMapperBuilderBase<Article>
        {
            public ArticleMapperBuilder()
                : base("article")
            {
            }

            public override void Build()
            {
                SerialId("article_id").WithPublicId("id").BindTo(x => x.Id);
                Value("no").BindTo(x => x.Number).WithLabelConstant("LANG_NUMBER");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("level_id").BindTo(x => x.ArticleLevelId);
                Value("bim_id").BindTo(x => x.BimId).WithLabelConstant("LANG_BIM_ID");
                Value("to_be_modeled").BindTo(x => x.ToBeModeled);
                SelectAttribute("user_permission", alias => "(SELECT coalesce(min(ur.rights), 5) FROM user_responsibility ur" +
                        $" WHERE ur.username = current_user AND ur.responsibility = {alias}.responsibility)")
                    .BindTo(x => x.UserPermission);
                SelectAttribute("classification_number", alias => "(SELECT e.code FROM article_classification ac JOIN classification_entry e ON e.id = ac.classification_entry_id" +
                        $" JOIN classification_type t ON t.id = ac.classification_type_id WHERE ac.article_id = {alias}.article_id AND t.is_number_giving AND t.is_item_classification" +
                        " AND NOT t.is_system_classification ORDER BY t.id LIMIT 1)")
                    .BindTo(x => x.ClassificationNumber);
                // The article's entry of each classification type.
                ExtraRelatedItems<ClassificationEntry>("article_classification", "article_id", "classification_type_id", "classification_entry_id");
                BelongsTo<Responsibility>("responsibility").BindTo(x => x.Responsibility).ForeignKeyType(AttributeStorageType.String);
                BelongsTo<BudgetGroup>("budget_group").BindTo(x => x.BudgetGroup).ForeignKeyType(AttributeStorageType.String);
                BelongsTo<ArticleLevel>("level_id").BindTo(x => x.Level);
                BelongsTo<Article>("parent_id").BindTo(x => x.Parent);
            }
        }
    }
}
