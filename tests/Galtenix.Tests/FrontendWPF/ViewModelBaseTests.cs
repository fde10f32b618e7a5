using Frontend.WPF.ViewModel;
using Xunit;

namespace Galtenix.Tests.FrontendWPF;

public class ViewModelBaseTests
{
    private sealed class EditViewModel : ViewModelBase
    {
        private string name;

        public bool Dirty { get; set; }

        public string Name
        {
            get => name;
            set
            {
                name = value;
                Notify(() => Name);
            }
        }

        public override bool CanClose() => !Dirty;
    }

    [Fact]
    public void Close_is_vetoed_by_CanClose_and_then_closes_the_window_once()
    {
        var viewModel = new EditViewModel { Dirty = true };
        var changed = new List<string>();
        viewModel.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        var windowClosed = 0;
        var handlersRun = 0;
        viewModel.RequestCloseAction = () => windowClosed++;
        viewModel.LegacyAddCloseHandler(() => handlersRun++);

        viewModel.Name = "x";
        viewModel.Close();
        Assert.False(viewModel.IsClosing);
        Assert.Equal(0, windowClosed);

        viewModel.Dirty = false;
        viewModel.Close();
        viewModel.Close();
        Assert.True(viewModel.IsClosing);
        Assert.Equal((1, 1), (windowClosed, handlersRun));
        Assert.Equal(new[] { "Name" }, changed);
    }
}
