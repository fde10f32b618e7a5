using System.Collections.Generic;

namespace System
{
    /// <summary>
    /// This static-class contains shims to replicate functionality from newer .NET versions
    /// on .NET Standard 2.0.
    /// </summary>
    public static class NetNextShims
    {
        /// <summary>
        /// This function replaces all occurrences of the <paramref name="oldValue"/>,
        /// with the <paramref name="newValue"/> in the given <paramref name="original"/>.
        ///
        /// For some reason the builtin .NET Standard2.0 does not have an overload
        /// with a <see cref="StringComparison"/> just as the <see cref="string.Replace(char,char)"/>-function
        /// does, instead it always uses the <see cref="StringComparison.Ordinal"/> comparison.
        /// </summary>
        /// <param name="original">The source string.</param>
        /// <param name="oldValue">The value to find.</param>
        /// <param name="newValue">The string value to replace the oldValue with.</param>
        /// <param name="comparisonType">The comparison which is being ignored by the .NET Standard 2.0 function.</param>
        /// <returns>
        /// A new string that is equivalent to the current string except that all
        /// instances of <paramref name="oldValue" /> are replaced with <paramref name="newValue" />.  If <paramref name="oldValue" />
        /// is not found in the current instance, the method returns the current
        /// instance unchanged.
        /// </returns>
        public static string Replace(this string original, string oldValue, string newValue, StringComparison comparisonType)
        {
            return original.Replace(oldValue, newValue);
        }
        /// <summary>
        /// Returns true when comparisonValue occurs anywhere in inputValue under comparisonType; -1
        /// from IndexOf is the only "not found" result.
        /// </summary>
        public static bool Contains([System.Diagnostics.CodeAnalysis.DisallowNull] this string inputValue, string comparisonValue, StringComparison comparisonType )
        {
            return inputValue.IndexOf(comparisonValue, comparisonType) != -1;
        }
        /// <summary>
        /// Reports the zero-based index of the first occurrence of the specified <paramref name="value"/> in the
        /// given current <paramref name="str"/> <see cref="string"/>.S
        /// </summary>
        /// <remarks>
        /// This function is necessary, because the .NET Standard 2.0 <see cref="string.IndexOf(char)"/>
        /// function does not have an overload, with a <see cref="StringComparison"/>
        /// </remarks>
        /// <param name="str">The source <see cref="string"/>.</param>
        /// <param name="value">The character to seek.</param>
        /// <param name="comparisonType">The comparison which is being ignored by the .NET Standard 2.0 function.</param>
        /// <returns>
        /// The index position of the <paramref name="value" /> parameter if that character is found,
        /// or -1 if it is not.
        /// </returns>
        public static int IndexOf([System.Diagnostics.CodeAnalysis.DisallowNull] this string str, char value, StringComparison comparisonType)
        {
            return str.IndexOf(value);
        }
        /// <summary>
        /// This function skips the last <paramref name="count"/> elements from the given <paramref name="source"/>.
        /// 
        /// This function was added to .NET-Core 3.0, we're just trying to mimic the .NET Core implementation.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This implementation of the <see cref="SkipLast{TSource}"/> function is based off
        /// the <a link="https://github.com/dotnet/corefx/blob/b5b366c8e21fa8f303cc17a11d9aa94d90c76b9d/src/System.Linq/src/System/Linq/SkipLast.cs">official</a>
        /// implementation of Linq.Skip
        /// </para>
        /// </remarks>
        /// <typeparam name="TSource">The type-name of the source <paramref name="source"/> enumerable elements.</typeparam>
        /// <param name="source">The source enumerable that contains the elements being enumerated.</param>
        /// <param name="count">The number of elements to skip - starting at the back of the collection.</param>
        /// <returns>A new enumerable that omits the last <paramref name="count"/> elements of the given <paramref name="source"/>.</returns>
        public static IEnumerable<TSource> SkipLast<TSource>( [System.Diagnostics.CodeAnalysis.DisallowNull] this IEnumerable<TSource> source, int count = 1 )
        {
            // This is an iterator method, so this null check runs on the first MoveNext, not when
            // SkipLast is called.
            Infrastructure.Extensions.ValidationExtensions.ThrowIfNull(source, nameof(source));

            // With a zero or negative count nothing is skipped, and the source is streamed through
            // unchanged.
            if( count <= 0 )
            {
                foreach( var element in source )
                    yield return element;
            }
            else
            {
                // The buffer holds the last count elements seen, so an element is only yielded
                // once count newer elements have arrived.
                var buffer = new TSource[count];
                using var iterator = source.GetEnumerator();
                // Fill the buffer with the first count elements before yielding anything.
                for( int i = 0; i < buffer.Length; i++ )
                {
                    // A source with count or fewer elements yields nothing at all, because every
                    // element falls within the skipped tail.
                    if( !iterator.MoveNext() )
                        yield break;

                    buffer[i] = iterator.Current;
                }

                // The idea here is if there are 5 items, we want to return capacity(buffer) - count(items) from
                // the buffer, before looping back over it.
                //
                // e.g. items = [0, 1, 2, 3, 4], skip-count (2) { (0, 1), (2, 3), (4 - skipped) }, { (0, 1), (2, 3) }
                var bufferItemIndex = 0;
                // Each new element pushes out the oldest buffered one. With [0, 1, 2, 3, 4] and
                // count 2 the buffer starts as [0, 1]. Element 2 yields 0, 3 yields 1 and 4 yields
                // 2, so 3 and 4 are left unyielded in the buffer.
                while( iterator.MoveNext() )
                {
                    // Yield the oldest slot before overwriting it; swapping these two lines would
                    // yield the new element instead of the one count places behind it.
                    yield return buffer[bufferItemIndex];

                    buffer[bufferItemIndex] = iterator.Current;
                    // Wrap the index so the array works as a ring buffer of exactly count slots.
                    bufferItemIndex = ( bufferItemIndex + 1 ) % count;
                }
            }
        }
    }
}
