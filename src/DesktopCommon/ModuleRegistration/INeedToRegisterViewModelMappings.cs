namespace Desktop.Common.ModuleRegistration
{
    /// <summary>
    /// A module that tells <see cref="ViewModels.ViewModelMapper"/> which item type each of its pane
    /// view models shows; the shell calls it at start.
    /// </summary>
    public interface INeedToRegisterViewModelMappings
    {
        void RegisterViewModelMappings();
    }
}
