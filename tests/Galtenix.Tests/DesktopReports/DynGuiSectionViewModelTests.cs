using Desktop.Reports.Editors;
using Languages;
using Reports.Contracts;
using Xunit;

namespace Galtenix.Tests.DesktopReports
{
    /// <summary>
    /// The designer's label of a dynamic form section follows the report's resource, which the
    /// report API names by the plural public name of the domain type.
    /// </summary>
    public class DynGuiSectionViewModelTests
    {
        private static string LabelFor(string resource) =>
            new DynGuiSectionViewModel(new DynGuiSectionDto(), new ReportRootDto
            {
                ContentSection = new ContentSectionDto { Data = new EntityDataDto { Resource = resource } },
            }).Label;

        [Fact]
        public void Room_template_reports_show_the_room_data_sheet_and_other_resources_the_generic_label()
        {
            Assert.Equal(Language.GetLang("LANG_ITEM_DATA"), LabelFor("Items"));
            Assert.Equal(Language.GetLang("LANG_RFP"), LabelFor("RoomTemplates"));
            Assert.Equal(Language.GetLang("LANG_DYNAMIC_GUI"), LabelFor("Occurrences"));
        }
    }
}
