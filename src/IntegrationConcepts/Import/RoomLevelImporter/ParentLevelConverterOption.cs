/*
 * Pairs a converter option with a display label; both are fixed in the constructor.
 */
namespace Integration.Concepts.Import.RoomLevelImporter {
    public class ParentLevelConverterOption
    {
        public ConverterOption Option { get; }
        public string Label { get; }

        public ParentLevelConverterOption(ConverterOption option, string label)
        {
            Option = option;
            Label = label;
        }
    }


}
