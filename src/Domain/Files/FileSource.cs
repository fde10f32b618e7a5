/*
 * Names the kinds of file tables a file can belong to, with Unknown as zero.
 */
namespace Domain.Files
{
    public enum FileSource
    {
        Unknown = 0,
        ArticleFile,
        OccurrenceFile,
        ProductFile,
        SystemFile,
        RoomFile,
        RoomTemplateFile,
        RoomLevelFile,
        ProjectFile,
        ResponsibilityFile
    }
}
