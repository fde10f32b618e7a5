using System;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// ArchiCAD's model may only be read or changed on ArchiCAD's own thread, when ArchiCAD hands
	/// the add-on its context: work from elsewhere is queued and runs at the next context entry.
	/// </summary>
	public interface IArchiCADContextProxy {
		void ExecuteOnNextContextEntry(Action action);
	}
}
