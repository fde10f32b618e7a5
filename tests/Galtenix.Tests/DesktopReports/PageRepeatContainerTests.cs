using Desktop.Reports.Editors;
using Desktop.Reports.RdlReports;
using Reports.Contracts;
using Xunit;

namespace Galtenix.Tests.DesktopReports
{
    /// <summary>
    /// Saving a page-repeat section from the report designer: the containers the user keeps are
    /// written back with their content's edits, the others are dropped.
    /// </summary>
    public class PageRepeatContainerTests
    {
        private sealed class CountingContent : ContentViewModel
        {
            public int Saved { get; private set; }

            public override void Save() => Saved++;
        }

        [Fact]
        public void Only_included_containers_are_saved_back_in_their_order_and_an_empty_list_gives_an_empty_array()
        {
            var section = new PageRepeatSectionDto();
            var container = new PageRepeatContainer(section, new ContentSectionViewModel(new CountingContent()));
            var kept = new CountingContent();
            var dropped = new CountingContent();
            var first = new VerticalContentContainerDto();
            var second = new VerticalContentContainerDto();
            container.AddVerticalContainerVm(new VerticalContentContainerViewModel(first, new ContentSectionViewModel(kept)));
            container.AddVerticalContainerVm(new VerticalContentContainerViewModel(new VerticalContentContainerDto(), new ContentSectionViewModel(dropped)) { Include = false });
            container.AddVerticalContainerVm(new VerticalContentContainerViewModel(second, null));

            container.Save();

            Assert.Equal(new[] { first, second }, section.ContentContainers);
            Assert.Equal(1, kept.Saved);
            Assert.Equal(0, dropped.Saved);
            Assert.NotNull(section.RepeatInfo);
            Assert.Empty(section.RepeatInfo);
        }

        [Fact]
        public void A_plain_reports_container_saves_its_one_section_as_top_level_content()
        {
            var content = new CountingContent { SubContent = true };
            var container = new ReportContainer(new ContentSectionViewModel(content));

            container.Save();

            Assert.False(content.SubContent);
            Assert.Equal(1, content.Saved);
            Assert.Same(content, Assert.Single(container.ContentSectionVms).ContentVm);
        }
    }
}
