/*
 * Holds the single vertex of a loop as a reference that is resolved on demand. LoadValues caches
 * the stored id from a data row, and the setter caches the id returned by the object store. The
 * getter turns the cached id back into an IfcVertex through ObjectStore.Get on each read.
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
    /// Defines IfcVertexLoop.
    /// </summary>
    public class IfcVertexLoop : IfcLoop
    {
        #region Fields / Attributes

        /// <summary>
        /// Id wrapper for the loop vertex; null means no id has been loaded or set yet.
        /// </summary>
        private Unknown refLoopVertex = null;

        #endregion

        #region Properties / Inverses

        /// <summary>
        /// Single vertex which describes the loop.
        /// </summary>
        public IfcVertex LoopVertex {
            
            get
            {
                
                EnsureLoaded();
                if (this.refLoopVertex == null) 
                    return null;

                return ObjectStore.Get<IfcVertex>(this.refLoopVertex);
                
            }
            
            set
            {

                long id = ObjectStore.SetInstanceAttribute(this, "LoopVertex", value);
                // The id exists only after the store call returns, so the store is written before
                // the cache is replaced.
                this.refLoopVertex = new Unknown(id);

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

            if (columns.Contains("LoopVertex"))
            {
                long? value = row.Field<long?>("LoopVertex");
                // A missing column or a DBNull cell leaves the cached reference as it was.
                if (value.HasValue) this.refLoopVertex = new Unknown((long)value);
            }
        }

        #endregion

    }

    #endregion
}
