using Frontend.WPF.ViewModel;

using Reports.Contracts;

namespace Desktop.Reports.Editors
{
    /// <summary>
    /// A vertical content container of a page-repeat section in the designer: it edits a copy of
    /// the container, which is written back only when the container is included.
    /// </summary>
    public class VerticalContentContainerViewModel : ViewModelBase
    {
        private bool include = true;

        public VerticalContentContainerViewModel(VerticalContentContainerDto contentContainerCopy, ContentSectionViewModel contentSectionVm)
        {
            ContentContainerCopy = contentContainerCopy;
            ContentSectionVm = contentSectionVm;
        }

        public VerticalContentContainerDto ContentContainerCopy { get; }

        public ContentSectionViewModel ContentSectionVm { get; }

        public bool Include
        {
            get => include;
            set
            {
                include = value;
                Notify(nameof(Include));
            }
        }

        /// <summary>
        /// Writes the content's edits into the copy's section.
        /// </summary>
        public void Save()
        {
            ContentSectionVm?.ContentVm.Save();
        }
    }
}
