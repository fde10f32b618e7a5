/*
 * RepeatInfo containers come before ContentContainers when GetAllContentSections collects
 * sections; GetContentContainers returns only ContentContainers.
 */
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Repeating page")]
    public class PageRepeatSectionDto
    {
        public VerticalContentContainerDto[] RepeatInfo { get; set; }

        public VerticalContentContainerDto[] ContentContainers { get; set; }
    }
}
