/*
 * Parses an imported article number and stores only its run number. The run number is the text
 * after the last level separator (default ".", taken from the user preference). Values with no
 * separator past the first character are accepted unchanged, while a run number whose length
 * differs from the run-number-length preference is logged and rejected.
 */
namespace Torvoza.Galtenix.Classes
{
    using System;
    using XSharp;
    using XSharp.RT;
    

    public class ArticleNumberImportAttribute : ImportAttribute 
    {
        public ArticleNumberImportAttribute(string cName, Project oProject) : base(cName, oProject)
        {
        }

        protected override bool DoImportData(DBItem oItem, XSharp.__Usual uValue, [XSharp.Internal.DefaultParameterValueAttribute(null, 0)] string cUType, [XSharp.Internal.DefaultParameterValueAttribute(null, 0)] string cUName, [XSharp.Internal.DefaultParameterValueAttribute(null, 0)] string cUPrefix)
        {
            #pragma warning disable 219
            ImportArticle oArticle;
            string  cValue = Functions.AsString(uValue);
            string  cRunno = "";
            string  cLevelSep;
            int      nPos;
            #pragma warning restore 219
            oArticle = (ImportArticle) oItem;
            cLevelSep = Frontend.Infrastructure.Preferences.UserPreferenceServiceExtensions.GetPreferenceValue(oProject.AppData, "func_no_article_levels_article_seperator", ".");
            
            // nPos must be above 0. A missing separator (-1) or one at the very start returns true
            // without setting Runno.
            nPos = cValue.LastIndexOf(cLevelSep);
            if (nPos > 0)
            {
                cRunno += cValue.Substring(nPos+1);
            }
            else
            {
                return true;
            }
            
            // For example, "A.B.0042" yields "0042", which has length 4 and passes only when the
            // preference value is 4. Any other length is logged and the import fails.
            if (XSharp.__Usual.__InexactNotEquals(cRunno.Length, Functions.Val(Frontend.Infrastructure.Preferences.UserPreferenceServiceExtensions.GetPreferenceValue(oProject.AppData, "func_no_article_run_no_length"))))
            {
                oLogger.LogErrCol(this,"Wrong serial number length: "+ Functions.AsString(cValue));
                return false;
            }
            oArticle.Runno = cRunno;
            return true;
        }
    }
}
