/*
 * A two-value enum, Yes or No, named CanAbort.
 */
namespace Frontend.WPF.ViewModel
{
    public enum CanAbort { Yes, No }
}
