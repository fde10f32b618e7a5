/*
 * Topology node below the root that adds IfcId and IfcType.
 */
namespace Integration.Bimplus.Http.Dtos {
    using Newtonsoft.Json;

    [JsonObject]
    public class TopologyDto : TopologyRootDto {
        public string IfcId { get; set; }

        public string IfcType { get; set; }
    }
}
