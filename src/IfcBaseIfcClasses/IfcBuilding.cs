/*
 * Exposes a building's two elevations, stored as nullable doubles in the shared attribute table,
 * and its postal address, held as a cached reference. LoadValues fills the address field from an
 * id column of a data row after the base class has loaded its own values. The BuildingAddress
 * getter calls EnsureLoaded before it reads that field, and the setter updates ObjectStore before
 * it updates the field.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
    public class IfcBuilding : IfcFacility
    {
        #region Fields"
        private IfcPostalAddress refBuildingAddress;
        #endregion

        public IfcLengthMeasure ElevationOfRefHeight
        {
            get { return (IfcLengthMeasure)(double?)Attributes["ElevationOfRefHeight"]; }
            set { this.SetAttribute("ElevationOfRefHeight", (double?)value); }
        }

        public IfcLengthMeasure ElevationOfTerrain
        {
            get { return (IfcLengthMeasure)(double?)Attributes["ElevationOfTerrain"]; }
            set { this.SetAttribute("ElevationOfTerrain", (double?)value); }
        }

        public IfcPostalAddress BuildingAddress
        {
            get
            {
                EnsureLoaded();
                // A null field gives null; otherwise the cached instance is looked up again
                // through ObjectStore.
                return refBuildingAddress == null ? null : ObjectStore.Get<IfcPostalAddress>(refBuildingAddress);
            }
            set { ObjectStore.SetInstanceAttribute(this, "BuildingAddress", value); refBuildingAddress = value; }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection dataColumns = row.Table.Columns;
            long? refBuildingAddressId = null;
            // If the table has no BuildingAddress column, or the id in it is null, the field is
            // left unchanged, which is null on a fresh instance.
            if (dataColumns.Contains("BuildingAddress"))
                refBuildingAddressId = (long?)row.Field<long?>("BuildingAddress");
            if (refBuildingAddressId.HasValue)
                refBuildingAddress = ObjectStore.Get<IfcPostalAddress>(refBuildingAddressId.Value);
        }
        #endregion
     }
     
}
