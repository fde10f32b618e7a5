using System;

namespace Integration.Bimplus.Dtos
{
    /// <summary>
    /// Adds the name and IFC type to the short form.
    /// </summary>
    public class ElementTypeDto: ElementTypeShortDto
    {
        /// <summary>
        /// Type name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// IFC type. Only if IFC.
        /// </summary>
        public string IfcType { get; set; }
    }
}
