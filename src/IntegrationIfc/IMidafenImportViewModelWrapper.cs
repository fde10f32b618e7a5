/*
 * Declares one operation: showing a wrapped import view model as a dialog.
 */
namespace Integration.Ifc
{
    public interface IMidafenImportViewModelWrapper
    {
        void ShowAsDialog();
    }
}
