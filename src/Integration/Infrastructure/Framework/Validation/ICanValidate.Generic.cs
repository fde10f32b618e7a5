/*
 * Typed validator whose ValidateFor takes a T and hides the object-based one; the interface is
 * contravariant in T.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Infrastructure.Framework.Validation
{
    public interface ICanValidate<in T> : ICanValidate
    {
        new IEnumerable<ValidationResult> ValidateFor(T target);
    }
}
