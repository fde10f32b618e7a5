using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Frontend.WPF.Behaviors
{
    /// <summary>Base of the behaviors of this framework that attach to an element of type T.</summary>
    public abstract class BlendBehaviorBase<T> : Behavior<T> where T : DependencyObject
    {
    }
}
