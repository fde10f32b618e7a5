/*
 * Equatable article with an integer id, a number, and combined number-and-name text.
 */
using System;

namespace Integration.Concepts.Components
{
    public interface IArticle : IEquatable<IArticle>
    {
        int Id { get; }
        string Number { get; }
        string NumberAndName { get; }
    }
}
