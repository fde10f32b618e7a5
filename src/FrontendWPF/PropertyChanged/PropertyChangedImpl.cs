using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Frontend.WPF.PropertyChanged
{
    /// <summary>
    /// INotifyPropertyChanged with helpers to raise the event by name or by property expression.
    /// </summary>
    public abstract class PropertyChangedImpl : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void Notify([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        protected void Notify<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(PropertyName(property));
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged when the value changes; returns whether it did.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        private static string PropertyName<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return body is MemberExpression member
                ? member.Member.Name
                : throw new ArgumentException("The expression must name a property.", nameof(property));
        }
    }
}
