using System.Windows.Controls;

namespace AddIns.UI.Panel
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : UserControl
    {
        /// <summary>
        /// Code-behind only; the login command comes from LoginViewModel, not from this class.
        /// </summary>
        public LoginView()
        {
            InitializeComponent();
        }
    }
}
