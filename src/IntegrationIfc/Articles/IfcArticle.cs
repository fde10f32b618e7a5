using System.Collections.Generic;
using System.Linq;
using Ifc.Base.IfcClasses;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.Model;
using Integration.Ifc.Model;

namespace Integration.Ifc.Articles
{
    /// <summary>
    /// An article of the IFC model: the elements or types that share one key value. Its values are
    /// read from the first of them.
    /// </summary>
    public class IfcArticle : IfcExternalObject, IExternalArticle, IManyExternalItems
    {
        public IfcArticle(IfcObjectDefinition ifcObject)
            : this(new[] { ifcObject })
        {
        }

        public IfcArticle(IEnumerable<IfcObjectDefinition> objects)
            : this(objects.ToList())
        {
        }

        private IfcArticle(IList<IfcObjectDefinition> objects)
            : base(objects.First())
        {
            Objects = objects;
        }

        /// <summary>The elements or types the article stands for.</summary>
        public IList<IfcObjectDefinition> Objects { get; }

        /// <summary>
        /// The GlobalIds of the model's objects the article stands for: its elements, or the
        /// elements its types define.
        /// </summary>
        public IEnumerable<string> Ids => Objects
            .SelectMany(o => o is IfcTypeObject type
                ? (type.Types ?? Enumerable.Empty<IfcRelDefinesByType>()).SelectMany(r => r.RelatedObjects ?? Enumerable.Empty<IfcObject>()).Cast<IfcObjectDefinition>()
                : new[] { o })
            .Select(o => (string)o.GlobalId)
            .Distinct()
            .ToList();
    }
}
