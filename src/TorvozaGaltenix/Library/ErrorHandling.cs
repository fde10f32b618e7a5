/*
 * Declares an enum with three explicitly numbered values: UI, Handle and Throw.
 */
namespace Torvoza.Galtenix.Library
{
    public enum ErrorHandling
    {
        UI = 0,
        Handle = 1,
        Throw = 2
    }
}
