/*
 * Shows every flag of the definition at once, stacked vertically in a scrollable panel. Each flag
 * gets a styled ContentControl drawn by a FlagViewModel. That view model is then stored, wired to
 * an EnableDisablesByHandler, reported through OnFlagSelected and bound with BindUi. View filters
 * and flag marking do nothing in this layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Domain;
using Frontend.Controls.WPF;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    public class FlatFlagsDynUIViewModel : AbstractDynUIViewModel
    {
        public FlatFlagsDynUIViewModel(IDynGui definition, bool multiEditMode) : base(definition, multiEditMode)
        {
        }

        public override void ApplyViewFilter(IViewFilter viewFilter)
        {
            // Nothing explicit
        }
 
        public override void ClearViewFilter()
        {
            // Nothing explicit
        }

        public override void Draw(Control control, int insertTabsAtIndex = -1)
        {
            // Draw replaces the control's Content, so only a ContentControl is accepted;
            // insertTabsAtIndex is not used.
            if (!(control is ContentControl)) throw new ArgumentException("Must be used on a ContentControl", nameof(control));

            var contentControl = (ContentControl) control;
            
            StackPanel flags;

            var scroll = new ScrollViewer();
            ContentElement = scroll;
            // Size changes of the scroll viewer are passed to the base class handler.
            scroll.SizeChanged += ScrollViewerParentOnSizeChanged;

            contentControl.Content = scroll;
            scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
           
            flags = new StackPanel();
            scroll.Content = flags;

            foreach (var flagDef in Definition.Flags)
            {
                // A new wait cursor is created and disposed for each flag, around that flag's
                // building.
                using (new WaitCursor())
                {
                    var contentCtrl = new ContentControl();
                    contentCtrl.SetResourceReference(FrameworkElement.StyleProperty, "FlagContent");
                    flags.Children.Add(contentCtrl);

                    var flagVm = new FlagViewModel(flagDef, MultiEditMode);
                    flagVm.Draw(contentCtrl);
                    FlagViewModels.Add(flagVm);

                    var dh = new EnableDisablesByHandler(flagVm);
                    dh.Attach();

                    // OnFlagSelected is called for every flag in definition order, so the last
                    // flag drawn is the last one reported.
                    OnFlagSelected(new FlagSelectedEventArgs(flagVm));

                    BindUi(flagVm);
                }
            }
        }

        public override void MarkFlag(IFlagDefinition flag, MarkType markType)
        {
        }
    }
}
