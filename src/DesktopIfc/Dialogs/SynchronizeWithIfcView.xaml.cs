/*
 * Code-behind for a WPF view that loads its XAML and gives callers of Frontend.WPF.View.IView its
 * binding context and dispatcher.
 */
using System.Windows;
using Languages;
using Frontend.Integration;
using Frontend.WPF;

namespace Desktop.Ifc.Dialogs
{
   /// <summary>
   /// Interaction logic for SynchronizeWithIfcView.xaml
   /// </summary>
   public partial class SynchronizeWithIfcView : Frontend.WPF.View.IView
   {
      public SynchronizeWithIfcView()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Write-only through the interface; the value goes straight to WPF's DataContext, so
      /// bindings in the XAML resolve against it.
      /// </summary>
      object Frontend.WPF.View.IView.DataContext { set { this.DataContext = value; } }

      System.Windows.Threading.Dispatcher Frontend.WPF.View.IView.Dispatcher => this.Dispatcher;
   }
}
