/*
 * Tree content described by three property references: node depth, node label and node children.
 */
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Tree")]
    public class TreeSectionDto
    {
        public DataStringDto NodeDepth { get; set; }
        public DataStringDto NodeLabel { get; set; }
        public DataStringDto NodeChildren { get; set; }
    }
}
