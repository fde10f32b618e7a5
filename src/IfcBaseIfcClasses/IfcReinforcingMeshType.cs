namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	/// <summary>
	/// The type definition IfcReinforcingMeshType defines, where applicable, the set of attributes for an individual element (or type of elements). For all relevant attributes it forms the element type, from which instantiables can derive values. In many cases, the type attributes also define parameters, which drive the shape representation within the instantiable elements.
	/// </summary>
	public class IfcReinforcingMeshType : IfcReinforcingElementType
	{
		/// <summary>
		/// Holds the loaded or assigned aggregate; null means the attribute is unset.
		/// </summary>
		private Aggregate<object> aggBendingParameters;

		/// <summary>
		/// Predefined types of rebar mesh. Rebar could be pre-shaped in factory to regular used dimensions.
		/// </summary>
		public IfcReinforcingMeshTypeEnum PredefinedType
		{
			get
			{
				object val = Attributes["PredefinedType"];
				// Text from a row and enum values from the setter are both accepted; a name that
				// Enum.IsDefined rejects, including one in a different case, skips parsing.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcReinforcingMeshTypeEnum), val)) return (IfcReinforcingMeshTypeEnum)Enum.Parse(typeof(IfcReinforcingMeshTypeEnum), (string)val);
				else if (val is IfcReinforcingMeshTypeEnum) return (IfcReinforcingMeshTypeEnum)val;
				// Unlike the occurrence, the type never returns null: an empty, unknown or missing
				// value reads as USERDEFINED, so an unset type cannot be told apart from an
				// explicit USERDEFINED.
				return IfcReinforcingMeshTypeEnum.USERDEFINED;
			}
			// Stored as a non-nullable enum, so this attribute cannot be cleared through the
			// setter.
			set { SetAttribute<IfcReinforcingMeshTypeEnum>("PredefinedType", value); }
		}

		/// <summary>
		/// Universal measure of displacement expressing the amount of physical length, based on the current length unit for the project. The length measure value of the mesh length is relative to the local coordinate system of the associated element occurrence. In case of mesh length is the longitudinal reinforced direction.
		/// </summary>
		public IfcPositiveLengthMeasure MeshLength
		{
			// A null stored value becomes a null measure through the nullable cast instead of
			// throwing on unboxing.
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["MeshLength"]; }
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
		/// Curve designation of rebar mesh shape. Cross reference to shape DB of shapes used in mesh. Rebar could be pre-shaped in factory to regular used dimensions.
		/// </summary>
		public IfcLabel BendingShapeCode
		{
			get { return (IfcLabel)(string)Attributes["BendingShapeCode"]; }
			set { SetAttribute<string>("BendingShapeCode", value); }
		}

		/// <summary>
		/// Defines the list of shape parameters needed, if PredefinedType is set to BENDING. The size of the list depends on the chosen entry in the BendingShapeCode.
		/// </summary>
		public Aggregate<object> BendingParameters
		{
			get
			{
				// Loading must happen first because the aggregate field is filled only by
				// LoadValues; without it an unloaded instance would report the list as unset.
				EnsureLoaded();
				if(aggBendingParameters == null) return null;
				// The field is passed back through the object store so callers get the store's
				// instance of the aggregate.
				return ObjectStore.Get<Aggregate<object>>(aggBendingParameters);
			}
			set
			{
				// The store is updated before the local field, so if the store call throws, the
				// field keeps its previous value.
				ObjectStore.SetAggregateAttribute<object>(this, "BendingParameters", value);
				aggBendingParameters = value;
			}
		}

		/// <summary>
		/// Runs after the base class has loaded its columns; each column is read only if present in
		/// the row's table, so rows from narrower tables leave the field unset rather than
		/// throwing.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intBendingParameters;
			intBendingParameters = null;
			#pragma warning disable CS0162
			// The row field is read as a nullable long, so a database null leaves the id unset
			// rather than throwing.
			if (cols.Contains("BendingParameters")) intBendingParameters = row.Field<long?>("BendingParameters");
			#pragma warning restore CS0162
			// A non-null id is resolved at once into the aggregate through the store; a null id
			// leaves the field null, which the getter reports as an unset list.
			if (intBendingParameters != null) aggBendingParameters = ObjectStore.Get<Aggregate<object>>((long)intBendingParameters);
		}
	}

}
