/*
 * Declares a named property value that carries unit type, unit name and unit prefix text.
 */
namespace Ifc.Base
{
    public interface IExProperty
    {
        string Name { get; }
        object Value { get; }
        string UnitType { get; set; }
        string UnitName { get; set; }
        string UnitPrefix { get; set; }
        string ToString();
    }
}
