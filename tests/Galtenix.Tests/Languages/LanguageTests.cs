using Languages;
using Xunit;

namespace Galtenix.Tests.Languages;

public class LanguageTests
{
    [Fact]
    public void A_key_without_text_stands_for_itself_and_takes_its_arguments()
    {
        Assert.False(Language.TryGetLang("LANG_NO_SUCH_KEY", out var text));
        Assert.Equal("LANG_NO_SUCH_KEY", text);
        Assert.Equal("LANG_YES", Language.GetLang("LANG_YES"));
        Assert.Equal("LANG_YES", Language.Get("LANG_YES").ToString());
        Assert.Equal("LANG_X {0}", Language.Get("LANG_X {0}").ToString());
        Assert.Equal("LANG_TO_MANY_COLUMNS 1600", Language.GetLang("LANG_TO_MANY_COLUMNS {0}", 1600));
        Assert.Equal(string.Empty, Language.Empty.ToString());
    }

    [Fact]
    public void A_text_with_punctuation_ends_with_a_sentence_mark()
    {
        Assert.Equal("LANG_INSTALLATION_FAILED.", Language.GetLangWithPunctuation("LANG_INSTALLATION_FAILED"));
        Assert.Equal("LANG_ARE_YOU_SURE?", Language.GetLangWithPunctuation("LANG_ARE_YOU_SURE?"));
    }
}
