/*
 * Factory for an image section that keeps the image height and width as strings outside the
 * section. The constructor seeds them from the section, and each editor view model receives them.
 * After every content dialog, ReplaceContent reloads them from the content section's ImageSection,
 * so the next dialog starts from the latest values.
 */
using System.Windows.Controls;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class ImageEditorFactory : EditorFactoryBase
{
    public ImageEditorFactory(ImageSectionDto imageSection, string label)
    {
        ImageSection = imageSection;
        ImageHeight = imageSection.ImageHeight;
        ImageWidth = imageSection.ImageWidth;
        Label = label;
        IsEditable = true;
    }

    public ImageSectionDto ImageSection { get; }
    public string ImageHeight { get; set; }
    public string ImageWidth { get; set; }
    public int DefaultHeight => 150;
    public int DefaultWidth => 500;

    public override UserControl CreateContentEditorView()
    {
        var view = new ImageSectionView();
        var vm = new ImageSectionViewModel(ImageSection, ImageHeight, ImageWidth);
        view.DataContext = vm;
        return view;
    }

    public override void ShowContentEditor(ContentSectionDto contentSection)
    {
        var view = new ImageSectionView();
        var viewModel = new ImageSectionViewModel(ImageSection, ImageHeight, ImageWidth);
        ShowContentEditor(contentSection, view, viewModel, DefaultWidth, DefaultHeight);
    }

    /// <summary>
    /// Requires contentSection.ImageSection to be non-null, and runs even when the dialog was
    /// cancelled.
    /// </summary>
    protected sealed override void ReplaceContent(ContentSectionDto contentSection)
    {
        ImageHeight = contentSection.ImageSection.ImageHeight;
        ImageWidth = contentSection.ImageSection.ImageWidth;
    }
}
