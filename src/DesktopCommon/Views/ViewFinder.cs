using System.Linq;
using System.Windows;
using Integration.Concepts.Syntax;

namespace Desktop.Common.Views
{
    /// <summary>Looks for the view among the application's open windows.</summary>
    public class ViewFinder : IViewFinder
    {
        public Maybe<T> FindOpenDialogOfType<T>()
        {
            var application = Application.Current;
            if (application == null)
            {
                return Maybe<T>.Nothing;
            }

            var window = application.Windows.OfType<T>().FirstOrDefault();
            return window == null ? Maybe<T>.Nothing : new Maybe<T>(window);
        }
    }
}
