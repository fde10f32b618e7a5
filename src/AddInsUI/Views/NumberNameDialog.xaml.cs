/*
 * WPF window code-behind whose constructor only loads its markup, adding no behavior of its own.
 */
using AddIns.UI.Services;
using Infrastructure.Services.Resources;
using Ninject;
using System.Windows;
using System.Windows.Controls;

namespace AddIns.UI.Views
{
    /// <summary>
    /// Interaction logic for NumberNameDialog.xaml
    /// </summary>
    public partial class NumberNameDialog : Window
    {
        public NumberNameDialog()
        {
            // Must run before any named markup element is used, since those fields stay null until
            // it does.
            InitializeComponent();
        }
    }
}
