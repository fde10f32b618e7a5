/*
 * Maps right names to granted flags, using the default case-sensitive string comparer for keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Integration.Bimplus.Dtos
{
    [JsonDictionary]
    public class RightsDto: Dictionary<string, bool>
    {
        public RightsDto(): base()
        {

        }
    }
}
