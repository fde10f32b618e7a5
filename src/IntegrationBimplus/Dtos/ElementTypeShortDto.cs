using System;

namespace Integration.Bimplus.Dtos
{
    /// <summary>
    /// Short form shared by ElementTypeDto.
    /// </summary>
    public class ElementTypeShortDto
    {
        /// <summary>
        /// types's GUID.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// SCIA type or IFC type like IfcBeamType.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// IFC category, like IfcBeam.
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// The Iayer.
        /// </summary>
        public string Layer { get; set; }
    }
}
