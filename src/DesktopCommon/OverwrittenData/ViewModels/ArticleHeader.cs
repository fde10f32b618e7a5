/*
 * Column header texts for comparing article values with their inherited values; each label is
 * looked up on every read.
 */
using Languages;
using Desktop.Common.OverwrittenData.ViewModels;

namespace Desktop.Common.OverwrittenData.ViewModels
{
    public class ArticleHeader : IHeaderLabels
    {
        public string InheritedValue => Language.GetLang("LANG_INHERITED_VALUE");
        public string OverwrittenValue => Language.GetLang("LANG_OVERWRITTEN_VALUE");
        public string RemoveOverwrittenValue => Language.GetLang("LANG_REMOVE_OVERWRITTEN_VALUE");
    }
}
