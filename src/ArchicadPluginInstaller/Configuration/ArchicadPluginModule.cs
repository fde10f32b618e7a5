/*
 * Binds each installer service interface to its concrete class in the dependency-injection
 * container, with the add-on folder name resolver and the installer as single shared instances.
 */
using System.IO.Abstractions;
using ArchicadPluginInstaller.Localization;
using DotNetWindowsRegistry;
using Frontend.Infrastructure.DI;

namespace ArchicadPluginInstaller.Configuration;

public class ArchicadPluginModule : IoCModule
{
    public override void Load()
    {
        Bind<IFileSystem>().To<FileSystem>();
        Bind<IRegistry>().To<WindowsRegistry>();
        // Singleton scope makes every consumer share one resolver instance, so any state it holds
        // is common to all of them.
        Bind<IAddOnFolderNameResolver>().To<AddOnFolderNamesResolverRegister>().InSingletonScope();

        Bind<IArchicadFoldersProvider>().To<ArchicadFoldersProvider>();
        Bind<IArchicadInstancesProvider>().To<ArchicadInstancesProvider>();
        Bind<IFileLoggerService>().To<FileLoggerService>();
        Bind<IShellProcessRunner>().To<ShellProcessRunner>();
        // The installer is also shared as one instance across all resolutions.
        Bind<IInstaller>().To<Installer>().InSingletonScope();
    }
}
