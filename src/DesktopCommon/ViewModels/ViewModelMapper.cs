using System;
using System.Collections.Concurrent;

namespace Desktop.Common.ViewModels
{
    /// <summary>
    /// Which item type each pane view model shows, filled by the modules'
    /// <see cref="ModuleRegistration.INeedToRegisterViewModelMappings"/> at start.
    /// </summary>
    public static class ViewModelMapper
    {
        private static readonly ConcurrentDictionary<Type, Type> EntityTypes = new ConcurrentDictionary<Type, Type>();

        public static void AddViewModelTypeMapping(Type viewModelType, Type entityType)
        {
            EntityTypes[viewModelType] = entityType;
        }
    }
}
