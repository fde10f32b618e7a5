using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Language = Languages.Language;

namespace Desktop.Bimplus.Dialogs
{
    public partial class BimplusLoginControl : UserControl
    {
        public BimplusLoginControl(BimplusLoginViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
            // A remembered password shows in the box; typing sets it again (PasswordChanged).
            this.passwordTB.Password = viewModel.Password ?? string.Empty;
        }

        /// <summary>
        /// A password box's text can't be bound: each change is handed to the view model.
        /// </summary>
        private void PasswordTB_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((BimplusLoginViewModel)this.DataContext).Password = this.passwordTB.Password;
        }

        /// <summary>
        /// Display a tooltip if capslock is on and there's no tooltip (otherwise close said tooltip).
        /// </summary>
        private void PasswordBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Toggled is a flag bit, so a non-zero mask means caps lock is on.
            if ((Keyboard.GetKeyStates(Key.Capital) & KeyStates.Toggled) > 0)
            {
                // The tooltip is created once and then only opened or closed.
                if (this.passwordTB.ToolTip == null)
                {
                    var tip = new ToolTip
                    {
                        Content = Languages.Language.GetLang(Languages.Language.Token.LANG_WARNING_CAPSLOCK),
                        Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
                        PlacementTarget = this.passwordTB,
                        Background = Brushes.LightYellow
                    };

                    this.passwordTB.ToolTip = tip;
                }

                ((ToolTip)this.passwordTB.ToolTip).IsOpen = true;
            }
            else
                if (this.passwordTB.ToolTip != null)
            {
                ((ToolTip)this.passwordTB.ToolTip).IsOpen = false;
            }
        }

        /// <summary>
        /// Selecting all on focus lets a remembered value be overwritten by typing.
        /// </summary>
        private void TB_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (txt != null)
            {
                txt.SelectAll();
                return;
            }
            var pb = sender as PasswordBox;
            if (pb != null)
            {
                pb.SelectAll();
            }
        }

        //Ugly hack to handle a bug in Revit
        private void PasswordTB_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            // Focus is requested on every visibility change, both when shown and hidden.
            passwordBox?.Focus();
        }
    }
}
