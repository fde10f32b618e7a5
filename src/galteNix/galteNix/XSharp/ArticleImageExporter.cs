/*
 * Saves every article image of a project as a JPEG file in a folder the user picks, with a
 * cancellable progress dialog. Articles with at least one image are read with one query, then each
 * row is loaded as an article and its pictures are written out one by one. The wait cursor and
 * progress dialog opened before the query are closed on each exit path after the folder check.
 */
using System;
using System.Linq;
using Torvoza.Galtenix;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;
using Library_XSharp;
using VO;
using Infrastructure;
using Domain;
using Article = Torvoza.Galtenix.Classes.Article;

namespace galteNix
{
    public class ArticleImageExporter
    {
        public static void DownloadFiles(Project oProject)
        {
            StandardFolderDialog foldDiag = new StandardFolderDialog(XSharp.__Usual._NIL, Language.GetLang("LANG_CHOOSE_FOLDER"));
            foldDiag.Show();

            String FilePath = foldDiag.FolderName;
            // A blank folder name means nothing was chosen, so the method returns before any
            // cursor change, dialog or query.
            if (String.IsNullOrWhiteSpace(FilePath))
            {
                return;
            }

            Functions.ShowWaitCursor();
            ProgressBarMLDialog pbDiag = new ProgressBarMLDialog(XSharp.__Usual._NIL, 600, 300, true, true);
            pbDiag.Show(3);

            uint i, nImgs;

            SQLQuery oQ = new SQLQuery(@"SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, tendergroup_name(a.tender_id) as tender_level_name, (select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, (SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count  FROM article a LEFT JOIN nkkn_group n ON a.nkkn_group=n.code  WHERE article_id IN (SELECT article_id FROM article_image) ORDER BY article_func_no");
            if (!oQ.Success)
            {
                // The cursor and dialog set up above must still be restored when the query fails.
                oQ.Close();
                Functions.ShowNormalCursor();
                pbDiag.EndDialog();
                return;
            }

            pbDiag.Range = new VO.Range(1, oQ.RowCount);

            bool lExport = false;

            while (!oQ.EOF)
            {
                if (pbDiag.IsCanceled || lExport)
                {
                    break;
                }

                Article oArt = new Article(Functions.FromDBToInt(oQ.FieldGetByName("article_id")), oProject, oQ, true);
                pbDiag.AppendProgress(oArt.ArticleNumber);

                var pics = oArt.Images;

                // Indices run from 1 to the array length, so each element is read at i - 1; an
                // article with no images skips the loop.
                for (i = 1, nImgs = global::XSharp.RT.Functions.ALen(pics); i <= nImgs; i++) {
                    if (pbDiag.IsCanceled)
                    {
                        // This only leaves the image loop; the check at the top of the outer loop
                        // then stops the row loop.
                        break;
                    }

                    var ed = (ArticlePicture)global::XSharp.__Usual.ToObject(pics[(int)i - 1]);
                    // The name joins article number and position, for example "A12" and 3 give
                    // "A12-3", made valid for the file system before ".jpg" is added.
                    ed.GetImage().SaveAsJPEG(FilePath + "\\" + FileSystemHelper.GetValidFileName(oArt.ArticleNumber + "-" + ed.Position) + ".jpg");

                    pbDiag.AdvanceProgressSteps(1);
                }
                
                oQ.Skip(1);
            }

            // Reached after a cancel as well as after the last row.
            oQ.Close();
            Functions.ShowNormalCursor();
            pbDiag.EndDialog();
        }
    }
}
