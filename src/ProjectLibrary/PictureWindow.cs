/*
 * Shows and edits the pictures attached to a database item on a tab page. The item's picture list
 * is held in aImages, and one entry at a time is displayed in an image control with a caption and
 * an editable note. A row or column of push buttons, plus a matching context menu, drives
 * navigation, reordering, rotation, deletion, adding, copying, saving and a full-size view.
 * DrawControls must run before LoadFromItem has any effect, because loading is skipped until
 * lControlsDrawn is set. List changes go through RefreshImageInfo and then SelectImage, which keep
 * button states, caption and note field in step with the selected entry; reordering and deletion
 * renumber each picture's Position from its array slot and save all of them.
 */
using System;
using XSharp;
using XSharp.Internal;
using VO;
using Languages;
using static XSharp.RT.Functions;

public class PictureWindow : TabDialogPage
{
    protected Torvoza.Galtenix.Classes.Project oProject;
    /// <summary>
    /// Item whose pictures are shown; _AddImages creates new pictures from it and refuses to add
    /// when it is empty.
    /// </summary>
    protected Torvoza.Galtenix.Classes.DBItem oItem;
    protected FabPaintLibCtrl oImgControl;
    protected FixedText oNoImageFT;
    protected FixedText oImageDescFT;
    protected SingleLineEdit oSLE;
    /// <summary>
    /// Pictures of the loaded item, each a DBItemPicture held in a usual; array order is display
    /// order, and RepositionImages makes each Position equal its one-based slot.
    /// </summary>
    protected __Array aImages;
    /// <summary>
    /// One-based index of the displayed picture in aImages; it stays 0 until SelectImage succeeds,
    /// and SelectImage updates it only after the image has loaded.
    /// </summary>
    protected int nSelectedImage;
    /// <summary>
    /// Picture shown in oImgControl; the note field's text is written into its Note when another
    /// picture is selected and on Save.
    /// </summary>
    protected Torvoza.Galtenix.Classes.DBItemPicture oSelectedImage;
    /// <summary>
    /// Changed only through SetReadOnly, which also switches drag and drop.
    /// </summary>
    protected bool lIsReadOnly;
    /// <summary>
    /// Pairs of {context-menu item id, push button} built in DrawControls; MenuInit enables or
    /// disables each menu item to match its button.
    /// </summary>
    protected __Array aContextMenuIdButtonMap;
    /// <summary>
    /// Guards EditChange: SelectImage clears it while filling the note field, so loading a note is
    /// not reported to the owner as an edit.
    /// </summary>
    protected bool lNotify;
    protected bool lDrawButtonsVertically;
    protected string cHeadingText;
    protected PushButton oNextPB;
    protected PushButton oPrevPB;
    protected PushButton oDelPB;
    protected PushButton oCopyPB;
    protected PushButton oFullSizePB;
    protected PushButton oUploadPB;
    protected PushButton oSavePB;
    protected PushButton oRotate;
    protected PushButton oMoveImagePositionUpPB;
    protected PushButton oMoveImagePositionDownPB;
    /// <summary>
    /// Optional brush; when non-empty, DrawControls gives it to the heading, the image control and
    /// both fixed texts.
    /// </summary>
    protected Brush oCustomBackground;

    /// <summary>
    /// Read only in DrawControls, so a change takes effect only if made before the controls are
    /// drawn; true stacks the buttons at the right edge and narrows the image by a button width
    /// plus 20.
    /// </summary>
    public virtual bool DrawButtonsVertically
    {
        set
        {
            lDrawButtonsVertically = value;
        }
    }

    /// <summary>
    /// Read only in DrawControls; a non-empty heading adds a label and shrinks the image height by
    /// the label height plus 5.
    /// </summary>
    public virtual string HeadingText
    {
        set
        {
            cHeadingText = value;
        }
    }

    /// <summary>
    /// Counts every entry in aImages, editable or not.
    /// </summary>
    public virtual int NumberOfImages
    {
        get
        {
            return (int)ALen(aImages);
        }
    }

    /// <summary>
    /// Returns the largest Position among the pictures, or 0 for an empty array, so new pictures
    /// are numbered after the existing ones even when positions have gaps; for example, positions
    /// 1, 2, 5 give 5.
    /// </summary>
    private int GetMaxPosition(__Array aImageArray)
    {
        int x;
        int nMaximum = 0;

        if (Empty(aImageArray))
        {
            return nMaximum;
        }

        for (x = 1; x <= (int)ALen(aImageArray); x++)
        {
            Torvoza.Galtenix.Classes.DBItemPicture oImage = (Torvoza.Galtenix.Classes.DBItemPicture)__Usual.ToObject(aImageArray[x - 1]);

            if (oImage.Position > nMaximum)
            {
                nMaximum = oImage.Position;
            }
        }

        return nMaximum;
    }

