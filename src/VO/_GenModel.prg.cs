/// <summary>
/// Maps one value of type T1 to a TResult.
/// </summary>
internal delegate TResult ValueMapper<T1, TResult>(T1 value);
