/*
 * Summary of a project as read from Bimplus JSON with camel-case names: team, name, short
 * description, write access, counts, size and a rights map. Numbers default to zero when absent.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ProjectShortDto {
        public Guid Id { get; set; }

        public string TeamSlug { get; set; }

        public string Name { get; set; }

        public string ShortDescr { get; set; }

        public bool HasWriteAccess { get; set; }

        public int ModelCount { get; set; }

        public int MemberCount { get; set; }

        public long Size { get; set; }

        public RightsDto Rights { get; set; }
    }
}
