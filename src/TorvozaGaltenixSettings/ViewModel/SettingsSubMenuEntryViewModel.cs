/*
 * Drives one entry of a settings submenu: it tracks hover and selection to choose its text color
 * and raises Selected when clicked while not selected. OnSelectionChanged receives the selected
 * entry, and each entry compares it with itself by reference to decide whether it is the selected
 * one, then re-raises its font and color notifications.
 */
using System;

using Frontend.WPF;
using Frontend.WPF.ViewModel;

using Torvoza.Galtenix.Settings.View;

namespace Torvoza.Galtenix.Settings.ViewModel
{
    public class SettingsSubMenuEntryViewModel : ViewModelBase<SettingsSubMenuEntryView>
    {
        #region Instance Data

        private readonly Func<IDetail> detailGenerator;

        private bool isHovered = false;

        private SettingsSubMenuEntryViewModel selectedSubmenu;

        private readonly string foregroundHoveredColor;

        #endregion

        #region Constructor

        public SettingsSubMenuEntryViewModel(SettingsSubMenuEntryView view, string name, IResourceLocator resourceLocator, Func<IDetail> detail)
            : base(view)
        {
            this.View.Clicked += View_Clicked;
            this.View.Hover += (hover) =>
            {
                this.isHovered = hover;
                Notify(() => Foreground);
            };
            this.detailGenerator = detail;
            this.Name = name;

            // The color resource falls back to black and is stored in its text form, for example
            // "#FF000000", which Foreground returns while the entry is hovered or selected.
            foregroundHoveredColor = resourceLocator.TryFind("ProfileOrangeColor", System.Windows.Media.Color.FromRgb(0, 0, 0)).ToString();
        } //end constructor - SettingsSubMenuEntryViewModel

        #endregion

        #region Properties

        public event Action<SettingsSubMenuEntryViewModel> Selected;

        public IDetail Detail
        {
            // Calls the generator on every read instead of caching its result.
            get { return this.detailGenerator(); }
        }

        public string Name
        { get; private set; }

        public string Foreground
        { get { return IsSelected || isHovered ? foregroundHoveredColor : "Black"; } }

        public string FontWeight
        { get { return "normal"; } }

        private bool IsSelected
        { get { return ReferenceEquals(this.selectedSubmenu, this); } }

        #endregion

        #region Notify Methods

        public void OnSelectionChanged(SettingsSubMenuEntryViewModel detail)
        {
            selectedSubmenu = detail;
            Notify(() => FontWeight);
            Notify(() => Foreground);
        } //end method - OnSelectionChanged

        #endregion

        #region Event Handler

        private void View_Clicked()
        {
            if (!IsSelected)
            {
                // Selected is raised without a null check, so a handler must be attached before
                // the first click; clicking the already selected entry does nothing.
                this.Selected(this);
            }
        } //end method - View_Clicked

        #endregion
    } //end class - SettingsSubMenuEntryViewModel
} //end namespace - Torvoza.Galtenix.Settings.ViewModel
