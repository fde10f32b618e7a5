/*
 * Declares a delegate that takes a row object and returns an object.
 */
namespace Frontend.Controls.WPF.GridListView
{
    public delegate object GridListDisplayFunc(object row);
}
