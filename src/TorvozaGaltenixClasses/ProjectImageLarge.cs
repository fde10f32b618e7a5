/*
 * Project logo picture that reads the image_large column of the project table with nMaxHeight 250;
 * its Load does nothing and reports success.
 */
#pragma warning disable 1591

using XSharp;
using XSharp.Internal;

namespace Torvoza.Galtenix.Classes 
{
	public class ProjectImageLarge : DBItemPicture
	{

		public ProjectImageLarge(Project oProject, string cID)
			: base( oProject, cID, "", "", "", 0)
		{
			_cImageAtt = "image_large";
			_cTable    = "project";
			nMaxHeight = 250;
		}

		[ClipperCallingConvention(new string[] { })]
		public override bool Load(params __Usual[] args) 
		{
			return true;
		}

	}
}
