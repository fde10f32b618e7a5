/*
 * Mirrors one dependency property of another element through its own Value property. A two-way
 * binding from the element's property to Value carries changes both ways. Writes to Value raise
 * PropertyChanged, so plain INotifyPropertyChanged listeners can watch the element's property
 * without touching it.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;

namespace Frontend.WPF.Framework.Values;

public class DependencyPropertySubscription<T> : FrameworkElement, IDependencyPropertySubscription, INotifyPropertyChanged where T : FrameworkElement
{
    /// <summary>
    /// This typed wrapper stores Value as a dependency property, so it can act as a binding target.
    /// </summary>
    private static readonly DependencyProperty<DependencyPropertySubscription<T>, object> ValueProperty = DependencyProperty<DependencyPropertySubscription<T>, object>.Register(o => o.Value);

    public DependencyPropertySubscription(T element, DependencyProperty dependencyProperty)
    {
        Element = element;
        DependencyProperty = dependencyProperty;

        Binding b = new Binding
        {
            Path = new PropertyPath("Value"),
            Source = this,
            Mode = BindingMode.TwoWay
        };

        // Once this binding is in place, the element's property follows Value, and its own changes
        // flow back into Value.
        element.SetBinding(DependencyProperty, b);
    }

    /// <summary>
    /// Starting with an empty handler means PropertyChanged is never null when raised.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged = (s, e) => { };

    public T Element { get; private set; }

    public DependencyProperty DependencyProperty { get; }

    public object Value
    {
        get => ValueProperty.GetValue(this);
        set
        {
            ValueProperty.SetValue(this, value);
            // Raised only when Value is set through this property. How binding updates reach the
            // stored value depends on how ValueProperty.SetValue and the binding interact.
            PropertyChanged.Notify(() => Value);
        }
    }
}
