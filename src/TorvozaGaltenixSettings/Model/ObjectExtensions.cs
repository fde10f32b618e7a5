namespace Torvoza.Galtenix.Settings.Model
{
    public static class ObjectExtensions
    {
        /// <summary>Whether the object is a <typeparamref name="T"/> (or derives from it).</summary>
        public static bool IsOfType<T>(this object obj) => obj is T;
    }
}
