/*
 * Abstract tessellated face set holding a 3D point list as its coordinates, plus two read-only
 * aggregates of colour maps and texture maps. LoadValues runs the base load, then resolves the
 * Coordinates, HasColours and HasTextures id columns into cached objects. Each getter calls
 * EnsureLoaded and returns null, or the cached object passed through ObjectStore.Get.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcTessellatedFaceSet : IfcTessellatedItem, ISelectClass, IfcBooleanOperand
    {
        private IfcCartesianPointList3D refCoordinates;
        public IfcCartesianPointList3D Coordinates
        {
            get
            {
                this.EnsureLoaded();
                if (refCoordinates == null)
                    return null;
                else
                    return ObjectStore.Get<IfcCartesianPointList3D>(refCoordinates);
            }
            set
            {
                // The store is written before the cache, so if SetInstanceAttribute throws, the
                // previous coordinates stay cached.
                ObjectStore.SetInstanceAttribute(this, "Coordinates", value);
                this.refCoordinates = value;
            }
        }

        /// <summary>
        /// HasColours and HasTextures have no setter, so within this class these fields are only
        /// ever filled by LoadValues from a row.
        /// </summary>
        private Aggregate<IfcIndexedColourMap> invAggHasColours;
        public Aggregate<IfcIndexedColourMap> HasColours
        {
            get
            {
                this.EnsureLoaded();
                if (invAggHasColours == null)
                    return null;
                else
                    return ObjectStore.Get<Aggregate<IfcIndexedColourMap>>(invAggHasColours);
            }
        }

        private Aggregate<IfcIndexedTextureMap> invAggHasTextures;
        public Aggregate<IfcIndexedTextureMap> HasTextures
        {
            get
            {
                this.EnsureLoaded();
                if (invAggHasTextures == null)
                    return null;
                else
                    return ObjectStore.Get<Aggregate<IfcIndexedTextureMap>>(invAggHasTextures);
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            var id = (cols.Contains("Coordinates")) ? row.Field<Int64?>("Coordinates") : null;
            if (id != null)
                this.refCoordinates = ObjectStore.Get<IfcCartesianPointList3D>((long)id);

            // A missing HasColours column and a DBNull value both leave the field unassigned, so
            // the getter returns null rather than an empty aggregate.
            id = (cols.Contains("HasColours")) ? row.Field<Int64?>("HasColours") : null;
            if (id != null)
                this.invAggHasColours = ObjectStore.Get<Aggregate<IfcIndexedColourMap>>((long)id);

            id = (cols.Contains("HasTextures")) ? row.Field<Int64?>("HasTextures") : null;
            if (id != null)
                this.invAggHasTextures = ObjectStore.Get<Aggregate<IfcIndexedTextureMap>>((long)id);
        }
    }
}
