using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class DialogRequestTests
{
    private sealed class FileDialogListener
    {
        public FileDialogListener(bool accept)
        {
            Accept = accept;
            Messenger.GlobalMessenger.SubscribeTo<RequestFileDialog>(Show);
        }

        public bool Accept { get; }
        public Mediator Scope { get; private set; }

        private void Show(RequestFileDialog request)
        {
            Scope = request.Scope;
            if (!Accept)
                return;
            request.File = new FileMeta { Name = request.File.Name + " (edited)" };
            request.DialogResult = true;
        }
    }

    [Fact]
    public void The_file_dialog_answers_through_the_request_and_a_cancel_leaves_the_file_as_it_was()
    {
        var scope = new Mediator("files");
        var file = new FileMeta { Name = "plan.pdf" };

        var listener = new FileDialogListener(accept: true);
        var accepted = RequestFileDialog.ShowDialog(scope, null, ref file);
        Messenger.GlobalMessenger.UnsubscribeFrom<RequestFileDialog>(listener);

        Assert.True(accepted);
        Assert.Equal("plan.pdf (edited)", file.Name);
        Assert.Same(scope, listener.Scope);

        var cancelling = new FileDialogListener(accept: false);
        var original = file;
        Assert.False(RequestFileDialog.ShowDialog(scope, null, ref file));
        Messenger.GlobalMessenger.UnsubscribeFrom<RequestFileDialog>(cancelling);
        Assert.Same(original, file);
    }
}
