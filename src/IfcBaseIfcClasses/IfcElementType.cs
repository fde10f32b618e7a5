/*
 * Abstract base for element types that stores ElementType as a string attribute exposed as
 * IfcLabel.
 */
namespace Ifc.Base.IfcClasses {
    public abstract class IfcElementType : IfcTypeProduct {
        public IfcLabel ElementType
        {
            get {  return (IfcLabel) (string)Attributes["ElementType"]; }
            set { SetAttribute<string>("ElementType", (string) value); }
        }
    }
}
