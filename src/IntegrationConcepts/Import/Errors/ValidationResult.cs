namespace Integration.Concepts.Import.Errors
{
    /// <summary>
    /// A value after conversion or validation, with the error when it is not valid.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(object value, ValidationError error = null)
        {
            Value = value;
            Error = error;
        }

        public object Value { get; }

        public ValidationError Error { get; }

        public bool IsValid => Error == null;
    }
}
