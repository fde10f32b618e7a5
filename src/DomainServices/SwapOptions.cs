namespace Domain.Services
{
  /// <summary>
  /// Values are stored as fixed numbers, so existing numbers should not change.
  /// </summary>
  public enum SwapOptions
  {
    None = 0,
    Any = 1,
    OnlySuggested = 2,
    SuggestionsOrAny = 3,
  }
}
