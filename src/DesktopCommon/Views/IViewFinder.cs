using Integration.Concepts.Syntax;

namespace Desktop.Common.Views
{
    /// <summary>Finds the views the application has open.</summary>
    public interface IViewFinder
    {
        /// <summary>The open dialog window of type <typeparamref name="T"/>, or nothing.</summary>
        Maybe<T> FindOpenDialogOfType<T>();
    }
}
