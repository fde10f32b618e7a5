using System;

namespace Frontend.Infrastructure.Notification.Contexts
{
    /// <summary>Names the pane view model that shows items of a type, for a <see cref="Mediator"/>.</summary>
    public interface IViewModelTypeMapper
    {
        /// <returns>The pane view model type, or null if none is known.</returns>
        Type GetViewModelType(Type entityType);
    }

    /// <summary>A mapper that knows no pane.</summary>
    public sealed class NullViewModelTypeMapper : IViewModelTypeMapper
    {
        public static NullViewModelTypeMapper Instance { get; } = new NullViewModelTypeMapper();

        private NullViewModelTypeMapper()
        {
        }

        public Type GetViewModelType(Type entityType) => null;
    }
}
