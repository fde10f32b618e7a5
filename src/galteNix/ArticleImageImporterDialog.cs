/*
 * Imports image files from a folder as article images. It follows the same starter check and
 * file-name matching as the document importer. Existing images can be deleted once per article per
 * run. Each file is inserted as a new image that carries the comment field as its note. The dialog
 * closes only when the run logged no errors and imported at least one image.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;
using Desktop.Common.Dialogs.Legacy;

public class ArticleImageImporterDialogStarter {
	protected Torvoza.Galtenix.Classes.Project oProject;
	public virtual void Start(Torvoza.Galtenix.Classes.Project oProject) {
		this.oProject = oProject;

		if (Empty(IVarGet(oProject.RoomManager, "LevelNames"))) {
			Library_XSharp.Functions.InformationBox(Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED"), Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"), null);
			return;
		}

		// BuildWindow relies on the oProject stored here, so the service must call it after Start.
		VulcanDialogService.ShowDialog(BuildWindow);
	}

	public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, System.Collections.Generic.IEnumerable<Object> oDialogParams) {
		return new ArticleImageImporterDialog(oParentPointer, this.oProject);
	}
}

public class ArticleImageImporterDialog : ArticleImporterDialog, IVulcanDialog {

	private EventHandler<Int32> eDialogClosingEvent;

	public virtual EventHandler<Int32> DialogClosingEvent {
		get { return eDialogClosingEvent; }
		set { eDialogClosingEvent = value; }
	}

	public virtual void Focus() {
		this.SetFocus();
	}

	public virtual unsafe IntPtr GetHandle() {
		return (IntPtr)this.Handle();
	}

	public virtual string GetCaption() {
		return this.Caption;
	}


	/// <summary>
	/// Closing raises DialogClosingEvent with the first argument as an Int32 before the base class
	/// ends the dialog.
	/// </summary>
	public override __Usual EndDialog(params __Usual[] args) {
		__Usual nResult = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		if (eDialogClosingEvent != null) {
			eDialogClosingEvent(this, (Int32)nResult);
		}
		return base.EndDialog(nResult);
	}


	public ArticleImageImporterDialog(IntPtr oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, oProject) {
		this.Caption = Languages.Language.GetLang("LANG_IMPORT_ARTICLE_IMAGES");
		this.Initialize(Languages.Language.GetLang("LANG_DELETE_EXISTING_IMAGES"), Languages.Language.GetLang("LANG_IMAGE_IMPORT_IMAGE_COMMENT"));
	}


	public override void DoActions() {
		string cFilePath = "", cFileName = "";
		ProgressBarDialog oProgDlg;
		__Array oArticles;
		Torvoza.Galtenix.Classes.Article oArticle;
		int nRow, nCnt, nMax;
		System.Collections.Generic.HashSet<int> oDeleteExistingArticles;

		Library_XSharp.Functions.ShowWaitCursor();

		Torvoza.Galtenix.Classes.MsgLogger oLogger = new Torvoza.Galtenix.Classes.MsgLogger();
		oDeleteExistingArticles = new System.Collections.Generic.HashSet<int>();
		__Array aFiles = new __Array(new __Usual[0]);
		// The semicolon-separated extension list, written with leading dots, limits the gathered
		// files to common image formats.
		_GetFiles((string)oGEFolderButton.Value, (bool)oGEIncludeSubDirs.Value, ".JPG;.JPEG;.GIF;.BMP;.TIFF;.TIF;.PNG", aFiles);
		string[] aSeperator = new string[] { (string)oGESplitChar.Control.TextValue };
		bool lDeleteExisting = (bool)oGEDeleteExisting.Value;
		Torvoza.Galtenix.Classes.DBItemPicture oImage;
		nMax = (int)ALen(aFiles);
		oProgDlg = ShowProgress(true, nMax);

		LoadArticleMaps();

		for (nRow = 1; nRow <= nMax; nRow++) {
			if (!lInProgress) {
				break;
			}
			cFilePath = (string)aFiles[nRow - 1];

			oProgDlg.AdvanceAndProgress(cFilePath);

			cFileName = System.IO.Path.GetFileNameWithoutExtension(cFilePath);

			oArticles = null;
			// The last name part that matches an article number decides the articles. With an
			// empty split string, the whole name without extension must match.
			if (aSeperator[0] != "") {
				foreach (string cArticleNo in cFileName.Split(aSeperator, System.StringSplitOptions.RemoveEmptyEntries)) {
					if (oAllArticles.ContainsKey(cArticleNo)) {
						oArticles = oAllArticles[cArticleNo];
					}
				}
			} else {
				if (oAllArticles.ContainsKey(cFileName)) {
					oArticles = oAllArticles[cFileName];
				}
			}

			if (Empty(oArticles)) {
				oLogger.LogErrNoRow(cFileName + ": " + Languages.Language.GetLang("LANG_ARTICLENONOTFOUND") + ": " + cFilePath);
			} else {
				for (nCnt = 1; nCnt <= ALen(oArticles); nCnt++) {
					oArticle = (Torvoza.Galtenix.Classes.Article)__Usual.ToObject(oArticles[nCnt - 1]);

					if (lDeleteExisting && !oDeleteExistingArticles.Contains(oArticle.ID)) {
						// Hvis lDeleteExisting er korrekt, sletter vi eventuelle bilder på artikkelen før vi laster opp nye.
						if (!oArticle.DeleteImages()) {
							oLogger.LogErrNoRow("Unable to delete imaes on article: " + oArticle.ArticleNumber);
							// If deletion fails, the article is not added to the set, so no image
							// is inserted for it now. Deletion is tried again when a later file
							// matches the same article.
							continue;
						}
						oDeleteExistingArticles.Add(oArticle.ID);
					}

					// The note comes from oGEComment.Value and is set even when empty. The image
					// is then inserted with the id that _GetItemId returns for this article.
					oImage = oArticle.NewImageObjectInFront;
					oImage.Note = (string)oGEComment.Value;

					if (!oImage.InsertImage((__Usual)cFilePath, oImage._GetItemId(oArticle))) {
						oLogger.LogErrNoRow(Languages.Language.GetLang("LANG_ERROR_LOADING_IMAGE_FILE") + ": " + cFilePath +
											". " + Languages.Language.GetLang("LANG_ARTICLE") + ": " + oArticle.ArticleNumber);
					} else {
						oLogger.IncreaseAffectedRows(1);
					}
				}
			}
		}

		Library_XSharp.Functions.ShowNormalCursor();
		HideProgress();
		oLogger.ShowMessages(this, this.Caption, Library_XSharp.Functions.StringMerge(Languages.Language.GetLang("LANG_IMPORT_IMAGES_COUNT"), (__Usual)oLogger.AffectedRows));
		// If any error was logged or no image was imported, the dialog stays open after the
		// messages are shown.
		if (oLogger.NoErrors == 0 && oLogger.AffectedRows > 0) {
			EndDialog((__Usual)1);
		}
	}
}
