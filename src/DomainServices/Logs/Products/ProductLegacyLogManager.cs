/*
 * Collects a product's change-log entries from its core part and its dynamic-GUI part, as the
 * options select. It returns them as one list in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Data;
using Domain.DynGui;
using Infrastructure.ORM.Property.Mapper;

namespace Domain.Services.Logs.Products
{
    public class ProductLegacyLogManager
    {
        private readonly Func<DynGuiModel> getModel;
        private readonly IItemPropertyMapperFactory propertyMapperFactory;

        public ProductLegacyLogManager(Func<DynGuiModel> getModel, IItemPropertyMapperFactory propertyMapperFactory)
        {
            this.getModel = getModel;
            this.propertyMapperFactory = propertyMapperFactory;
        }
        
        public IEnumerable<ILogEntry> GetLogsForProductId(int articleId, IUserPermission user, ISqlExecuter executer, ProductLegacyLogManagerGetLogOptions options)
        {
            var logManagers = new List<ILogPartDescriptor>();

            // GetAll overrides the single flags. If every flag is false, no manager is added and
            // the result is an empty list.
            if (options.GetAll || options.GetCore)
                logManagers.Add(new ProductCoreLogManager(user, propertyMapperFactory));

            if (options.GetAll || options.GetDynGui)
                logManagers.Add(new ProductDynGuiLogManager(getModel));

            // Entries are ordered newest first. Entries with the same Time are ordered by Action
            // and then by Field, both ascending. ToList runs the queries right away, while the
            // executer is still in use.
            return logManagers.SelectMany(lm => lm.GetById(articleId, executer)).OrderByDescending(l => l.Time).ThenBy(l => l.Action).ThenBy(l => l.Field).ToList();
        }        
    }

    public class ProductLegacyLogManagerGetLogOptions
    {
        public bool GetAll { get; set; }
        public bool GetCore { get; set; }
        public bool GetDynGui { get; set; }
    }
}
