/*
 * Holds the point that places a vertex in space as a reference that is resolved on demand.
 * LoadValues caches the stored id from a data row, and the setter caches the id returned by the
 * object store. The getter resolves that id to an IfcPoint through the store.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using System.Data.SqlTypes;
    using System.Linq;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcVertexPoint.
    /// </summary>
    public class IfcVertexPoint : 
        IfcVertex, 
        IfcPointOrVertexPoint, 
        ISelectClass, 
        IInstance
    {
        #region Fields / Attributes

        /// <summary>
        /// Id wrapper for the vertex geometry; null when nothing has been loaded or set.
        /// </summary>
        private Unknown refVertexGeometry = null;

        #endregion

        #region Properties / Inverses

        /// <summary>
        /// Defines the geometric item that describes the position of the vertex in space.
        /// </summary>
        public IfcPoint VertexGeometry {
            
            get
            {
                
                EnsureLoaded();
                if (this.refVertexGeometry == null) 
                    return null;

                // The point itself is not kept here; each read goes back to the store with the
                // cached id.
                return ObjectStore.Get<IfcPoint>(this.refVertexGeometry);
                
            }
            
            set
            {

                // The id returned by the store is what the cache holds afterwards, so the store
                // call must come first.
                long id = ObjectStore.SetInstanceAttribute(this, "VertexGeometry", value);
                this.refVertexGeometry = new Unknown(id);

            }
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the attribute values of the instance, if not already loaded.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;

            if (columns.Contains("VertexGeometry"))
            {
                long? value = row.Field<long?>("VertexGeometry");
                // Without the column, or with DBNull in it, the previous cached reference stays in
                // place.
                if (value.HasValue) this.refVertexGeometry = new Unknown((long)value);
            }
        }

        #endregion

    }

    #endregion
}
