/*
 * Shared error callback that throws an AddOnException, falling back to a localized not-responding
 * text when the error is null.
 */
using Torvoza.Galtenix.Library;
using System;

namespace Torvoza.Galtenix.ArchiCAD {
	public static class ArchicadWcfError {
		public static Action<string> Action { get; } = new Action<string>(error => {
			throw new AddOnException(error ?? Languages.Language.GetLang("LANG_GALTENIX_IS_NOT_RESPONDING_RESTART"));
		});
	}
}
