/*
 * Holds a point's coordinate list as an aggregate of length measures, which LoadValues resolves
 * from an id column of a data row after base loading. The Coordinates getter calls EnsureLoaded
 * before it reads the cached field, and the setter records the change in ObjectStore before it
 * caches the aggregate locally.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
    public class IfcCartesianPoint : IfcPoint, IfcTrimmingSelect, ISelectBoth
    {
        #region Fields"
        private Aggregate<IfcLengthMeasure> aggCoordinates;
        #endregion

        public Aggregate<IfcLengthMeasure> Coordinates
        {
            get
            {
                EnsureLoaded();
                // A null cache means no coordinates were loaded or set, so the getter returns null
                // rather than an empty aggregate.
                return aggCoordinates == null ? null : ObjectStore.Get<Aggregate<IfcLengthMeasure>>(aggCoordinates);
            }
            set { ObjectStore.SetAggregateAttribute(this, "Coordinates", value); aggCoordinates = value; }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection dataColumns = row.Table.Columns;
            long? aggCoordinatesId = null;
            // A missing column or a null id leaves the field unchanged.
            if (dataColumns.Contains("Coordinates"))
                aggCoordinatesId = (long?)row.Field<long?>("Coordinates");
            if (aggCoordinatesId.HasValue)
                aggCoordinates = ObjectStore.Get<Aggregate<IfcLengthMeasure>>(aggCoordinatesId.Value);
        }
        #endregion

        #region Select Data"
        #endregion
    }
}
