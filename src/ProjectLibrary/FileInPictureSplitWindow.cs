/*
 * Handles files dropped on a file-record list: each file that FabPaintLib can load as a valid
 * image goes to the picture window, and all others are added as project files through New.
 * oPictureWindow must be set before a drop that includes images.
 */
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using Domain.DynGui;
using static XSharp.RT.Functions;

public class FileInPictureSplitWindow : FileRecordListWindow
{
    protected PictureWindow oPictureWindow;

    public override __Usual Drop(params __Usual[] a)
    {
        __Usual oDragEvent = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        int nCount;
        int i;
        __Array aOtherFiles;
        __Array aPictureFiles;

        aOtherFiles = new __Array();
        aPictureFiles = new __Array();

        if (Empty(oDragEvent))
        {
            return __Usual._NIL;
        }

        // FileCount is read late-bound; an empty event or a count of zero returns at once.
        nCount = (int)IVarGet(__Usual.ToObject(oDragEvent), "FileCount");

        if (nCount == 0)
        {
            return __Usual._NIL;
        }

        for (i = 1; i <= nCount; i++)
        {
            FabPaintLib oPictureTest;

            // Each file is opened only to test whether it is a valid image; the file indices run
            // from 1 to the count.
            oPictureTest = new FabPaintLib(Send(oDragEvent, "FileName", i), this);

            if (oPictureTest != null && oPictureTest.IsValid)
            {
                AAdd(aPictureFiles, Send(oDragEvent, "FileName", i));
            }
            else
            {
                AAdd(aOtherFiles, Send(oDragEvent, "FileName", i));
            }
        }

        if (ALen(aPictureFiles) > 0)
        {
            oPictureWindow._AddImages(aPictureFiles);
        }

        if (ALen(aOtherFiles) > 0)
        {
            this.New(aOtherFiles); // Add files to project
        }
        return __Usual._NIL;
    }
}
