namespace ElviRa.ServiceLocator
{
  public interface IEndowObjects
  {
    /// <summary>
    /// Endow an object with services
    /// </summary>
    IEndowmentObject<T> Endow<T>(T objectToEndow);
  }

  /// <summary>
  /// Allows endowed objects to be taken on new journeys
  /// </summary>
  public interface IEndowmentObject<out TInput>
  {
    TInput ObjectToEndow { get; }
    /// <summary>
    /// Returns the endowed object seen as TOutput, which must be a reference type.
    /// </summary>
    TOutput With<TOutput>()
      where TOutput : class;
  }
}
