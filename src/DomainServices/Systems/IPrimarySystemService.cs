namespace Domain.Services.Systems
{
  public interface IPrimarySystemService
  {
    /// <summary>
    /// Makes the system the occurrence's primary system (an occurrence has at most one).
    /// </summary>
    void SetPrimarySystem(Occurrence occurrence, System system);
  }
}
