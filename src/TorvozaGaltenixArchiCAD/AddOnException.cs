using System;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// An error that ends the add-in's current work for the user: the error handler lets it pass
	/// without a message box or a bug report.
	/// </summary>
	public class AddOnException : Exception {
		public AddOnException(string message) : base(message) {
		}

		public AddOnException(string message, Exception innerException) : base(message, innerException) {
		}
	}
}
