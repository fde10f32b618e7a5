/*
 * Maps one process-assignment row onto two properties: a process reference kept as a bare id and a
 * quantity whose object is fetched from ObjectStore during LoadValues.
 */
namespace Ifc.Base.IfcClasses
{
	using System.Data;

	public class IfcRelAssignsToProcess : IfcRelAssigns
	{
		/// <summary>
		/// Typed as IInstance so it can hold either an Unknown id from LoadValues or the value
		/// given to the setter, and the getter casts whatever ObjectStore.Get returns to
		/// IfcProcessSelect.
		/// </summary>
		private IInstance refRelatingProcess;
		private IfcMeasureWithUnit refQuantityInProcess;

		/// <summary>
		/// Process to which the objects are assigned to.
		/// </summary>
		public IfcProcessSelect RelatingProcess
		{
			get
			{
				EnsureLoaded();
				if (refRelatingProcess == null) return null;
				return (IfcProcessSelect)ObjectStore.Get(refRelatingProcess);
			}
			set
			{
				// A non-null value that is not an Instance makes this cast throw before anything
				// is stored.
				ObjectStore.SetInstanceAttribute(this, "RelatingProcess", (Instance)value);
				refRelatingProcess = value;
			}
		}

		/// <summary>
		/// Quantity or Rate with which the assigned object is going to be processed.
		/// </summary>
		public IfcMeasureWithUnit QuantityInProcess
		{
			get
			{
				EnsureLoaded();
				if(refQuantityInProcess == null) return null;
				return ObjectStore.Get<IfcMeasureWithUnit>(refQuantityInProcess);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcMeasureWithUnit>(this, "QuantityInProcess", value);
				refQuantityInProcess = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingProcess;
			intRelatingProcess = null;
			#pragma warning disable CS0162
			if (cols.Contains("RelatingProcess")) intRelatingProcess = row.Field<long?>("RelatingProcess");
			#pragma warning restore CS0162
			if (intRelatingProcess != null) refRelatingProcess = new Unknown((long)intRelatingProcess);
			long? intQuantityInProcess;
			intQuantityInProcess = null;
			#pragma warning disable CS0162
			if (cols.Contains("QuantityInProcess")) intQuantityInProcess = row.Field<long?>("QuantityInProcess");
			#pragma warning restore CS0162
			// Unlike RelatingProcess, the quantity is resolved here rather than on first read.
			if (intQuantityInProcess != null) refQuantityInProcess = ObjectStore.Get<IfcMeasureWithUnit>((long)intQuantityInProcess);
		}
	}

}
