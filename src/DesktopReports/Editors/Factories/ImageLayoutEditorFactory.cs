/*
 * Factory for an image layout section that tracks the maximum number of images alongside it. Every
 * view model receives that maximum. After each content dialog, ReplaceContent resets the maximum
 * from the content section's Data.Top.
 */
using System.Windows.Controls;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class ImageLayoutEditorFactory : EditorFactoryBase
{
    public ImageLayoutEditorFactory(ImageLayoutSectionDto imageLayoutSection, int maximumNumberOfImages, string label)
    {
        ImageLayoutSection = imageLayoutSection;
        MaximumNumberOfImages = maximumNumberOfImages;
        Label = label;
        IsEditable = true;
    }

    public ImageLayoutSectionDto ImageLayoutSection { get; }

    public int MaximumNumberOfImages { get; set; }

    public int DefaultHeight => 355;
    public int DefaultWidth => 1170;

    public sealed override UserControl CreateContentEditorView()
    {
        var view = new ImageLayoutSectionView();
        var vm = new ImageLayoutSectionViewModel(ImageLayoutSection, MaximumNumberOfImages);
        view.DataContext = vm;
        return view;
    }

    public sealed override void ShowContentEditor(ContentSectionDto contentSection)
    {
        var view = new ImageLayoutSectionView();
        var viewModel = new ImageLayoutSectionViewModel(ImageLayoutSection, MaximumNumberOfImages);
        ShowContentEditor(contentSection, view, viewModel, DefaultWidth, DefaultHeight);
    }

    protected sealed override void ReplaceContent(ContentSectionDto contentSection)
    {
        // A missing Top gives 0, so a section without Top leaves a maximum of zero images, whether
        // the dialog was confirmed or not.
        MaximumNumberOfImages = contentSection.Data.Top ?? 0;
    }
}
