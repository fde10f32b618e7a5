/*
 * Element type tree node whose Children nest recursively; Children is null when the JSON has none.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System.Collections.Generic;

    public class ElementTypeTopologyDto : ElementTypeDto {
        public List<ElementTypeTopologyDto> Children { get; set; }
    }
}
