/*
 * Lets the user check records in a list window shown inside a dialog. Ok copies the list's checked
 * items into CheckedItems and ends the dialog with 1, while Cancel ends it with 0 and leaves
 * CheckedItems unchanged.
 */
using Array = XSharp.__Array;
using Variant = XSharp.__Usual;
using Library_XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

public class ChooseDBRecordListDialog : DialogWindow {
    protected Project oProject;
    protected DBRecordListWindow oListWin;
    protected OKCancelButtonDrawer oBD;
    protected Array aChecedItems;

    public virtual Array CheckedItems
    {
        get
        {
            return aChecedItems;
        }
    }

    public virtual void Cancel(params Variant[] args)
    {
        this.EndDialog(0);
    }

    public virtual void InitSize(Dimension oDim)
    {
        if (Empty(oDim))
        {
            oDim = new Dimension(700, 500);
        }

        this.Size = oDim;
        // The list fills the dialog less 5 in width and 80 in height, starting 40 down. With the
        // default 700 by 500, the list is 695 by 420.
        this.oListWin.Size = new Dimension(oDim.Width - 5, oDim.Height - 80);
        this.oListWin.Origin = new Point(0, 40);
        this.oListWin.Show();
    }

    public virtual void Ok(params Variant[] args)
    {
        this.aChecedItems = this.oListWin.ItemsChecked;
        this.EndDialog(1);
    }
}
