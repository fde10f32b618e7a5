namespace Integration.Concepts.Import.Errors
{
    /// <summary>
    /// Why an imported value or row was not taken.
    /// </summary>
    public class ValidationError
    {
        public ValidationError(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }

        public override string ToString()
        {
            return ErrorMessage;
        }
    }

    /// <summary>
    /// A value that is not valid, with the value and further details.
    /// </summary>
    public class ValueValidationError : ValidationError
    {
        public ValueValidationError(object value, string errorMessage, string details)
            : base(errorMessage)
        {
            Value = value;
            Details = details;
        }

        public object Value { get; }

        public string Details { get; }
    }

    /// <summary>
    /// An item could not be saved.
    /// </summary>
    public class SavingFailedError : ValidationError
    {
        public SavingFailedError(string errorMessage)
            : base(errorMessage)
        {
        }
    }
}
