using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Reports.Contracts;
using Xunit;

namespace Galtenix.Tests.ReportContracts
{
    /// <summary>
    /// The JSON report definition (045, the one copy of the report contracts): string-valued DTOs
    /// stand in the JSON as plain strings, enums as kebab-case text, and the container walk finds
    /// the nested content sections.
    /// </summary>
    public class ReportDefinitionJsonTests
    {
        private const string Definition = @"{
  ""title"": ""LANG_ROOM_LIST"",
  ""layout"": { ""paperSize"": ""a3"", ""orientation"": ""landscape"" },
  ""contentSection"": {
    ""data"": { ""resource"": ""rooms"", ""filter"": ""level_id eq 4"" },
    ""pageRepeatSection"": {
      ""repeatInfo"": [ { ""content"": { ""data"": { ""resource"": ""room-levels"" } } } ],
      ""contentContainers"": [
        { ""horizontalContentContainers"": [
            { ""width"": ""50%"", ""verticalAlignment"": ""bottom"", ""content"": { ""data"": { ""resource"": ""items"" } } },
            { ""verticalContentContainers"": [ { ""content"": { ""data"": { ""resource"": ""occurrences"" } } } ] } ] }
      ]
    }
  }
}";

        [Fact]
        public void A_report_definition_reads_and_writes_its_values_as_plain_strings()
        {
            var root = JsonConvert.DeserializeObject<ReportRootDto>(Definition);

            Assert.Equal("LANG_ROOM_LIST", root.Title.Value);
            Assert.Equal(PaperSize.A3, root.Layout.PaperSize.EnumValue);
            Assert.Equal(PageOrientation.Landscape, root.Layout.Orientation.EnumValue);
            Assert.Equal("level_id eq 4", (string)root.ContentSection.Data.Filter);

            var sections = root.ContentSection.GetAllContentSections();
            Assert.Equal(new[] { "room-levels", "items", "occurrences" }, sections.Select(s => s.Data.Resource));
            var column = root.ContentSection.PageRepeatSection.ContentContainers[0].HorizontalContentContainers[0];
            Assert.Equal("50%", column.Width.Value);
            Assert.Equal(VerticalAlignment.Bottom, column.VerticalAlignment.EnumValue);

            var written = JObject.Parse(JsonConvert.SerializeObject(root));
            Assert.Equal(JTokenType.String, written["Title"].Type);
            Assert.Equal("LANG_ROOM_LIST", (string)written["Title"]);
            Assert.Equal("a3", (string)written["Layout"]["PaperSize"]);
            Assert.Equal(JTokenType.Null, written["SubTitle"].Type);
        }

        [Fact]
        public void Enum_text_that_names_no_member_is_kept_and_the_default_member_is_written_empty()
        {
            var layout = JsonConvert.DeserializeObject<ReportLayoutDto>(@"{ ""paperSize"": ""a0-extra"" }");
            Assert.Equal("a0-extra", layout.PaperSize.Value);
            Assert.Equal((PaperSize)(-1), layout.PaperSize.EnumValue);
            // Orientation keeps its default, Portrait, which is written as "".
            Assert.Equal(PageOrientation.Portrait, layout.Orientation.EnumValue);
            Assert.Equal("", (string)JObject.Parse(JsonConvert.SerializeObject(layout))["Orientation"]);

            // The title key must be there (its value may be null).
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<ReportRootDto>(@"{ ""subTitle"": ""x"" }"));
            Assert.Null(JsonConvert.DeserializeObject<ReportRootDto>(@"{ ""title"": null }").Title);
        }
    }
}
