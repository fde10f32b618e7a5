namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcFaceBasedSurfaceModel
    /// </summary>
    /// <remarks>
    ///  Definition from ISO/PDTS 10303-42:1994: A shell based surface model contains a set of geometric faces, each of which is represented as a face surface. 
    /// 
    ///  Application Purpose: The face based surface model may be based either on oriented or unoriented surfaces. An important range of applications of face based surface models  arises when the models are restricted to oriented surfaces. Such models may represent containers or closed shells when oriented correctly. It can also be used to represent window panes and door panels which are in the same plane, and sufficiently small such that they may be handled as rigid sheet material. This extends to sizes that are transportable between the factory and the site.
    /// </remarks>
    public partial class IfcFaceBasedSurfaceModel : IfcGeometricRepresentationItem, IfcSurfaceOrFaceSurface
    {

        /// <summary>
        /// Holds the handle to the aggregate of connected face sets.
        /// </summary>
        private Aggregate<IfcConnectedFaceSet> aggFbsmFaces = null;

        /// <summary>
        /// Instance attribute getter/setter IfcFaceBasedSurfaceModel.FbsmFaces : Aggregate of IfcConnectedFaceSet. This instance attribute is mandatory (1..unlimited) set.
        /// 
        /// IAI Description: List of connected face set's that describe a given, non-volumized surface.
        /// </summary>
        public Aggregate<IfcConnectedFaceSet> FbsmFaces
        {
            // Lazy load. Null means the FbsmFaces id was absent, even though the attribute is
            // declared mandatory.
            get
            {
                EnsureLoaded();
                if (aggFbsmFaces == null) return null;
                else return ObjectStore.Get<Aggregate<IfcConnectedFaceSet>>(aggFbsmFaces);
            }
            // The store is updated first and the handle is cached afterwards.
            set
            {
                ObjectStore.SetAggregateAttribute<IfcConnectedFaceSet>(this, "FbsmFaces", value);
                aggFbsmFaces = value;
            }
        }

        /// <summary>
        /// Base attributes are loaded before FbsmFaces.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_aggFbsmFaces = null;
            if (cols.Contains("FbsmFaces") == true)
            {
                attr_aggFbsmFaces = row.Field<long?>("FbsmFaces");
            }

            // Only the handle is created here. The face sets are read when FbsmFaces is accessed.
            if (attr_aggFbsmFaces != null) aggFbsmFaces = ObjectStore.Get<Aggregate<IfcConnectedFaceSet>>((long)attr_aggFbsmFaces, false, null);
        }

        public IfcFaceBasedSurfaceModel()
            : base()
        {
        }
    }
}
