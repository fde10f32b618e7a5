/*
 * Holds a 3D point list as two aggregates, one of coordinate values and one of tags, each cached
 * in its own field. LoadValues fills both fields from id columns of a data row after the base
 * class has loaded its values. Each getter calls EnsureLoaded before it reads its field, and each
 * setter updates ObjectStore before it updates the cache.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
    public class IfcCartesianPointList3D : IfcCartesianPointList
    {
        #region Fields"
        private Aggregate<IfcLengthMeasure> aggCoordList;
        private Aggregate<IfcLabel> aggTagList;
        #endregion

        public Aggregate<IfcLengthMeasure> CoordList
        {
            get
            {
                EnsureLoaded();
                return aggCoordList == null ? null : ObjectStore.Get<Aggregate<IfcLengthMeasure>>(aggCoordList);
            }
            // ObjectStore is updated before the field, so if SetAggregateAttribute throws, the
            // cached field keeps its old value.
            set { ObjectStore.SetAggregateAttribute(this, "CoordList", value); aggCoordList = value; }
        }

        public Aggregate<IfcLabel> TagList
        {
            get
            {
                EnsureLoaded();
                return aggTagList == null ? null : ObjectStore.Get<Aggregate<IfcLabel>>(aggTagList);
            }
            set { ObjectStore.SetAggregateAttribute(this, "TagList", value); aggTagList = value; }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection dataColumns = row.Table.Columns;
            long? aggCoordListId = null;
            // Each column is optional: if it is absent or holds null, that field stays unchanged,
            // which is null on a fresh instance, and its getter then returns null.
            if (dataColumns.Contains("CoordList"))
                aggCoordListId = (long?)row.Field<long?>("CoordList");
            if (aggCoordListId.HasValue)
                aggCoordList = ObjectStore.Get<Aggregate<IfcLengthMeasure>>(aggCoordListId.Value);
            long? aggTagListId = null;
            if (dataColumns.Contains("TagList"))
                aggTagListId = (long?)row.Field<long?>("TagList");
            // The tag list is resolved separately from the coordinates, so a row with coordinates
            // but no tag id still loads CoordList.
            if (aggTagListId.HasValue)
                aggTagList = ObjectStore.Get<Aggregate<IfcLabel>>(aggTagListId.Value);
        }
        #endregion
    }
}
