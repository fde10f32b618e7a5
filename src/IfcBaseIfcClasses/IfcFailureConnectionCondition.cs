namespace Ifc.Base.IfcClasses
{
    using System;

    /// <summary>
    /// Entity IfcFailureConnectionCondition
    /// </summary>
    /// <remarks>
    ///  The IfcFailureConnectionCondition defines a structural failure condition for an IfcStructuralItem in terms  of its maximal strength in tension and compression in certain directions, i.e. it defines a safety envelope in which a structural member is able to resist external load. The condition is valid for the time of application.
    /// </remarks>
    public partial class IfcFailureConnectionCondition : IfcStructuralConnectionCondition
    {

        /// <summary>
        /// Instance attribute getter/setter IfcFailureConnectionCondition.TensionFailureX : IfcForceMeasure. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Failure value in translation in global X direction in tension.
        ///   NOTE	Available for structural analysis model, batch-model and 2d and 3d detail model only.
        /// </summary>
        public IfcForceMeasure TensionFailureX
        {
            // All six force values follow the same pattern. A null stored value passes through the
            // double? cast, and a stored value of any other type throws.
            get
            {
                return (IfcForceMeasure)(Nullable<double>)Attributes["TensionFailureX"];
            }

            // The value is converted to double? before storing, so the store never sees the
            // IfcForceMeasure wrapper.
            set
            {
                this.SetAttribute<Nullable<double>>("TensionFailureX", (Nullable<double>)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcFailureConnectionCondition.TensionFailureY : IfcForceMeasure. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Failure value in translation in global Y direction in tension.
        ///   NOTE	Available for structural analysis model, batch-model and 2d and 3d detail model only.
        /// </summary>
        public IfcForceMeasure TensionFailureY
        {
            // Tension along Y follows the same nullable double pattern as X.
            get
            {
                return (IfcForceMeasure)(Nullable<double>)Attributes["TensionFailureY"];
            }

            set
            {
                this.SetAttribute<Nullable<double>>("TensionFailureY", (Nullable<double>)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcFailureConnectionCondition.TensionFailureZ : IfcForceMeasure. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Failure value in translation in global Z direction in tension.
        ///   NOTE	Available for structural analysis model, batch-model and 2d and 3d detail model only.
        /// </summary>
        public IfcForceMeasure TensionFailureZ
        {
            // Tension along Z follows the same pattern.
            get
            {
                return (IfcForceMeasure)(Nullable<double>)Attributes["TensionFailureZ"];
            }

            set
            {
                this.SetAttribute<Nullable<double>>("TensionFailureZ", (Nullable<double>)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcFailureConnectionCondition.CompressionFailureX : IfcForceMeasure. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Failure value in translation in global X direction in compression.
        ///   NOTE	Available for structural analysis model, batch-model and 2d and 3d detail model only.
        /// </summary>
        public IfcForceMeasure CompressionFailureX
        {
            // Compression values are stored separately from tension, so one axis can have only one
            // of the two.
            get
            {
                return (IfcForceMeasure)(Nullable<double>)Attributes["CompressionFailureX"];
            }

            set
            {
                this.SetAttribute<Nullable<double>>("CompressionFailureX", (Nullable<double>)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcFailureConnectionCondition.CompressionFailureY : IfcForceMeasure. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Failure value in translation in global Y direction in compression.
        ///   NOTE	Available for structural analysis model, batch-model and 2d and 3d detail model only.
        /// </summary>
        public IfcForceMeasure CompressionFailureY
        {
            // Compression along Y follows the same pattern.
            get
            {
                return (IfcForceMeasure)(Nullable<double>)Attributes["CompressionFailureY"];
            }

            set
            {
                this.SetAttribute<Nullable<double>>("CompressionFailureY", (Nullable<double>)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcFailureConnectionCondition.CompressionFailureZ : IfcForceMeasure. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Failure value in translation in global Z direction in compression.
        ///   NOTE	Available for structural analysis model, batch-model and 2d and 3d detail model only.
        /// </summary>
        public IfcForceMeasure CompressionFailureZ
        {
            // Compression along Z follows the same pattern.
            get
            {
                return (IfcForceMeasure)(Nullable<double>)Attributes["CompressionFailureZ"];
            }

            set
            {
                this.SetAttribute<Nullable<double>>("CompressionFailureZ", (Nullable<double>)value);
            }
        }



        /// <summary>
        /// Adds no loading logic. Every value is read lazily from Attributes.
        /// </summary>
        public IfcFailureConnectionCondition()
            : base()
        {
        }
    }
}
