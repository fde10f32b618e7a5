/*
 * Builds a split button from a list of options, each an array of symbol, caption and an optional
 * main-button label. Draw picks the option for the main button, taking the saved preference if
 * there is one and the first option otherwise. When there is more than one option, it adds a
 * narrow drop-down button whose context menu lists every option. The main button is 19 pixels
 * narrower while the drop-down is active; DisableDropDownButton and EnableDropDownButton widen and
 * shrink it by that amount. SetDefaultAction relabels the main button and saves the choice under
 * the key Draw reads back.
 */
using System.Diagnostics.CodeAnalysis;
using Torvoza.Galtenix.Classes;
using Frontend.Infrastructure.Preferences;
using VO;
using XSharp;
using XSharp.Internal;
using Functions = XSharp.RT.Functions;

	/// <summary>
	/// This class create a button that has a rectangular face and a dropdown arrow on the right side.
	/// When the user selects the dropdown arrow a contextmenu appears.
	/// The class is accumting for resizing the two buttons when the dropdown arrow button is enable/disable
	/// To avoid clicking on a disabled button, the client class should call "DisableDropDownButton()" before Disable().
	/// Likewise "EnableDropDownButton()" when Enable() is called.
	/// 
	/// How to use:
	/// oController := SplitButtonController{oSelf,@aButtonOptions}
	/// oController:Draw(oSelf:Owner,Point{5,5},Dimension{oSelf:Width-10,oSelf:Height-10})
	/// where
	///		aButtonOptions := {;
	///		{#NEW,Language.GetLang("LANG_ADD_NEW")},;
	///		{#COPY,Language.GetLang("LANG_COPY_COMPETITION")},;
	///		{#ADD_FROM_TEMPLATE,Language.GetLang("LANG_ADD_FROM_TEMPLATE")},;
	///		{#REBUILD,Language.GetLang("LANG_REBUILD_COMPETITION")};
	///		}
	/// To set different default action when the page is shown, call oController:SetDefaultAction()
	/// </summary> 
	public class SplitButtonController
    {
        /// <summary>
        /// Each entry is an array: [0] is the action symbol, [1] the menu caption, and [2] an
        /// optional main-button label used instead of [1] when it is not empty.
        /// </summary>
        protected __Array aButtonOptions;
        /// <summary>
        /// Created by Draw only when there are two or more options and null otherwise, which is why
        /// the methods test it before use.
        /// </summary>
        protected PushButton oDropDownButton;
        public virtual int OwnerAlignment
        {
            set
            {
                var nAlignment = value;
                // Applies the alignment to the main button and, if it exists, to the drop-down as
                // well, so both move together.
                this.oMainButton.OwnerAlignment = nAlignment;
                if (!Functions.Empty(this.oDropDownButton))
                {
                    this.oDropDownButton.OwnerAlignment = nAlignment;
                }
            }
        }
        /// <summary>
        /// Set by Draw. Until then, EnableDropDownButton, DisableDropDownButton, Show, Hide and
        /// SetDefaultAction return without acting.
        /// </summary>
        protected NotifyDestroyButton oMainButton;
        public virtual void ButtonDestroyed(PushButton oPB)
        {
            // Destroys the drop-down's context menu and clears the reference, so a second call
            // finds nothing to destroy.
            if (this.oDropDownButton != null && __Usual.ToObject(this.oDropDownButton.ContextMenu) != null)
            {
                Functions.Send(this.oDropDownButton.ContextMenu, "Destroy");
                this.oDropDownButton.ContextMenu = new __Usual(null);
            }
            return;
        }
        [ClipperCallingConvention(new string[] { })]
        public virtual void DisableDropDownButton(params __Usual[] args)
        {
            if (Functions.Empty(this.oDropDownButton) || Functions.Empty(this.oMainButton))
            {
                Library_XSharp.Functions.DebugOutput("WARNING - can not disable dropdown button. Empty", new __Usual(this.oDropDownButton), new __Usual(this.oMainButton));
                return;
            }
            // If the drop-down is already disabled, the main button has already been widened;
            // returning here stops it from growing a second time.
            if (Library_XSharp.Functions.Control_IsDisabled(this.oDropDownButton))
            {
                return;
            }
            this.oDropDownButton.Disable();
            this.oDropDownButton.Hide();
            // Widen the main button by 19 to cover the space the hidden drop-down used; for
            // example, 181 wide becomes 200.
            this.oMainButton.Size = new __Usual(new Dimension(Functions.IVarGet(__Usual.ToObject(this.oMainButton.Size), "Width") + 19, Functions.IVarGet(__Usual.ToObject(this.oMainButton.Size), "Height")));
            return;
        }
        public virtual void Draw(Window oOwner,Point oPoint,Dimension oDimension)
        {
            int nWidth;
            if (Functions.Empty(this.aButtonOptions))
            {
                Library_XSharp.Functions.DebugOutput("ERROR - at least one button option must be given");
                return;
            }
            var nCount = Functions.ALen(this.aButtonOptions);
            __Array aPreferredButtonOption;
            // With a single option, the main button takes the full width and no drop-down is made.
            if (nCount == 1)
            {
                aPreferredButtonOption = (__Array)__Usual.ToObject(this.aButtonOptions[0]);
                nWidth = oDimension.Width;
            }
            else
            {
                nWidth = oDimension.Width - 19;
                var symPerferred = default(__Symbol);
                // The saved default is read through the project's AppData as an
                // IUserPreferenceService. Only a string value counts, and it is turned back into a
                // symbol.
                if (!Functions.Empty(this.cPreferenceKeyForSavedDefaultButton))
                {
                    var oUPS = (IUserPreferenceService)this.oProject.AppData;
                    var pref = oUPS.GetPreferenceValue(this.cPreferenceKeyForSavedDefaultButton);
                    if (Functions.IsString(pref))
                    {
                        symPerferred = Functions.String2Symbol(pref);
                    }
                }
                aPreferredButtonOption = null;
                if (!Functions.Empty(symPerferred))
                {
                    uint i = 1;
                    for (; i <= nCount; i+=1)
                    {
                        var aButtonOption = (__Array)__Usual.ToObject(this.aButtonOptions[(int)i - 1]);
                        if ((__Symbol)aButtonOption[0] == symPerferred)
                        {
                            aPreferredButtonOption = aButtonOption;
                            break;
                        }
                    }
                }
                // With no saved preference, or no option with that symbol, fall back to the first
                // option.
                if (Functions.Empty(aPreferredButtonOption))
                {
                    aPreferredButtonOption = (__Array)__Usual.ToObject(this.aButtonOptions[0]);
                }
            }
            // Example with a width of 200 and several options: the main button is 181 wide at
            // oPoint, and the drop-down, 20 wide, starts at oPoint.X + 181.
            this.oMainButton = new NotifyDestroyButton(new __Usual(oOwner),- 1,new __Usual(oPoint),new __Usual(new Dimension(nWidth,oDimension.Height)));
            this.oMainButton.HyperLabel = new __Usual(new HyperLabel(aPreferredButtonOption[0],(Functions.Empty(aPreferredButtonOption[2]) ? aPreferredButtonOption[1] : aPreferredButtonOption[2])));
            this.oMainButton.ObjectToNotify = this;
            this.oMainButton.Show();
            if (nCount > 1)
            {
                this.oDropDownButton = new PushButton(new __Usual(oOwner),- 1,new __Usual(new Point(oPoint.X + nWidth,oPoint.Y)),new __Usual(new Dimension(20,oDimension.Height)));
                this.oDropDownButton.HyperLabel = new __Usual(new HyperLabel(new __Symbol("SHOWDROPDOWNBUTTONMENU"),""));
                this.oDropDownButton.ToolTipText = Languages.Language.GetLang("LANG_MORE_OPTIONS");
                this.oDropDownButton.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_SPLIT_BUTTON_ARROW_DOWN()),__Usual._NIL,16,16));
                this.oDropDownButton.Show();
                __Array aDummyButtonOption;

                aDummyButtonOption = new __Array();

                var oPopup = new ContextMenu(aDummyButtonOption,new __Usual(this.oProject),888,888);
                uint i = 1;
                for (; i <= nCount; i+=1)
                {
                    // Each option becomes a menu entry with caption [1] and symbol [0], in array
                    // order, including the option already on the main button.
                    oPopup.AddItem((string)((__Array)__Usual.ToObject(this.aButtonOptions[(int)i - 1]))[1],(__Symbol)((__Array)__Usual.ToObject(this.aButtonOptions[(int)i - 1]))[0],888,true);
                }
                this.oDropDownButton.ContextMenu = new __Usual(oPopup);
            }
            return;
        }
        /// <summary>Shows the drop-down's menu of options at the drop-down button (its button calls this on the owner).</summary>
        public virtual void ShowDropDownButtonMenu(params __Usual[] args)
        {
            if (this.oDropDownButton == null || Functions.Empty(this.oDropDownButton.ContextMenu))
            {
                return;
            }
            Functions.Send(this.oDropDownButton.ContextMenu, "ShowAsPopup", new __Usual(this.oDropDownButton));
        }
        [ClipperCallingConvention(new string[] { })]
        public virtual void EnableDropDownButton(params __Usual[] args)
        {
            if (Functions.Empty(this.oDropDownButton) || Functions.Empty(this.oMainButton))
            {
                Library_XSharp.Functions.DebugOutput("WARNING - can not show dropdown button. Empty", new __Usual(this.oDropDownButton), new __Usual(this.oMainButton));
                return;
            }
            // If the drop-down is already enabled, the main button has already been shrunk;
            // returning here stops a second 19-pixel shrink.
            if (this.oDropDownButton.IsEnabled())
            {
                return;
            }
            // While the main button is hidden, the drop-down stays disabled, and Show will then
            // leave it hidden.
            if (this.oMainButton.IsVisible() == false)
            {
                return;
            }
            // Shrink the main button by 19 to make room, for example from 200 back to 181, before
            // the drop-down reappears.
            this.oMainButton.Size = new __Usual(new Dimension(Functions.IVarGet(__Usual.ToObject(this.oMainButton.Size), "Width") - 19, Functions.IVarGet(__Usual.ToObject(this.oMainButton.Size), "Height")));
            this.oDropDownButton.Enable();
            this.oDropDownButton.Show();
            return;
        }
        protected Project oProject;
        protected string cPreferenceKeyForSavedDefaultButton;
        [ClipperCallingConvention(new string[] { "oProject", "aButtonOptions", "cSavedPreferenceKey" })]
        public SplitButtonController(params __Usual[] args)
        {
            var oProject = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            var aButtonOptions = (args != null && args.Length >= 2) ? args[1] : __Usual._NIL;
            var cSavedPreferenceKey = (args != null && args.Length >= 3) ? args[2] : __Usual._NIL;
            this.oProject = (Project)__Usual.ToObject(oProject);
            this.aButtonOptions = (__Array)__Usual.ToObject(aButtonOptions);
            this.cPreferenceKeyForSavedDefaultButton = (string)cSavedPreferenceKey;
            return;
        }
        public virtual bool SetDefaultAction(__Symbol symDefaultButtonAction)
        {
            // Returns false if there are no options, if Draw has not run, or if no option has this
            // symbol; in each of these cases nothing changes.
            uint nButtons = Functions.ALen(this.aButtonOptions);
            if ((nButtons < 1) || Functions.Empty(this.oMainButton))
            {
                return false;
            }
            uint i = 1;
            for (; i <= nButtons; i++)
            {
                if ((__Symbol)((__Array)__Usual.ToObject(this.aButtonOptions[(int)i - 1]))[0] == symDefaultButtonAction)
                {
                    // The main-button label follows the same rule as in Draw: [2] if it is not
                    // empty, else [1].
                    this.oMainButton.HyperLabel = new __Usual(new HyperLabel(symDefaultButtonAction,(Functions.Empty(((__Array)__Usual.ToObject(this.aButtonOptions[(int)i - 1]))[2]) ? ((__Array)__Usual.ToObject(this.aButtonOptions[(int)i - 1]))[1] : ((__Array)__Usual.ToObject(this.aButtonOptions[(int)i - 1]))[2])));
                    if (!Functions.Empty(this.cPreferenceKeyForSavedDefaultButton))
                    {
                        var oUPS = this.oProject.AppData;
                        // The symbol is saved as a string, which Draw converts back with
                        // String2Symbol the next time it runs.
                        oUPS.SetUserProjectPreferenceValue(this.cPreferenceKeyForSavedDefaultButton,Functions.AsString(symDefaultButtonAction));
                    }
                    return true;
                }
            }
            return false;
        }
        [ClipperCallingConvention(new string[] { })]
        public virtual void Hide(params __Usual[] args)
        {
            // Hides both parts. The drop-down's enabled state is left alone, so Show can restore
            // the same layout.
            if (!Functions.Empty(this.oMainButton))
            {
                this.oMainButton.Hide();
            }
            if (!Functions.Empty(this.oDropDownButton))
            {
                this.oDropDownButton.Hide();
            }
            return;
        }
        [ClipperCallingConvention(new string[] { })]
        public virtual void Show(params __Usual[] args)
        {
            if (!Functions.Empty(this.oMainButton))
            {
                this.oMainButton.Show();
            }
            // A disabled drop-down stays hidden, so it does not overlap the widened main button.
            if (!Functions.Empty(this.oDropDownButton) && !Library_XSharp.Functions.Control_IsDisabled(this.oDropDownButton))
            {
                this.oDropDownButton.Show();
            }
            return;
        }
    }
