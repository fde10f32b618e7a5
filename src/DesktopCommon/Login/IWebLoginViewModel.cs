using System.Collections.Generic;

namespace Desktop.Common.Login
{
    /// <summary>
    /// The view model behind <see cref="WebLoginView"/>: the sign-in servers to choose from, the chosen
    /// one and, once the web sign-in has finished, its result (null while none).
    /// </summary>
    public interface IWebLoginViewModel
    {
        IEnumerable<WebLoginServer> Servers { get; }

        WebLoginServer SelectedServer { get; set; }

        LoginVmResult Result { get; }
    }
}
