using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// The progress dialog shown while a document is up- or downloaded: owner, width and height
	/// (Clipper arguments), with the lines of text the file record appends.
	/// </summary>
	public class FileRecordProgressDialog : ProgressBarDialog
	{
		[XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "nWidth", "nHeight" })]
		public FileRecordProgressDialog(params __Usual[] args)
			: base(Arg(args, 0), Arg(args, 1).IsNumeric ? (int)Arg(args, 1) : 320, Arg(args, 2).IsNumeric ? (int)Arg(args, 2) : 90)
		{
		}

		private static __Usual Arg(__Usual[] args, int nIndex)
		{
			return args != null && args.Length > nIndex ? args[nIndex] : __Usual._NIL;
		}
	}
}
