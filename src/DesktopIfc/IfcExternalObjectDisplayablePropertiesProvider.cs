using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Desktop.Common.Property.Providers;
using Frontend.Controls.WPF.Property;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Ifc;
using Integration.Ifc.Model;

namespace Desktop.Ifc
{
	/// <summary>
	/// The properties of a model item of the connected IFC model, for the external item property
	/// pane (033 ExternalItemPropertyPanelViewModel): a group of the entity's attributes (under its
	/// class), a group per property set of the object (its single values) and of its type (under
	/// "Type:"), and a group per quantity set, keyed as the IFC attribute configurations name them
	/// (see <see cref="IfcConfigKey"/>). The model is only read: every row is read-only.
	/// </summary>
	public class IfcExternalObjectDisplayablePropertiesProvider : IIfcExternalObjectDisplayablePropertiesProvider, IParametricItemRead
	{
		private readonly IfcEngineDataSource dataSource;
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private DisplayablePropertiesGroupCollection groups = new DisplayablePropertiesGroupCollection();

		public IfcExternalObjectDisplayablePropertiesProvider(IfcEngineDataSource dataSource)
		{
			this.dataSource = dataSource;
		}

		public Type SupportedTypes => typeof(IExternalIfcItem);

		public IExternalIfcItem IfcObject { get; private set; }

		public IList<IPropertyAction> PropertyActions => null;

		public string Label => IfcObject?.Label ?? string.Empty;

		public bool IsNew => false;

		/// <summary>Reads the item's object from the connected store (the one it holds, else by its GlobalId).</summary>
		public void Load(IExternalIfcItem ifcObject)
		{
			IfcObject = ifcObject;
			values.Clear();
			groups = new DisplayablePropertiesGroupCollection();
			var definition = (ifcObject as IfcExternalObject)?.IfcObject
				?? dataSource.ObjectStore.GetAllWithSubtypes<IfcObjectDefinition>("IfcObjectDefinition").FirstOrDefault(o => (string)o.GlobalId == ifcObject.Id);
			if (definition == null)
				return;

			var attributes = new DisplayablePropertiesGroup(definition.ClassName);
			foreach (var property in definition.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(IsValueAttribute))
				AddRow(attributes, property.Name, property.Name, definition.GetAttribute(property.Name));
			groups.AddGroup(attributes);

			AddSets(definition, string.Empty);
			var type = (definition as IfcObject)?.IsTypedBy?.Select(relation => relation.RelatingType).FirstOrDefault(t => t != null);
			if (type != null)
				AddSets(type, IfcConfigKey.TypePrefix);
		}

		void IDisplayablePropertiesProvider.Load(DbParametricItem item)
		{
			throw new NotSupportedException("An IFC item is loaded through Load(IExternalIfcItem).");
		}

		public IDisplayablePropertiesGroupCollection GetDisplayablePropertiesGroupCollection() => groups;

		/// <summary>The IFC model is read-only here.</summary>
		public bool Save() => false;

		public bool SaveMultiple(IEnumerable<IDisplayablePropertiesProvider> providers) => false;

		public object GetValue(IAttributeDefinition definition) => values.TryGetValue(definition.StringId, out var value) ? value : null;

		public bool HasAttribute(IAttributeDefinition definition) => values.ContainsKey(definition.StringId);

		/// <summary>The single values of each property set and the values of each quantity set, a group per set.</summary>
		private void AddSets(IfcObjectDefinition definition, string prefix)
		{
			var sets = definition is IfcTypeObject typeObject
				? (IEnumerable<IfcPropertySetDefinition>) typeObject.HasPropertySets ?? Enumerable.Empty<IfcPropertySetDefinition>()
				: ((definition as IfcObject)?.IsDefinedBy ?? Enumerable.Empty<IfcRelDefinesByProperties>()).Select(r => r.RelatingPropertyDefinition).OfType<IfcPropertySetDefinition>();
			foreach (var set in sets)
			{
				var group = new DisplayablePropertiesGroup(prefix + set.Name);
				if (set is IfcPropertySet propertySet)
				{
					foreach (var property in ((IEnumerable<global::Ifc.Base.IfcClasses.IfcProperty>) propertySet.HasProperties ?? Enumerable.Empty<global::Ifc.Base.IfcClasses.IfcProperty>()).OfType<IfcPropertySingleValue>())
						AddRow(group, $"{prefix}{set.Name}.{property.Name}", property.Name, property.NominalValue);
				}
				else if (set is IfcElementQuantity quantitySet)
				{
					// A quantity's value is its one ...Value attribute (LengthValue, AreaValue, CountValue, ...).
					foreach (var quantity in ((IEnumerable<IfcPhysicalQuantity>) quantitySet.Quantities ?? Enumerable.Empty<IfcPhysicalQuantity>()).OfType<IfcPhysicalSimpleQuantity>())
						AddRow(group, $"{prefix}{set.Name}.{quantity.Name}", quantity.Name,
							quantity.Attributes.FirstOrDefault(a => a.Key.EndsWith("value", StringComparison.OrdinalIgnoreCase) && a.Value != null).Value);
				}

				if (group.Rows.Count > 0)
					groups.AddGroup(group);
			}
		}

		private void AddRow(DisplayablePropertiesGroup group, string key, string label, object value)
		{
			if (value == null || values.ContainsKey(key))
				return;
			values[key] = value is IValueStruct valueStruct ? valueStruct.GetRawValue() : value;
			group.AddRow(new CustomGetSetAttributeDefinition<DbParametricItem>($"{label}", $"{group.Category}", key) { IsReadOnly = true });
		}

		/// <summary>An attribute holding a value (not a link to another instance or a list), as 002 reads it by name.</summary>
		private static bool IsValueAttribute(PropertyInfo property) =>
			property.SetMethod?.IsPublic == true && property.GetIndexParameters().Length == 0
			&& !typeof(IInstance).IsAssignableFrom(property.PropertyType) && !property.PropertyType.IsInterface
			&& (property.PropertyType == typeof(string) || !typeof(System.Collections.IEnumerable).IsAssignableFrom(property.PropertyType));
	}
}
