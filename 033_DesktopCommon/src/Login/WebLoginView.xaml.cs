using System.Windows;
using System.Windows.Controls;
using Infrastructure.Extensions;
using IdentityModel.OidcClient;
using Newtonsoft.Json.Linq;

namespace Desktop.Common.Login
{
    /// <summary>
    /// Interaction logic for WebLoginView.xaml
    /// </summary>
    public partial class WebLoginView : UserControl
    {
        /// <summary>
        /// The view has no code-behind logic beyond loading its XAML.
        /// </summary>
        public WebLoginView()
        {
            InitializeComponent();
        }
    }
}
