/*
 * Holds the layout settings a drawer reads: spacing and padding amounts, border and heading flags,
 * owner alignment values, a column width list and a group width. Each setting lives in a protected
 * field with an initializer default. A virtual property reads or writes that field with no checks.
 * Copy creates a fresh instance and fills it from the fields through those properties, so the
 * copy's scalar settings can be changed without touching the original.
 */
using XSharp;
using VO;
using VOWin32APILibrary;
using Languages;
using static XSharp.RT.Functions;

    /// <summary>
    /// Layout settings for a drawer: spacing, border, heading, column widths and alignment flags.
    /// </summary>
    public class DrawerProperties
    {
    	/// <summary>
    	/// Wraps the instance in an XSharp usual implicitly, so it can be stored in __Array entries
    	/// or passed to usual parameters without an explicit conversion.
    	/// </summary>
    	public static implicit operator XSharp.__Usual(DrawerProperties o) => new XSharp.__Usual(o);

        #region FIELD
        /// <summary>
        /// The numeric defaults below apply to every new instance. Copy reads these fields directly
        /// rather than through the getters, so a subclass that overrides a getter does not change
        /// what the copy receives.
        /// </summary>
        protected int nHorizontalSpacingBetweenElements = 6;
        protected int nVerticalSpacingBetweenRows = 3;
        protected int nHorizontalSpacingBetweenColumns = 15;
        protected int nBorderPadding = 8;
        protected int nCaptionHeightBelowBorder = 8;
        /// <summary>
        /// Alignment settings are usual values that start at 0.
        /// </summary>
        protected __Usual nGroupOwnerAlignment = 0;
        protected __Usual nGroupWidthLastControlOwnerAlignment = 0;
        protected __Usual nDefaultOwnerAlignment = 0;
        protected bool lDrawBorder = false;
        protected string cBorderLabel = "";
        protected bool lDrawGroupLabelAsHeading = false;
        /// <summary>
        /// Empty by default, so no column widths are preset.
        /// </summary>
        protected __Array aColumnWidth = new __Array(){};
        protected int nGroupWidth = 0;
        protected Brush oBorderLabelBackground = null;
        protected bool lDrawRemoveButton = false;
        protected bool lResizeMultilineControlsOnLineChange = false;

        #endregion FIELD

        #region
        /// <summary>
        /// None of the setters check their input, so negative spacing, a null label or a null brush
        /// is stored as given and reaches whatever reads it.
        /// </summary>
        public virtual string BorderLabel { get => cBorderLabel; set => cBorderLabel = value; }
        public virtual Brush BorderLabelBackground { get => oBorderLabelBackground; set => oBorderLabelBackground = value; }
        public virtual int BorderPadding { get => nBorderPadding; set => nBorderPadding = value; }
        public virtual int CaptionHeightBelowBorder { get => nCaptionHeightBelowBorder; set => nCaptionHeightBelowBorder = value; }
        /// <summary>
        /// Returns the stored array itself rather than a copy, so adding or changing elements
        /// through this getter changes this instance's column widths and those of any copy made
        /// from it.
        /// </summary>
        public virtual __Array ColumnWidth { get => aColumnWidth; set => aColumnWidth = value; }
        public virtual bool DrawBorder { get => lDrawBorder; set => lDrawBorder = value; }
        public virtual bool DrawGroupLabelAsHeading { get => lDrawGroupLabelAsHeading; set => lDrawGroupLabelAsHeading = value; }
        public virtual __Usual GroupOwnerAlignment { get => nGroupOwnerAlignment; set => nGroupOwnerAlignment = value; }
        public virtual bool DrawRemoveButton { get => lDrawRemoveButton; set => lDrawRemoveButton = value; }
        public virtual int GroupWidth { get => nGroupWidth; set => nGroupWidth = value; }
        public virtual __Usual GroupWidthLastControlOwnerAlignment { get => nGroupWidthLastControlOwnerAlignment; set => nGroupWidthLastControlOwnerAlignment = value; }
        public virtual __Usual DefaultOwnerAlignment { get => nDefaultOwnerAlignment; set => nDefaultOwnerAlignment = value; }
        public virtual int HorizontalSpacingBetweenColumns { get => nHorizontalSpacingBetweenColumns; set => nHorizontalSpacingBetweenColumns = value; }
        public virtual int HorizontalSpacingBetweenElements { get => nHorizontalSpacingBetweenElements; set => nHorizontalSpacingBetweenElements = value; }
        public virtual bool ResizeMultilineControlsOnLineChange { get =>lResizeMultilineControlsOnLineChange; set => lResizeMultilineControlsOnLineChange = value; }
        public virtual int VerticalSpacingBetweenRows { get => nVerticalSpacingBetweenRows; set => nVerticalSpacingBetweenRows = value; }
        #endregion
        #region CROP_TO_COLUMN
        /// <summary>
        /// Auto-property with no backing field, unlike the other settings.
        /// </summary>
        public virtual bool CropToColumnWidth { get; set; } = false;
        #endregion CROP_TO_COLUMN
        #region COPY_METHOD
        /// <summary>
        /// Builds the copy through the virtual setters, so overrides in a subclass run for each
        /// value. ColumnWidth shares the same array object, so changing its elements affects both
        /// instances. BorderLabelBackground and CropToColumnWidth are not assigned, so the copy
        /// keeps their defaults.
        /// </summary>
        public virtual DrawerProperties Copy()
        {
            // The object initializer runs after the field initializers, so each listed property
            // overwrites its default. The result is always a plain DrawerProperties, even when
            // called on a subclass that does not override Copy.
            return new DrawerProperties()
            {
                HorizontalSpacingBetweenElements = this.nHorizontalSpacingBetweenElements,
                VerticalSpacingBetweenRows = this.nVerticalSpacingBetweenRows,
                HorizontalSpacingBetweenColumns = this.nHorizontalSpacingBetweenColumns,
                BorderPadding = this.nBorderPadding,
                CaptionHeightBelowBorder = this.nCaptionHeightBelowBorder,
                GroupWidth = this.nGroupWidth,
                GroupWidthLastControlOwnerAlignment = this.nGroupWidthLastControlOwnerAlignment,
                DefaultOwnerAlignment = this.nDefaultOwnerAlignment,
                DrawBorder = this.lDrawBorder,
                GroupOwnerAlignment = this.nGroupOwnerAlignment,
                BorderLabel = this.cBorderLabel,
                DrawGroupLabelAsHeading = this.lDrawGroupLabelAsHeading,
                DrawRemoveButton = this.lDrawRemoveButton,
                ColumnWidth = this.aColumnWidth,
                ResizeMultilineControlsOnLineChange = this.lResizeMultilineControlsOnLineChange
            };
        }
        #endregion COPY_METHOD
    }
