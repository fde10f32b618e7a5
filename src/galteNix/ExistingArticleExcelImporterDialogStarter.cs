/*
 * Opens an ExistingArticleExcelImporterDialog for the project only when its room manager has level
 * names. Otherwise an information box reports that no levels are defined.
 */
using System;
using System.Collections.Generic;
using static XSharp.RT.Functions;
using Desktop.Common.Dialogs.Legacy;

public class ExistingArticleExcelImporterDialogStarter {
	protected Torvoza.Galtenix.Classes.Project oProject;

	public virtual void Start(Torvoza.Galtenix.Classes.Project oProject) {
		this.oProject = oProject;
		if (Empty(IVarGet(oProject.RoomManager, "LevelNames"))) {
			Library_XSharp.Functions.InformationBox(Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED"), Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"), null);
			return;
		}

		VulcanDialogService.ShowDialog(BuildWindow);
	}

	public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, System.Collections.Generic.IEnumerable<Object> oDialogParams) {
		return new ExistingArticleExcelImporterDialog(oParentPointer, oProject);
	}
}
