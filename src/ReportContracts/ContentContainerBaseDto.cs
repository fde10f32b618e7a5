/*
 * Shared container shape: formatting plus either content or nested vertical or horizontal
 * children, read in that order of precedence by the extension methods.
 */
namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public abstract class ContentContainerBaseDto
    {
        public BlockFormattingDto Formatting { get; set; }

        public ContentSectionDto Content { get; set; }

        public VerticalContentContainerDto[] VerticalContentContainers { get; set; }

        public HorizontalContentContainerDto[] HorizontalContentContainers { get; set; }
    }
}
