/*
 * Dyn gui section content; its only member is the Options settings object.
 */
using System;
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Dyn gui content: TODO: Details")]
    public class DynGuiSectionDto
    {
        [Obsolete("No support in XSL so far")]
        public DynGuiOptionsDto Options { get; set; }
    }
}
