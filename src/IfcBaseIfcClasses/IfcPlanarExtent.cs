/*
 * Holds SizeInX and SizeInY as boxed nullable doubles in the Attributes dictionary, converted to
 * and from IfcLengthMeasure on each access. It has no references and does not override LoadValues.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	
	public partial class IfcPlanarExtent : IfcGeometricRepresentationItem
	{
		public IfcLengthMeasure SizeInX
		{
			get
			{
				return ((IfcLengthMeasure)(((Nullable<System.Double>)(this.Attributes["SizeInX"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Double>>("SizeInX", value);
			}
		}
		
		public IfcLengthMeasure SizeInY
		{
			get
			{
				return ((IfcLengthMeasure)(((Nullable<System.Double>)(this.Attributes["SizeInY"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Double>>("SizeInY", value);
			}
		}
	}
}
