/*
 * Models a direction as an aggregate of real ratios, cached from a data row and resolved through
 * the object store on every read. Its select interfaces let it serve as a grid placement direction
 * or wherever a vector or direction is accepted.
 */
using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcDirection : Ifc.Base.IfcClasses.IfcGeometricRepresentationItem, Ifc.Base.IfcClasses.IfcGridPlacementDirectionSelect, ISelectClass, IInstance, Ifc.Base.IfcClasses.IfcVectorOrDirection
	{
		private Aggregate<IfcReal> aggDirectionRatios;

		public Aggregate<IfcReal> DirectionRatios
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (aggDirectionRatios == null) return null; return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcReal>>(aggDirectionRatios); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetAggregateAttribute(this, "DirectionRatios", value); aggDirectionRatios = value; }
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? aggregationId;
			aggregationId = null;
			if(columns.Contains("DirectionRatios")) aggregationId = row.Field<long?>("DirectionRatios");
			// A missing column or a null cell leaves the cache null, so DirectionRatios returns
			// null.
			if (aggregationId.HasValue) aggDirectionRatios = ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcReal>>(aggregationId.Value, false);
		}

	}
}
