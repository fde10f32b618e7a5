namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Entity IfcExternalInformation
    /// </summary>
    /// <remarks>
    ///  Abstraction of external information sources containing information that supports the model  but has not been created as part of this model. Managed outside the model, it allows  to link information within the project by reference or external location identifier,  by task reference and by direct information exchange directly.
    /// </remarks>
    public abstract partial class IfcExternalInformation : Instance, IfcResourceObjectSelect
    {




        /// <summary>
        /// This class adds no attributes of its own and serves only as a common base type.
        /// </summary>
        protected IfcExternalInformation()
            : base()
        {
        }
    }
}
