namespace Domain.DynGui
{
    /// <summary>The four numbers that identify a DynGui field within its definition.</summary>
    public interface IFieldKey
    {
        string FlagNo { get; }

        string GroupNo { get; }

        string GroupElementNo { get; }

        string FieldNo { get; }
    }
}
