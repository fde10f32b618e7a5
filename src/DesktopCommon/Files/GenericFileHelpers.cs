namespace Desktop.Common.Files
{
    using System;
    using System.Linq;
    using Domain;
    using Languages;

    public static class GenericFileHelpers
    {
        /// <summary>
        /// The translated name of an item type that carries files ("Room"); empty for other types.
        /// </summary>
        public static string EntityTypeTranslated(Type entityType)
        {
            if (entityType == typeof(ProjectEntity)) { return Language.GetLang("LANG_PROJECT"); }
            if (entityType == typeof(Article)) { return Language.GetLang("LANG_ARTICLE"); }
            if (entityType == typeof(Occurrence)) { return Language.GetLang("LANG_OCCURRENCE"); }
            if (entityType == typeof(Product)) { return Language.GetLang("LANG_PRODUCT"); }
            if (entityType == typeof(Domain.System)) { return Language.GetLang("LANG_SYSTEM"); }
            if (entityType == typeof(Room)) { return Language.GetLang("LANG_ROOM"); }
            if (entityType == typeof(RoomTemplate)) { return Language.GetLang("LANG_STANDARD_ROOM"); }
            if (entityType == typeof(RoomLevel)) { return Language.GetLang("LANG_FUNCTION_PROGRAM"); }
            return string.Empty;
        }

        /// <summary>
        /// The translated name of the item type a file kind is attached to (a RoomFile gives
        /// "Room"); empty for a file read as no kind.
        /// </summary>
        public static string EntityFileTranslated(FileMeta file)
        {
            var fileFor = file.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ISupportFileFor<,>));
            return fileFor == null ? string.Empty : EntityTypeTranslated(fileFor.GetGenericArguments()[1]);
        }
    }
}
