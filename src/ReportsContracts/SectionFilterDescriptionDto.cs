/*
 * Declares an empty section filter description DTO, marked obsolete, so it has no properties to
 * serialize.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Reports.Contracts
{
    [JsonObject]
    [Description("Optional description of filter applied to section. Will print if set")]
    [Obsolete("Not implemented yet")]
    public class SectionFilterDescriptionDto
    {
    }
}