    /// <summary>
    /// Adds each file in aFiles as a new picture of oItem, placed after the current highest
    /// Position. Files whose InsertImage fails are reported in an error box and skipped; the rest
    /// are appended to aImages, and the last list entry is selected.
    /// </summary>
    [ClipperCallingConvention(new string[] { "aFiles" })]
    public virtual void _AddImages(params __Usual[] aParams)
    {
        __Usual aFiles = (aParams != null && aParams.Length >= 1) ? aParams[0] : __Usual._NIL;
        int x;
        Torvoza.Galtenix.Classes.DBItemPicture oNewImage;
        int nMaxPosition;
        if (Empty(oItem))
        {
            Library_XSharp.Functions.DebugOutput("ERROR: Empty item - unable to add image!");
            return;
        }
        Library_XSharp.Functions.ShowWaitCursor();
        nMaxPosition = GetMaxPosition(aImages);
        // Positions follow the file's index, not the count of successes: with a highest Position
        // of 3 and three files of which the second fails, the new pictures get 4 and 6.
        for (x = 1; x <= (int)ALen((__Array)__Usual.ToObject(aFiles)); x++)
        {
            oNewImage = oItem.NewImageObject;
            oNewImage.Position = nMaxPosition + x;
            if (!oNewImage.InsertImage(((IIndexer)aFiles)[x - 1], oNewImage._GetItemId(oItem)))
            {
                new ErrorBox(__Usual._NIL, (__Usual)(Language.GetLang("LANG_ERROR_LOADING_IMAGE_FILE") + ": ") + ((IIndexer)aFiles)[x - 1]).Show();
                continue;
            }
            AAdd(aImages, new __Usual(oNewImage));
        }
        // Refreshing before selecting re-shows the image controls when the list was empty before
        // this call; if every file failed and the list is still empty, SelectImage only logs.
        RefreshImageInfo();
        SelectImage((int)ALen(aImages));
        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// Lets the user pick image files and hands them to _AddImages; a cancelled dialog leaves
    /// FileName empty and nothing happens.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void AddImage(params __Usual[] aParams)
    {
        OpenDialog oOpenDialog;
        oOpenDialog = new OpenDialog(new __Usual(this), "*.JPG;*.JPEG;*.GIF;*.BMP;*.TIFF;*.TIF;*.PNG");
        oOpenDialog.SetFilter("*.JPG;*.JPEG;*.GIF;*.BMP;*.TIFF;*.TIF;*.PNG", Language.GetLang("LANG_PICTURES"));
        oOpenDialog.SetStyle(512);
        oOpenDialog.SetStyle(4);
        oOpenDialog.SetStyle(524288);
        oOpenDialog.Show();
        if (Empty(oOpenDialog.FileName))
        {
            return;
        }
        // FileName is a single string for one file and an array for several; both become an array
        // so _AddImages can loop over it.
        __Array aFiles = IsString(oOpenDialog.FileName) ? new __Array(new __Usual[] { oOpenDialog.FileName }) : (__Array)__Usual.ToObject(oOpenDialog.FileName);
        this._AddImages((__Usual)aFiles);
    }

    /// <summary>
    /// Swaps the selected picture with the one after it, renumbers and saves all positions, and
    /// keeps the moved picture selected; nothing happens with no pictures or in read-only mode.
    /// </summary>
    public virtual void MoveImagePositionDown()
    {
        int nImages;
        int nTargetPosition;
        Torvoza.Galtenix.Classes.DBItemPicture oTargetImage;
        Torvoza.Galtenix.Classes.DBItemPicture oMovedImage;
        nImages = (int)ALen(aImages);
        if (nImages == 0 || this.lIsReadOnly)
        {
            return;
        }
        // Already in the last slot: renumbering runs only when the stored Position disagrees with
        // the slot, so a stale numbering is repaired without a swap.
        if (this.nSelectedImage == nImages)
        {
            oMovedImage = (Torvoza.Galtenix.Classes.DBItemPicture)__Usual.ToObject(aImages[this.nSelectedImage - 1]);
            if (oMovedImage.Position != nImages)
            {
                this.RepositionImages();
            }
            return;
        }
        oMovedImage = (Torvoza.Galtenix.Classes.DBItemPicture)__Usual.ToObject(aImages[this.nSelectedImage - 1]);
        if (oMovedImage.Position == nImages)
        {
            return;
        }
        Library_XSharp.Functions.ShowWaitCursor();
        // Example: selecting 2 of 4 swaps slots 2 and 3, rewrites positions 1 to 4 and selects
        // slot 3, which now holds the moved picture.
        nTargetPosition = this.nSelectedImage + 1;
        oTargetImage = (Torvoza.Galtenix.Classes.DBItemPicture)__Usual.ToObject(aImages[nTargetPosition - 1]);
        aImages[nTargetPosition - 1] = new __Usual(oMovedImage);
        aImages[this.nSelectedImage - 1] = new __Usual(oTargetImage);
        this.RepositionImages();
        this.RefreshImageInfo();
        this.SelectImage(nTargetPosition);
        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// Mirror of MoveImagePositionDown: swaps the selected picture with the one before it, and the
    /// first slot or a stored Position of 1 stops the move.
    /// </summary>
    public virtual void MoveImagePositionUp()
    {
        int nTargetPosition;
        Torvoza.Galtenix.Classes.DBItemPicture oTargetImage;
        Torvoza.Galtenix.Classes.DBItemPicture oMovedImage;
        if (ALen(aImages) == 0 || this.lIsReadOnly)
        {
            return;
        }
        if (this.nSelectedImage == 1)
        {
            oMovedImage = (Torvoza.Galtenix.Classes.DBItemPicture)__Usual.ToObject(aImages[this.nSelectedImage - 1]);
            if (oMovedImage.Position != 1)
            {
                this.RepositionImages();
            }
            return;
        }
        oMovedImage = (Torvoza.Galtenix.Classes.DBItemPicture)__Usual.ToObject(aImages[this.nSelectedImage - 1]);
        if (oMovedImage.Position == 1)
        {
            return;
        }
        Library_XSharp.Functions.ShowWaitCursor();
        nTargetPosition = this.nSelectedImage - 1;
        oTargetImage = (Torvoza.Galtenix.Classes.DBItemPicture)__Usual.ToObject(aImages[nTargetPosition - 1]);
        aImages[nTargetPosition - 1] = new __Usual(oMovedImage);
        aImages[this.nSelectedImage - 1] = new __Usual(oTargetImage);
        this.RepositionImages();
        this.RefreshImageInfo();
        this.SelectImage(nTargetPosition);
        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// Sets each picture's Position to its one-based slot, writing only those that differ, then
    /// calls Save on every picture whether changed or not, so a reorder or delete persists the
    /// whole list.
    /// </summary>
    private void RepositionImages()
    {
        int nImages, x;
        nImages = (int)ALen(aImages);
        for (x = 1; x <= nImages; x++)
        {
            if (__Usual.__InexactNotEquals(IVarGet(__Usual.ToObject(aImages[x - 1]), "Position"), x))
            {
                IVarPut(__Usual.ToObject(aImages[x - 1]), "Position", x);
            }
            Send(aImages[x - 1], "Save");
        }
    }

    /// <summary>
    /// Puts the displayed image on the clipboard; does nothing when no image is shown.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void CopyImage(params __Usual[] aParams)
    {
        Library_XSharp.Functions.ShowWaitCursor();
        if (!Empty(oImgControl) &&
            !Empty(oImgControl.Image))
        {
            oImgControl.Image.ToClipboard();
        }
        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// Deletes the selected picture's record, then removes its slot: ADel shifts later entries left
    /// and ASize drops the trailing one.
    /// </summary>
    public virtual void DeleteImage()
    {
        Library_XSharp.Functions.ShowWaitCursor();
        oSelectedImage.Delete();
        ADel(aImages, (uint)this.nSelectedImage);
        ASize(aImages, ALen(aImages) - 1);
        // Renumbering closes the gap: after deleting the second of four, positions 1, 3, 4 become
        // 1, 2, 3 and are saved.
        this.RepositionImages();
        this.RefreshImageInfo();
        if (this.nSelectedImage > 0)
        {
            this.SelectImage(1);
        }
        else
        {
            this.SelectImage(this.nSelectedImage);
        }
        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// Builds every child control from the canvas size: the image control, a no-images label, a
    /// caption label, a one-line note field, ten push buttons and a context menu. The note sits at
    /// y 10, the caption at y 32 and the image from y 52.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public override void DrawControls(params __Usual[] aParams)
    {
        int nWidth;
        int nHeight;
        int nPushButtonOffset = 4;
        int nPushButtonHeight = 22;
        int nPushButtonWidth = 22;
        int nIconSize = 16;
        int nMargin = 10;
        int nLeft;
        int nTop;
        uint nOffset;
        uint nIndex;
        __Array aCoords;
        ContextMenu oMenu;

        // Width left for the image: a 500-wide canvas gives 500-10-20-22 = 448 with vertical
        // buttons and 500-10-10 = 480 otherwise.
        if (this.lDrawButtonsVertically)
        {
            nWidth = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Width") - nMargin - 20 - nPushButtonWidth);
        }
        else
        {
            nWidth = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Width") - nMargin - 10);
        }

        if (!Empty(cHeadingText))
        {
            Font oFont = new Font(11);
            oFont.Italic = true;
            oFont.Underline = true;
            Dimension oTextSize = Library_XSharp.Functions.GetDisplayTextSize(cHeadingText, oFont);
            // Example: a 400-high canvas with a 15-high heading leaves 400-15-5-62 = 318 for the
            // image, which starts at y 52.
            nHeight = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - oTextSize.Height - 5 - 62);
            FixedText oIt = new FixedText(new __Usual(this), -1,
                new __Usual(new Point(nMargin, IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - oTextSize.Height - 5)),
                new __Usual(new Dimension(oTextSize.Width + 30, oTextSize.Height)),
                cHeadingText);
            oIt.ControlFont = new __Usual(oFont);
            oIt.Show();
            if (!Empty(oCustomBackground))
            {
                oIt.Background = new __Usual(oCustomBackground);
            }
        }
        else
        {
            nHeight = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 62);
        }

        this.oImgControl = new FabImageControl(new __Usual(this), -1, new __Usual(new Point(nMargin, 52)), new __Usual(new Dimension(nWidth, nHeight)));
        oImgControl.OwnerAlignment = 1408;
        oImgControl.ImageFit = true;
        // Starts at y 10 with height nHeight + 42, so it spans the note, caption and image areas
        // that it replaces when the list is empty.
        this.oNoImageFT = new FixedText(new __Usual(this), -1, new __Usual(new Point(nMargin, 10)), new __Usual(new Dimension(nWidth, nHeight + 42)));
        this.oNoImageFT.SetDrawStyle(4, true);
        this.oNoImageFT.SetDrawStyle(1, true);
        this.oNoImageFT.OwnerAlignment = 1408;
        this.oNoImageFT.TextValue = Language.GetLang("LANG_NO_IMAGES_LOADED");
        this.oImageDescFT = new FixedText(new __Usual(this), -1, new __Usual(new Point(nMargin, 32)), new __Usual(new Dimension(nWidth, 20)));
        this.oImageDescFT.SetDrawStyle(32, true);
        this.oImageDescFT.SetDrawStyle(8, true);
        this.oImageDescFT.OwnerAlignment = 5248;
        this.oSLE = new SingleLineEdit(new __Usual(this), -1, new __Usual(new Point(nMargin, 10)), new __Usual(new Dimension(nWidth, 20)), 128);
        this.oSLE.OwnerAlignment = 5248;
        this.oSLE.SetCueBanner(Language.GetLang("LANG_COMMENT"));

        if (!Empty(oCustomBackground))
        {
            oImgControl.Background = new __Usual(oCustomBackground);
            oNoImageFT.Background = new __Usual(oCustomBackground);
            oImageDescFT.Background = new __Usual(oCustomBackground);
        }

        // Ten slots, one per button created below; each of aCoords[0] to aCoords[9] is used once.
        nIndex = 10;

        if (this.lDrawButtonsVertically)
        {
            nLeft = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Width") - nPushButtonWidth - 10);
        }
        else
        {
            // With a 500-wide canvas the first button's left is 500-10-26*10 = 230, and each next
            // one is 26 further, the tenth at 464; the step adds the button height, which equals
            // its width here.
            nLeft = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Width") - 10 - (nPushButtonWidth + nPushButtonOffset) * (int)nIndex);
        }
        nTop = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - nPushButtonHeight - 10);
        aCoords = new __Array(new __Usual[0]);
        for (nOffset = 1; nOffset <= nIndex; nOffset++)
        {
            AAdd(aCoords, new __Usual(new Point(nLeft, nTop)));
            if (this.lDrawButtonsVertically)
            {
                // Each next button's y value is 26 smaller than the one before.
                nTop -= (nPushButtonHeight + nPushButtonOffset);
            }
            else
            {
                nLeft += (nPushButtonHeight + nPushButtonOffset);
            }
        }

        // Each HyperLabel symbol matches a method of this class, such as NEXTIMAGE and NextImage;
        // the context menu below uses the same symbols.
        this.oNextPB = new PushButton(new __Usual(this), -1, aCoords[0], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oNextPB.HyperLabel = new __Usual(new HyperLabel(new __Symbol("NEXTIMAGE"), ""));
        this.oNextPB.ToolTipText = Language.GetLang("LANG_NEXT_IMAGE");
        this.oNextPB.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_BLUE_ARROW_RIGHT()), __Usual._NIL, nIconSize, nIconSize));
        this.oNextPB.OwnerAlignment = 16512;
        this.oNextPB.Show();
        this.oPrevPB = new PushButton(new __Usual(this), -1, aCoords[1], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oPrevPB.HyperLabel = new __Usual(new HyperLabel(new __Symbol("PREVIOUSIMAGE"), ""));
        this.oPrevPB.ToolTipText = Language.GetLang("LANG_PREVIOUS_IMAGE");
        this.oPrevPB.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_BLUE_ARROW_LEFT()), __Usual._NIL, nIconSize, nIconSize));
        this.oPrevPB.OwnerAlignment = 16512;
        this.oPrevPB.Show();
        this.oRotate = new PushButton(new __Usual(this), -1, aCoords[2], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oRotate.HyperLabel = new __Usual(new HyperLabel(new __Symbol("ROTATE"), ""));
        this.oRotate.ToolTipText = Language.GetLang("LANG_ROTATE");
        this.oRotate.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_BLUE_BRING_TO_FRONT()), __Usual._NIL, nIconSize, nIconSize));
        this.oRotate.OwnerAlignment = 16512;
        this.oRotate.Show();
        this.oMoveImagePositionUpPB = new PushButton(new __Usual(this), -1, aCoords[3], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oMoveImagePositionUpPB.HyperLabel = new __Usual(new HyperLabel(new __Symbol("MOVEIMAGEPOSITIONUP"), ""));
        this.oMoveImagePositionUpPB.ToolTipText = Language.GetLang("LANG_MOVE_IMAGE_POSITION_UP");
        this.oMoveImagePositionUpPB.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_ARROW_UP_BLUE()), __Usual._NIL, nIconSize, nIconSize));
        this.oMoveImagePositionUpPB.OwnerAlignment = 16512;
        this.oMoveImagePositionUpPB.Show();
        this.oMoveImagePositionDownPB = new PushButton(new __Usual(this), -1, aCoords[4], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oMoveImagePositionDownPB.HyperLabel = new __Usual(new HyperLabel(new __Symbol("MOVEIMAGEPOSITIONDOWN"), ""));
        this.oMoveImagePositionDownPB.ToolTipText = Language.GetLang("LANG_MOVE_IMAGE_POSITION_DOWN");
        this.oMoveImagePositionDownPB.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_ARROW_DOWN_BLUE()), __Usual._NIL, nIconSize, nIconSize));
        this.oMoveImagePositionDownPB.OwnerAlignment = 16512;
        this.oMoveImagePositionDownPB.Show();
        this.oDelPB = new PushButton(new __Usual(this), -1, aCoords[5], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oDelPB.HyperLabel = new __Usual(new HyperLabel(new __Symbol("DELETEIMAGE"), ""));
        this.oDelPB.ToolTipText = Language.GetLang("LANG_DELETE_SELECTED_IMAGE");
        this.oDelPB.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_X()), __Usual._NIL, nIconSize, nIconSize));
        this.oDelPB.OwnerAlignment = 16512;
        this.oDelPB.Show();
        this.oUploadPB = new PushButton(new __Usual(this), -1, aCoords[6], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oUploadPB.HyperLabel = new __Usual(new HyperLabel(new __Symbol("ADDIMAGE"), ""));
        this.oUploadPB.ToolTipText = Language.GetLang("LANG_ADD_IMAGES");
        this.oUploadPB.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_UPLOAD()), __Usual._NIL, nIconSize, nIconSize));
        this.oUploadPB.OwnerAlignment = 16512;
        this.oUploadPB.Show();
        this.oCopyPB = new PushButton(new __Usual(this), -1, aCoords[7], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oCopyPB.HyperLabel = new __Usual(new HyperLabel(new __Symbol("COPYIMAGE"), ""));
        this.oCopyPB.ToolTipText = Language.GetLang("LANG_COPY");
        this.oCopyPB.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_COPY()), __Usual._NIL, nIconSize, nIconSize));
        this.oCopyPB.OwnerAlignment = 16512;
        this.oCopyPB.Show();
        this.oSavePB = new PushButton(new __Usual(this), -1, aCoords[8], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oSavePB.HyperLabel = new __Usual(new HyperLabel(new __Symbol("SAVEIMAGE"), ""));
        this.oSavePB.ToolTipText = Language.GetLang("LANG_SAVE");
        this.oSavePB.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_DISC_BLUE()), __Usual._NIL, nIconSize, nIconSize));
        this.oSavePB.OwnerAlignment = 16512;
        this.oSavePB.Show();
        this.oFullSizePB = new PushButton(new __Usual(this), -1, aCoords[9], new __Usual(new Dimension(nPushButtonWidth, nPushButtonHeight)));
        this.oFullSizePB.HyperLabel = new __Usual(new HyperLabel(new __Symbol("SHOWIMAGEFULLSIZE"), ""));
        this.oFullSizePB.ToolTipText = Language.GetLang("LANG_SHOW_IMAGE_FULL_SIZE");
        this.oFullSizePB.Image = new __Usual(new Icon(new __Usual(new Resource_IDT_ZOOM_FULL()), __Usual._NIL, nIconSize, nIconSize));
        this.oFullSizePB.OwnerAlignment = 16512;
        this.oFullSizePB.Show();

        // Set before any load, since LoadFromItem returns early and SetReadOnly skips refreshing
        // while it is false.
        this.lControlsDrawn = true;
        this.SetReadOnly(this.lIsReadOnly);

        // Rotate and save get no menu entry; the other eight buttons each get an item whose id is
        // stored with the button for MenuInit.
        oMenu = new ContextMenu(new __Array(new __Usual[0]), new __Usual(oProject), 3);

        this.aContextMenuIdButtonMap = new __Array(new __Usual[0]);
        AAdd(this.aContextMenuIdButtonMap, new __Array(new __Usual[] { oMenu.AddItem(Language.GetLang("LANG_NEXT_IMAGE"), new __Symbol("NEXTIMAGE"), 3, false), new __Usual(oNextPB) }));
        AAdd(this.aContextMenuIdButtonMap, new __Array(new __Usual[] { oMenu.AddItem(Language.GetLang("LANG_PREVIOUS_IMAGE"), new __Symbol("PREVIOUSIMAGE"), 3, false), new __Usual(oPrevPB) }));
        AAdd(this.aContextMenuIdButtonMap, new __Array(new __Usual[] { oMenu.AddItem(Language.GetLang("LANG_MOVE_IMAGE_POSITION_UP"), new __Symbol("MOVEIMAGEPOSITIONUP"), 1, false), new __Usual(oMoveImagePositionUpPB) }));
        AAdd(this.aContextMenuIdButtonMap, new __Array(new __Usual[] { oMenu.AddItem(Language.GetLang("LANG_MOVE_IMAGE_POSITION_DOWN"), new __Symbol("MOVEIMAGEPOSITIONDOWN"), 1, false), new __Usual(oMoveImagePositionDownPB) }));
        AAdd(this.aContextMenuIdButtonMap, new __Array(new __Usual[] { oMenu.AddItem(Language.GetLang("LANG_DELETE_SELECTED_IMAGE"), new __Symbol("DELETEIMAGE"), 1, false), new __Usual(oDelPB) }));
        AAdd(this.aContextMenuIdButtonMap, new __Array(new __Usual[] { oMenu.AddItem(Language.GetLang("LANG_ADD_IMAGES"), new __Symbol("ADDIMAGE"), 1, false), new __Usual(oUploadPB) }));
        AAdd(this.aContextMenuIdButtonMap, new __Array(new __Usual[] { oMenu.AddItem(Language.GetLang("LANG_COPY"), new __Symbol("COPYIMAGE"), 3, false), new __Usual(oCopyPB) }));
        AAdd(this.aContextMenuIdButtonMap, new __Array(new __Usual[] { oMenu.AddItem(Language.GetLang("LANG_SHOW_IMAGE_FULL_SIZE"), new __Symbol("SHOWIMAGEFULLSIZE"), 3, false), new __Usual(oFullSizePB) }));
        this.ContextMenu = new __Usual(oMenu);
    }

    /// <summary>
    /// Collects each dropped file name, one-based up to FileCount, and passes them to _AddImages,
    /// which reports and skips files it cannot load.
    /// </summary>
    [ClipperCallingConvention(new string[] { "oDragEvent" })]
    public override __Usual Drop(params __Usual[] aParams)
    {
        __Usual oDragEvent = (aParams != null && aParams.Length >= 1) ? aParams[0] : __Usual._NIL;
        int i;
        __Usual nCount;
        __Array aFilenames = new __Array(new __Usual[0]);

        nCount = IVarGet(__Usual.ToObject(oDragEvent), "FileCount");
        for (i = 1; (__Usual)i <= nCount; i++)
        {
            AAdd(aFilenames, Send(oDragEvent, "FileName", i));
        }

        this._AddImages((__Usual)aFilenames);
        return __Usual._NIL;
    }

    /// <summary>
    /// Tells the owner its data changed when the note field is edited; changes made by SelectImage
    /// are ignored because lNotify is false then.
    /// </summary>
    [ClipperCallingConvention(new string[] { "oE" })]
    public override __Usual EditChange(params __Usual[] aParams)
    {
        __Usual oE = (aParams != null && aParams.Length >= 1) ? aParams[0] : __Usual._NIL;
        if (IVarGet(__Usual.ToObject(oE), "Control") == new __Usual(this.oSLE) && this.lNotify)
        {
            Send(this.Owner, new __Symbol("NOTIFY"), new __Symbol("EDITED"));
        }
        return __Usual._NIL;
    }

    /// <summary>
    /// With no field data manager there is nothing to load, and the page reports success unchanged.
    /// </summary>
    public override bool Load(Torvoza.Galtenix.Classes.FieldDataManager oFieldDataManager, bool lForceReload)
    {
        if (Empty(oFieldDataManager))
        {
            return true;
        }
        return this.LoadFromItem(oFieldDataManager.Item, lForceReload);
    }

    /// <summary>
    /// Replaces the shown list with the item's pictures and selects the first, returning true on
    /// every path. The same item without lForceReload, or controls not yet drawn, leaves everything
    /// as it was, including oItem.
    /// </summary>
    public virtual bool LoadFromItem(Torvoza.Galtenix.Classes.DBItem oItem, bool lForceReload)
    {
        if (!Empty(this.oItem) && (object)this.oItem == (object)oItem && !lForceReload)
        {
            return true;
        }
        if (!lControlsDrawn)
        {
            return true;
        }
        this.oItem = oItem;
        if (Empty(this.oItem))
        {
            // No item gives an empty list, which RefreshImageInfo shows as the no-images state.
            this.aImages = new __Array(new __Usual[0]);
        }
        else
        {
            this.aImages = this.oItem.Images;
        }

        this.RefreshImageInfo();

        if (ALen(this.aImages) > 0)
        {
            this.SelectImage(1);
        }
        return true;
    }

    /// <summary>
    /// Returns the pictures whose Editable is false, in list order.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual __Array ReadonlyImages(params __Usual[] aParams)
    {
        __Array aImagesReadonly = new __Array(new __Usual[0]);
        int nImages;
        int x;
        nImages = (int)ALen(aImages);
        for (x = 1; x <= nImages; x++)
        {
            Torvoza.Galtenix.Classes.DBItemPicture oImage = (Torvoza.Galtenix.Classes.DBItemPicture)__Usual.ToObject(aImages[x - 1]);
            if (!oImage.Editable)
            {
                AAdd(aImagesReadonly, new __Usual(oImage));
            }
        }
        return aImagesReadonly;
    }

    /// <summary>
    /// Before the context menu opens, copies each mapped button's enabled state to its menu item,
    /// so the menu offers only what the buttons allow.
    /// </summary>
    [ClipperCallingConvention(new string[] { "oME" })]
    public override __Usual MenuInit(params __Usual[] aParams)
    {
        __Usual oME = (aParams != null && aParams.Length >= 1) ? aParams[0] : __Usual._NIL;
        uint n, nLen;
        if (!Empty(oME) && IsInstanceOfUsual(IVarGet(__Usual.ToObject(oME), "Menu"), "_MENU"))
        {
            _Menu oMenu = (_Menu)__Usual.ToObject(IVarGet(__Usual.ToObject(oME), "Menu"));
            nLen = ALen(aContextMenuIdButtonMap);
            for (n = 1; n <= nLen; n++)
            {
                if (!Empty(((IIndexer)aContextMenuIdButtonMap[(int)n - 1])[1]))
                {
                    if (Library_XSharp.Functions.Control_IsDisabled((PushButton)__Usual.ToObject(((IIndexer)aContextMenuIdButtonMap[(int)n - 1])[1])))
                    {
                        oMenu.DisableItem(((IIndexer)aContextMenuIdButtonMap[(int)n - 1])[0]);
                    }
                    else
                    {
                        oMenu.EnableItem(((IIndexer)aContextMenuIdButtonMap[(int)n - 1])[0]);
                    }
                }
            }
        }
        return __Usual._NIL;
    }

    /// <summary>
    /// Steps forward and wraps from the last picture to the first.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void NextImage(params __Usual[] aParams)
    {
        if (this.nSelectedImage == (int)ALen(this.aImages))
        {
            this.SelectImage(1);
        }
        else
        {
            this.SelectImage(this.nSelectedImage + 1);
        }
    }

    /// <summary>
    /// Steps back and wraps from the first picture to the last.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void PreviousImage(params __Usual[] aParams)
    {
        if (this.nSelectedImage == 1)
        {
            this.SelectImage((int)ALen(this.aImages));
        }
        else
        {
            this.SelectImage(this.nSelectedImage - 1);
        }
    }

    /// <summary>
    /// Sets visibility and enabled state of the controls from the list size, the read-only flag and
    /// the selected picture. With no pictures it frees the shown image and shows the no-images
    /// label; next and previous need at least two pictures.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void RefreshImageInfo(params __Usual[] aParams)
    {
        uint nLen;
        nLen = ALen(aImages);
        if (nLen > 0)
        {
            oImgControl.Show();
            oImageDescFT.Show();
            oNoImageFT.Hide();
            oSLE.Show();
            oSavePB.Enable();
            oCopyPB.Enable();
            oFullSizePB.Enable();
            // An unset selection counts as editable, so after adding to an empty list the edit
            // controls start enabled, and SelectImage then sets them from the chosen picture.
            if (!lIsReadOnly && (Empty(oSelectedImage) || oSelectedImage.Editable))
            {
                oSLE.Enable();
                oDelPB.Enable();
                oRotate.Enable();
            }
            else
            {
                oSLE.Disable();
                oDelPB.Disable();
                oRotate.Disable();
            }
        }
        else
        {
            // The current image is destroyed before the reference is dropped, as SelectImage does
            // when it swaps images.
            if (!Empty(oImgControl.Image))
            {
                oImgControl.Image.Destroy();
            }
            oImgControl.Image = null;
            oImgControl.Hide();
            oImageDescFT.Hide();
            oSLE.Hide();
            oNoImageFT.Show();
            oSavePB.Disable();
            oCopyPB.Disable();
            oFullSizePB.Disable();
            oDelPB.Disable();
            oRotate.Disable();
        }
        if (nLen > 1)
        {
            oNextPB.Enable();
            oPrevPB.Enable();
        }
        else
        {
            oNextPB.Disable();
            oPrevPB.Disable();
        }
        RefreshMoveButtons();
        if (lIsReadOnly)
        {
            oUploadPB.Disable();
        }
        else
        {
            oUploadPB.Enable();
        }
    }

    /// <summary>
    /// Move buttons need at least two pictures, write access and an editable selection. Up also
    /// needs the selection past the first N+1 slots, N being the number of non-editable pictures:
    /// with 2 such pictures, slots 1 to 3 cannot move up and slot 4 can. Down needs a slot before
    /// the last.
    /// </summary>
    private void RefreshMoveButtons()
    {
        bool lCanBeMoved = ALen(aImages) > 1 && !lIsReadOnly;
        if (!Empty(oSelectedImage) && !oSelectedImage.Editable)
        {
            lCanBeMoved = false;
        }
        if (lCanBeMoved && this.nSelectedImage > ALen(ReadonlyImages()) + 1)
        {
            this.oMoveImagePositionUpPB.Enable();
        }
        else
        {
            this.oMoveImagePositionUpPB.Disable();
        }
        if (lCanBeMoved && this.nSelectedImage < ALen(this.aImages))
        {
            this.oMoveImagePositionDownPB.Enable();
        }
        else
        {
            this.oMoveImagePositionDownPB.Disable();
        }
    }

    /// <summary>
    /// Rotates the selected picture with RotateDeg(-90), stores it through UpdateImage and reloads
    /// it via SelectImage so the control shows the stored result.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void Rotate(params __Usual[] aParams)
    {
        Library_XSharp.Functions.ShowWaitCursor();

        if (Empty(oSelectedImage))
        {
            Library_XSharp.Functions.ShowNormalCursor();
            return;
        }

        FabPaintLib oImage;

        oImage = oSelectedImage.GetImage();
        oImage.RotateDeg(-90d, 0u);
        oSelectedImage.UpdateImage(oImage);
        SelectImage(nSelectedImage);
        oPointer = new Pointer(6);
    }

    /// <summary>
    /// Runs the base save, then copies the note field into the selected picture and calls SAVE on
    /// every picture, so notes and positions of all entries are written, not just the selected one.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public override bool Save(params __Usual[] aParams)
    {
        base.Save();

        if (!Empty(oSelectedImage))
        {
            oSelectedImage.Note = (string)oSLE.TextValue;
            ASend(aImages, "SAVE");
        }
        return true;
    }

    /// <summary>
    /// Writes the displayed image as a JPEG to a path chosen in a save dialog; a cancelled dialog
    /// writes nothing.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void SaveImage(params __Usual[] aParams)
    {
        Library_XSharp.Functions.ShowWaitCursor();

        SaveAsDialog oSaveAsDialog = new SaveAsDialog(new __Usual(this), "*.jpg");

        if (oSaveAsDialog.Show() && !Empty(oSaveAsDialog.FileName))
        {
            oImgControl.Image.SaveAsJPEG((string)oSaveAsDialog.FileName);
        }

        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// Shows the picture at one-based nIndex. An empty list only logs, and an index outside
    /// 1..count is logged and replaced by 1. If loading throws or returns null, the old picture
    /// stays shown and selected; otherwise the old image is destroyed and the selection fields,
    /// caption and note are updated.
    /// </summary>
    public virtual void SelectImage(int nIndex)
    {
        uint nLen;
        Torvoza.Galtenix.Classes.DBItemPicture oPictureItem;

        nLen = ALen(this.aImages);

        if (nLen == 0)
        {
            Library_XSharp.Functions.DebugOutput("ERROR. No images in list. Not selecting");
            return;
        }
        else if (nIndex <= 0 || nIndex > (int)nLen)
        {
            Library_XSharp.Functions.DebugOutput("ERROR. Index out of bounds: Setting 1. Got: " + AsString(nIndex));
            nIndex = 1;
        }

        // The note is stored into the picture being left, so it is not lost when the field is
        // refilled; Save writes it out later.
        if (!Empty(this.oSelectedImage))
        {
            oSelectedImage.Note = (string)oSLE.TextValue;
        }

        oPictureItem = (Torvoza.Galtenix.Classes.DBItemPicture)__Usual.ToObject(this.aImages[nIndex - 1]);
        FabPaintLib oImage;
        try
        {
            oImage = oPictureItem.GetImage();
        }
        catch (Exception exc)
        {
            Library_XSharp.Functions.DebugOutput("ERROR. An exception was thrown when loading image: " + AsString(nIndex) + " - " + exc.Message);
            return;
        }

        if (oImage == null)
        {
            return;
        }

        if (!Empty(this.oImgControl.Image))
        {
            this.oImgControl.Image.Destroy();
        }
        this.oImgControl.Image = oImage;
        this.oSelectedImage = oPictureItem;
        this.nSelectedImage = nIndex;
        RefreshMoveButtons();
        // The caption reads, for example, picture 2 of 5, followed by the picture's time and user,
        // with the words taken from the language table.
        this.oImageDescFT.TextValue = Language.GetLang("LANG_PICTURE") + " " + AsString(this.nSelectedImage) + " " + Language.GetLang("LANG_OF") + " " + AsString(nLen) + ": " + Language.GetLang("LANG_DATE") + ": " + oSelectedImage.Time + " " + Language.GetLang("LANG_USER") + ": " + oSelectedImage.User;

        // lNotify stays off while the note is filled so EditChange does not report it, and is
        // turned back on at the end.
        this.lNotify = false;
        oSLE.TextValue = oSelectedImage.Note;

        // The edit controls follow both the page's read-only mode and the picture's own Editable
        // flag.
        if (this.lIsReadOnly || !oSelectedImage.Editable)
        {
            this.oDelPB.Disable();
            this.oSLE.Disable();
            this.oRotate.Disable();
        }
        else
        {
            this.oDelPB.Enable();
            this.oSLE.Enable();
            this.oRotate.Enable();
        }

        this.lNotify = true;
    }

    /// <summary>
    /// Turning read-only on disables file dropping and, once controls exist, refreshes button
    /// states; setting the current value again does nothing.
    /// </summary>
    public override void SetReadOnly(bool lValue)
    {
        if (this.lIsReadOnly == lValue)
        {
            return;
        }
        this.EnableDragDropClient(!lValue);
        this.lIsReadOnly = lValue;
        if (this.lControlsDrawn)
        {
            this.RefreshImageInfo();
        }
    }

    /// <summary>
    /// Opens a separate window, owned by the project's shell window, with a copy of the displayed
    /// image, but only when an image is shown and valid.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void ShowImageFullSize(params __Usual[] aParams)
    {
        FabPaintLib oImage = this.oImgControl.Image;
        if (!Empty(oImage) && oImage.IsValid)
        {
            new ImageWindow(new __Usual(this.oProject.ShellWindow), new __Usual(oImage.Copy(0))).Show();
        }
    }
}
