using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;
using Integration.Concepts.Configurations;

namespace Integration.Ifc
{
    /// <summary>
    /// The attributes an IFC model offers for one kind of object, keyed as <see cref="IfcConfigKey"/>
    /// names them: the value attributes of the kind's entity class ("Name", "LongName", ...) and,
    /// while a model is connected, the "property set.property" of the sets its objects of that kind
    /// hold; where the kind reads the objects' types too, the same of their types under the prefix
    /// "Type:". A key names how a value is read from any object, so a mapped key the model does not
    /// hold (a property still to be created) stands as its own attribute.
    /// </summary>
    public abstract class IfcExternalAttributeManager : IExternalAttributeManager
    {
        private readonly IIfcDataSource dataSource;
        private readonly Func<IIfcObjectStore> getStore;

        protected IfcExternalAttributeManager(IIfcDataSource dataSource, Func<IIfcObjectStore> getStore)
        {
            this.dataSource = dataSource;
            this.getStore = getStore;
        }

        /// <summary>
        /// A property set or property that the model lacks can be mapped (see CreateIfcProperty).
        /// </summary>
        public bool SupportsAttributeCreation => true;

        /// <summary>The entity class whose objects this kind reads.</summary>
        protected abstract Type EntityClass { get; }

        /// <summary>Whether the values of the objects' types are offered too.</summary>
        protected virtual bool ReadsTypes => false;

        public IEnumerable<IExternalAttributeDefinition> GetAllExternalAttributeDefinitions()
        {
            var definitions = new List<IExternalAttributeDefinition>();
            var keys = new HashSet<string>(StringComparer.Ordinal);

            AddEntityAttributes(definitions, keys, EntityClass, string.Empty);
            if (ReadsTypes)
                AddEntityAttributes(definitions, keys, typeof(IfcTypeProduct), IfcConfigKey.TypePrefix);

            if (dataSource.IsConnected)
            {
                var objects = ReadObjects(getStore()).ToList();
                AddProperties(definitions, keys, objects, string.Empty);
                if (ReadsTypes)
                    AddProperties(definitions, keys, objects.OfType<IfcObject>().SelectMany(TypesOf).Distinct(), IfcConfigKey.TypePrefix);
            }

            return definitions;
        }

        /// <summary>
        /// The mapped key is read as it names itself: the element gets the attribute of its key.
        /// </summary>
        public void HandleNotFoundExternalAttribute(IAttributeConfigurationElement element)
        {
            if (string.IsNullOrEmpty(element.ExternalAttributeId))
                return;

            var key = element.ExternalAttributeId;
            var name = IfcConfigKey.ToOldFormat(key);
            var dot = name.LastIndexOf('.');
            var group = dot > 0 ? name.Substring(0, dot) : EntityClass.Name;
            element.ExternalAttributeDefinition = Definition(key, dot > 0 ? name.Substring(dot + 1) : name,
                IfcConfigKey.IsTypeKey(key) ? IfcConfigKey.TypePrefix + group : group);
        }

        /// <summary>The objects of the connected model whose property sets are offered.</summary>
        protected abstract IEnumerable<IfcObjectDefinition> ReadObjects(IIfcObjectStore store);

        private static IEnumerable<IfcObjectDefinition> TypesOf(IfcObject ifcObject)
        {
            return (ifcObject.IsTypedBy ?? Enumerable.Empty<IfcRelDefinesByType>())
                .Select(relation => relation.RelatingType)
                .Where(type => type != null);
        }

        /// <summary>
        /// The attributes of the class and its bases that hold a value (a measure, a label, an
        /// enumeration), as the model's columns name them; links to other instances are left out.
        /// </summary>
        private static void AddEntityAttributes(List<IExternalAttributeDefinition> definitions, HashSet<string> keys, Type entityClass, string prefix)
        {
            var attributes = entityClass.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.DeclaringType != null && typeof(IfcRoot).IsAssignableFrom(property.DeclaringType) && IsValue(property.PropertyType))
                .OrderBy(property => Depth(property.DeclaringType));

            foreach (var attribute in attributes)
            {
                var key = prefix + attribute.Name;
                if (!keys.Add(key))
                    continue;

                var definition = Definition(key, attribute.Name, prefix + attribute.DeclaringType.Name);
                // The GlobalId names the object: it is not changed through a mapping.
                definition.IsReadOnly = attribute.Name == nameof(IfcRoot.GlobalId);
                definitions.Add(definition);
            }
        }

        private static void AddProperties(List<IExternalAttributeDefinition> definitions, HashSet<string> keys, IEnumerable<IfcObjectDefinition> objects, string prefix)
        {
            foreach (var ifcObject in objects)
            {
                foreach (var set in IfcPropertyExtensions.PropertySets(ifcObject))
                {
                    var setName = (string)set.Name;
                    if (string.IsNullOrEmpty(setName) || set.HasProperties == null)
                        continue;

                    foreach (var property in set.HasProperties.OfType<IfcPropertySingleValue>())
                    {
                        var propertyName = (string)property.Name;
                        if (string.IsNullOrEmpty(propertyName))
                            continue;

                        var key = prefix + setName + "." + propertyName;
                        if (keys.Add(key))
                            definitions.Add(Definition(key, propertyName, prefix + setName));
                    }
                }
            }
        }

        private static ExternalAttributeDefinitionCommon Definition(string key, string label, string group)
        {
            return new ExternalAttributeDefinitionCommon(key, $"{label}", $"{group}");
        }

        private static bool IsValue(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(string) || type.IsEnum || typeof(IValueStruct).IsAssignableFrom(type);
        }

        private static int Depth(Type type)
        {
            var depth = 0;
            for (var current = type; current != null; current = current.BaseType)
                depth++;
            return depth;
        }
    }
}
