/*
 * Root of an object topology tree, with its children as TopologyDto nodes. Those nodes inherit
 * these fields, so the tree nests to any depth. Parent is null when the JSON gives none.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    [JsonObject]
    public class TopologyRootDto {
        public Guid Id { get; set; }

        public Guid ElementTypeId { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public Guid LayerId { get; set; }

        public Guid? Parent { get; set; }

        public int Number { get; set; }

        public int TbNr { get; set; }

        public IEnumerable<TopologyDto> Children { get; set; }
    }
}
