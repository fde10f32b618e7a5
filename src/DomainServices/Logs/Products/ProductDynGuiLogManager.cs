/*
 * Produces change-log entries for a product's dynamic-GUI data. A nested mapper binds the
 * offered_article_data table, adding an offered_article_id column as the product id. GetById
 * filters the versioned rows on that column. It then passes them to an analyzer built from the
 * current dynamic-GUI model.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data;
using Domain.ORM.Mapper.LogMapper;
using Domain.Services.Logs;
using Domain.DynGui;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;

namespace Domain.Services.Logs.Products
{
    class ProductDynGuiLogManager : ILogPartDescriptor
    {
        /// <summary>
        /// This is called on every GetById, so each call builds its analyzer from whatever model
        /// the delegate returns at that time.
        /// </summary>
        private readonly Func<DynGuiModel> getModel;

        public ProductDynGuiLogManager(Func<DynGuiModel> getModel)
        {
            this.getModel = getModel;
        }

        public IEnumerable<ILogEntry> GetById(int id, ISqlExecuter executer)
        {
            var mapper = new ProductUniqueDataMapper();
            var productIdDef = mapper.GetProperty(d => d.ProductId);
            var analyzer = new DynGuiVersionRowAnalyzer(
                getModel(),
                dynData => (int)dynData.GetValue(productIdDef)
                );
            var filter = new DbFilter(new Infrastructure.ORM.Attribute.DbFilterAttribute(productIdDef, id));
            var mapperBuilder = new DbItemMapperVersionBuilder<ProductUniqueData>(mapper, executer);

            return mapperBuilder.GetLogEntries(analyzer, filter);
        }

        sealed class ProductUniqueDataMapper : DynGuiDataMapperForVersionLogsWithoutFieldId<ProductUniqueData>
        {
            public ProductUniqueDataMapper() : base(new ProductUniqueDataMapperBuilder())
            {
            }

            sealed class ProductUniqueDataMapperBuilder : DynGuiDataMapperForVersionLogsWithoutFieldIdBuilder
            {
                public ProductUniqueDataMapperBuilder() : base("offered_article_data")
                {
                }

                /// <summary>
                /// The base columns are built first, then the product id column is added on top of
                /// them.
                /// </summary>
                public override void Build()
                {
                    base.Build();
                    Value("offered_article_id")
                        .BindTo<int>(x => x.ProductId)
                        .WithAttributeType(Infrastructure.AttributeDataType.Id);
                }
            }
        }

        sealed class ProductUniqueData : DynGuiDataForLogsWithCompositeId
        {
            /// <summary>
            /// This has a private setter and is filled through the mapper binding to
            /// offered_article_id.
            /// </summary>
            public int ProductId { get; private set; }
        }
    }
}
