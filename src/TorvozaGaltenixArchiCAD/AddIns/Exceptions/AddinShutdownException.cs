using System;
using Torvoza.Galtenix.ArchiCAD;

namespace AddIns.Exceptions {
	/// <summary>
	/// Raised when the add-in has to shut down (see ArchicadExitProcedure): an add-on error, so the
	/// error handler lets it pass without a message box or a bug report.
	/// </summary>
	public class AddinShutdownException : AddOnException {
		public AddinShutdownException(string message, Exception innerException) : base(message, innerException) {
		}
	}
}
