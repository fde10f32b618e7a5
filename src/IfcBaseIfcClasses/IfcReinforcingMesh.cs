namespace Ifc.Base.IfcClasses
{
	using System;

	/// <summary>
	/// An ifcReinforcingMesh is defined as individual IfcReinforcingMesh per reinforced direction.
	/// HISTORY : New entity in IFC2x3.
	/// </summary>
	public class IfcReinforcingMesh : IfcReinforcingElement
	{
		/// <summary>
		/// Universal measure of displacement expressing the amount of physical length, based on the current length unit for the project. The length measure value of the mesh length is relative to the local coordinate system of the associated element occurrence. In case of mesh length is the longitudinal reinforced direction.
		/// </summary>
		public IfcPositiveLengthMeasure MeshLength
		{
			// The getter casts the stored value to a nullable double before converting, so a
			// missing or null attribute reaches the measure conversion as null instead of failing
			// an unboxing cast to a plain double.
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["MeshLength"]; }
			// The value is stored as a nullable double under the attribute name, so the name must
			// match the getter's key exactly or reads will not see the write.
			set { SetAttribute<double?>("MeshLength", value); }
		}

		/// <summary>
		/// Universal measure of displacement expressing the amount of physical length, based on the current length unit for the project. The length measure value of the mesh width is relative to the local coordinate system of the associated element occurrence. In case of mesh width is the transverse reinforced direction.
		/// </summary>
		public IfcPositiveLengthMeasure MeshWidth
		{
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["MeshWidth"]; }
			set { SetAttribute<double?>("MeshWidth", value); }
		}

		/// <summary>
		/// Universal measure of displacement expressing the amount of physical length, based on the current length unit for the project. It provides the the longitudinal bar nominal diameter of the reinforcing mesh along the mesh length.
		/// </summary>
		public IfcPositiveLengthMeasure LongitudinalBarNominalDiameter
		{
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["LongitudinalBarNominalDiameter"]; }
			set { SetAttribute<double?>("LongitudinalBarNominalDiameter", value); }
		}

		/// <summary>
		/// Universal measure of displacement expressing the amount of physical length, based on the current length unit for the project. It provides the transverse bar nominal diameter of the reinforcing mesh along the mesh width.
		/// </summary>
		public IfcPositiveLengthMeasure TransverseBarNominalDiameter
		{
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["TransverseBarNominalDiameter"]; }
			set { SetAttribute<double?>("TransverseBarNominalDiameter", value); }
		}

		/// <summary>
		/// Universal positive measure. Area is the measure of the surface contained within a closed boundary. Area is the measure of a surface, i.e. the number of unit squares that will exactly cover a surface without gaps or overlaps. Certain units of area have special names (e.g. 'hectare (ha)' - 10 000 square metres).
		/// </summary>
		public IfcAreaMeasure LongitudinalBarCrossSectionArea
		{
			get { return (IfcAreaMeasure)(double?)Attributes["LongitudinalBarCrossSectionArea"]; }
			set { SetAttribute<double?>("LongitudinalBarCrossSectionArea", value); }
		}

		/// <summary>
		/// Universal positive measure. Area is the measure of the surface contained within a closed boundary. Area is the measure of a surface, i.e. the number of unit squares that will exactly cover a surface without gaps or overlaps. Certain units of area have special names (e.g. 'hectare (ha)' - 10 000 square metres).
		/// </summary>
		public IfcAreaMeasure TransverseBarCrossSectionArea
		{
			get { return (IfcAreaMeasure)(double?)Attributes["TransverseBarCrossSectionArea"]; }
			set { SetAttribute<double?>("TransverseBarCrossSectionArea", value); }
		}

		/// <summary>
		/// Universal measure of displacement expressing the amount of physical length, based on the current length unit for the project. It provides the longitudinal spacing of the reinforcing bar along the mesh length.
		/// </summary>
		public IfcPositiveLengthMeasure LongitudinalBarSpacing
		{
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["LongitudinalBarSpacing"]; }
			set { SetAttribute<double?>("LongitudinalBarSpacing", value); }
		}

		/// <summary>
		/// Universal measure of displacement expressing the amount of physical length, based on the current length unit for the project. It provides the transversal spacing of the reinforcing bar along the mesh width.
		/// </summary>
		public IfcPositiveLengthMeasure TransverseBarSpacing
		{
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["TransverseBarSpacing"]; }
			set { SetAttribute<double?>("TransverseBarSpacing", value); }
		}

		/// <summary>
		/// Predefined types of rebar mesh. Rebar could be pre-shaped in factory to regular used dimensions.
		/// </summary>
		public IfcReinforcingMeshTypeEnum? PredefinedType
		{
			get
			{
				// The stored value may be either the enum name as text, as loaded from a row, or
				// an enum value, as written by the setter, so both forms are handled.
				object val = Attributes["PredefinedType"];
				// Enum.IsDefined with a string is case sensitive and rejects names not in the
				// enum, so an unknown or differently cased name falls through to null instead of
				// throwing in Enum.Parse.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcReinforcingMeshTypeEnum), val)) return (IfcReinforcingMeshTypeEnum?)Enum.Parse(typeof(IfcReinforcingMeshTypeEnum), (string)val);
				else if (val is IfcReinforcingMeshTypeEnum) return (IfcReinforcingMeshTypeEnum?)val;
				// An empty, unknown or missing value reads as null, which keeps the attribute
				// optional on the occurrence.
				return null;
			}
			set { SetAttribute<IfcReinforcingMeshTypeEnum?>("PredefinedType", value); }
		}
	}

}
