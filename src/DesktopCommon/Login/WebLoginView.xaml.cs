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
        /// The view brings its view model (the login dialog reads it from DataContext): the
        /// registry's sign-in servers and the browser login.
        /// </summary>
        public WebLoginView()
        {
            InitializeComponent();
            DataContext = new WebLoginViewModel(WebLoginServer.ReadAll(), new LoginService(new System.Net.Http.HttpClient()));
        }
    }
}
