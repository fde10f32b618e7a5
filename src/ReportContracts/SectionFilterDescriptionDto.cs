/*
 * Has no members, so it serializes as an empty JSON object; ContentSectionDto.SectionFilter uses
 * it.
 */
using System;
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Optional description of filter applied to section. Will print if set")]
    [Obsolete("Not implemented yet")]
    public class SectionFilterDescriptionDto
    {
    }
}
