using System;

namespace Infrastructure.Syntax
{
    /// <summary>
    /// The outcome of an operation: either a value (<see cref="OK"/>) or the exception that
    /// tells why there is none (<see cref="Error(Exception)"/>).
    /// </summary>
    public sealed class Result<T>
    {
        private readonly T value;

        private Result(T value, Exception exception)
        {
            this.value = value;
            Exception = exception;
        }

        public bool HasValue => Exception == null;

        public T Value => HasValue ? value : throw new InvalidOperationException("Result holds an error: " + Exception.Message, Exception);

        public Exception Exception { get; }

        public static Result<T> OK(T value) => new Result<T>(value, null);

        public static Result<T> Error(Exception exception) => new Result<T>(default, exception ?? new Exception("Unknown error."));

        public static Result<T> Error(string message) => Error(new Exception(message));

        public Result<TResult> Take<TResult>(Func<T, TResult> map)
        {
            return HasValue ? Result<TResult>.OK(map(value)) : Result<TResult>.Error(Exception);
        }

        public T Else(Func<T> otherwise) => HasValue ? value : otherwise();

        public override string ToString() => HasValue ? $"OK({value})" : $"Error({Exception.Message})";
    }

    public static class Result
    {
        public static Result<T> OK<T>(T value) => Result<T>.OK(value);
    }
}
