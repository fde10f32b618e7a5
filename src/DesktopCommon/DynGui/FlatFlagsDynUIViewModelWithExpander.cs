/*
 * Lists every flag of the definition as a collapsed Expander headed by the flag's name, in a
 * scrollable vertical panel. A flag's content is built only on the first expansion of its
 * expander. That build creates a FlagViewModel, stores it, wires an EnableDisablesByHandler,
 * reports the flag as selected and binds it. Later expansions only look up the stored view model
 * and report it selected again. So FlagViewModels holds only the flags that have been opened at
 * least once. View filters and flag marking do nothing here.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Domain;
using Frontend.Controls.WPF;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    public class FlatFlagsDynUIViewModelWithExpander : AbstractDynUIViewModel
    {
        public FlatFlagsDynUIViewModelWithExpander(IDynGui definition, bool multiEditMode) : base(definition, multiEditMode)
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
                // This definition is captured by the Expanded handler below, together with the
                // matching header and isLoaded.
                var liveFlagDef = flagDef;

                var header = new Expander { Header = liveFlagDef.Name };
                header.SetResourceReference(FrameworkElement.StyleProperty, "FlatFlagHeader");
                flags.Children.Add(header);

                // This flag belongs to this one expander and is captured by its handler. It
                // records whether the flag's content has already been built.
                var isLoaded = false;

                header.Expanded += (sender, args) =>
                    {
                        if (isLoaded)
                        {
                            // The view model stored on the first expansion is found by comparing
                            // definitions by reference.
                            var flagVm = FlagViewModels.FirstOrDefault(r => r.Definition == liveFlagDef);
                            OnFlagSelected(new FlagSelectedEventArgs(flagVm));
                            return;
                        }
                        // The flag is set before building, so any later Expanded event takes the
                        // lookup path above.
                        isLoaded = true;

                        using (new WaitCursor())
                        {
                            var contentCtrl = new ContentControl();
                            contentCtrl.SetResourceReference(FrameworkElement.StyleProperty, "FlagContent");
                            
                            // The expander gets content only here, so until its first expansion it
                            // holds only its header.
                            header.Content = contentCtrl;

                            var flagVm = new FlagViewModel(liveFlagDef, MultiEditMode);
                            flagVm.Draw(contentCtrl);
                            FlagViewModels.Add(flagVm);

                            var dh = new EnableDisablesByHandler(flagVm);
                            dh.Attach();

                            OnFlagSelected(new FlagSelectedEventArgs(flagVm));

                            BindUi(flagVm);
                        }
                     };               
            }


        }

        public override void MarkFlag(IFlagDefinition flag, MarkType markType)
        {
        }
    }
}
