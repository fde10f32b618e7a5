/*
 * Flags for a dyn gui section; both default to false.
 */
namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class DynGuiOptionsDto
    {
        public bool OnlyFieldsWithData { get; set; }

        public bool SkipFixedText { get; set; }
    }
}
