using System;
using System.Collections.Generic;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;

namespace Integration.Ifc.Articles
{
    /// <summary>
    /// The attributes article mappings take: those of the model's elements, and under "Type:"
    /// those of their types; a key of the type makes articles come from types
    /// (<see cref="ArticleConfig.IsTypeBased"/>).
    /// </summary>
    public class IfcExternalArticleAttributeManager : IfcExternalAttributeManager, IExternalArticleAttributeManager
    {
        public IfcExternalArticleAttributeManager(IIfcDataSource dataSource, Func<IIfcObjectStore> getStore)
            : base(dataSource, getStore)
        {
        }

        protected override Type EntityClass => typeof(IfcElement);

        protected override IEnumerable<IfcObjectDefinition> ReadObjects(IIfcObjectStore store) => store.GetAllWithSubtypes<IfcElement>();

        protected override bool ReadsTypes => true;
    }
}
