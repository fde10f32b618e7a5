namespace Domain
{
    /// <summary>How a public name (the name the report API gives a resource) is written.</summary>
    public enum PublicNameCasingConvention
    {
        /// <summary>Each word starts with a capital, no separator: "RoomTemplates".</summary>
        Pascal,
    }
}
