
namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// A part of the 2D or 3D positioning element describing a geometric or civil-engineering related segment.
	/// </summary>
	/// <remarks>
	///  This abstract supertype does not hold any parameter for the start values. They are to be introduced in all (sub types) holding then the radius of curvature, the curvature, distance along, the length, parameter length, segment length, height, slope, and other attributes. They are required to calculate the cross section shape at any point, both in the design plane and plan view dimensions.
	/// </remarks>
	public abstract class IfcAlignmentParameterSegment : Instance
	{
		/// <summary>
		/// The tag of the IfcAlignmentParameterSegment as the label from the alignment method user interface.
		/// </summary>
		/// <value>
		/// SELECT of IfcLabel /
		/// EXAMPLE 14 (Tag 14) 
		/// </value>
		public IfcLabel StartTag
		{
			// This casts the stored object to string. A non-string stored value throws
			// InvalidCastException.
			get => (IfcLabel)(string)this.Attributes["StartTag"];
			// The label is stored as its string form, which the getter's cast expects.
			set => this.SetAttribute("StartTag", (string)value);
		}

		/// <summary>
		/// The tag of the IfcAlignmentParameterSegment as the label from the alignment method user interface.
		/// </summary>
		/// <value>  
		/// EXAMPLE 15 (Tag 15)
		/// </value>
		public IfcLabel EndTag
		{
			// EndTag is stored independently of StartTag; nothing ties it to the next segment's
			// start tag.
			get => (IfcLabel)(string)this.Attributes["EndTag"];
			set => this.SetAttribute("EndTag", (string)value);
		}
	}
}
