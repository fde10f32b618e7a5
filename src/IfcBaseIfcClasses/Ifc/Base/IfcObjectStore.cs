namespace Ifc.Base
{
    using Ifc.Base.IfcClasses;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Object store over an IFC model kept in the PostgreSQL tables of database/schema.sql
    /// (section 008). Reads go through <see cref="IfcDatabaseCommand"/>; every change is written
    /// to the database at once.
    /// </summary>
    public class IfcObjectStore : IfcObjectStoreBase
    {
        private readonly IfcDatabaseCommand command;

        public IfcObjectStore(string connectionString)
        {
            this.command = new IfcDatabaseCommand(connectionString);
        }

        public override ICommand GetCommand()
        {
            return this.command;
        }

        /// <summary>
        /// The properties and quantities of the property sets bound to an object (IsDefinedBy) or
        /// held by a type (HasPropertySets). A quantity without a unit of its own gets the model's
        /// default unit for its kind.
        /// </summary>
        public override List<IExProperty> GetAllProperties(IfcRoot ifcRoot)
        {
            var propertySets = new List<IfcPropertySetDefinition>();
            switch (ifcRoot)
            {
                case IfcObject ifcObject when ifcObject.IsDefinedBy != null:
                    propertySets.AddRange(ifcObject.IsDefinedBy.Select(r => r.RelatingPropertyDefinition).OfType<IfcPropertySetDefinition>());
                    break;
                case IfcContext context when context.IsDefinedBy != null:
                    propertySets.AddRange(context.IsDefinedBy.Select(r => r.RelatingPropertyDefinition).OfType<IfcPropertySetDefinition>());
                    break;
                case IfcTypeObject typeObject when typeObject.HasPropertySets != null:
                    propertySets.AddRange(typeObject.HasPropertySets);
                    break;
            }

            var properties = new List<IExProperty>();
            foreach (var propertySet in propertySets)
            {
                if (propertySet is IfcPropertySet set && set.HasProperties != null)
                {
                    foreach (var property in set.HasProperties.OfType<IfcPropertySingleValue>())
                    {
                        properties.Add(NewProperty(property.Name, property.NominalValue, property.Unit as IfcNamedUnit));
                    }
                }
                else if (propertySet is IfcElementQuantity quantities && quantities.Quantities != null)
                {
                    foreach (var quantity in quantities.Quantities.OfType<IfcPhysicalSimpleQuantity>())
                    {
                        var (value, unitType) = QuantityValue(quantity);
                        var unit = quantity.Unit ?? (unitType.HasValue ? this.DefaultUnits.GetFor(unitType.Value) as IfcNamedUnit : null);
                        properties.Add(NewProperty(quantity.Name, value, unit));
                    }
                }
            }

            return properties;
        }

        public override void SetAttribute<T>(Instance instance, string key, T value)
        {
            this.command.UpdateAttribute(instance.ClassName, instance.InstanceId, key, value);
        }

        public override long SetInstanceAttribute<T>(Instance instance, string key, T value)
        {
            return this.SetInstanceAttribute(instance, key, (Instance)value);
        }

        /// <summary>Links the instance to value (null clears the link) and returns the linked id.</summary>
        public override long SetInstanceAttribute(Instance instance, string key, Instance value)
        {
            this.command.UpdateAttribute(instance.ClassName, instance.InstanceId, key, value);
            return value?.InstanceId ?? 0;
        }

        /// <summary>
        /// A list not stored yet is stored with its members and bound to this store. Returns the
        /// list's id (0 for null, which clears the link).
        /// </summary>
        public override long SetAggregateAttribute<T>(Instance instance, string key, Aggregate<T> value)
        {
            if (value != null && value.InstanceId == 0)
            {
                value.InstanceId = this.command.InsertAggregate(value);
                value.ObjectStore = this;
            }

            this.command.UpdateAttribute(instance.ClassName, instance.InstanceId, key, value?.InstanceId);
            return value?.InstanceId ?? 0;
        }

        public override void RemoveAggregateMember(IAggregate aggregateInstance, object member, long ownerInstanceId = 0)
        {
            this.command.RemoveAggregateMember(aggregateInstance.InstanceId, member);
        }

        public override void AppendAggregateMember(IAggregate aggregateInstance, object member)
        {
            this.command.AppendAggregateMember(aggregateInstance.InstanceId, member);
        }

        /// <summary>Adds a new instance of the entity class T to the model.</summary>
        public override T New<T>()
        {
            var name = typeof(T).Name;
            return (T)this.Get(this.command.InsertInstance(name), name, false, null);
        }

        public override T New<T>(Action<T> init)
        {
            var instance = this.New<T>();
            init(instance);
            return instance;
        }

        private static (object value, IfcUnitEnum? unitType) QuantityValue(IfcPhysicalSimpleQuantity quantity)
        {
            switch (quantity)
            {
                case IfcQuantityLength length:
                    return ((double?)length.LengthValue, IfcUnitEnum.LENGTHUNIT);
                case IfcQuantityArea area:
                    return ((double?)area.AreaValue, IfcUnitEnum.AREAUNIT);
                case IfcQuantityVolume volume:
                    return ((double?)volume.VolumeValue, IfcUnitEnum.VOLUMEUNIT);
                case IfcQuantityWeight weight:
                    return ((double?)weight.WeightValue, IfcUnitEnum.MASSUNIT);
                case IfcQuantityTime time:
                    return ((double?)time.TimeValue, IfcUnitEnum.TIMEUNIT);
                case IfcQuantityCount count:
                    return ((int?)count.CountValue, null);
                case IfcQuantityNumber number:
                    return ((int?)number.NumberValue, null);
                default:
                    return (null, null);
            }
        }

        private static ExProperty NewProperty(string name, object value, IfcNamedUnit unit)
        {
            switch (unit)
            {
                case IfcSIUnit siUnit:
                    return new ExProperty(name, value, siUnit.UnitType.ToString(), siUnit.Name.ToString(), siUnit.Prefix?.ToString());
                case IfcConversionBasedUnit conversionBasedUnit:
                    return new ExProperty(name, value, conversionBasedUnit.UnitType.ToString(), conversionBasedUnit.Name);
                case null:
                    return new ExProperty(name, value);
                default:
                    return new ExProperty(name, value, unit.UnitType.ToString());
            }
        }
    }
}
