/*
 * Gathers the results of one import. The persister logger interfaces report newly added articles
 * and article levels, and callers set the system and component counters. LogErr collects error
 * texts, and GetErrorMessage folds them into one summary placed after a general message.
 */
using System.Collections.Generic;
using Domain;
using Languages;

namespace Integration.IFCImport.Systems.Model
{
    public class MidafenImportLogger : IImportComponentPersisterLogger, IImportArticlePersisterLogger
    {
        /// <summary>
        /// Private, so errors can only be appended through LogErr, and NoErrors is their count.
        /// </summary>
        private readonly List<string> errors = new List<string>();

        public MidafenImportLogger()
        {
            AddedArticles = new List<Article>();
            AddedArticleLevels = new List<ArticleLevel>();
        }

        public int NoSystemsImported
        {
            get;
            set;
        }

        public int NoComponentsImported
        {
            get;
            set;
        }

        public IList<Article> AddedArticles
        {
            get;
            private set;
        }

        public IList<ArticleLevel> AddedArticleLevels
        {
            get;
            private set;
        }

        public int NoComponentsUpdated
        {
            get;
            set;
        }

        public int AffectedRows
        {
            get
            {
                // Sums the three counters without the errors or added articles. For example, 2
                // systems, 5 imported and 3 updated components give 10.
                return NoSystemsImported + NoComponentsImported + NoComponentsUpdated;
            }
        }

        public int NoErrors
        {
            get
            {
                return errors.Count;
            }
        }

        public void NewArticleAdded(Article article)
        {
            AddedArticles.Add(article);
        }

        public void NewArticleLevelAdded(ArticleLevel articleLevel)
        {
            AddedArticleLevels.Add(articleLevel);
        }

        internal void LogErr(string error)
        {
            errors.Add(error);
        }

        internal string GetErrorMessage(string generalMessage)
        {
            string returnMessage = generalMessage;
            // With no errors the general message is returned unchanged. For "Done" and errors "a"
            // and "b" the result is "Done", a blank line, "2 <LANG_ERRORS_FOUND text>:", then "a"
            // and "b" on their own lines.
            if (NoErrors > 0)
            {
                returnMessage = string.Format("{0}{1}{2}{3} {4}:{5}{6}",
                    generalMessage,
                    System.Environment.NewLine,
                    System.Environment.NewLine,
                    NoErrors,
                    Language.GetLang("LANG_ERRORS_FOUND"),
                    System.Environment.NewLine,
                    string.Join(System.Environment.NewLine, errors)
                );
            }
            return returnMessage;
        }
    }
}
