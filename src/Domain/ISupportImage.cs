namespace Domain
{
    /// <summary>An item that can have pictures (see Domain.Services.Images).</summary>
    public interface ISupportImage
    {
    }
}
