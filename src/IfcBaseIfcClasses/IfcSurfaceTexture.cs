/*
 * Abstract base for surface textures that combines plain attributes (the repeat flags and Mode)
 * with references to a transform, a parameter list and two inverse lists. TextureTransform is held
 * as an Unknown wrapper around a stored instance id, while the aggregates are cached as resolved
 * objects. Every reference getter calls EnsureLoaded and then asks ObjectStore for the current
 * object. IsMappedBy and UsedInStyles have no setters, so LoadValues is the only code here that
 * fills them.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcSurfaceTexture : IfcPresentationItem
	{
		/// <summary>
		/// Holds only the instance id, wrapped in Unknown, rather than the transform object itself.
		/// </summary>
		private Unknown refTextureTransform;
		private Aggregate<IfcIdentifier> aggParameter;
		/// <summary>
		/// Inverse aggregates, read-only from outside and filled only from row columns.
		/// </summary>
		private Aggregate<IfcTextureCoordinate> invAggIsMappedBy;
		private Aggregate<IfcSurfaceStyleWithTextures> invAggUsedInStyles;

		public  IfcBoolean RepeatS
		{
			// RepeatS and RepeatT unbox to bool?, so a stored value of another type throws
			// InvalidCastException.
			get { return (IfcBoolean)(System.Nullable<bool>)Attributes["RepeatS"]; }
			set { SetAttribute("RepeatS", (System.Nullable<bool>)value); }
		}
		public  IfcBoolean RepeatT
		{
			get { return (IfcBoolean)(System.Nullable<bool>)Attributes["RepeatT"]; }
			set { SetAttribute("RepeatT", (System.Nullable<bool>)value); }
		}
		public  IfcIdentifier Mode
		{
			// A non-string stored Mode makes this cast throw InvalidCastException; null passes on
			// to the IfcIdentifier conversion.
			get { return (IfcIdentifier)(string)Attributes["Mode"]; }
			set { SetAttribute("Mode", (string)value); }
		}
		public  IfcCartesianTransformationOperator2D TextureTransform
		{
			get
			{
				EnsureLoaded();
				if (refTextureTransform == null)
					return null;
				return ObjectStore.Get<IfcCartesianTransformationOperator2D>(refTextureTransform);
			}
			set
			{
				// SetInstanceAttribute returns the stored instance id, and only that id is kept,
				// so the getter later resolves the object through ObjectStore by id.
				long value_instanceID = ObjectStore.SetInstanceAttribute<IfcCartesianTransformationOperator2D>(this, "TextureTransform", value);
				refTextureTransform = new Unknown(value_instanceID);
			}
		}
		public  Aggregate<IfcIdentifier> Parameter
		{
			get
			{
				EnsureLoaded();
				if (aggParameter == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcIdentifier>>(aggParameter);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcIdentifier>(this, "Parameter", value);
				aggParameter = value;
			}
		}
		public  Aggregate<IfcTextureCoordinate> IsMappedBy
		{
			get
			{
				EnsureLoaded();
				if (invAggIsMappedBy == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcTextureCoordinate>>(invAggIsMappedBy);
			}
		}
		public  Aggregate<IfcSurfaceStyleWithTextures> UsedInStyles
		{
			get
			{
				EnsureLoaded();
				if (invAggUsedInStyles == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcSurfaceStyleWithTextures>>(invAggUsedInStyles);
			}
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			System.Nullable<long> TextureTransform_ID = null;
			if (columns.Contains("TextureTransform"))
				TextureTransform_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("TextureTransform");
			// Unlike the aggregates below, no lookup happens at load time; the id is only wrapped
			// here and is resolved when TextureTransform is read.
			if (TextureTransform_ID.HasValue)
				refTextureTransform = new Unknown(TextureTransform_ID.Value);
			System.Nullable<long> Parameter_AggregateID = null;
			if (columns.Contains("Parameter"))
				Parameter_AggregateID = (System.Nullable<long>)row.Field<System.Nullable<long>>("Parameter");
			if (Parameter_AggregateID.HasValue)
				aggParameter = ObjectStore.Get<Aggregate<IfcIdentifier>>(Parameter_AggregateID.Value, false, null);
			System.Nullable<long> IsMappedBy_AggregateID = null;
			if (columns.Contains("IsMappedBy"))
				IsMappedBy_AggregateID = (System.Nullable<long>)row.Field<System.Nullable<long>>("IsMappedBy");
			if (IsMappedBy_AggregateID.HasValue)
				invAggIsMappedBy = ObjectStore.Get<Aggregate<IfcTextureCoordinate>>(IsMappedBy_AggregateID.Value, false, null);
			System.Nullable<long> UsedInStyles_AggregateID = null;
			if (columns.Contains("UsedInStyles"))
				UsedInStyles_AggregateID = (System.Nullable<long>)row.Field<System.Nullable<long>>("UsedInStyles");
			if (UsedInStyles_AggregateID.HasValue)
				invAggUsedInStyles = ObjectStore.Get<Aggregate<IfcSurfaceStyleWithTextures>>(UsedInStyles_AggregateID.Value, false, null);
		}
	}
}
