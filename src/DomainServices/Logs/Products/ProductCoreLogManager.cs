/*
 * Builds the change-log entries for one product's core columns. It picks the product attributes to
 * track, adding price only when the user has the price-viewing permission. It then sets up a row
 * analyzer with labels for created and deleted rows and with chosen fields of related entities.
 * Finally it loads version rows filtered to the given product id and returns the analyzed entries.
 */
using Domain;
using Domain.ORM.Mapper.LogMapper;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;
using Languages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Services.Logs.Products
{
    class ProductCoreLogManager : ILogPartDescriptor
    {
        private readonly IItemPropertyMapperFactory propertyMapperFactory;
        private readonly IUserPermission user;

        public ProductCoreLogManager(IUserPermission user, IItemPropertyMapperFactory propertyMapperFactory)
        {
            this.user = user;
            this.propertyMapperFactory = propertyMapperFactory;
        }

        public IEnumerable<ILogEntry> GetById(int id, ISqlExecuter executer)
        {
            var dbMapper = DbItemMapperFactory.Instance.Get<Product>();
            var mapperBuilder = new DbItemMapperVersionBuilder<Product>(dbMapper, executer);

            // These attributes are always tracked, whatever the user's permissions.
            var attrDefinitions = new List<Infrastructure.ORM.Attribute.DbAttributeDefinition>
            {
                dbMapper.GetProperty(x => x.Name),
                dbMapper.GetProperty(x => x.Number),
                dbMapper.GetProperty(x => x.ModelNumber),
                dbMapper.GetProperty(x => x.Make),
                dbMapper.GetProperty(x => x.Comment),
                dbMapper.GetProperty(x => x.Currency)
            };

           // Price is added only for users with ItemCanSeePrice, so price changes never show up in
           // the log of a user without it.
           if (user.Has(Permission.ItemCanSeePrice))
                attrDefinitions.Add(dbMapper.GetProperty(x => x.Price));

            // The row analyzer reads the product id from each row. For each related entity it
            // tracks only the listed fields, such as Number, BimId, ClassificationNumber and Name
            // for Article.
            var analyzer = new DomainObjectVersionRowAnalyzer<Product>(sys => sys.Id, propertyMapperFactory)
                .NewActionLabel(Language.GetLang("LANG_NEW_PRODUCT"))
                .DeleteActionLabel(Language.GetLang("LANG_DELETED"))
                .AnalyzeRelation(s => s.Article,
                    o => o.Number,
                    o => o.BimId,
                    o => o.ClassificationNumber,
                    o => o.Name)
                .AnalyzeRelation(s => s.Manufacturer,
                    f => f.Name)
                .AnalyzeRelation(s => s.Supplier,
                    f => f.Name)
                .AnalyzeRelation(p => p.Responsibility,
                    r => r.Code,
                    r => r.Name)
                .Analyze(attrDefinitions);

            // Restricts the versioned rows to the one product whose id was asked for.
            var itemFilter = DbFilter.For<Product>(
              w => w.Where(x => x.Id).IsEqualTo(id)
              );

            // Along with the filter, the loader gets both the analyzer and the attribute
            // definitions it depends on, so every column the analyzer compares is loaded.
            return mapperBuilder.GetLogEntriesCustomLoad(analyzer, analyzer.GetAllDepenentAttributeDefinitions(), itemFilter);
        }
    }

}
