/*
 * Bit flags for options, each member a distinct single bit from 1 up to 1 << 12, so any set of
 * them combines with bitwise OR. All is 65535, the low sixteen bits, which covers every member.
 */
using Languages;
using System;

namespace AddIns.UI.ViewModels
{
    [Flags]
    public enum OptionMask
    {
        None = 0,
        HideSubFFE = 1,
        HideNotToBeModeled = 2,
        LinkedModels = 1 << 7,
        SyncNotLinked = 1 << 2,
        SyncRandomly = 1 << 3,
        RoomConfig = 1 << 4,
        StandardRoomConfig = 1 << 10,
        ArticleConfig = 1 << 5,
        InstanceConfig = 1 << 6,
        ArticleResponsibilities = 1 << 8,
        Categories = 1 << 9,
        SetArchiCADSurfacesToMainArticleCategories = 1 << 11,
        RelinkAlreadyLinkedArticles = 1 << 12,

        All = 65535
    }
}
