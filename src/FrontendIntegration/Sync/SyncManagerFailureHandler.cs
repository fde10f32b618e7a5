using Frontend.WPF.Services;
using Integration.Concepts.Syncing;
using Languages;

namespace Frontend.Integration.Sync;

/// <summary>
/// Asks the user how a sync goes on where the data does not allow it: whether the external key
/// attribute is to be created, and whether items whose key is not unique are skipped.
/// </summary>
public class SyncManagerFailureHandler : ISyncManagerFailureHandler
{
    private readonly IMessageBoxService messageBoxService;

    public SyncManagerFailureHandler(IMessageBoxService messageBoxService)
    {
        this.messageBoxService = messageBoxService;
    }

    public bool ShouldCreateExternalAttribute(string externalApplicationName, string externalItemLabel, string attributeLabel)
    {
        return messageBoxService.Confirm(
            Language.GetLang("LANG_SYNC_CREATE_EXTERNAL_KEY_ATTRIBUTE", attributeLabel, externalItemLabel, externalApplicationName),
            Language.GetLang("LANG_SYNC"));
    }

    public bool ShouldCancelIfDuplicateKeyValuesInGaltenix()
    {
        return messageBoxService.Confirm(Language.GetLang("LANG_SYNC_SKIP_DUPLICATE_KEY_IN_GALTENIX"), Language.GetLang("LANG_DUPLICATE_KEY"));
    }

    public bool ShouldCancelIfDuplicateExternalKeyValues(string externalApplicationName, string externalItemLabel)
    {
        return messageBoxService.Confirm(
            Language.GetLang("LANG_SYNC_SKIP_DUPLICATE_EXTERNAL_KEY", externalItemLabel, externalApplicationName),
            Language.GetLang("LANG_DUPLICATE_KEY"));
    }
}
