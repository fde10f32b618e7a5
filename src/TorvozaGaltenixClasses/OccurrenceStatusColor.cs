/*
 * Lists four status colours as the integers 0 to 3, from Black up to Orange.
 */
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static System.Windows.Visibility;
using static Library_XSharp.Functions;
using static Languages.Language;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
    public enum OccurrenceStatusColor
    {
        Black = 0,
        Grey = 1,
        Red = 2,
        Orange = 3
    }
}
