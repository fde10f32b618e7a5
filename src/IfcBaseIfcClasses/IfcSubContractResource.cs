/*
 * Exposes an optional predefined type for a subcontract resource from the Attributes table.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    /*
        IfcSubContractResource exposes the following attributes:
        PredefinedType	  - 	IfcSubContractResourceTypeEnum (System.Nullable<System.Int32>)
    */
    public partial class IfcSubContractResource: IfcConstructionResource
    {
        public IfcSubContractResourceTypeEnum? PredefinedType
        {
            get {
                object val = Attributes["PredefinedType"];
                // Returns the parsed member only for an exact name match or an already typed
                // value. Null, an empty string or any other stored value gives null, so callers
                // can see that the attribute is absent.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcSubContractResourceTypeEnum), val)) return (IfcSubContractResourceTypeEnum?)Enum.Parse(typeof(IfcSubContractResourceTypeEnum), (string)val);
                if (val is IfcSubContractResourceTypeEnum) return (IfcSubContractResourceTypeEnum?)val;
                else return null;
            }
            set { SetAttribute("PredefinedType", value); }
        }
    }
}
