/*
 * Holds a named property value with optional unit type, name and prefix, each stored as null when
 * blank. Name and Value can only be set through the constructor.
 */
namespace Ifc.Base
{
    public class ExProperty : IExProperty
    {
        public ExProperty()
        {
        }

        public ExProperty(string name, object value, string unitType = null, string unitName = null, string unitPrefix = null)
        {
            this.Name = name;
            this.Value = value;
            this.UnitType = string.IsNullOrWhiteSpace(unitType) ? null : unitType;
            this.UnitName = string.IsNullOrWhiteSpace(unitName) ? null : unitName;
            this.UnitPrefix = string.IsNullOrWhiteSpace(unitPrefix) ? null : unitPrefix;
        }

        public string Name { get; }

        public object Value { get; }
        public string UnitType { get; set; }
        public string UnitName { get; set; }
        public string UnitPrefix { get; set; }

        public override string ToString()
        {
            // UnitPrefix is left out, and null parts print as empty; for example, Name "Width"
            // with Value 3 and no units gives "Width: 3" followed by two spaces.
            return string.Format("{0}: {1} {2} {3}", Name, Value, UnitType, UnitName);
        }
    }
}
