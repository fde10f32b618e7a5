using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.PropertyChanged;

namespace Desktop.Common.Commands
{
    /// <summary>
    /// A command of the desktop shell (ribbon, context menus) working in the selection scope of its
    /// perspective. It can execute when the user holds the permissions of
    /// <see cref="GetMinimumPermissions"/> and <see cref="CanExecuteCore"/> allows it; the
    /// RefreshCanExecuteWhen* methods name the events after which that is asked again.
    /// </summary>
    public abstract class DesktopCommand : PropertyChangedImpl, ICommand
    {
        protected static readonly IEnumerable<IStaticPermissionCheck> EmptyPermissionChecks = Array.Empty<IStaticPermissionCheck>();

        private readonly List<Action<object>> afterExecuteHandlers = new List<Action<object>>();

        protected DesktopCommand(Mediator scope)
        {
            Scope = scope;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>The selection and edit scope the command works in.</summary>
        public Mediator Scope { get; }

        /// <summary>The text shown for the command.</summary>
        public abstract string Title { get; }

        /// <summary>True when every static permission check of the command is met.</summary>
        public bool HasMinimumPermissions => GetMinimumPermissions().All(check => check.IsFulfilled());

        public virtual bool CanExecute(object parameter) => HasMinimumPermissions && CanExecuteCore(parameter);

        public virtual void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;

            ExecuteCore(parameter);
            OnExecuted(parameter);
        }

        /// <summary>Calls the handlers registered with <see cref="RegisterAfterExecuteHandler"/>.</summary>
        protected void OnExecuted(object parameter)
        {
            foreach (var handler in afterExecuteHandlers.ToList())
                handler(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual bool CanExecuteCore(object parameter) => true;

        protected abstract void ExecuteCore(object parameter);

        protected abstract IEnumerable<IStaticPermissionCheck> GetMinimumPermissions();

        /// <summary>Calls <paramref name="handler"/> with the parameter after each execution.</summary>
        protected void RegisterAfterExecuteHandler(Action<object> handler)
        {
            afterExecuteHandlers.Add(handler);
        }

        protected void RefreshCanExecuteWhen(WeakEvent weakEvent)
        {
            weakEvent.AddHandler(RaiseCanExecuteChanged);
        }

        protected void RefreshCanExecuteWhenFocusChange()
        {
            Scope.Focus.Changed += OnFocusChanged;
        }

        protected void RefreshCanExecuteWhenSelectionChange<T>()
        {
            Scope.For<T>().Selection.Changed.After += OnItemsChanged;
        }

        /// <summary>Asks again after items of <typeparamref name="T"/> were added, edited or deleted.</summary>
        protected void RefreshCanExecuteWhenItemChange<T>()
        {
            var scope = Scope.For<T>();
            scope.Add.After += OnItemsChanged;
            scope.Edit.After += OnItemsChanged;
            scope.Delete.After += OnItemsChanged;
        }

        private void OnFocusChanged(FocusChangedEventArgs args) => RaiseCanExecuteChanged();

        private void OnItemsChanged(System.Collections.IEnumerable items) => RaiseCanExecuteChanged();
    }
}
