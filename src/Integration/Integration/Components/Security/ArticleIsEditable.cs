/*
 * Predicate over a command that decides whether an article counts as editable.
 */
using Infrastructure.Framework.Commands;

namespace Integration.Concepts.Components.Security
{
    public delegate bool ArticleIsEditable(ICommand command);
}
