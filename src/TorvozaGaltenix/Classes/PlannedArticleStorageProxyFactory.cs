/*
 * Creates StorageArticle objects that all share one article reader, one article level reader, one
 * property mapper and one persister, each built once in the constructor. Create turns null
 * attribute and responsibility lists into empty ones. It also hands in the current project cache,
 * read anew on each call.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.ORM;
using Torvoza.Galtenix.ORM;
using Torvoza.Galtenix.ORM.Persistence;

namespace Torvoza.Galtenix.Classes
{
    public class PlannedArticleStorageProxyFactory
    {
        private readonly DbItemMapperBuilder<Article> readerArticle;
        private readonly DbItemMapperBuilder<ArticleLevel> readerArticleLevel;
        private readonly Infrastructure.ORM.Property.Mapper.IItemPropertyMapper<Article> mapper;
        private readonly DbItemPersister<Article> writerArticle;

        public PlannedArticleStorageProxyFactory(Infrastructure.ORM.Property.Mapper.IItemPropertyMapper<Article> articlePropertyMapper)
        {
            readerArticle = new DbItemMapperBuilder<Article>();
            readerArticleLevel = new DbItemMapperBuilder<ArticleLevel>();
            this.mapper = articlePropertyMapper;
            this.writerArticle = new DbItemPersister<Article>(null);
        }

        /// <summary>
        /// Both optional lists fall back to empty sequences, so StorageArticle never receives null
        /// for them from this method.
        /// </summary>
        public AddIns.OccurrenceSync.Model.StorageArticle Create(IAttributeDefinition keyAttribute, IEnumerable<Infrastructure.ORM.Attribute.AttributeDefinition> attributesToLoad = null, IEnumerable<string> responsibilities = null)
        {
            return new AddIns.OccurrenceSync.Model.StorageArticle(
                keyAttribute,
                attributesToLoad ?? Enumerable.Empty<Infrastructure.ORM.Attribute.AttributeDefinition>(),
                responsibilities ?? Enumerable.Empty<string>(),
                readerArticle,
                readerArticleLevel,
                mapper,
                writerArticle,
                ProjectBase.CurrentInstance.Cache);
        }
    }
}
