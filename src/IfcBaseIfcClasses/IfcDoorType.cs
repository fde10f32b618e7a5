/*
 * Describes a door type through four attributes kept by name in the inherited Attributes: its
 * predefined kind, its operation kind, a precedence flag and a user-defined operation label. Both
 * enum getters accept either an exact constant name or a stored enum value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcDoorType : IfcBuiltElementType
    {
        public IfcDoorTypeEnum PredefinedType
        {
            get
            {
                // Only a non-empty string that exactly names a constant is parsed. Any other
                // string, or a missing entry, returns BOOM_BARRIER, so that member also stands for
                // an unset value.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcDoorTypeEnum), val)))
                {
                    return ((IfcDoorTypeEnum)(Enum.Parse(typeof(IfcDoorTypeEnum), ((string)(val)))));
                }
                if ((val is IfcDoorTypeEnum))
                {
                    return ((IfcDoorTypeEnum)(val));
                }
                return IfcDoorTypeEnum.BOOM_BARRIER;
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
        public IfcDoorTypeOperationEnum OperationType
        {
            get
            {
                // Same parsing rule; an unrecognised or missing entry gives
                // DOUBLE_DOOR_DOUBLE_SWING.
                object val = Attributes["OperationType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcDoorTypeOperationEnum), val)))
                {
                    return ((IfcDoorTypeOperationEnum)(Enum.Parse(typeof(IfcDoorTypeOperationEnum), ((string)(val)))));
                }
                if ((val is IfcDoorTypeOperationEnum))
                {
                    return ((IfcDoorTypeOperationEnum)(val));
                }
                return IfcDoorTypeOperationEnum.DOUBLE_DOOR_DOUBLE_SWING;
            }
            set
            {
                this.SetAttribute("OperationType", value);
            }
        }
        public IfcBoolean ParameterTakesPrecedence
        {
            get
            {
                // Unboxing to bool? turns a missing entry into null. An entry boxed as any other
                // type throws InvalidCastException.
                return ((IfcBoolean)((bool?)(Attributes["ParameterTakesPrecedence"])));
            }
            set
            {
                this.SetAttribute<bool?>("ParameterTakesPrecedence", ((bool?)(value)));
            }
        }
        public IfcLabel UserDefinedOperationType
        {
            get
            {
                // The string cast passes null through and throws InvalidCastException for a
                // non-string entry.
                return ((IfcLabel)((string)(Attributes["UserDefinedOperationType"])));
            }
            set
            {
                this.SetAttribute<string>("UserDefinedOperationType", ((string)(value)));
            }
        }
    }
}
