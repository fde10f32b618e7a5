using Frontend.WPF.ViewModel;

namespace Desktop.Reports.Editors
{
    /// <summary>
    /// One content section of the report in the designer, with the view model that edits its
    /// content.
    /// </summary>
    public class ContentSectionViewModel : ViewModelBase
    {
        public ContentSectionViewModel(ContentViewModel contentVm)
        {
            ContentVm = contentVm;
        }

        public ContentViewModel ContentVm { get; }
    }
}
