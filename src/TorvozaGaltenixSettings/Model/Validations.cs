/*
 * Supplies validator functions. NotNull returns null for non-blank text and otherwise returns the
 * localized LANG_NOT_EMPTY message.
 */
using System;

namespace Torvoza.Galtenix.Settings.Model
{
    public class Validations
    {
        public static Func<string, string> NotNull()
        {

            return x =>
            {
                if (!string.IsNullOrWhiteSpace(x))
                    return null;
                return Languages.Language.GetLang("LANG_NOT_EMPTY");
            };
        }
    }
}
