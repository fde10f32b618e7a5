/*
 * Non-generic validator that returns data-annotation validation results for any target object.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Infrastructure.Framework.Validation
{
    public interface ICanValidate
    {
        IEnumerable<ValidationResult> ValidateFor(object target);
    }
}
