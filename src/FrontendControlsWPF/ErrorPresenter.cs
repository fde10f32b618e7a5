using Frontend.WPF.Services;
using Languages;

namespace Frontend.Controls.WPF
{
    /// <summary>
    /// Presents errors in an error message box; a message alone gets the generic error title.
    /// </summary>
    public class ErrorPresenter : IErrorPresenter
    {
        private readonly IMessageBoxService messageBoxService;

        public ErrorPresenter(IMessageBoxService messageBoxService)
        {
            this.messageBoxService = messageBoxService;
        }

        public void PresentError(string message)
        {
            PresentError(Language.GetLang("LANG_ERROR"), message);
        }

        public void PresentError(string title, string message, string detail = null)
        {
            messageBoxService.PresentError(title, message, detail);
        }
    }
}
