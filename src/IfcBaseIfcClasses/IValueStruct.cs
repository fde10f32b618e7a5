/*
 * Lets a value wrapper hand back its underlying value as a plain object.
 */
namespace Ifc.Base.IfcClasses
{
    public interface IValueStruct
    {
        object GetRawValue();
    }
}
