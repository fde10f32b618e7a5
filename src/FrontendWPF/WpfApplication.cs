using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Login;
using Infrastructure.Framework.Execution;

namespace Frontend.WPF
{
    /// <summary>
    /// Base of a WPF host application (the client): started once with StartAsync and ended with
    /// ExitAsync. Starting puts the application's culture on the UI thread and on every WPF element;
    /// ending logs the user out.
    /// </summary>
    public abstract class WpfApplication : IGaltenixClientApplication, IDisposable
    {
        private readonly IContainerGet container;
        private bool started;

        protected WpfApplication(IContainerGet container)
        {
            this.container = container;
        }

        public abstract string Name { get; }

        public abstract string Version { get; }

        public abstract Window MainWindow { get; }

        public abstract IntPtr MainWindowHandle { get; }

        public abstract Dispatcher Dispatcher { get; }

        public abstract bool IsPlugin { get; }

        public abstract ApplicationType ApplicationType { get; }

        public abstract CultureInfo SpellCheckingCulture { get; }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            if (started)
            {
                throw new InvalidOperationException(Name + " is started already.");
            }

            started = true;
            return OnStartAsync(cancellationToken);
        }

        public Task ExitAsync(CancellationToken cancellationToken)
        {
            return started ? OnExitAsync(cancellationToken) : Task.CompletedTask;
        }

        /// <summary>
        /// Ends the process at once, for a state the application cannot go on from.
        /// </summary>
        public virtual void Fail(string message, Exception exception = null)
        {
            Environment.FailFast(message, exception);
        }

        public virtual void Dispose()
        {
            (container as IDisposable)?.Dispose();
        }

        protected virtual Task OnStartAsync(CancellationToken cancellationToken)
        {
            var culture = GetLocalization().GetCulture();
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            // WPF formats bound values in the element's Language, which is en-US unless set.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(culture.IetfLanguageTag)));
            return Task.CompletedTask;
        }

        protected virtual Task OnExitAsync(CancellationToken cancellationToken)
        {
            return container.Get<ILoginProvider>().NotifyAndLogoutAsync(cancellationToken);
        }

        protected abstract ILocalizationProvider GetLocalization();
    }
}
