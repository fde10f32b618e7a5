/*
 * Modal chooser that pairs a SelectTdbFolderTreeWindow of available folders with a
 * TdbSelectedFolderTreeWindow of chosen ones and links the first to the second, so picks flow left
 * to right. Its four buttons are named after the methods Add, Remove, Ok and Cancel, which forward
 * to the two windows or end the dialog. Ok copies the right-hand window's SelectedLevels into
 * aLevels and closes with 1. Cancel closes with 0 and leaves aLevels unset.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Domain;
using VO;
using XSharp;
using XSharp.Internal;


using Control = VO.Control;
using DataDialog = VO.DataDialog;
using Dimension = VO.Dimension;
using Error = VO.Error;
using Menu = VO.Menu;
using MultiLineEdit = VO.MultiLineEdit;
using Point = System.Drawing.Point;
using PushButton = VO.PushButton;
using ResourceID = VO.ResourceID;
using RadioButton = VO.RadioButton;
using RadioButtonGroup = VO.RadioButtonGroup;
using SystemMenu = VO.SystemMenu;
using TreeView = VO.TreeView;
using TreeViewItem = VO.TreeViewItem;
using Window = VO.Window;
namespace VO
{
/// <summary>
/// The TdbChooseFolderTreeDialog class.
/// </summary>
public class TdbChooseFolderTreeDialog : ResizableDialog
	{
		protected PushButton oOKButton;
		protected PushButton oCancelButton;
		protected SelectTdbFolderTreeWindow oTreeWindow;
		protected TdbSelectedFolderTreeWindow oSelectedTreeWindow;
		protected Torvoza.Galtenix.Classes.Project oProject;
		/// <summary>
		/// Result of the dialog, null until Ok runs and therefore still null after Cancel.
		/// </summary>
		protected __Array aLevels;

		/// <summary>
		/// TdbChooseFolderTreeDialog(oOwner, oProject, lGetOnlyComponentFolders, aSelectedLevels): the
		/// folder tree (left; Add or a double-click chooses a folder) beside the chosen folders
		/// (right; Remove), which start as aSelectedLevels; Ok hands them over (SelectedLevels).
		/// </summary>
		public TdbChooseFolderTreeDialog(object oOwner, Torvoza.Galtenix.Classes.Project oProject, bool lGetOnlyComponentFolders, __Array aSelectedLevels)
			: base(oOwner, "IDD_DEFDLG", true)
		{
			this.oProject = oProject;
			this.Caption = Languages.Language.GetLang("LANG_CHOOSE");
			// Both trees are 290 by 390 at y 40, placed at x 5 and x 310, with the buttons in a
			// row above them at y 8.
			this.Size = new Dimension(620, 480);
			oTreeWindow = new SelectTdbFolderTreeWindow(this, oProject, lGetOnlyComponentFolders);
			oTreeWindow.Origin = new Point(5, 40);
			oTreeWindow.Size = new Dimension(290, 390);
			oSelectedTreeWindow = new TdbSelectedFolderTreeWindow(this, oProject);
			oSelectedTreeWindow.Origin = new Point(310, 40);
			oSelectedTreeWindow.Size = new Dimension(290, 390);
			// The link must exist before any pick, and this assignment compiles only because
			// TdbSelectedFolderTreeWindow is a SelectedLevelItemTreeWindow.
			oTreeWindow.oSelectedWindow = oSelectedTreeWindow;
			// Preselected levels are added one by one; a null array adds nothing, and the 1-based
			// counter is shifted down by one for the 0-based indexer.
			for (int i = 1; aSelectedLevels != null && i <= (int)XSharp.RT.Functions.ALen(aSelectedLevels); i++)
			{
				oSelectedTreeWindow.AddLevelItem((Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(aSelectedLevels[i - 1]));
			}
			var oAddButton = new PushButton(this, -1, new Point(5, 8), new Dimension(80, 24), Languages.Language.GetLang("LANG_ADD"));
			// Each button's HyperLabel name matches the method of this class it stands for: Add,
			// Remove, Ok or Cancel.
			oAddButton.HyperLabel = new HyperLabel(new __Symbol("Add"), Languages.Language.GetLang("LANG_ADD"));
			var oRemoveButton = new PushButton(this, -1, new Point(310, 8), new Dimension(80, 24), Languages.Language.GetLang("LANG_REMOVE"));
			oRemoveButton.HyperLabel = new HyperLabel(new __Symbol("Remove"), Languages.Language.GetLang("LANG_REMOVE"));
			oOKButton = new PushButton(this, 1, new Point(430, 8), new Dimension(80, 24), Languages.Language.GetLang("LANG_OK"));
			oOKButton.HyperLabel = new HyperLabel(new __Symbol("Ok"), Languages.Language.GetLang("LANG_OK"));
			oCancelButton = new PushButton(this, 2, new Point(520, 8), new Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
			oCancelButton.HyperLabel = new HyperLabel(new __Symbol("Cancel"), Languages.Language.GetLang("LANG_CANCEL"));
		}


        public virtual __Array SelectedLevels
         { 
             get
             {
                 return aLevels;
             }
         }




		/// <summary>
		/// The Add method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { })]
		public virtual void Add(params __Usual[] args)
		{
			oTreeWindow.Add();
		}

		/// <summary>
		/// The Cancel method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { })]
		public virtual void Cancel(params __Usual[] args)
		{
			this.EndDialog(0);
		}

		/// <summary>
		/// The Ok method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { })]
		public virtual void Ok(params __Usual[] args)
		{
			// Reads the right-hand tree once, as it stands when Ok is pressed, and then closes
			// with result 1.
			aLevels = oSelectedTreeWindow.SelectedLevels;
			this.EndDialog(1);
		}

		/// <summary>
		/// The Remove method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { })]
		public virtual void Remove(params __Usual[] args)
		{
			oSelectedTreeWindow.Remove();
		}
	}

}
