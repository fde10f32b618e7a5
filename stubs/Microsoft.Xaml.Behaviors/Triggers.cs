// Stands in for the triggers and actions of Microsoft.Xaml.Behaviors.Wpf: a trigger attached to an
// element runs its actions when the element raises the named event.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class TriggerAction : Animatable, IAttachedObject
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register(nameof(IsEnabled), typeof(bool), typeof(TriggerAction), new FrameworkPropertyMetadata(true));

        private DependencyObject associatedObject;

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        protected DependencyObject AssociatedObject => associatedObject;

        DependencyObject IAttachedObject.AssociatedObject => associatedObject;

        internal void CallInvoke(object parameter)
        {
            if (IsEnabled) Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);

        public void Attach(DependencyObject dependencyObject)
        {
            associatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            associatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable, IAttachedObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Actions), typeof(TriggerActionCollection), typeof(TriggerBase), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        private DependencyObject associatedObject;

        protected TriggerBase()
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

        protected DependencyObject AssociatedObject => associatedObject;

        DependencyObject IAttachedObject.AssociatedObject => associatedObject;

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }

        public void Attach(DependencyObject dependencyObject)
        {
            associatedObject = dependencyObject;
            Actions.Attach(dependencyObject);
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            Actions.Detach();
            associatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }

    /// <summary>
    /// Runs its actions, with the event arguments as parameter, each time the element raises the event
    /// named by EventName (Loaded when none is named).
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            nameof(EventName), typeof(string), typeof(EventTrigger), new FrameworkPropertyMetadata("Loaded", OnEventNameChanged));

        private static readonly MethodInfo OnEventMethod = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);

        private EventInfo registeredEvent;
        private Delegate registeredHandler;

        public EventTrigger()
        {
        }

        public EventTrigger(string eventName)
        {
            EventName = eventName;
        }

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        protected override void OnAttached()
        {
            RegisterEvent(EventName);
        }

        protected override void OnDetaching()
        {
            UnregisterEvent();
        }

        private static void OnEventNameChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var trigger = (EventTrigger)obj;
            if (trigger.AssociatedObject == null) return;
            trigger.UnregisterEvent();
            trigger.RegisterEvent((string)args.NewValue);
        }

        private void RegisterEvent(string eventName)
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(eventName)) return;

            var eventInfo = AssociatedObject.GetType().GetEvent(eventName);
            if (eventInfo == null)
            {
                throw new ArgumentException($"Cannot find an event named \"{eventName}\" on type \"{AssociatedObject.GetType().Name}\".");
            }

            registeredHandler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, OnEventMethod);
            eventInfo.AddEventHandler(AssociatedObject, registeredHandler);
            registeredEvent = eventInfo;
        }

        private void UnregisterEvent()
        {
            if (registeredEvent == null) return;
            registeredEvent.RemoveEventHandler(AssociatedObject, registeredHandler);
            registeredEvent = null;
            registeredHandler = null;
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }

    /// <summary>
    /// Executes a command; its parameter is CommandParameter, or the event arguments when
    /// PassEventArgsToCommand is set and no parameter is given.
    /// </summary>
    public sealed class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool PassEventArgsToCommand { get; set; }

        protected override void Invoke(object parameter)
        {
            var command = Command;
            if (AssociatedObject == null || command == null) return;

            var commandParameter = CommandParameter ?? (PassEventArgsToCommand ? parameter : null);
            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}
