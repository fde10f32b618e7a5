/*
 * Exposes the predefined type of a subcontract resource type. Unlike
 * IfcSubContractResource.PredefinedType, this property is not nullable.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    /*
        IfcSubContractResourceType exposes the following attributes:
        PredefinedType	  - 	IfcSubContractResourceTypeEnum (System.Int32)
    */
    public partial class IfcSubContractResourceType: IfcConstructionResourceType
    {
        public IfcSubContractResourceTypeEnum PredefinedType
        {
            get {
                object val = Attributes["PredefinedType"];
                // An exact member name is parsed and a typed value passes through. Anything else,
                // including null, falls back to PURCHASE, so an unset attribute reads as PURCHASE.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcSubContractResourceTypeEnum), val)) return (IfcSubContractResourceTypeEnum)Enum.Parse(typeof(IfcSubContractResourceTypeEnum), (string)val);
                if (val is IfcSubContractResourceTypeEnum) return (IfcSubContractResourceTypeEnum)val;
                else return IfcSubContractResourceTypeEnum.PURCHASE;
            }
            set { SetAttribute("PredefinedType", value); }
        }
    }
}
