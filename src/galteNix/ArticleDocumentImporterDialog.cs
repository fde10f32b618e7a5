/*
 * Imports a folder of files as article documents. The starter opens the dialog only when the
 * project's room manager has level names, and hands BuildWindow to VulcanDialogService. DoActions
 * matches each file name to article numbers and can clear a matched article's documents once per
 * run. It then replaces a document with the same name or uploads a new one, and logs each result.
 */
using System;
using System.Collections.Generic;
using XSharp;
using static XSharp.RT.Functions;
using Desktop.Common.Dialogs.Legacy;

public class ArticleDocumentImporterDialogStarter {
	protected Torvoza.Galtenix.Classes.Project oProject;
	public virtual void Start(Torvoza.Galtenix.Classes.Project oProject) {
		this.oProject = oProject;

		if (Empty(IVarGet(oProject.RoomManager, "LevelNames"))) {
			Library_XSharp.Functions.InformationBox(Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED"), Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"), null);
			return;
		}

		// BuildWindow reads the oProject stored above, so Start must run before the service calls
		// it.
		VulcanDialogService.ShowDialog(BuildWindow);
	}

	public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, System.Collections.Generic.IEnumerable<Object> oDialogParams) {
		return new ArticleDocumentImporterDialog(oParentPointer, this.oProject);
	}
}


public class ArticleDocumentImporterDialog : ArticleImporterDialog, IVulcanDialog {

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
	/// DialogClosingEvent subscribers get the first argument as an Int32 before the base class
	/// closes the dialog.
	/// </summary>
	public override __Usual EndDialog(params __Usual[] args) {
		__Usual nResult = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		if (eDialogClosingEvent != null) {
			eDialogClosingEvent(this, (Int32)nResult);
		}
		return base.EndDialog(nResult);
	}


	public ArticleDocumentImporterDialog(IntPtr oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, oProject) {
		this.Caption = Languages.Language.GetLang("LANG_IMPORT_ARTICLE_DOCUMENTS");
		this.Initialize(Languages.Language.GetLang("LANG_DELETE_EXISTING_DOCUMENTS"), Languages.Language.GetLang("LANG_DESCRIPTION"));
	}


	public override void DoActions() {
		string cFilePath = "", cFileName = "";
		ProgressBarDialog oProgDlg;
		__Array oArticles;
		Torvoza.Galtenix.Classes.Article oArticle;
		Torvoza.Galtenix.Classes.FileRecord oFile;
		__Array aFiles = new __Array(new __Usual[0]);
		int nRow = 0;
		int nMax = 0;
		string[] aSeperator;
		string cComment;
		Torvoza.Galtenix.Classes.MsgLogger oLogger;
		HashSet<int> oDeleteExistingArticles = new HashSet<int>();

		Library_XSharp.Functions.ShowWaitCursor();

		oLogger = new Torvoza.Galtenix.Classes.MsgLogger();
		// An empty filter string is passed here, unlike the image importer's extension list, and
		// the count of gathered files sets the progress range.
		_GetFiles((string)oGEFolderButton.Value, (bool)oGEIncludeSubDirs.Value, "", aFiles);
		aSeperator = new string[] { (string)oGESplitChar.Control.TextValue };
		cComment = (string)oGEComment.Control.TextValue;
		bool lDeleteExisting = (bool)oGEDeleteExisting.Value;

		nMax = (int)ALen(aFiles);
		oProgDlg = ShowProgress(true, nMax);

		// Fills oAllArticles, which maps an article number string to an array of articles, so one
		// file can be attached to several articles.
		LoadArticleMaps();

		for (nRow = 1; nRow <= nMax; nRow++) {
			if (!lInProgress) {
				break;
			}
			cFilePath = (string)aFiles[nRow - 1];

			oProgDlg.AdvanceAndProgress(cFilePath);

			cFileName = System.IO.Path.GetFileNameWithoutExtension(cFilePath);

			oArticles = null;
			// With a split string, the name without extension is cut into parts and each part is
			// looked up, and a later matching part overwrites an earlier one. For A1_B2.pdf split
			// on _, with both numbers known, B2's articles are used. Without a split string, the
			// whole name must match.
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
				for (int nCnt = 1; nCnt <= ALen(oArticles); nCnt++) {
					oArticle = (Torvoza.Galtenix.Classes.Article)__Usual.ToObject(oArticles[nCnt - 1]);
					__Array aArticleFiles = oArticle.GetFiles();

					// The HashSet limits deletion to the first time an article is matched in this
					// run, so a second file for the same article does not remove the one just
					// uploaded. Emptying aArticleFiles afterwards makes the name search below find
					// nothing, which forces an upload.
					if (lDeleteExisting && !oDeleteExistingArticles.Contains(oArticle.ID)) {
						for (int nCnt2 = 1; nCnt2 <= ALen(aArticleFiles); nCnt2++) {
							oFile = (Torvoza.Galtenix.Classes.FileRecord)__Usual.ToObject(aArticleFiles[nCnt2 - 1]);
							oFile.Delete();
							oLogger.LogInfo(oArticle.ArticleNumber + ": " + Languages.Language.GetLang("LANG_DELETEDFILE") + " " + oFile.Name);
						}
						aArticleFiles = new __Array(new __Usual[0]);
						oDeleteExistingArticles.Add(oArticle.ID);
					}

					int nFileElement = 0;
					for (int nCnt2 = 1; nCnt2 <= ALen(aArticleFiles); nCnt2++) {
						// Names are compared with their extension, while the article lookup used
						// the name without it.
						if (Library_XSharp.Functions.StrEquals((string)IVarGet(__Usual.ToObject(aArticleFiles[nCnt2 - 1]), "Name"), System.IO.Path.GetFileName(cFilePath))) {
							nFileElement = nCnt2;
							break;
						}
					}
					if (nFileElement > 0) {
						oFile = (Torvoza.Galtenix.Classes.FileRecord)__Usual.ToObject(aArticleFiles[nFileElement - 1]);

						// On a failed replace or upload, continue skips the counter and the
						// description for this article only.
						if (!oFile.ReplaceFile(cFilePath, false)) {
							oLogger.LogErrNoRow("Error occurred, file not uploaded: " + cFilePath);
							continue;
						} else {
							oLogger.LogInfo(oArticle.ArticleNumber + ": " + Languages.Language.GetLang("LANG_REPLACEDFILE") + " " + cFilePath);
						}
					} else {
						oFile = oArticle.NewFile();
						if (!oFile.UploadFile(cFilePath, false)) {
							oLogger.LogErrNoRow("Error occurred, file not uploaded: " + cFilePath);
							continue;
						} else {
							oLogger.LogInfo(oArticle.ArticleNumber + ": " + Languages.Language.GetLang("LANG_UPLOADEDFILE") + " " + cFilePath);
						}
					}
					oLogger.IncreaseAffectedRows(1);
					// An empty comment leaves Description untouched, and no extra Save is made.
					if (!Empty(cComment)) {
						oFile.Description = cComment;
						oFile.Save();
					}
				}
			}
		}

		Library_XSharp.Functions.ShowNormalCursor();
		HideProgress();
		oLogger.ShowMessages(this, this.Caption, Library_XSharp.Functions.StringMerge(Languages.Language.GetLang("LANG_IMPORT_DOCUMENTS_COUNT"), (__Usual)oLogger.AffectedRows));

		// The dialog closes with result 1 whatever errors were logged.
		this.EndDialog((__Usual)1);
	}
}
