/*
 * Exports every document attached to articles into a folder the user picks. It queries the
 * articles that have rows in article_file_map, builds an Article for each row and saves each of
 * that article's files into the folder. A progress dialog tracks the work and lets the user
 * cancel, and the first failed save stops the export.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;

public class ArticleDocumentExporter {

	private const int ShowMaximized = 3;

	public static void DownloadFiles(Torvoza.Galtenix.Classes.Project oProject) {
		VO.StandardFolderDialog oDlg;
		__Usual cFolderName;
		SQLQuery oSQL;
		Torvoza.Galtenix.Classes.Article oArticle;
		Torvoza.Galtenix.Classes.FileRecord oFile;
		uint u;
		uint uULen;
		__Array oFiles;
		ProgressBarMLDialog oProgDlg;
		bool lErrorHappened;

		oDlg = new VO.StandardFolderDialog(__Usual._NIL, (__Usual)Languages.Language.GetLang("LANG_CHOOSE_FOLDER"));

		oDlg.Show();

		// The assignment keeps the chosen folder; an empty choice returns before the cursor or any
		// dialog is changed.
		if (Empty(cFolderName = oDlg.FolderName)) { return; }

		Library_XSharp.Functions.ShowWaitCursor();

		oProgDlg = new ProgressBarMLDialog(__Usual._NIL, (__Usual)600, (__Usual)300, (__Usual)true, (__Usual)true);
		oProgDlg.Show((__Usual)ShowMaximized);

		oSQL = new SQLQuery("SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, tendergroup_name(a.tender_id) as tender_level_name, (select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, (SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count  FROM article a LEFT JOIN nkkn_group n ON a.nkkn_group=n.code  WHERE article_id IN (SELECT article_id FROM article_file_map) " +
							"ORDER BY article_func_no", null);
		if (!oSQL.Success) {
			oSQL.Close();
			Library_XSharp.Functions.ShowNormalCursor();
			oProgDlg.EndDialog();
			return;
		}

		oProgDlg.Range = new VO.Range((__Usual)1, (__Usual)oSQL.RowCount);
		lErrorHappened = false;
		while (!oSQL.EOF) {

			// A failed save sets lErrorHappened inside the file loop, and a cancel there only
			// breaks that inner loop. The row is still skipped, and this check ends the export on
			// the next pass.
			if (oProgDlg.IsCanceled | lErrorHappened) { break; }

			oArticle = new Torvoza.Galtenix.Classes.Article(Library_XSharp.Functions.FromDBToInt(oSQL.FieldGetByName("article_id")), oProject, oSQL, true);
			oProgDlg.AppendProgress(oArticle.ArticleNumber);

			oFiles = oArticle.GetFiles();
			for (uULen = ALen(oFiles), u = 1; u <= uULen; u++) {
				if (oProgDlg.IsCanceled) { break; }
				oFile = (Torvoza.Galtenix.Classes.FileRecord)__Usual.ToObject(oFiles[(int)u - 1]);
				oProgDlg.AppendProgress(oFile.Name);
				// The target name is the article number, a hyphen and the file name, passed
				// through GetValidFileName. For article A12 and file spec.pdf this gives
				// A12-spec.pdf in the chosen folder, if the helper leaves the name unchanged.
				if (!oFile.SaveAS((string)cFolderName + "\\" + Infrastructure.FileSystemHelper.GetValidFileName(oArticle.ArticleNumber + "-" + oFile.Name))) {
					lErrorHappened = true;
					break;
				}
				oProgDlg.AdvanceProgressSteps(1);
			}

			oSQL.Skip(1);
		}

		oSQL.Close();
		Library_XSharp.Functions.ShowNormalCursor();
		oProgDlg.EndDialog();

		return;
	}

}
