/*
 * Gives each unit type its default unit, taken from the first IfcUnitAssignment in the store. The
 * lookup table is built lazily on the first GetFor call, so the store is queried only once per
 * manager. GetFor returns null for types that have no unit or when no assignment exists.
 */
using Ifc.Base.IfcClasses;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ifc.Base
{
    internal class DefaultUnitsManager : IDefaultUnitsManager
    {
        private readonly Lazy<Dictionary<IfcUnitEnum, IfcUnit>> namedUnits;

        public DefaultUnitsManager(IIfcObjectStore store)
        {
            this.namedUnits = new Lazy<Dictionary<IfcUnitEnum, IfcUnit>>(() => this.GetNamedUnits(store));
        }

        public IfcUnit GetFor(IfcUnitEnum unitType)
        {
            if (!this.namedUnits.Value.TryGetValue(unitType, out var unit))
            {
                return null;
            }
            return unit;
        }

        private Dictionary<IfcUnitEnum, IfcUnit> GetNamedUnits(IIfcObjectStore store)
        {
            // With no assignment or no Units, the table stays empty, so every GetFor call returns
            // null.
            var unitAssignment = store.GetAll<IfcUnitAssignment>().FirstOrDefault();

            if (unitAssignment?.Units == null)
            {
                return new Dictionary<IfcUnitEnum, IfcUnit>();
            }

            var aggregationDataTable = store.GetCommand().GetAggregate(unitAssignment.Units.InstanceId);

            var namedUnits = new Dictionary<IfcUnitEnum, IfcUnit>();

            foreach (System.Data.DataRow row in aggregationDataTable.Rows)
            {
                // Each member is fetched with load set to true, so its UnitType is available for
                // keying.
                IInstance instance = store.Get(row.Field<long>("InstanceId"), row.Field<string>("Type"), true, row);
                // Conversion-based units are tested first. Dictionary.Add throws if two members
                // share a UnitType.
                if (instance is IfcConversionBasedUnit convertedUnit)
                {
                    namedUnits.Add(convertedUnit.UnitType, convertedUnit);
                }
                else if (instance is IfcNamedUnit namedUnit)
                {
                    namedUnits.Add(namedUnit.UnitType, namedUnit);
                }
            }
            return namedUnits;
        }
    }
}
