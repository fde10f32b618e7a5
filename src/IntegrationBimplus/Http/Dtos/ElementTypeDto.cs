/*
 * Two views of an element type: the short one with id, type, category and layer, and a full one
 * that adds Name and IfcType.
 */
namespace Integration.Bimplus.Http.Dtos {
    public class ElementTypeDto : ElementTypeShortDto {
        public string Name { get; set; }

        public string IfcType { get; set; }
    }

    public class ElementTypeShortDto {
        public System.Guid Id { get; set; }

        public string Type { get; set; }

        public string Category { get; set; }

        public string Layer { get; set; }
    }
}
