/*
 * Enumerates converter options; its only member, ConvertByFullNumber, is zero and so the default.
 */
namespace Integration.Concepts.Import.RoomLevelImporter
{
    public enum ConverterOption
    {
        ConvertByFullNumber = 0
    }
}
