/*
 * Builds the FROM clause and sort order used to load file map items for each kind of owning
 * entity. The generic base joins an entity's file map table to its files, their classification map
 * and the classification path helper. It then exposes the result under an alias. Each subclass
 * only supplies table names and the entity key column. The responsibility builder writes its own
 * query with no map table.
 */
using System.Collections.Generic;
using Domain.DynGui;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain
{
	public class FileMapMapperBuilder<TItem> : DbItemBuilder<TItem>
		where TItem : DbParametricItem, new()
	{
		protected FileMapMapperBuilder(
			IDbItemMapper<TItem> mapper,
			ISqlExecuter executer,
			string relationAlias,
			string fileRelation,
			string fileClassificationMapRelation,
			string fileMapRelation,
			string entityKeyStringId)
			: base(mapper, executer)
		{
			// This must be set before FromPart, because FromPart puts the alias after the
			// subquery.
			this.RelationAlias = relationAlias;
			// The LEFT JOINs keep map rows that have no file or no classification. A missing
			// classification becomes 0, while full_path is then null. A file with several
			// classification rows appears once for each classification.
			this.FromPart =
				$" FROM (SELECT file.*, file_map.{entityKeyStringId}, coalesce(classification_map.classification_id, 0) AS classification_id, tree.full_path FROM {fileMapRelation} file_map" +
				$" LEFT JOIN {fileRelation} file ON (file_map.fileid = file.fileid)" +
				$" LEFT JOIN {fileClassificationMapRelation} classification_map ON (file.fileid = classification_map.fileid)" +
				$" LEFT JOIN file_classification_tree_path_helper tree ON (classification_map.classification_id = tree.id))" +
				$" {this.RelationAlias}";

			// Results are grouped by owner, then by classification, then by file. A null key
			// becomes an empty string.
			this.OrderByAttributeIds = new List<string> {entityKeyStringId ?? "", "classification_id", "fileid"};
		}
	}

	public class ArticleFileMapMapperBuilder : FileMapMapperBuilder<ArticleFileMap>
	{
		public ArticleFileMapMapperBuilder(IDbItemMapper<ArticleFileMap> mapper, ISqlExecuter executer)
			: base(mapper, executer, "article_file_relations", "article_file", "article_file_classification_map", "article_file_map", "article_id")
		{
		}
	}

	public class OccurrenceFileMapMapperBuilder : FileMapMapperBuilder<OccurrenceFileMap>
	{
		public OccurrenceFileMapMapperBuilder(IDbItemMapper<OccurrenceFileMap> mapper, ISqlExecuter executer)
			: base(mapper, executer, "occurrence_file_relations", "occurrence_file", "occurrence_file_classification_map", "occurrence_file_map", "occurrence_id")
		{
		}
	}

	public class ProductFileMapMapperBuilder : FileMapMapperBuilder<ProductFileMap>
	{
		public ProductFileMapMapperBuilder(IDbItemMapper<ProductFileMap> mapper, ISqlExecuter executer)
			: base(mapper, executer, "product_file_relations", "offered_article_file", "offered_article_file_classification_map", "offered_article_file_map", "offered_article_id")
		{
		}
	}

	public class ProjectFileMapMapperBuilder : FileMapMapperBuilder<ProjectFileMap>
	{
		public ProjectFileMapMapperBuilder(IDbItemMapper<ProjectFileMap> mapper, ISqlExecuter executer)
			: base(mapper, executer, "project_file_relations", "project_file", "project_file_classification_map", "project_file_map", "project_id")
		{
		}
	}

	public class ResponsibilityFileMapMapperBuilder : DbItemBuilder<ResponsibilityFileMap>
	{
		public ResponsibilityFileMapMapperBuilder(
			IDbItemMapper<ResponsibilityFileMap> mapper,
			ISqlExecuter executer)
			: base(mapper, executer)
		{
			this.RelationAlias = "responsibility_file_relations";
			// Reads files directly with no map table, and classification_id is not coalesced here,
			// so it can be null.
			this.FromPart =
				$" FROM (SELECT file.*, classification_map.classification_id, tree.full_path FROM article_responsibility_file file" +
				$" LEFT JOIN article_responsibility_file_classification_map classification_map ON (file.fileid = classification_map.fileid)" +
				$" LEFT JOIN file_classification_tree_path_helper tree ON (classification_map.classification_id = tree.id))" +
				$" {this.RelationAlias}";

			// Orders by a responsibility attribute in place of an owner key.
			this.OrderByAttributeIds = new List<string>(new[] {"responsibility", "classification_id", "fileid"});
		}
	}
}
