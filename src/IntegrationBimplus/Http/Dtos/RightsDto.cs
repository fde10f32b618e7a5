/*
 * Maps right names from the JSON to true or false.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System.Collections.Generic;
    using Newtonsoft.Json;

    [JsonDictionary]
    public class RightsDto : Dictionary<string, bool> {
    }
}
