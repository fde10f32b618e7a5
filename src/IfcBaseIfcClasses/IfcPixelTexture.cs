/*
 * Adds image dimensions and a pixel list to the texture base. Width, Height and ColourComponents
 * are boxed nullable integers in the Attributes dictionary. The pixel data is an aggregate handle
 * that LoadValues fills after the base fields and that is resolved through ObjectStore.Get on
 * read.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public partial class IfcPixelTexture : IfcSurfaceTexture
	{
		private Aggregate<IfcBinary> aggPixel;
		
		public IfcInteger Width
		{
			get
			{
				// The unbox to Nullable<int> needs the stored object to be a boxed int or null; a
				// boxed long or any other type throws InvalidCastException.
				return ((IfcInteger)(((Nullable<System.Int32>)(this.Attributes["Width"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Int32>>("Width", value);
			}
		}
		
		public IfcInteger Height
		{
			get
			{
				return ((IfcInteger)(((Nullable<System.Int32>)(this.Attributes["Height"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Int32>>("Height", value);
			}
		}
		
		public IfcInteger ColourComponents
		{
			get
			{
				return ((IfcInteger)(((Nullable<System.Int32>)(this.Attributes["ColourComponents"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Int32>>("ColourComponents", value);
			}
		}
		
		public Aggregate<IfcBinary> Pixel
		{
			get
			{
				this.EnsureLoaded();
				if ((this.aggPixel == null))
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcBinary>>(this.aggPixel);
			}
			set
			{
				// The store is written first and the list handle cached afterwards, so a failed
				// write leaves aggPixel unchanged.
				ObjectStore.SetAggregateAttribute(this, "Pixel", value);
				this.aggPixel = value;
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			if (columns.Contains("Pixel"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("Pixel");
				if (refId.HasValue)
				{
					this.aggPixel = ObjectStore.Get<Aggregate<IfcBinary>>(refId.Value, false, null);
				}
			}
		}
	}
}
