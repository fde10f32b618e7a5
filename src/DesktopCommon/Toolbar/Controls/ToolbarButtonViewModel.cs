using System;
using System.Windows.Input;
using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.PropertyChanged;
using Languages;

namespace Desktop.Common.Toolbar.Controls
{
    /// <summary>
    /// Shows a <see cref="DesktopCommand"/> as a ribbon button: its title, an image, a tooltip from
    /// a language constant. The button can be visible when the user holds the command's
    /// permissions, and is visible while the command can execute.
    /// </summary>
    public class ToolbarButtonViewModel : PropertyChangedImpl, IToolbarButtonViewModel
    {
        private readonly DesktopCommand command;
        private string image;
        private bool useLargeIcon = true;
        private string toolTipConstant;

        public ToolbarButtonViewModel(Mediator scope, DesktopCommand command)
        {
            Scope = scope;
            this.command = command ?? throw new ArgumentNullException(nameof(command));
            command.CanExecuteChanged += OnCanExecuteChanged;
        }

        public Mediator Scope { get; }

        public ICommand Command => command;

        public string Title => command.Title;

        public string Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }

        public bool UseLargeIcon
        {
            get => useLargeIcon;
            set => SetProperty(ref useLargeIcon, value);
        }

        public string ToolTipConstant
        {
            get => toolTipConstant;
            set
            {
                if (SetProperty(ref toolTipConstant, value))
                    OnPropertyChanged(nameof(ToolTip));
            }
        }

        public string ToolTip => string.IsNullOrEmpty(ToolTipConstant) ? Title : Language.GetLang(ToolTipConstant);

        public bool CanBeVisible => command.HasMinimumPermissions;

        public bool IsVisible => CanBeVisible && command.CanExecute(null);

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(IsVisible));
            OnPropertyChanged(nameof(Title));
        }
    }
}
