/*
 * Abstract base pairing a property id with a translatable label string.
 */
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("One value, with associated info")]
    public abstract class PropertyInfoDtoBase
    {
        public DataStringDto PropertyId { get; set; }

        public LanguageStringDto Label { get; set; }
    }
}
