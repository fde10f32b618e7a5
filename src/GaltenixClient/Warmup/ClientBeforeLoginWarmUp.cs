using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Warmups;
using Languages;

namespace Galtenix.Client.Warmup
{
    /// <summary>
    /// Before the login: loads the language texts off the UI thread, so the login dialog opens
    /// without waiting for them.
    /// </summary>
    public sealed class ClientBeforeLoginWarmUp : IWarmUp
    {
        public Task WarmUpAsync(CancellationToken cancellationToken)
        {
            return Task.Run(() => Language.GetLang(nameof(LangKeys.LANG_CHANGE_PASSWORD)), cancellationToken);
        }
    }
}
