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
		protected __Array aLevels;


        /// <summary>
        /// Set only by Ok. After Cancel it keeps whatever value it held before.
        /// </summary>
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
			// Result 0 means cancelled. Ok ends the dialog with 1.
			this.EndDialog(0);
		}

		/// <summary>
		/// The Ok method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { })]
		public virtual void Ok(params __Usual[] args)
		{
			// The selection is copied from the second tree before the dialog ends, so callers can
			// read it after a result of 1.
			aLevels = oSelectedTreeWindow.SelectedLevels;
			this.EndDialog(1);
		}

		/// <summary>
		/// The Remove method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { })]
		public virtual void Remove(params __Usual[] args)
		{
			// Removal is handled by the selected-items tree.
			oSelectedTreeWindow.Remove();
		}
	}

}
