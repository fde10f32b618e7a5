using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Frontend.WPF.Extensions
{
    /// <summary>
    /// Extensions on enum values.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// The Name of the value's [Display] attribute; the value's own name when it has none.
        /// </summary>
        public static string GetEnumDisplayAttributeName(this Enum value)
        {
            string name = value.ToString();
            DisplayAttribute display = value.GetType().GetField(name)?.GetCustomAttribute<DisplayAttribute>();
            return display?.Name ?? name;
        }
    }
}
