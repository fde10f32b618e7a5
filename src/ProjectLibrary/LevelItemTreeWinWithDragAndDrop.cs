/*
 * Handles the tree window's side of a drag-and-drop move. While dragging, it highlights the tree
 * item under the pointer. On release, it asks the user to confirm and moves the dragged records
 * under the level item they were dropped on. Both mouse handlers take a pointer position plus an
 * offset, correct the offset by this window's origin Y and hit-test the tree view. DoMove walks
 * the dragged records in order and shows progress, stopping at the first record that fails to
 * move.
 */
#pragma warning disable 1591

using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Torvoza.Galtenix.Classes;
using Desktop.Common.Login;
using Infrastructure;
using XSharp;
using Domain;
using VO;
using XSharp.RDD.Enums;
using static Library_XSharp.Functions;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

public class LevelItemTreeWinWithDragAndDrop : LevelItemTreeWindow
{
    public virtual void DoMouseButtonUp(MouseEvent oMouseEvent, __Array aObjects, int nOffset)
    {
        TreeViewItem oTreeItem;

        // The offset is reduced by this window's Origin Y before it is added to the pointer's Y.
        // For example, nOffset 0, Origin.Y 40 and pointer Y 100 give a hit-test at Y 60.
        nOffset = (int)((__Usual)nOffset - IVarGet(__Usual.ToObject(this.Origin), "Y"));
        oTreeItem = (TreeViewItem)__Usual.ToObject(this.TreeView.GetItemAtPosition(new Point(oMouseEvent.Position.X, oMouseEvent.Position.Y + nOffset)));
        if (! Empty((object)oTreeItem))
        {
            // Drops onto anything other than a level item, or with nothing dragged, end here
            // after clearing the drop highlight.
            if (!IsInstanceOfUsual(oTreeItem.Value, "LEVELITEM") ||  ALen(aObjects) == 0)
            {
                this.TreeView.SelectItem(new __Usual[]{__Usual._NIL, new __Symbol("DROPHIGHLIGHT"), false});
                return;
            }
            // A successful move selects the drop target. Whether or not the move succeeds, the
            // drop highlight is then cleared below.
            if (this.DoMove(aObjects, (LevelItem)__Usual.ToObject(oTreeItem.Value)))
            {
                this.TreeView.SelectItem(new __Usual[]{oTreeItem});
            }
        }
        // Reached when no item is under the pointer or after a drop attempt. Together with the
        // early exit above, every path clears the drop highlight.
        this.TreeView.SelectItem(new __Usual[]{__Usual._NIL, new __Symbol("DROPHIGHLIGHT"), false});
    }

   /// <summary>
   /// Called repeatedly during a drag. It returns true only when an item is under the pointer, and
   /// the split window uses that answer to choose between the arrow and the no-entry cursor.
   /// </summary>
   public virtual bool DoMouseDrag(MouseEvent oMouseEvent, __Array aObjects, int nOffset)
   {
      TreeViewItem oTreeItem;

      nOffset = (int)((__Usual)nOffset - IVarGet(__Usual.ToObject(this.Origin), "Y"));

      oTreeItem = (TreeViewItem)__Usual.ToObject(this.TreeView.GetItemAtPosition(new Point(oMouseEvent.Position.X, oMouseEvent.Position.Y + nOffset)));

      if (oTreeItem != null)
      {
         // The item is scrolled into view before it is highlighted, so hovering near an edge
         // reveals it.
         this.TreeView.EnsureVisible(oTreeItem.NameSym);

         this.TreeView.SelectItem(new __Usual[]{oTreeItem.NameSym, new __Symbol("DROPHIGHLIGHT")});
         return true;
      }
      else
      {
         this.TreeView.SelectItem(new __Usual[]{__Usual._NIL, new __Symbol("DROPHIGHLIGHT"), false});
      }

      return false;
   }

   /// <summary>
   /// Returns false when the user declines the confirmation or when any MoveTo fails. Records moved
   /// before a failure are not undone here.
   /// </summary>
   public virtual bool DoMove(__Array aObjects, LevelItem oToLevelItem)
   {
      int i, j;
      DBRecord oDBChild;
      ProgressBarDialog oDlg;
      bool nOk = false;

      if (YesNoBox(Languages.Language.GetLang("LANG_MOVE"),Languages.Language.GetLang("LANG_MOVE"),this) == true)
      {
         nOk = true;
         oDlg = new ProgressBarDialog(this);
         i = (int)ALen(aObjects);
         oDlg.Range = new VO.Range(0, i);
         oDlg.Caption = Languages.Language.GetLang("LANG_MOVING");
         oDlg.Show(3);

         for (j = 1; j <= i; j++)
         {
             // aObjects is indexed from zero while j counts from 1, hence j - 1.
             oDBChild = (DBRecord)__Usual.ToObject(aObjects[j - 1]);
             // The position counts records handled so far, including the current one; with 3
             // records the range is 0 to 3 and the bar fills at 3.
             oDlg.Position = j;
             oDlg.AppendProgress(oDBChild.Name);
             if (! oToLevelItem.MoveTo(oDBChild))
             {
                nOk = false;
                break;
             }
         }

         // Closes the dialog both after a full pass and after a failed move breaks the loop.
         oDlg.EndDialog(1);
      }

      return nOk;
   }
}
