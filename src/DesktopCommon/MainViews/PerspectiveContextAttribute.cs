using System;

namespace Desktop.Common.MainViews
{
    /// <summary>
    /// Marks a dialog's parameter that takes the scope (<c>Mediator</c>) of the perspective the
    /// dialog opens in; the dialog's other scope parameter gets a scope of its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class PerspectiveContextAttribute : Attribute
    {
    }
}
