/*
 * A tree folder that holds two counts set by callers: its components, and those components that
 * have files. It shows both counts as strings and uses them to choose the folder's tree icon. The
 * setters are write-only, so the counts stay 0 until a caller sets them.
 */
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using XSharp;
using System.ServiceModel;
using System.Security;
using XSharp.RDD;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbCompOrSysClassificationFolder : TdbGroupByFolder
	{
		public TdbCompOrSysClassificationFolder(XSharp.__Usual nId, XSharp.__Usual cName, XSharp.__Usual oProject) : base(nId, cName, oProject)
		{
		}

		#region Private Data
		protected int nNoComponents;
		protected int nNoComponetsWithFiles;
		#endregion

		#region Properties
		public virtual int NoComponents
		{
			set
			{
				int uValue;
				uValue = value;
				this.nNoComponents = uValue;
			}
		}

		public override string NoComponentsStr
		{
			get
			{
				return (XSharp.RT.Functions.AsString(nNoComponents));
			}
		}

		public virtual int NoComponentsWithFiles
		{
			set
			{
				int uValue;
				uValue = value;
				this.nNoComponetsWithFiles = uValue;
			}
		}

		public override string NoComponentsWithFilesStr
		{
			get
			{
				return (XSharp.RT.Functions.AsString(nNoComponetsWithFiles));
			}
		}

		public override int TreeImageIndex
		{
			get
			{
				// The icon shows how many components have files. No component with files gives 2.
				// Some with files, such as 2 of 5, gives 3. Equal counts give 4. When both counts
				// are 0 the result is 2.
				if (nNoComponetsWithFiles > 0)
				{
					if (nNoComponents == nNoComponetsWithFiles)
					{
						return 4;
					}
					return 3;
				}
				return 2;
			}
		}
		#endregion
	}
}
