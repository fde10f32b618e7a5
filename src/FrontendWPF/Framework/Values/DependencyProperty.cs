using System;
using System.Linq.Expressions;
using System.Windows;

namespace Frontend.WPF.Framework.Values;

/// <summary>
/// A dependency property typed by its owner and value, registered under the name of the owner's
/// property the expression names.
/// </summary>
public sealed class DependencyProperty<TOwner, TValue> where TOwner : DependencyObject
{
    private DependencyProperty(DependencyProperty property)
    {
        Property = property;
    }

    public DependencyProperty Property { get; }

    public static DependencyProperty<TOwner, TValue> Register(Expression<Func<TOwner, TValue>> property)
    {
        var name = ((MemberExpression)property.Body).Member.Name;
        return new DependencyProperty<TOwner, TValue>(DependencyProperty.Register(name, typeof(TValue), typeof(TOwner)));
    }

    public TValue GetValue(TOwner owner) => (TValue)owner.GetValue(Property);

    public void SetValue(TOwner owner, TValue value) => owner.SetValue(Property, value);
}
