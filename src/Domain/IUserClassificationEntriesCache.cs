using System.Collections.Generic;

namespace Domain
{
    /// <summary> The name of the signed-in user. </summary>
    public delegate string GetCurrentUserName();

    /// <summary>
    /// The classification codes the signed-in user may choose, by type and permission level;
    /// a null entry in a list is the blank choice (the type may be left unset).
    /// </summary>
    public interface IUserClassificationEntriesCache
    {
        IEnumerable<ClassificationEntry> AvailableClassificationEntries(int forClassificationTypeId, PermissionLevel forPermissionLevel);
    }
}
