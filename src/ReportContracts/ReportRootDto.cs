/*
 * Top of a report definition: titles, variables, page layout, header, footer, front page and the
 * main content section.
 */
using System;
using Newtonsoft.Json;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class ReportRootDto
    {
        /// <summary>
        /// Newtonsoft requires the title key to be present in the JSON, though its value may be
        /// null; a missing key makes deserialization fail.
        /// </summary>
        [JsonProperty(Required = Required.AllowNull)]
        public LanguageStringDto Title { get; set; }

        public LanguageStringDto SubTitle { get; set; }

        public AdditionalProperties Variables { get; set; }

        public ReportLayoutDto Layout { get; set; }

        [Obsolete("No support in XSL so far - use DisplayStyleStringDto<TEnum>")]
        public DisplayStyleStringDto Styles { get; set; }

        public HeaderDto Header { get; set; }

        public FooterDto Footer { get; set; }

        public FrontPageDto FrontPage { get; set; }

        public ContentSectionDto ContentSection { get; set; }
    }
}
