/*
 * Holds two boolean flags that Newtonsoft.Json serializes as a JSON object.
 */
using Newtonsoft.Json;

namespace Reports.Contracts
{
    [JsonObject]
    public class DynGuiOptionsDto
    {

        public bool OnlyFieldsWithData {get;set;}
        public bool SkipFixedText {get;set;}
    }
}
