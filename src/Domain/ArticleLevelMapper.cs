using System;
using System.Collections.Generic;
using Infrastructure;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the levels of the article tree.</summary>
    public class ArticleLevelMapper : DbItemMapper<ArticleLevel>
    {
        public ArticleLevelMapper()
            : base(new ArticleLevelMapperBuilder())
        {
        }

        /// <summary>The number of articles filed directly under the level.</summary>
        public DbSelectAttributeDefinition GetArticleCountAttributeDefinition()
        {
            return ArticleCount("article_count", string.Empty, null);
        }

        /// <summary>The number of articles under the level that have sub-articles.</summary>
        public DbSelectAttributeDefinition GetArticleWithSubArticlesCountAttributeDefinition()
        {
            return ArticleCount("article_with_sub_articles_count",
                " AND EXISTS (SELECT 1 FROM article_sub_article s WHERE s.parent_id = a.article_id)", null);
        }

        /// <summary>The number of articles under the level of one of the responsibilities.</summary>
        public DbSelectAttributeDefinition GetArticleCountByResponsibilitiesAttributeDefinition(IEnumerable<string> responsibilities)
        {
            return ArticleCount("article_count_by_responsibilities", " AND a.responsibility = ANY(:article_count_responsibilities)",
                new ParamDictionary { { "article_count_responsibilities", new List<string>(responsibilities).ToArray() } });
        }

        /// <summary>
        /// The number of articles under the level over which the signed-in user has the permission
        /// or a stronger one.
        /// </summary>
        public DbSelectAttributeDefinition GetArticleCountWithPermissionAttributeDefinition(PermissionLevel permission)
        {
            return ArticleCount("article_count_with_permission", " AND " + ArticlePermission + " <= :article_count_permission",
                new ParamDictionary { { "article_count_permission", (int)permission } });
        }

        public DbSelectAttributeDefinition GetArticleCountByResponsibilitiesWithPermissionAttributeDefinition(IEnumerable<string> responsibilities, PermissionLevel permission)
        {
            return ArticleCount("article_count_by_responsibilities_with_permission",
                " AND a.responsibility = ANY(:article_count_responsibilities) AND " + ArticlePermission + " <= :article_count_permission",
                new ParamDictionary
                {
                    { "article_count_responsibilities", new List<string>(responsibilities).ToArray() },
                    { "article_count_permission", (int)permission }
                });
        }

        /// <summary>
        /// The number of products of the articles under the level over which the signed-in user has
        /// the permission or a stronger one.
        /// </summary>
        public DbContextSelectAttributeDefinition GetProductsCountWithPermissionAttributeDefinition(PermissionLevel permission)
        {
            return new ContextSelectWithParams($"product_count", $"product_count", "article_func_structure",
                alias => "SELECT count(*)::int FROM offered_article p JOIN article a ON a.article_id = p.article_id" +
                         $" WHERE a.level_id = {alias}.id AND " + ArticlePermission + " <= :product_count_permission",
                "product_count_with_permission", new AttributeType(AttributeDataType.Int),
                new ParamDictionary { { "product_count_permission", (int)permission } });
        }

        private const string ArticlePermission =
            "(SELECT coalesce(min(ur.rights), 5) FROM user_responsibility ur WHERE ur.username = current_user AND ur.responsibility = a.responsibility)";

        private static DbSelectAttributeDefinition ArticleCount(string stringId, string condition, IReadOnlyDictionary<string, object> parameters)
        {
            return new DbSelectAttributeDefinition($"{stringId}", $"{stringId}",
                "SELECT count(*)::int FROM article a WHERE a.level_id = article_func_structure.id" + condition,
                stringId, new AttributeType(AttributeDataType.Int), parameters);
        }

        private sealed class ContextSelectWithParams : DbContextSelectAttributeDefinition, IAttributeWithQueryParams
        {
            public ContextSelectWithParams(FormattableString labelFormat, FormattableString descriptionFormat, string baseRelationAlias,
                Func<string, string> queryFunc, string stringId, AttributeType attributeType, IReadOnlyDictionary<string, object> queryParams)
                : base(labelFormat, descriptionFormat, baseRelationAlias, queryFunc, stringId, attributeType)
            {
                QueryParams = queryParams;
            }

            public IReadOnlyDictionary<string, object> QueryParams { get; }
        }

        private sealed class ArticleLevelMapperBuilder : DbItemMapperBuilderBase<ArticleLevel>
        {
            public ArticleLevelMapperBuilder()
                : base("article_func_structure")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("no").BindTo(x => x.Number).WithLabelConstant("LANG_NUMBER");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("parent").BindTo(x => x.ParentId);
                Value("view_type").BindTo(x => x.ViewType);
            }
        }
    }
}
