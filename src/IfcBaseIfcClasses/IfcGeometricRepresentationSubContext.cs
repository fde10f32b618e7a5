/*
 * Extends the representation context with scale, view and label attributes and a cached parent
 * context. LoadValues runs the parent class's loader first, so the inherited cached references are
 * filled before ParentContext is read from its column.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext
	{
		public IfcPositiveRatioMeasure TargetScale
		{
			get { return (IfcPositiveRatioMeasure)(double?)(Attributes["TargetScale"]); }
			set { SetAttribute("TargetScale", (double?)value); }
		}

		public IfcGeometricProjectionEnum TargetView
		{
			get
			{
				object value = Attributes["TargetView"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcGeometricProjectionEnum), (string)value))
					return (IfcGeometricProjectionEnum)Enum.Parse(typeof(IfcGeometricProjectionEnum), (string)value);
				if(value is IfcGeometricProjectionEnum)
					return (IfcGeometricProjectionEnum)value;
				// Null, empty and unrecognised values all read as ELEVATION_VIEW, so callers
				// cannot tell an unset view from a stored one.
				return IfcGeometricProjectionEnum.ELEVATION_VIEW;
				
			}
			set { SetAttribute("TargetView", value); }
		}

		public IfcLabel UserDefinedTargetView
		{
			get { return (IfcLabel)(string)(Attributes["UserDefinedTargetView"]); }
			set { SetAttribute("UserDefinedTargetView", (string)value); }
		}

		/// <summary>
		/// Holds an Unknown wrapper even after a set, because the setter wraps whatever
		/// SetInstanceAttribute returns; each non-null read goes back to ObjectStore.
		/// </summary>
		private Unknown refParentContext;
	
		public IfcGeometricRepresentationContext ParentContext
		{
			get
			{
				EnsureLoaded();

				if (refParentContext == null)
					return null;

				return ObjectStore.Get<IfcGeometricRepresentationContext>(refParentContext);
			}
			
			set 
			{
				var __v = ObjectStore.SetInstanceAttribute<IfcGeometricRepresentationContext>(this, "ParentContext", value);
				refParentContext = new Unknown(__v);
			}
		}

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);

            System.Data.DataColumnCollection cols = row.Table.Columns;
		
			if (cols.Contains("ParentContext"))
			{
				var value = row.Field<long?>("ParentContext");
				if (value != null)
					refParentContext = new Unknown((long)value);
			}
        }
	}
}
