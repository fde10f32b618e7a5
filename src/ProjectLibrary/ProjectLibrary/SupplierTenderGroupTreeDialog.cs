using System;
using System.Windows.Forms;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes

public class SupplierTenderGroupTreeDialog : TenderGroupTreeDialog
{
    /// <summary>
    /// Win32 TreeView style that shows a checkbox on each item.
    /// </summary>
    private const int TVS_CHECKBOXES = 0x0100;

    /// <summary>The tender group chooser of the supplier register (see TenderGroupTreeDialog).</summary>
    public SupplierTenderGroupTreeDialog(Window oOwner, Project oProject)
        : base(oOwner, oProject)
    {
    }

    public override void LevelItemChanged(LevelItem oLVI, TreeViewItem oOldTVI, TreeViewItem oNewTVI)
    {
        // In checkbox mode the selection comes from the checked items, so single-item OK
        // validation is skipped.
        if (oTreeWindow.TreeView.HasStyle(TVS_CHECKBOXES))
            return;

        if (XSharp.RT.Functions.IsInstanceOf(oLVI, (string)h._tendergroup))
        {
            var oTenderGroup = (TenderGroup)oLVI;
            {
                // Without checkboxes, OK is enabled only for a type 2 group, which then becomes
                // oTGI; any other item disables it.
                if (oTenderGroup.Type == 2)
                {
                    oOkButton.Enable();
                    this.oTGI = oTenderGroup;

                    return;
                }
            }
        }

        oOkButton.Disable();
    }
}
