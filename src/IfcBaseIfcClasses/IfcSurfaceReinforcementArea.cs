/*
 * Holds reinforcement data for a surface: a nullable shear ratio in Attributes and two lists of
 * length measures. LoadValues resolves each list from its own key column. The list getters pass
 * the cached aggregate to ObjectStore.Get after EnsureLoaded. The setters register the new list
 * with the store before caching it.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcSurfaceReinforcementArea exposes the following attributes:
        ShearReinforcement 	- 	System.Nullable<IfcRatioMeasure>
        SurfaceReinforcement1 	- 	Aggregate of IfcLengthMeasure
        SurfaceReinforcement2 	- 	Aggregate of IfcLengthMeasure
    */
    public partial class IfcSurfaceReinforcementArea: IfcStructuralLoadOrResult
    {
        public IfcRatioMeasure ShearReinforcement
        {
            get { return (IfcRatioMeasure)(double?)Attributes["ShearReinforcement"];  }
            set { SetAttribute("ShearReinforcement", (double?)value );	}
        }
        Aggregate< IfcLengthMeasure> aggSurfaceReinforcement1;
        public Aggregate< IfcLengthMeasure> SurfaceReinforcement1
        {
            get 
			{ 
				EnsureLoaded(); 
				return aggSurfaceReinforcement1 == null ? null : ObjectStore.Get< Aggregate<IfcLengthMeasure> >(aggSurfaceReinforcement1); 
			}
			set 
			{
				// SetAggregateAttribute runs before the field changes, so if it throws, the old
				// list stays cached. The second list follows the same order.
				ObjectStore.SetAggregateAttribute<IfcLengthMeasure>(this, "SurfaceReinforcement1", value);
				aggSurfaceReinforcement1 = value; 
			}
        }
        Aggregate< IfcLengthMeasure> aggSurfaceReinforcement2;
        public Aggregate< IfcLengthMeasure> SurfaceReinforcement2
        {
            get 
			{ 
				EnsureLoaded(); 
				return aggSurfaceReinforcement2 == null ? null : ObjectStore.Get< Aggregate<IfcLengthMeasure> >(aggSurfaceReinforcement2); 
			}
			set 
			{
				ObjectStore.SetAggregateAttribute<IfcLengthMeasure>(this, "SurfaceReinforcement2", value);
				aggSurfaceReinforcement2 = value; 
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            // Two separate key variables keep the columns independent, so a missing or null first
            // column does not stop the second from loading.
            long? aggKey_0 = null;
            if (cols.Contains("SurfaceReinforcement1")) aggKey_0 = row.Field<long?>("SurfaceReinforcement1");
            if (aggKey_0  != null) aggSurfaceReinforcement1 = ObjectStore.Get< Aggregate<IfcLengthMeasure> >(aggKey_0.Value, false );
            long? aggKey_1 = null;
            if (cols.Contains("SurfaceReinforcement2")) aggKey_1 = row.Field<long?>("SurfaceReinforcement2");
            if (aggKey_1  != null) aggSurfaceReinforcement2 = ObjectStore.Get< Aggregate<IfcLengthMeasure> >(aggKey_1.Value, false );
        }
    }
}
