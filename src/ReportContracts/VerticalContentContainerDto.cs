/*
 * Adds a height and a SpaceBefore gap to the shared container fields.
 */
using System;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class VerticalContentContainerDto : ContentContainerBaseDto
    {

        [Obsolete("Not needed?")]
        public HeightStringDto Height { get; set; }

        public HeightStringDto SpaceBefore { get; set; }
    }
}
